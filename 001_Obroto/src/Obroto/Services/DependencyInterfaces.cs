/*
 * Declares the services the shared code gets from the platform through DependencyService: a
 * network check, file reading and phone dialling, chat sign-in and launch, and saving the login
 * session. IDataStore<T> declares no members.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Obroto.Models;

namespace Obroto.Services
{
    /// <summary>
    /// Platform services reached through DependencyService (implemented by the Android head).
    /// </summary>
    public interface ICheckInternet
    {
        bool CheckInternetConnection();
    }

    public interface IDependencyServices
    {
        byte[] GetDataAsByte(string filePath);
        void PhoneDialer(string phoneNumber);
        /// <summary>
        /// Returns FileSystemInfo entries, so callers can tell files apart from folders.
        /// </summary>
        List<System.IO.FileSystemInfo> GetFolders(string directory);
        string GetFilename(string directory);
        long GetFileLength(string directory);
        byte[] GetFileContent(string directory);
    }

    public interface IApplozicServices
    {
        void ApplozicLaunchChat();
        void ApplozicChatLogin();
        void ApplozicChatLogout();
    }

    public interface ISaveSession
    {
        Task<int> SaveSessionData(string userName, string password, int therapistId);
        Task<SessionEntity> GetSessionData();
    }

    public interface IDataStore<T>
    {
    }
}
