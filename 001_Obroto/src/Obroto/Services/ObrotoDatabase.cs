/*
 * Wraps one sqlite-net async connection holding two tables, PIN rows and offline signatures. The
 * constructor creates the folder and both tables and waits on them, so the store is ready when the
 * constructor returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Obroto.Models;
using SQLite;

namespace Obroto.Services
{
    /// <summary>
    /// Local SQLite store behind App.Database: the login PIN and offline patient signatures.
    /// Methods hand back sqlite-net's tasks directly (callers also block on .Result).
    /// </summary>
    public class ObrotoDatabase
    {
        readonly SQLiteAsyncConnection database;

        public ObrotoDatabase(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            database = new SQLiteAsyncConnection(path);
            database.CreateTableAsync<LDPinEntity>().Wait();
            database.CreateTableAsync<LDSignatureEntity>().Wait();
        }

        public Task<LDPinEntity> GetPin()
        {
            // The row with the highest PinId counts as the current PIN; the result is null when
            // the table is empty.
            return database.Table<LDPinEntity>().OrderByDescending(p => p.PinId).FirstOrDefaultAsync();
        }

        public Task<int> AddUpdatePin(LDPinEntity pin)
        {
            // An id of 0 is treated as a new row and inserted; any other id updates the row with
            // that key.
            return pin.PinId == 0 ? database.InsertAsync(pin) : database.UpdateAsync(pin);
        }

        public Task<List<LDSignatureEntity>> GetSignatureList()
        {
            return database.Table<LDSignatureEntity>().ToListAsync();
        }

        public Task<LDSignatureEntity> GetSignature(int signatureId)
        {
            // Null when no row has that id.
            return database.Table<LDSignatureEntity>().Where(s => s.SignatureId == signatureId).FirstOrDefaultAsync();
        }

        public Task<int> AddUpdateSignature(LDSignatureEntity signature)
        {
            return signature.SignatureId == 0 ? database.InsertAsync(signature) : database.UpdateAsync(signature);
        }

        public Task<int> DeleteSignature(LDSignatureEntity signature)
        {
            return database.DeleteAsync(signature);
        }
    }
}
