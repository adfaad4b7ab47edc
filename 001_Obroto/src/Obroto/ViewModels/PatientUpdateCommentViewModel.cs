/*
 * Collects a free-text reason for a patient status change and passes it to the SharedUtility
 * action picked by the comment type given at construction. The constructor sets the page title
 * from that type and keeps the calling page, which the submit handler passes along with the
 * comment. Submitting with an empty comment shows a short error and calls no action.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Obroto.Helpers;
using Obroto.Models;
using Obroto.Services;
using Obroto.Utility;
using Obroto.Views;

namespace Obroto.ViewModels
{
    public class PatientUpdateCommentViewModel : ObrotoBaseViewModel
    {
        public ContentPage CallingPage;

        public ICommand SubmitCommand { get; }
        public string Comment { get; set; }
        public int CommentType { get; set; }

        public PatientUpdateCommentViewModel(ContentPage page, int commentType)
        {
            // A commentType that matches none of the three values leaves Title as the base class
            // has it.
            if (commentType == (int)PageEnumeration.PatientUpdateType.Discharge)
                Title = "Discharge Reason";
            else if (commentType == (int)PageEnumeration.PatientUpdateType.Recertification)
                Title = "Recertification Reason";
            else if (commentType == (int)PageEnumeration.PatientUpdateType.NonAdmit)
                Title = "Non-Admit Reason";
            
            SubmitCommand = new Command(ExecuteSubmitCommand);
            CommentType = commentType;
            CallingPage = page;
        }

        void ExecuteSubmitCommand(object objParameter)
        {
            try
            {
                // IsNullOrEmpty lets a comment made only of spaces through to the action.
                if (string.IsNullOrEmpty(Comment))
                {
                    SharedUtility.ShowError("Please enter comment to proceed.", 2500);
                    return;
                }

                // NonAdmit and Discharge each have their own action. Any other type value goes to
                // Recertification, including values for which the constructor set no title.
                if(CommentType == (int)PageEnumeration.PatientUpdateType.NonAdmit)
                {
                    SharedUtility.NonAdmit(CallingPage,Comment);
                }
                else if (CommentType == (int)PageEnumeration.PatientUpdateType.Discharge)
                {
                    SharedUtility.Discharged(CallingPage, Comment);
                }
                else
                {
                    SharedUtility.Recertification(CallingPage, Comment);
                }
            }
            catch (Exception ex)
            {
                // The catch only passes the exception message, tagged with this method's name, to
                // SendExceptionData.
                SharedUtility.SendExceptionData("PatientUpdateCommentViewModel - ExecuteSubmitCommand", ex.Message);
            }
        }
    }
}
