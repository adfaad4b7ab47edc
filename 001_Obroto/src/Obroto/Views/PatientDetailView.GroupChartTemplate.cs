/*
 * Builds, in code, the cell for each row of the patient group chart list: a clinician block, an
 * assistant block and a frequency list, each bound to the row's item. `root` must be set before
 * `LoadDataTemplate` runs, because the cell takes its frequency item template, its selection
 * handler and its phone command source from the owning page. The assistant and frequency blocks,
 * and each phone row, show or hide as a whole through boolean bindings.
 */
namespace Obroto.Views {
    using System.Collections.Generic;
    using Xamarin.Forms;

    public partial class PatientDetailView : ContentPage {
        private sealed class GroupChartTemplate {
            /// <summary>
            /// Must be assigned before `LoadDataTemplate`; a null value throws when the selection
            /// handler is attached.
            /// </summary>
            internal PatientDetailView root;

            /// <summary>
            /// Each call builds a new control tree, so no two rows share controls; all bindings
            /// resolve against the row's binding context.
            /// </summary>
            internal object LoadDataTemplate() {
                ViewCell cell = new ViewCell();
                StackLayout cellLayout = new StackLayout {
                    Padding = new Thickness(2D),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                cellLayout.Children.Add(CreateHeaderLabel("Clinician"));
                cellLayout.Children.Add(CreateIndentedLabel("TherapistLastFirst"));
                cellLayout.Children.Add(CreateIndentedLabel("TherapistEmail"));
                cellLayout.Children.Add(CreatePhoneRow("ShowTherapistPhone", "TherapistPhone"));

                StackLayout assistantLayout = new StackLayout {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The whole assistant block, header included, is hidden when `ShowAssistantSL` is
                // false.
                assistantLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowAssistantSL");
                assistantLayout.Children.Add(CreateHeaderLabel("Assistant"));
                assistantLayout.Children.Add(CreateIndentedLabel("AssistantLastFirst"));
                assistantLayout.Children.Add(CreateIndentedLabel("AssistantEmail"));
                assistantLayout.Children.Add(CreatePhoneRow("ShowAssistantPhone", "AssistantPhone"));
                cellLayout.Children.Add(assistantLayout);

                StackLayout frequencyLayout = new StackLayout {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                frequencyLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowOtherFrequencySL");
                frequencyLayout.Children.Add(CreateHeaderLabel("Frequency Info"));

                // A list nested inside the cell; `RecycleElement` reuses its row views as the
                // inner items scroll.
                ListView frequencyListView = new ListView(ListViewCachingStrategy.RecycleElement) {
                    RowHeight = 130,
                    SeparatorVisibility = SeparatorVisibility.None
                };
                frequencyListView.ItemSelected += root.OtherFrequencyListView_ItemSelected;
                frequencyListView.SetBinding(ListView.ItemsSourceProperty, "FrequencyList");

                // Inner rows use the page's frequency template, so they render the same way as
                // elsewhere on the page.
                frequencyListView.ItemTemplate = root.CreateFrequencyTemplate();

                frequencyLayout.Children.Add(frequencyListView);
                cellLayout.Children.Add(frequencyLayout);
                cell.View = cellLayout;
                return cell;
            }

            private static Label CreateHeaderLabel(string text) {
                // The header text is literal rather than bound, unlike the indented labels.
                Label header = new Label { Text = text };
                header.StyleClass = new List<string> { "WhiteBoldSize" };
                return header;
            }

            private static Label CreateIndentedLabel(string textPath) {
                // The 25-unit left margin indents values under their header.
                Label label = new Label { Margin = new Thickness(25D, 0D, 0D, 0D) };
                label.SetBinding(Label.TextProperty, textPath);
                return label;
            }

            private StackLayout CreatePhoneRow(string visibilityPath, string phonePath) {
                StackLayout phoneLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // Hides the number and the icon together.
                phoneLayout.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
                phoneLayout.Children.Add(CreateIndentedLabel(phonePath));

                Image phoneImage = new Image {
                    Source = "phone.png",
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 20D
                };
                TapGestureRecognizer phoneTap = new TapGestureRecognizer();
                // The source is the outer list, not the row, because the row's context is the
                // item, which does not carry the command.
                phoneTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.TapGestureonPatientGroupPhoneCommand",
                        source: root.PatientGroupChartListView));
                // The command receives the same phone value the label shows.
                phoneTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, phonePath);
                phoneImage.GestureRecognizers.Add(phoneTap);
                phoneLayout.Children.Add(phoneImage);
                return phoneLayout;
            }
        }
    }
}
