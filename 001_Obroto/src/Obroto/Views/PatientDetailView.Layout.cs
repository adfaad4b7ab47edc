/*
 * Builds the patient detail page entirely in code: a scroll view holds a stack of rounded boxes
 * for patient info, agency, clinicians, frequency, other clinicians and documents. Nearly every
 * label text and many IsVisible values are bindings by path, so the page shows data only once a
 * BindingContext supplying those properties is set. The static helpers below create the repeated
 * pieces: titles, separators, bound labels, caption rows and tappable icons. The private
 * constructor builds the layout first and then applies iOS safe-area padding.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


using CustomStackLayout.Forms.Plugin;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Acr.UserDialogs;


namespace Obroto.Views
{
	public partial class PatientDetailView : ContentPage
	{
		private Grid GridPatientInfo;
		private Image ImageSignature;
		private Image ImagePhone;
		private Image ImageMap;
		private Image ImageSetting;
		private Image ImageAltContactPhone;
		private Image ImageRNPhone;
		private Image ImageDoctorPhone;
		private RoundedStackLayout SLAgencyInfo;
		private Image ImageAgencyPhone;
		private Image ImageTherapistPhone;
		private Image ImageAssistantPhone;
		private RoundedStackLayout SLFrequency;
		private StackLayout StackLayoutFrequencyView;
		private ListView FrequencyListView;
		private RoundedStackLayout SLTherapitGroup;
		private StackLayout StackLayoutTherapistGroup;
		private ListView PatientGroupChartListView;
		private RoundedStackLayout SLTherapistDocument;
		private StackLayout StackLayoutTherapistDocument;
		private StackLayout StackAddUpdateDocument;
		private Label LabelAddUpdateDocument;
		private ListView TherapistDocumentListView;

		private PatientDetailView()
		{

			InitializeComponent();



			// Only iOS uses safe-area padding, which keeps the header clear of the status bar and
			// notch areas.
			if (Device.RuntimePlatform == Device.iOS)
			{
				this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			}

		}

		/// <summary>
		/// In the header grid, column 0 is Star and takes the remaining width for the title. The
		/// four Auto columns fit their icons, so an icon whose visibility binding hides it frees
		/// its column's width.
		/// </summary>
		private void InitializeComponent()
		{
			this.SetBinding(Page.TitleProperty, "Title");

			// Patient information header
			GridPatientInfo = new Grid { HeightRequest = 35 };
			GridPatientInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			GridPatientInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridPatientInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridPatientInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridPatientInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridPatientInfo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var labelPatientInformation = CreateSectionTitle("Patient Information");
			labelPatientInformation.VerticalOptions = LayoutOptions.Center;
			GridPatientInfo.Children.Add(labelPatientInformation, 0, 0);

			ImageSignature = CreateHeaderIcon("confirmedsignatures.png", null, ImageSignature_Tapped);
			GridPatientInfo.Children.Add(ImageSignature, 1, 0);

			ImagePhone = CreateHeaderIcon("phone.png", "ShowPhoneIcon", ImagePhone_Tapped);
			GridPatientInfo.Children.Add(ImagePhone, 2, 0);

			ImageMap = CreateHeaderIcon("map.png", "ShowAddressIcon", ImageMap_Tapped);
			GridPatientInfo.Children.Add(ImageMap, 3, 0);

			ImageSetting = CreateHeaderIcon("setting.png", null, ImageSetting_Tapped);
			GridPatientInfo.Children.Add(ImageSetting, 4, 0);

			// Patient information content
			var stackPatientInfo = new StackLayout { Padding = new Thickness(5) };
			stackPatientInfo.Children.Add(GridPatientInfo);
			stackPatientInfo.Children.Add(CreateSeparator());

			var labelPatientName = CreateBoundLabel("PatientDetail.PatientDisplayName");
			labelPatientName.StyleClass = new List<string> { "WhiteBoldSize" };
			stackPatientInfo.Children.Add(labelPatientName);

			stackPatientInfo.Children.Add(new Label { Text = "Patient Address", FontAttributes = FontAttributes.Bold });

			var labelPatientAddress = CreateBoundLabel("PatientDetail.PatientAddress");
			AddTapHandler(labelPatientAddress, ImageMap_Tapped);
			stackPatientInfo.Children.Add(labelPatientAddress);

			stackPatientInfo.Children.Add(CreateInfoRow("Patient No", "PatientDetail.PatientNo"));

			var rowSOCDate = CreateInfoRow("SOC Date", "PatientDetail.SOCDate");
			rowSOCDate.SetBinding(VisualElement.IsVisibleProperty, "ShowSOCDate");
			stackPatientInfo.Children.Add(rowSOCDate);

			var rowROCDate = CreateInfoRow("ROC Date", "PatientDetail.ROCDate");
			rowROCDate.SetBinding(VisualElement.IsVisibleProperty, "ShowROCDate");
			stackPatientInfo.Children.Add(rowROCDate);

			stackPatientInfo.Children.Add(CreateInfoRow("Episode", "PatientDetail.CertificateDate"));

			var row30thDay = CreateInfoRow("30th Day", "PatientDetail.EvalDate30");
			row30thDay.SetBinding(VisualElement.IsVisibleProperty, "Show30DayReeval");
			stackPatientInfo.Children.Add(row30thDay);

			stackPatientInfo.Children.Add(CreateInfoRow("DOB", "PatientDetail.DateofBirth"));
			stackPatientInfo.Children.Add(CreateInfoRow("Gender", "PatientDetail.Gender"));

			// Emergency contact
			var stackEmergencyContact = new StackLayout();
			stackEmergencyContact.SetBinding(VisualElement.IsVisibleProperty, "ShowEmergencyContactInfo");
			stackEmergencyContact.Children.Add(new Label
			{
				Text = "Emergency Contact Info",
				StyleClass = new List<string> { "WhiteBoldSize" }
			});

			var labelEmergencyContactName = CreateBoundLabel("PatientDetail.EmergencyContactNameDisplay");
			labelEmergencyContactName.Margin = new Thickness(25, 0, 0, 0);
			labelEmergencyContactName.SetBinding(VisualElement.IsVisibleProperty, "ShowEmergencyContactName");
			stackEmergencyContact.Children.Add(labelEmergencyContactName);

			var stackEmergencyContactPhone = new StackLayout { Orientation = StackOrientation.Horizontal };
			stackEmergencyContactPhone.SetBinding(VisualElement.IsVisibleProperty, "ShowEmergencyContactPhone");
			var labelAltContactPhone = CreateBoundLabel("PatientDetail.AltContactPhone");
			labelAltContactPhone.Margin = new Thickness(25, 0, 0, 0);
			stackEmergencyContactPhone.Children.Add(labelAltContactPhone);
			ImageAltContactPhone = CreatePhoneIcon(null, LayoutOptions.Center, ImageAltContactPhone_Tapped);
			stackEmergencyContactPhone.Children.Add(ImageAltContactPhone);
			stackEmergencyContact.Children.Add(stackEmergencyContactPhone);
			stackPatientInfo.Children.Add(stackEmergencyContact);

			// RN and doctor
			var rowRNName = CreateInfoRow("RN Name", "PatientDetail.RNName");
			ImageRNPhone = CreatePhoneIcon("ShowRNPhoneIcon", LayoutOptions.Center, ImageRNPhone_Tapped);
			rowRNName.Children.Add(ImageRNPhone);
			stackPatientInfo.Children.Add(rowRNName);

			var rowDoctor = CreateInfoRow("Doctor", "PatientDetail.DoctorLastFirstName");
			rowDoctor.SetBinding(VisualElement.IsVisibleProperty, "ShowDoctorName");
			ImageDoctorPhone = CreatePhoneIcon("ShowDoctorPhoneIcon", LayoutOptions.Start, ImageDoctorPhone_Tapped);
			rowDoctor.Children.Add(ImageDoctorPhone);
			stackPatientInfo.Children.Add(rowDoctor);

			// Diagnosis and notes
			stackPatientInfo.Children.Add(new Label { Text = "Diagnosis", FontAttributes = FontAttributes.Bold });
			stackPatientInfo.Children.Add(CreateBoundLabel("PatientDetail.Diagnosis"));

			stackPatientInfo.Children.Add(CreateNoteTitle("Important Notes", Color.FromRgb(212, 13, 36)));
			stackPatientInfo.Children.Add(CreateNoteText("PatientDetail.ImportantPatientNotes"));

			stackPatientInfo.Children.Add(CreateNoteTitle("Additional Notes", Color.FromRgb(211, 107, 35)));
			stackPatientInfo.Children.Add(CreateNoteText("PatientDetail.TherapistNote"));

			stackPatientInfo.Children.Add(CreateNoteTitle("Documentation Notes", Color.FromRgb(211, 107, 35)));
			stackPatientInfo.Children.Add(CreateNoteText("PatientDetail.PatientSpecificNotes"));

			stackPatientInfo.Children.Add(CreateNoteTitle("Recertification Comments", Color.FromRgb(244, 121, 38)));
			var labelRecertificationReason = CreateBoundLabel("PatientDetail.RecertificationReason");
			labelRecertificationReason.HorizontalOptions = LayoutOptions.StartAndExpand;
			stackPatientInfo.Children.Add(labelRecertificationReason);

			var roundPatientInfo = CreateRoundBox();
			roundPatientInfo.Children.Add(stackPatientInfo);

			// Agency info
			SLAgencyInfo = CreateRoundBox();
			var stackAgencyInfo = new StackLayout { Padding = new Thickness(5) };
			stackAgencyInfo.Children.Add(CreateSectionTitle("Agency Info"));
			stackAgencyInfo.Children.Add(CreateSeparator());
			var labelAgencyName = CreateBoundLabel("PatientDetail.AgencyName");
			labelAgencyName.StyleClass = new List<string> { "WhiteBoldSize" };
			stackAgencyInfo.Children.Add(labelAgencyName);

			var rowAgencyContact = new StackLayout { Orientation = StackOrientation.Horizontal };
			rowAgencyContact.Children.Add(new Label { Text = "Contact Person" });
			rowAgencyContact.Children.Add(new Label { Text = ":" });
			rowAgencyContact.Children.Add(CreateBoundLabel("PatientDetail.AgencyContactPerson"));
			ImageAgencyPhone = CreatePhoneIcon("ShowAgencyPhoneIcon", LayoutOptions.Center, ImageAgencyPhone_Tapped);
			rowAgencyContact.Children.Add(ImageAgencyPhone);
			stackAgencyInfo.Children.Add(rowAgencyContact);
			SLAgencyInfo.Children.Add(stackAgencyInfo);

			// Clinician info
			var roundClinicianInfo = CreateRoundBox();
			var stackClinicianInfo = new StackLayout { Padding = new Thickness(5) };
			stackClinicianInfo.Children.Add(CreateSectionTitle("Clinician Info"));
			stackClinicianInfo.Children.Add(CreateSeparator());
			stackClinicianInfo.Children.Add(new Label
			{
				Text = "Clinician",
				StyleClass = new List<string> { "WhiteBoldSize" }
			});
			stackClinicianInfo.Children.Add(CreateIndentedLabel("PatientDetail.TherapistLastFirstName"));
			stackClinicianInfo.Children.Add(CreateIndentedLabel("PatientDetail.TherapistEmail"));

			var rowTherapistPhone = new StackLayout { Orientation = StackOrientation.Horizontal };
			rowTherapistPhone.Children.Add(CreateIndentedLabel("PatientDetail.TherapistPhone"));
			ImageTherapistPhone = CreatePhoneIcon("ShowTherapistPhoneIcon", LayoutOptions.Center, ImageTherapistPhone_Tapped);
			rowTherapistPhone.Children.Add(ImageTherapistPhone);
			stackClinicianInfo.Children.Add(rowTherapistPhone);

			var labelTherapistVisits = CreateIndentedLabel("PatientDetail.TherapistVisitsText");
			labelTherapistVisits.SetBinding(VisualElement.IsVisibleProperty, "PatientDetail.IsTherapistVisitsShow");
			stackClinicianInfo.Children.Add(labelTherapistVisits);

			stackClinicianInfo.Children.Add(new Label
			{
				Text = "Assistant",
				StyleClass = new List<string> { "WhiteBoldSize" }
			});
			stackClinicianInfo.Children.Add(CreateIndentedLabel("PatientDetail.AssistantLastFirstName"));
			stackClinicianInfo.Children.Add(CreateIndentedLabel("PatientDetail.AssistantEmail"));

			var rowAssistantPhone = new StackLayout { Orientation = StackOrientation.Horizontal };
			rowAssistantPhone.Children.Add(CreateIndentedLabel("PatientDetail.AssistantPhone"));
			ImageAssistantPhone = CreatePhoneIcon("ShowAssistantPhoneIcon", LayoutOptions.Center, ImageAssistantPhone_Tapped);
			rowAssistantPhone.Children.Add(ImageAssistantPhone);
			stackClinicianInfo.Children.Add(rowAssistantPhone);

			var labelAssistantVisits = CreateIndentedLabel("PatientDetail.AssistantVisitsText");
			labelAssistantVisits.SetBinding(VisualElement.IsVisibleProperty, "PatientDetail.IsAssistantVisitsShow");
			stackClinicianInfo.Children.Add(labelAssistantVisits);
			roundClinicianInfo.Children.Add(stackClinicianInfo);

			// Frequency info
			SLFrequency = CreateRoundBox();
			SLFrequency.VerticalOptions = LayoutOptions.FillAndExpand;
			StackLayoutFrequencyView = new StackLayout { Padding = new Thickness(5) };
			StackLayoutFrequencyView.Children.Add(CreateSectionTitle("Frequency Info"));
			StackLayoutFrequencyView.Children.Add(CreateSeparator());
			FrequencyListView = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowHeight = 130
			};
			FrequencyListView.ItemSelected += FrequencyListView_ItemSelected;
			FrequencyListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "FrequencyDataList");
			FrequencyListView.ItemTemplate = CreateFrequencyItemTemplate();
			StackLayoutFrequencyView.Children.Add(FrequencyListView);
			SLFrequency.Children.Add(StackLayoutFrequencyView);

			// Other clinicians
			SLTherapitGroup = CreateRoundBox();
			SLTherapitGroup.VerticalOptions = LayoutOptions.FillAndExpand;
			StackLayoutTherapistGroup = new StackLayout { Padding = new Thickness(5) };
			StackLayoutTherapistGroup.Children.Add(CreateSectionTitle("Other Clinicians"));
			StackLayoutTherapistGroup.Children.Add(CreateSeparator());
			PatientGroupChartListView = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasUnevenRows = true
			};
			PatientGroupChartListView.ItemSelected += PatientGroupChartListView_ItemSelected;
			PatientGroupChartListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PatientGroupChart");
			PatientGroupChartListView.ItemTemplate = new DataTemplate(new GroupChartTemplate { root = this }.LoadDataTemplate);
			StackLayoutTherapistGroup.Children.Add(PatientGroupChartListView);
			SLTherapitGroup.Children.Add(StackLayoutTherapistGroup);

			// Patient documents
			SLTherapistDocument = CreateRoundBox();
			SLTherapistDocument.VerticalOptions = LayoutOptions.FillAndExpand;
			StackLayoutTherapistDocument = new StackLayout { Padding = new Thickness(5) };
			StackLayoutTherapistDocument.Children.Add(CreateSectionTitle("Patient Documents"));

			StackAddUpdateDocument = new StackLayout
			{
				HorizontalOptions = LayoutOptions.End,
				Padding = new Thickness(5)
			};
			LabelAddUpdateDocument = new Label
			{
				Text = "Add Document",
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center
			};
			AddTapHandler(LabelAddUpdateDocument, TapAddUpdateDocument_Tapped);
			StackAddUpdateDocument.Children.Add(LabelAddUpdateDocument);
			StackLayoutTherapistDocument.Children.Add(StackAddUpdateDocument);
			StackLayoutTherapistDocument.Children.Add(CreateSeparator());

			TherapistDocumentListView = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasUnevenRows = true,
				HeightRequest = 50
			};
			TherapistDocumentListView.ItemSelected += TherapistDocumentListView_ItemSelected;
			TherapistDocumentListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PatientTherapistDocumentDataList");
			TherapistDocumentListView.ItemTemplate = CreateTherapistDocumentTemplate();
			StackLayoutTherapistDocument.Children.Add(TherapistDocumentListView);
			SLTherapistDocument.Children.Add(StackLayoutTherapistDocument);

			// Page content
			var stackContent = new StackLayout
			{
				Padding = new Thickness(10),
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stackContent.Children.Add(roundPatientInfo);
			stackContent.Children.Add(SLAgencyInfo);
			stackContent.Children.Add(roundClinicianInfo);
			stackContent.Children.Add(SLFrequency);
			stackContent.Children.Add(SLTherapitGroup);
			stackContent.Children.Add(SLTherapistDocument);
			stackContent.Children.Add(new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 50
			});

			Content = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = stackContent
			};
		}

		/// <summary>
		/// Each call adds a new recognizer, so wiring the same view twice would run the handler
		/// twice per tap.
		/// </summary>
		private static void AddTapHandler(View view, EventHandler handler)
		{
			var tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += handler;
			view.GestureRecognizers.Add(tapGesture);
		}

		private static RoundedStackLayout CreateRoundBox()
		{
			return new RoundedStackLayout { StyleClass = new List<string> { "RoundBoxBorder" } };
		}

		private static Label CreateSectionTitle(string text)
		{
			return new Label { Text = text, StyleClass = new List<string> { "LabelForestGreen" } };
		}

		private static BoxView CreateSeparator()
		{
			return new BoxView { StyleClass = new List<string> { "Separator" } };
		}

		/// <summary>
		/// The path resolves against the inherited BindingContext; "PatientDetail.PatientNo" reads
		/// PatientNo from the context's PatientDetail property.
		/// </summary>
		private static Label CreateBoundLabel(string path)
		{
			var label = new Label();
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		private static Label CreateIndentedLabel(string path)
		{
			var label = CreateBoundLabel(path);
			label.Margin = new Thickness(25, 0, 0, 0);
			return label;
		}

		/// <summary>
		/// The fixed 90-unit caption width lines up the colons across rows. Callers may append more
		/// children, such as a phone icon, after the value label.
		/// </summary>
		private static StackLayout CreateInfoRow(string caption, string valuePath)
		{
			var row = new StackLayout { Orientation = StackOrientation.Horizontal };
			row.Children.Add(new Label { Text = caption, WidthRequest = 90 });
			row.Children.Add(new Label { Text = ":" });
			row.Children.Add(CreateBoundLabel(valuePath));
			return row;
		}

		private static Label CreateNoteTitle(string text, Color color)
		{
			return new Label
			{
				Text = text,
				StyleClass = new List<string> { "DashboardLabelTitle" },
				TextColor = color,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
		}

		private static Label CreateNoteText(string path)
		{
			var label = CreateBoundLabel(path);
			label.Margin = new Thickness(0, 0, 10, 0);
			label.HorizontalOptions = LayoutOptions.StartAndExpand;
			return label;
		}

		private static Image CreateHeaderIcon(string source, string visiblePath, EventHandler tapped)
		{
			var image = new Image
			{
				Margin = new Thickness(5),
				Source = source,
				VerticalOptions = LayoutOptions.Center
			};
			// With a null path the icon stays always visible, as with the signature and setting
			// icons.
			if (visiblePath != null)
			{
				image.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			}
			AddTapHandler(image, tapped);
			return image;
		}

		/// <summary>
		/// Every phone icon is 20 high; callers pick Center or Start to align it with its row.
		/// </summary>
		private static Image CreatePhoneIcon(string visiblePath, LayoutOptions verticalOptions, EventHandler tapped)
		{
			var image = new Image
			{
				Source = "phone.png",
				VerticalOptions = verticalOptions,
				HeightRequest = 20
			};
			if (visiblePath != null)
			{
				image.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			}
			AddTapHandler(image, tapped);
			return image;
		}
	}
}
