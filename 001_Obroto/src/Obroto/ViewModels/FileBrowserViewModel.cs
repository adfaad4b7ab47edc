/*
 * Reads a file location through the platform IDependencyServices implementation and copies the
 * file's name, length, content, path and extension into static App fields. It then sends a
 * "BrowseFileName" message to subscribers and closes the calling page. Loading starts from the
 * constructor without being awaited, so the page reference is stored before it starts.
 */
using System;
using System;
using System. IO;  
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;


namespace Obroto.ViewModels
{
  public class FileBrowserViewModel : ObrotoBaseViewModel
  {
    public string Directory = "sdcard";
    public ObservableRangeCollection<object> FileList;
    /// <summary>
    /// The page used to show alerts and to pop itself off the navigation stack once the file
    /// details are stored.
    /// </summary>
    ContentPage CallingPage = null;

    public FileBrowserViewModel(ContentPage page)
    {
          CallingPage = page;
        FileList = new ObservableRangeCollection<object> ();
        LoadDataAsync ();
    }

    public async void LoadDataAsync()
    {
      if (IsBusy)
        return;
        IsBusy = true;

      try
      {
        FileList.Clear();

        //Assigning file path into view model list
        var list = DependencyService.Get<IDependencyServices> ().GetFolders (Directory);
                FileList.ReplaceRange(list);

		//Getting Selected file data 
		if(FileList.Count!=0)
		{
		    // File details are read only when the folder listing has entries. With an empty
		    // listing nothing is stored, no message is sent and the page stays open.
		    App.BrowseFilename = DependencyService.Get<IDependencyServices> ().GetFilename (Directory);
		    App.BrowseFilelength= DependencyService.Get<IDependencyServices> ().GetFileLength (Directory);
		    App.ImageData = DependencyService.Get<IDependencyServices> ().GetFileContent (Directory);
		    App.ProfilePhotoByte = App.ImageData != null ? App.ImageData : null;
		    App.BrowseFilepath = Directory;
		    App.FileType = Path.GetExtension (Directory);
                // The message is sent after the App fields are filled, so subscribers read the new
                // values.
                MessagingCenter.Send(new FileBrowser(), "BrowseFileName");
		        // A zero length is reported as an empty folder. Otherwise the directory is shown
		        // for confirmation. In both cases the page is popped after the alert is dismissed.
		        if(App.BrowseFilelength==0)
		        {
		          await CallingPage.DisplayAlert ("Alert", "No File In Selected Folder", "OK");
		        }
		        else
		        {
		          await CallingPage.DisplayAlert ("Confirm?", "Selected Directory " + Directory, "OK");
		        }

		    await CallingPage.Navigation.PopAsync ();
		}
      }
      catch (Exception ex)
      {
              SharedUtility.SendExceptionData("FileBrowserViewModel-LoadDataAsync", ex.Message);
      }
      finally
      {
        IsBusy = false;
      }
    }

  }
}
