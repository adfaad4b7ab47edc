/*
 * A Xamarin.Forms page that collects a days-per-week and weeks count, plus optional evaluation and
 * effective dates, and saves or deletes frequency entries through static AddFrequencyViewModel
 * calls. The constructor stores its three settings, fills both pickers, then loads the view model,
 * which fills the labels, date rows and entry list. Save & Add More saves and reloads with the
 * date rows hidden, while Submit either saves and closes or, when both pickers are unset and
 * entries exist, runs a status update and closes. The viewModel field links loading, validation
 * and form building, and it stays null until the first asynchronous load assigns it.
 */
using Obroto.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Obroto.Models;
using Obroto.Utility;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFrequency : ContentPage
    {
        /// <summary>
        /// Replaced on every LoadPageData call, then read by FormValidationForSaveExit for the
        /// entry count and by FormInfoData for the care end date and date visibility.
        /// </summary>
        private AddFrequencyInfoEntity viewModel;

        private string PageTitle { get; set; }

        private bool IsDateVisible { get; set; }

        /// <summary>
        /// Passed unchanged to LoadViewModel on every reload, together with the title and date
        /// flag.
        /// </summary>
        private bool Reevaluation { get; set; }

        public AddFrequency(string _pageTitle, bool _dateVisible, bool _reevaluation = false)
        {
            InitializeComponent();

            // The matching HideLoading call comes at the end of LoadPageData.
            SharedUtility.ShowLoading("Loading...");

            PageTitle = _pageTitle;
            IsDateVisible = _dateVisible;
            Reevaluation = _reevaluation;

            SharedUtility.ToolbarTopRight(this, true, false, 0);

            // Pickers are filled first so that LoadPageData can reset their selections to
            // "Select".
            LoadFormData();

            LoadPageData();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // When App.UserType is true, the page pops itself as soon as it appears.
            if (App.UserType)
            {
                await Navigation.PopAsync();
            }
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            ((ListView)sender).SelectedItem = null; //de-select the row after tap
        }


        //SERVICE CALL TO SAVE THE FREQUENCY INFORMATION FOR SAVE & ADD MORE BUTTON
        async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            if (FormValidation())
            {
                FrequencySaveInfoEntity saveInfo = FormInfoData();

                // The true flag marks the add-more path, and on success the reload hides the date
                // rows, so FormInfoData sends empty dates for later entries.
                bool saved = await AddFrequencyViewModel.SaveFrequencyData(true, saveInfo, this);

                if (saved)
                {
                    LoadPageData(false);
                }
            }
        }

        //SERVICE CALL TO SAVE THE FREQUENCY INFORMATION
        async void ButtonSubmit_Clicked(object sender, EventArgs e)
        {

            // For example, with both pickers on "Select" and two saved entries this returns true
            // and skips saving, while any chosen picker value sends the form through
            // FormValidation and a save with the false flag.
            bool validationFlag = FormValidationForSaveExit();

            if (validationFlag == false)
            {
                if (FormValidation())
                {
                    FrequencySaveInfoEntity saveInfo = FormInfoData();

                    bool saved = await AddFrequencyViewModel.SaveFrequencyData(false, saveInfo, this);

                    if (saved)
                    {
                        await Navigation.PopAsync();
                    }
                }
            }
            else
            {
                bool frequencyStatusUpdate = await AddFrequencyViewModel.FrequencyStatusUpdate();
                if (frequencyStatusUpdate)
                {
                    await Navigation.PopAsync();
                }
            }
        }

        //SERVICE CALL TO DELETE THE SAVED FREQUENCY
        async void ButtonDelete_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button buttonFrequencyDelete = (Button)sender;
                // App.CallingPage is set to this page before the delete call runs.
                App.CallingPage = this;

                // The button's CommandParameter is converted to the entry id, and a null sender
                // gives id 0.
                await AddFrequencyViewModel.DeleteFrequency((buttonFrequencyDelete != null) ? Convert.ToInt32(buttonFrequencyDelete.CommandParameter) : 0, this);

                // The list reloads with the constructor's date setting, whatever the delete call
                // returned.
                LoadPageData();
            }
            catch (Exception ex)
            {
                // The platform and exception message are reported, and the list is not reloaded.
                SharedUtility.SendExceptionData("AddFrequency-ButtonDelete_Clicked", "Device Type:" + Device.RuntimePlatform + "<br>" + ex.Message);
            }
        }

        private void LoadFormData()
        {

            PickerDayCount.ItemsSource = SharedUtility.DayList();
            PickerWeekCount.ItemsSource = SharedUtility.WeekList();

            // "Select" is the placeholder that both validation methods treat as no choice.
            PickerDayCount.SelectedItem = "Select";
            PickerWeekCount.SelectedItem = "Select";


        }

        private async void LoadPageData(bool _IsDateVisible = true)
        {
            // The _IsDateVisible argument can only hide the date rows, because the constructor's
            // IsDateVisible is what the view model receives.
            viewModel = await AddFrequencyViewModel.LoadViewModel(PageTitle, IsDateVisible, Reevaluation);
            if(_IsDateVisible == false)
            {
                viewModel.IsDateVisible = false;
            }

            Title = viewModel.PageTitle;
            lbPatientName.Text = viewModel.PatientName;
            lbRegisterDate.Text = viewModel.CareStartDate;
            StackEvaluationDate.IsVisible = viewModel.IsDateVisible;
            StackEffectiveDate.IsVisible = viewModel.IsDateVisible;
            ItemsListView.ItemsSource = viewModel.InfoListTempFrequency;

            // Resetting both pickers after each load leaves the form blank after a Save & Add
            // More.
            PickerDayCount.SelectedItem = "Select";
            PickerWeekCount.SelectedItem = "Select";
            SharedUtility.HideLoading();
        }


        #region FORM VALIDATION
        /// <summary>
        /// Checks run in order and stop at the first failure, so only one message is shown. For
        /// example, an empty day list and an unset week picker show just the days message.
        /// </summary>
        private bool FormValidation()
        {
            bool isValid = true;
            if (PickerDayCount == null || PickerDayCount.Items.Count == 0)
            {
                isValid = false;
                SharedUtility.ShowError("Please select Days per week to proceed.", 2500);

            }
            else if (PickerWeekCount == null || PickerWeekCount.Items.Count == 0)
            {
                isValid = false;
                SharedUtility.ShowError("Please select How many weeks to proceed.", 2500);

            }
            else if (PickerDayCount.SelectedIndex == -1 || PickerDayCount.Items[PickerDayCount.SelectedIndex].Trim() == "Select")
            {
                isValid = false;
                SharedUtility.ShowError("Please select Days per week to proceed.", 2500);

            }
            else if (PickerWeekCount.SelectedIndex == -1 || PickerWeekCount.Items[PickerWeekCount.SelectedIndex].Trim() == "Select")
            {
                isValid = false;
                SharedUtility.ShowError("Please select How many weeks to proceed.", 2500);

            }
            return isValid;
        }

        /// <summary>
        /// Returns true only when both pickers are unset and at least one entry is already listed.
        /// </summary>
        private bool FormValidationForSaveExit()
        {
            
            bool validationForSaveExit = false;

            bool dayValidation = false;
            bool weekValidation = false;

            if (PickerDayCount.SelectedIndex == -1 || PickerDayCount.Items[PickerDayCount.SelectedIndex].Trim() == "Select")
            {
                dayValidation = true;
            }
            if (PickerWeekCount.SelectedIndex == -1 || PickerWeekCount.Items[PickerWeekCount.SelectedIndex].Trim() == "Select")
            {
                weekValidation = true;
            }
            if (dayValidation == true && weekValidation == true)
            {
                // With an empty list this stays false, so Submit goes on to FormValidation, which
                // shows the days error.
                if(viewModel.InfoListTempFrequency.Count > 0)
                {
                    validationForSaveExit = true;
                }
            }
            return validationForSaveExit;
        }
        #endregion
        /// <summary>
        /// Call only after FormValidation passes, because both SelectedIndex values are used as
        /// list indexes without a check.
        /// </summary>
        private FrequencySaveInfoEntity FormInfoData()
        {
            FrequencySaveInfoEntity saveInfo = new FrequencySaveInfoEntity();
            saveInfo.PatientId = App.PatientId;
            saveInfo.TherapistId = App.TherapistId;
            saveInfo.CareEndDate = viewModel.CareEndDate;
            saveInfo.DayCount = PickerDayCount.Items[PickerDayCount.SelectedIndex];
            saveInfo.WeekCount = PickerWeekCount.Items[PickerWeekCount.SelectedIndex];

            // The dates stay empty strings whenever the date rows are hidden.
            saveInfo.EvaluationDate = "";
            saveInfo.EffectiveDate = "";
            if (viewModel.IsDateVisible)
            {
                // Dates are formatted by DataFormat.ToMMddyyyy.
                saveInfo.EvaluationDate = (!string.IsNullOrEmpty(Convert.ToString(PickerEvaluationDate.Date))) ? DataFormat.ToMMddyyyy(PickerEvaluationDate.Date) : "";
                saveInfo.EffectiveDate = (!string.IsNullOrEmpty(Convert.ToString(PickerEffectiveDate.Date))) ? DataFormat.ToMMddyyyy(PickerEffectiveDate.Date) : "";
            }
            return saveInfo;
        }
    }
}
