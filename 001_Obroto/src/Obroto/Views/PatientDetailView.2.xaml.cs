using Obroto.Constants;
using Obroto.Models;
using Obroto.Views.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Utils;
using Obroto.ViewModels;
using Obroto.CustomControl;
using Telerik.XamarinForms.DataControls.ListView;
using Plugin.Media.Abstractions;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientDetailView : ContentPage
    {
        public PatientDetailView()
        {
            InitializeComponent();

            #region SetBinding For therapist Document Update Delete Tap



            StackAddUpdateDocument.SetBinding(StackLayout.IsVisibleProperty, new Binding("CurrentSelectedTherapistDocument", mode: BindingMode.TwoWay,
                                              converter: new ObjectToBoolInvertedConverter()));


            LabelAddUpdateDocument.SetBinding(Label.TextProperty, new Binding("CurrentSelectedTherapistDocument", mode: BindingMode.TwoWay,
                                              converter: new UpdateTherapistDocumentEnableConverter()));
            #endregion
        }

        private static DataTemplate CreateFrequencyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var frequencyLabel = new Label();
                frequencyLabel.SetBinding(Label.TextProperty, new Binding("FrequencyCode", stringFormat: "Frequency: {0}"));

                var evaluationDateLabel = new Label();
                evaluationDateLabel.SetBinding(Label.TextProperty, new Binding("EvaluationDate", stringFormat: "Eval. Date: {0}"));

                var effectiveDateLabel = new Label();
                effectiveDateLabel.SetBinding(Label.TextProperty, new Binding("EffectiveDate", stringFormat: "Effective Date: {0}"));

                var endDateLabel = new Label();
                endDateLabel.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: "End  Date: {0}"));

                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(10),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                itemLayout.Children.Add(frequencyLabel);
                itemLayout.Children.Add(evaluationDateLabel);
                itemLayout.Children.Add(effectiveDateLabel);
                itemLayout.Children.Add(endDateLabel);

                return new ViewCell { View = itemLayout };
            });
        }

    }
}
