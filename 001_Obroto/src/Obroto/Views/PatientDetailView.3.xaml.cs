using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obroto.Models;
using Obroto.Helpers;

namespace Obroto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientDetailView : ContentPage
    {
        private DataTemplate CreateFrequencyTemplate()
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

                var layout = new StackLayout
                {
                    Padding = new Thickness(25, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(frequencyLabel);
                layout.Children.Add(evaluationDateLabel);
                layout.Children.Add(effectiveDateLabel);
                layout.Children.Add(endDateLabel);

                return new ViewCell { View = layout };
            });
        }

        private DataTemplate CreateTherapistDocumentTemplate()
        {
            return new DataTemplate(() =>
            {
                var captionLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.White
                };
                captionLabel.SetBinding(Label.TextProperty, new Binding("TherapistFileCaption"));

                var buttonViewTherapistDocument = new Button
                {
                    Image = "view_files.png",
                    HeightRequest = 40,
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent
                };
                buttonViewTherapistDocument.SetBinding(Button.CommandParameterProperty, new Binding("TherapistFilePath"));
                buttonViewTherapistDocument.Clicked += ButtonViewTherapistDocument_Clicked;

                var buttonSendTherapistDocument = new Button
                {
                    Image = "send_mail.png",
                    HeightRequest = 40,
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent
                };
                buttonSendTherapistDocument.SetBinding(Button.CommandParameterProperty, new Binding("FileId"));
                buttonSendTherapistDocument.Clicked += ButtonSendTherapistDocument_Clicked;

                var buttonDeleteTherapistDocument = new Button
                {
                    BackgroundColor = Color.Transparent,
                    Image = "delete_button.png"
                };
                buttonDeleteTherapistDocument.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleDeleteButton"));
                buttonDeleteTherapistDocument.SetBinding(Button.CommandParameterProperty, new Binding("FileId"));
                buttonDeleteTherapistDocument.BorderColor = Color.Transparent;
                buttonDeleteTherapistDocument.Clicked += ButtonDeleteTherapistDocument_Clicked;

                var buttonsLayout = new StackLayout
                {
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center
                };
                buttonsLayout.Children.Add(buttonViewTherapistDocument);
                buttonsLayout.Children.Add(buttonSendTherapistDocument);
                buttonsLayout.Children.Add(buttonDeleteTherapistDocument);

                var layout = new StackLayout
                {
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(captionLabel);
                layout.Children.Add(buttonsLayout);

                return new ViewCell { View = layout };
            });
        }
    }
}
