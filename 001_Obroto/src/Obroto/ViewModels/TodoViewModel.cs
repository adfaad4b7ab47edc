/*
 * Loads the therapist's to-do patients for the week chosen by IsNextWeek into a bindable list.
 * LoadItemsCommand, guarded by IsBusy, awaits the static LoadViewModel, which can also be called
 * without a view-model instance and always returns a list, empty on any failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;

namespace Obroto.ViewModels
{
    /// <summary>
    /// To-do patients of this week (isNextWeek 0) or next week (1).
    /// </summary>
    public class TodoViewModel : ObrotoBaseViewModel
    {
        /// <summary>
        /// Read on each run of LoadItemsCommand, so changing it and running the command again loads
        /// the other week.
        /// </summary>
        public int IsNextWeek { get; set; }
        public ObservableRangeCollection<TodoPatientInfoEntity> LstTodo { get; set; }
        public Command LoadItemsCommand { get; set; }

        public TodoViewModel()
        {
            Title = "To Do";
            LstTodo = new ObservableRangeCollection<TodoPatientInfoEntity>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // There is no catch here because LoadViewModel handles its own errors; a failed
                // load therefore clears the shown items instead of keeping them.
                LstTodo.ReplaceRange(await LoadViewModel(IsNextWeek));
            }
            finally
            {
                IsBusy = false;
            }
        }

        public static async Task<List<TodoPatientInfoEntity>> LoadViewModel(int isNextWeek)
        {
            var todoList = new List<TodoPatientInfoEntity>();
            try
            {
                // App.UserType is a bool, sent as 1 or 0.
                var responseData = await new ObrotoServices().ToDoList(App.TherapistId, App.UserType ? 1 : 0, isNextWeek);
                if (responseData.responseCode == ResponseResultCode.OK)
                {
                    todoList = JsonConvert.DeserializeObject<List<TodoPatientInfoEntity>>(responseData.responseData) ?? todoList;
                }
            }
            catch (Exception ex)
            {
                SharedUtility.SendExceptionData("TodoViewModel-LoadViewModel", ex.Message);
            }
            return todoList;
        }
    }
}
