#pragma warning disable 1591

namespace Obroto.Droid
{
	public partial class Resource
	{
		
		public class Id
		{
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
			
			public const int Block = 2131492947;
			
			public const int CropOverlayView = 2131493110;
			
			public const int CropProgressBar = 2131493111;
			
			public const int Done = 2131493375;
			
			public const int ImageView_image = 2131493109;
			
			public const int Inline = 2131492948;
			
			public const int Month = 2131492944;
			
			public const int Multiple = 2131492941;
			
			public const int Next = 2131493374;
			
			public const int None = 2131492949;
			
			public const int Range = 2131492942;
			
			public const int Single = 2131492943;
			
			public const int Week = 2131492945;
			
			public const int Year = 2131492946;
			
			public const int action0 = 2131493305;
			
			public const int actionButton = 2131493089;
			
			public const int action_bar = 2131492994;
			
			public const int action_bar_activity_content = 2131492865;
			
			public const int action_bar_container = 2131492993;
			
			public const int action_bar_root = 2131492989;
			
			public const int action_bar_spinner = 2131492866;
			
			public const int action_bar_subtitle = 2131492961;
			
			public const int action_bar_title = 2131492960;
			
			public const int action_container = 2131493302;
			
			public const int action_context_bar = 2131492995;
			
			public const int action_divider = 2131493309;
			
			public const int action_image = 2131493303;
			
			public const int action_menu_divider = 2131492867;
			
			public const int action_menu_presenter = 2131492868;
			
			public const int action_mode_bar = 2131492991;
			
			public const int action_mode_bar_stub = 2131492990;
			
			public const int action_mode_close_button = 2131492962;
			
			public const int action_text = 2131493304;
			
			public const int actions = 2131493318;
			
			public const int activity_chooser_view_content = 2131492963;
			
			public const int add = 2131492905;
			
			public const int add_member_to_channel = 2131493370;
			
			public const int adjust_height = 2131492884;
			
			public const int adjust_width = 2131492885;
			
			public const int adminTextView = 2131493100;
			
			public const int alertTitle = 2131492983;
			
			public const int all = 2131492935;
			
			public const int alphabeticImage = 2131493048;
			
			public const int always = 2131492910;
			
			public const int app_bar = 2131493075;
			
			public const int applozicUserProfile = 2131493386;
			
			public const int applozic_call_duration = 2131493037;
			
			public const int applozic_call_image_type = 2131493035;
			
			public const int applozic_call_status = 2131493036;
			
			public const int applozic_call_timing = 2131493038;
			
			public const int applozic_channel_profile_camera = 2131493073;
			
			public const int applozic_custom_message_layout_content = 2131493046;
			
			public const int applozic_datausage_section_rl = 2131493031;
			
			public const int applozic_datausage_verticalline_rl = 2131493032;
			
			public const int applozic_file_info_inner_layout = 2131493053;
			
			public const int applozic_group_member_info = 2131493097;
			
			public const int applozic_group_members = 2131493050;
			
			public const int applozic_group_name = 2131493051;
			
			public const int applozic_group_profile = 2131493351;
			
			public const int applozic_group_profile_camera = 2131493352;
			
			public const int applozic_message_info_attachment_filename = 2131493057;
			
			public const int applozic_message_info_attachment_icon = 2131493056;
			
			public const int applozic_message_info_attachmentview = 2131493054;
			
			public const int applozic_message_info_default_layout = 2131493052;
			
			public const int applozic_message_info_delivered_header_card = 2131493063;
			
			public const int applozic_message_info_delivered_list_card = 2131493064;
			
			public const int applozic_message_info_delivered_list_view = 2131493065;
			
			public const int applozic_message_info_message_text = 2131493059;
			
			public const int applozic_message_info_progress_bar = 2131493055;
			
			public const int applozic_message_info_read_card = 2131493061;
			
			public const int applozic_message_info_read_header_card = 2131493060;
			
			public const int applozic_message_info_read_list = 2131493062;
			
			public const int applozic_notification_section_rl = 2131493026;
			
			public const int applozic_notification_status = 2131493029;
			
			public const int applozic_notification_verticalline_rl = 2131493027;
			
			public const int applozic_profile_data_usage = 2131493033;
			
			public const int applozic_profile_displayname = 2131493017;
			
			public const int applozic_profile_logout = 2131493034;
			
			public const int applozic_profile_notification_heading = 2131493028;
			
			public const int applozic_profile_section_heading = 2131493022;
			
			public const int applozic_profile_section_rl = 2131493019;
			
			public const int applozic_profile_status = 2131493023;
			
			public const int applozic_profile_status_online = 2131493024;
			
			public const int applozic_profile_title = 2131493018;
			
			public const int applozic_profile_verticalline_rl = 2131493020;
			
			public const int applozic_switch_notification = 2131493030;
			
			public const int applozic_user_phone_cardview = 2131493363;
			
			public const int applozic_user_profile = 2131493015;
			
			public const int applozic_user_profile_camera = 2131493016;
			
			public const int applozic_user_status = 2131493360;
			
			public const int applzoic_email_cardview = 2131493361;
			
			public const int applzoic_last_sean_status_cardView = 2131493359;
			
			public const int applzoic_name_cardView = 2131493357;
			
			public const int attach_button = 2131493240;
			
			public const int attached_file = 2131493225;
			
			public const int attachmentIcon = 2131493256;
			
			public const int attachment_download_cancel = 2131493188;
			
			public const int attachment_download_layout = 2131493183;
			
			public const int attachment_download_progress_layout = 2131493187;
			
			public const int attachment_layout = 2131493223;
			
			public const int attachment_preview_layout = 2131493179;
			
			public const int attachment_retry_layout = 2131493190;
			
			public const int attachment_retry_text = 2131493191;
			
			public const int attachment_size_text = 2131493185;
			
			public const int audio_cancel = 2131493195;
			
			public const int audio_mic_imageview = 2131493192;
			
			public const int audio_recording_text = 2131493194;
			
			public const int audio_send = 2131493196;
			
			public const int auto = 2131492889;
			
			public const int beginning = 2131492907;
			
			public const int bottom = 2131492915;
			
			public const int broadcast = 2131493387;
			
			public const int btnLoad = 2131493166;
			
			public const int btnMap = 2131493172;
			
			public const int btnPhone = 2131493171;
			
			public const int btnSave = 2131493167;
			
			public const int btnTitle = 2131493169;
			
			public const int buttonPanel = 2131492970;
			
			public const int cancel_action = 2131493306;
			
			public const int center = 2131492922;
			
			public const int centerCrop = 2131492955;
			
			public const int centerInside = 2131492956;
			
			public const int center_horizontal = 2131492923;
			
			public const int center_vertical = 2131492924;
			
			public const int channelIcon = 2131493072;
			
			public const int channelImage = 2131493077;
			
			public const int channelName = 2131493074;
			
			public const int channelNameCancel = 2131493355;
			
			public const int channelNameOk = 2131493356;
			
			public const int channel_delete_relativeLayout = 2131493086;
			
			public const int channel_exit_relativeLayout = 2131493084;
			
			public const int channel_message = 2131493039;
			
			public const int chart_data_point_content_container = 2131493350;
			
			public const int chart_tooltip_category = 2131493141;
			
			public const int chart_tooltip_pointer = 2131493349;
			
			public const int chart_tooltip_value = 2131493142;
			
			public const int chat_location = 2131493197;
			
			public const int chat_screen_date = 2131493208;
			
			public const int chat_screen_day = 2131493207;
			
			public const int checkbox = 2131492986;
			
			public const int chronometer = 2131493314;
			
			public const int clip_horizontal = 2131492931;
			
			public const int clip_vertical = 2131492932;
			
			public const int close_attachment_layout = 2131493226;
			
			public const int collapseActionView = 2131492911;
			
			public const int contactIcon = 2131493090;
			
			public const int contactImage = 2131493049;
			
			public const int contactNumberTextView = 2131493092;
			
			public const int contact_share_add_btn = 2131493206;
			
			public const int contact_share_emailId = 2131493204;
			
			public const int contact_share_image = 2131493200;
			
			public const int contact_share_layout = 2131493199;
			
			public const int contact_share_tv_name = 2131493202;
			
			public const int contact_share_tv_no = 2131493203;
			
			public const int container = 2131493145;
			
			public const int contentPanel = 2131492973;
			
			public const int content_frame = 2131493299;
			
			public const int contextFrameLayout = 2131493216;
			
			public const int conversation_fragment_pane = 2131493343;
			
			public const int conversation_message = 2131493241;
			
			public const int conversation_scheduler = 2131493101;
			
			public const int conversation_send = 2131493242;
			
			public const int conversations = 2131493378;
			
			public const int coordinator = 2131493146;
			
			public const int createdAtTime = 2131493251;
			
			public const int created_by = 2131493078;
			
			public const int cropImageView = 2131493108;
			
			public const int crop_image_menu_crop = 2131493373;
			
			public const int crop_image_menu_rotate_left = 2131493371;
			
			public const int crop_image_menu_rotate_right = 2131493372;
			
			public const int custom = 2131492980;
			
			public const int customPanel = 2131492979;
			
			public const int custom_button = 2131493377;
			
			public const int dark = 2131492890;
			
			public const int data_form_autocomplete_editor = 2131493112;
			
			public const int data_form_checkbox_editor = 2131493113;
			
			public const int data_form_date_editor = 2131493114;
			
			public const int data_form_decimal_editor = 2131493115;
			
			public const int data_form_editor_container = 2131493123;
			
			public const int data_form_editor_group_container = 2131493118;
			
			public const int data_form_editor_image = 2131493120;
			
			public const int data_form_expandable_group_expand_button = 2131493126;
			
			public const int data_form_group_header = 2131493117;
			
			public const int data_form_group_header_container = 2131493116;
			
			public const int data_form_header_container = 2131493121;
			
			public const int data_form_integer_editor = 2131493127;
			
			public const int data_form_list_editor = 2131493128;
			
			public const int data_form_number_picker_editor = 2131493129;
			
			public const int data_form_rad_autocomplete_editor = 2131493130;
			
			public const int data_form_radio_group = 2131493131;
			
			public const int data_form_root_layout = 2131493132;
			
			public const int data_form_seekbar_editor = 2131493133;
			
			public const int data_form_spinner_editor = 2131493134;
			
			public const int data_form_switch_editor = 2131493135;
			
			public const int data_form_text_editor = 2131493136;
			
			public const int data_form_text_viewer = 2131493137;
			
			public const int data_form_text_viewer_header = 2131493119;
			
			public const int data_form_time_editor = 2131493138;
			
			public const int data_form_toggle_editor = 2131493139;
			
			public const int data_form_validation_container = 2131493124;
			
			public const int data_form_validation_icon = 2131493122;
			
			public const int data_form_validation_message_view = 2131493125;
			
			public const int decor_content_parent = 2131492992;
			
			public const int default_activity_button = 2131492966;
			
			public const int deleteConversation = 2131493382;
			
			public const int delete_channel_button = 2131493087;
			
			public const int design_bottom_sheet = 2131493148;
			
			public const int design_menu_item_action_area = 2131493155;
			
			public const int design_menu_item_action_area_stub = 2131493154;
			
			public const int design_menu_item_text = 2131493153;
			
			public const int design_navigation_view = 2131493152;
			
			public const int dial = 2131493380;
			
			public const int disableHome = 2131492894;
			
			public const int displayName = 2131493098;
			
			public const int displayNameLayout = 2131493091;
			
			public const int divider = 2131493205;
			
			public const int download_image = 2131493184;
			
			public const int edit_channel_name = 2131493369;
			
			public const int edit_query = 2131492996;
			
			public const int edit_text_linear_layout = 2131493238;
			
			public const int email = 2131493362;
			
			public const int emojicons_frame_layout = 2131493245;
			
			public const int emoticons_btn = 2131493239;
			
			public const int emptyConversation = 2131493222;
			
			public const int end = 2131492908;
			
			public const int end_padder = 2131493323;
			
			public const int enterAlways = 2131492917;
			
			public const int enterAlwaysCollapsed = 2131492918;
			
			public const int event_details = 2131493070;
			
			public const int event_title = 2131493069;
			
			public const int exitUntilCollapsed = 2131492919;
			
			public const int exit_channel = 2131493085;
			
			public const int expand_activities_button = 2131492964;
			
			public const int expanded_menu = 2131492985;
			
			public const int extended_sending_option_layout = 2131493227;
			
			public const int fab_start_new = 2131493221;
			
			public const int fill = 2131492933;
			
			public const int fill_horizontal = 2131492934;
			
			public const int fill_vertical = 2131492925;
			
			public const int fitCenter = 2131492957;
			
			public const int @fixed = 2131492937;
			
			public const int footerAd = 2131493013;
			
			public const int forward = 2131493367;
			
			public const int full_screen_image = 2131493209;
			
			public const int full_screen_progress_bar = 2131493210;
			
			public const int galleryImageView = 2131493173;
			
			public const int grid = 2131493178;
			
			public const int groupHeaderCollapseImage = 2131493339;
			
			public const int groupHeaderText = 2131493340;
			
			public const int groupParticipantsTexView = 2131493081;
			
			public const int home = 2131492869;
			
			public const int homeAsUp = 2131492895;
			
			public const int horizontal = 2131492939;
			
			public const int hybrid = 2131492879;
			
			public const int icon = 2131492968;
			
			public const int icon_group = 2131493319;
			
			public const int icon_only = 2131492886;
			
			public const int ifRoom = 2131492912;
			
			public const int image = 2131492965;
			
			public const int imageCancel = 2131493338;
			
			public const int imageView = 2131493157;
			
			public const int imageViewForAttachmentType = 2131493334;
			
			public const int imageViewForPhoto = 2131493337;
			
			public const int imageViewRLayout = 2131493336;
			
			public const int imgIcon = 2131493213;
			
			public const int individual_message_send_layout = 2131493236;
			
			public const int info = 2131493315;
			
			public const int info_broadcast = 2131493247;
			
			public const int inline_event_end = 2131493159;
			
			public const int inline_event_start = 2131493158;
			
			public const int inline_event_title = 2131493160;
			
			public const int isTyping = 2131493235;
			
			public const int item_touch_helper_previous_elevation = 2131492864;
			
			public const int largeLabel = 2131493144;
			
			public const int lastSeenAtTextView = 2131493099;
			
			public const int layout_child_activity = 2131493095;
			
			public const int left = 2131492926;
			
			public const int light = 2131492891;
			
			public const int line1 = 2131493320;
			
			public const int line3 = 2131493321;
			
			public const int linearLayout = 2131493354;
			
			public const int listCardView = 2131493082;
			
			public const int listMode = 2131492892;
			
			public const int list_item = 2131492967;
			
			public const int load_more_progressbar = 2131493248;
			
			public const int loadingImage = 2131493163;
			
			public const int loadingProgressBar = 2131493161;
			
			public const int loadingProgressWheel = 2131493164;
			
			public const int locationIcon = 2131493012;
			
			public const int logout = 2131493390;
			
			public const int mainList = 2131493083;
			
			public const int main_attachment_view = 2131493180;
			
			public const int main_edit_text_linear_layout = 2131493237;
			
			public const int map = 2131493010;
			
			public const int masked = 2131493366;
			
			public const int media_actions = 2131493308;
			
			public const int media_container = 2131493224;
			
			public const int media_download_progress_bar = 2131493189;
			
			public const int media_upload_progress_bar = 2131493186;
			
			public const int menu_search = 2131493376;
			
			public const int message = 2131493257;
			
			public const int messageLayout = 2131493266;
			
			public const int messageList = 2131493219;
			
			public const int messageText = 2131493058;
			
			public const int messageTextInsideLayout = 2131493270;
			
			public const int messageTextLayout = 2131493267;
			
			public const int messageTextView = 2131493335;
			
			public const int messageUnread = 2131493254;
			
			public const int middle = 2131492909;
			
			public const int mini = 2131492936;
			
			public const int mobicom_attachment_cancel_btn = 2131493263;
			
			public const int mobicom_attachment_delete_btn = 2131493176;
			
			public const int mobicom_attachment_edit_text = 2131493262;
			
			public const int mobicom_attachment_file_name = 2131493175;
			
			public const int mobicom_attachment_file_size = 2131493177;
			
			public const int mobicom_attachment_grid_View = 2131493260;
			
			public const int mobicom_attachment_image = 2131493174;
			
			public const int mobicom_attachment_send_btn = 2131493264;
			
			public const int mobicom_multimedia_icon = 2131493211;
			
			public const int mobicom_multimedia_options = 2131493265;
			
			public const int mobicom_multimedia_options1 = 2131493246;
			
			public const int mobicom_multimedia_text = 2131493212;
			
			public const int mr_art = 2131493284;
			
			public const int mr_chooser_list = 2131493273;
			
			public const int mr_chooser_route_desc = 2131493276;
			
			public const int mr_chooser_route_icon = 2131493274;
			
			public const int mr_chooser_route_name = 2131493275;
			
			public const int mr_chooser_title = 2131493272;
			
			public const int mr_close = 2131493281;
			
			public const int mr_control_divider = 2131493287;
			
			public const int mr_control_playback_ctrl = 2131493293;
			
			public const int mr_control_subtitle = 2131493296;
			
			public const int mr_control_title = 2131493295;
			
			public const int mr_control_title_container = 2131493294;
			
			public const int mr_custom_control = 2131493282;
			
			public const int mr_default_control = 2131493283;
			
			public const int mr_dialog_area = 2131493278;
			
			public const int mr_expandable_area = 2131493277;
			
			public const int mr_group_expand_collapse = 2131493297;
			
			public const int mr_media_main_control = 2131493285;
			
			public const int mr_name = 2131493280;
			
			public const int mr_playback_control = 2131493286;
			
			public const int mr_title_bar = 2131493279;
			
			public const int mr_volume_control = 2131493288;
			
			public const int mr_volume_group_list = 2131493289;
			
			public const int mr_volume_item_icon = 2131493291;
			
			public const int mr_volume_slider = 2131493292;
			
			public const int multi_attachment_heading_layout = 2131493261;
			
			public const int multiply = 2131492900;
			
			public const int muteGroup = 2131493388;
			
			public const int my_toolbar = 2131493071;
			
			public const int nameTextLayout = 2131493268;
			
			public const int name_textView = 2131493269;
			
			public const int name_time = 2131493249;
			
			public const int navItemsLayout = 2131493300;
			
			public const int navigationDrawer = 2131493298;
			
			public const int navigationItemText = 2131493301;
			
			public const int navigation_header_container = 2131493151;
			
			public const int never = 2131492913;
			
			public const int newChannelName = 2131493353;
			
			public const int noConversations = 2131493220;
			
			public const int none = 2131492880;
			
			public const int normal = 2131492881;
			
			public const int notification_background = 2131493317;
			
			public const int notification_main_column = 2131493311;
			
			public const int notification_main_column_container = 2131493310;
			
			public const int number_picker_minus = 2131493325;
			
			public const int number_picker_plus = 2131493327;
			
			public const int number_picker_root = 2131493324;
			
			public const int number_picker_view = 2131493326;
			
			public const int off = 2131492952;
			
			public const int on = 2131492953;
			
			public const int onTouch = 2131492954;
			
			public const int onlineTextView = 2131493096;
			
			public const int oval = 2131492958;
			
			public const int pager = 2131493014;
			
			public const int parallax = 2131492929;
			
			public const int parentPanel = 2131492972;
			
			public const int participantsCardView = 2131493080;
			
			public const int phone = 2131493364;
			
			public const int pin = 2131492930;
			
			public const int popup_event_time = 2131493330;
			
			public const int popup_event_title = 2131493331;
			
			public const int preview = 2131493181;
			
			public const int priceTitleTextView = 2131493043;
			
			public const int priceValueTextview = 2131493045;
			
			public const int productImage = 2131493040;
			
			public const int profile_image_relative_layout = 2131493047;
			
			public const int progress_circular = 2131492870;
			
			public const int progress_horizontal = 2131492871;
			
			public const int qtyTitleTextView = 2131493042;
			
			public const int qtyValueTextView = 2131493044;
			
			public const int quick_conversation_fragment_pane = 2131493342;
			
			public const int radio = 2131492950;
			
			public const int rectangle = 2131492959;
			
			public const int refresh = 2131493381;
			
			public const int relativeLayout = 2131493201;
			
			public const int replyNameTextView = 2131493333;
			
			public const int reply_message_layout = 2131493332;
			
			public const int result = 2131493088;
			
			public const int right = 2131492927;
			
			public const int right_icon = 2131493316;
			
			public const int right_side = 2131493312;
			
			public const int rootView = 2131493165;
			
			public const int satellite = 2131492882;
			
			public const int scheduleOption = 2131493231;
			
			public const int scheduleOptionFrame = 2131493230;
			
			public const int schedule_header = 2131493102;
			
			public const int scheduledDate = 2131493105;
			
			public const int scheduledDateText = 2131493104;
			
			public const int scheduledTime = 2131493107;
			
			public const int scheduledTimeText = 2131493106;
			
			public const int screen = 2131492901;
			
			public const int scroll = 2131492920;
			
			public const int scrollIndicatorDown = 2131492978;
			
			public const int scrollIndicatorUp = 2131492974;
			
			public const int scrollView = 2131492975;
			
			public const int scrollable = 2131492938;
			
			public const int search_badge = 2131492998;
			
			public const int search_bar = 2131492997;
			
			public const int search_button = 2131492999;
			
			public const int search_close_btn = 2131493004;
			
			public const int search_edit_frame = 2131493000;
			
			public const int search_go_btn = 2131493006;
			
			public const int search_mag_icon = 2131493001;
			
			public const int search_plate = 2131493002;
			
			public const int search_src_text = 2131493003;
			
			public const int search_voice_btn = 2131493007;
			
			public const int secretMessageSpinnerFrame = 2131493232;
			
			public const int secret_message_spinner = 2131493233;
			
			public const int segmented = 2131492951;
			
			public const int select_dialog_listview = 2131493008;
			
			public const int selectionRequest = 2131493103;
			
			public const int selfDestruct = 2131493259;
			
			public const int sendLocation = 2131493011;
			
			public const int sendTypeFrame = 2131493228;
			
			public const int sendTypeSpinner = 2131493229;
			
			public const int sentOrReceivedIcon = 2131493252;
			
			public const int shareOptions = 2131493368;
			
			public const int shortcut = 2131492987;
			
			public const int showCustom = 2131492896;
			
			public const int showHome = 2131492897;
			
			public const int showTitle = 2131492898;
			
			public const int signatureView = 2131493168;
			
			public const int sliding_pane_layout = 2131493341;
			
			public const int sliding_tabs = 2131493348;
			
			public const int smReceivers = 2131493250;
			
			public const int smTime = 2131493255;
			
			public const int smallLabel = 2131493143;
			
			public const int snackbar_action = 2131493150;
			
			public const int snackbar_text = 2131493149;
			
			public const int snap = 2131492921;
			
			public const int spacer = 2131492971;
			
			public const int spinner_show = 2131493217;
			
			public const int split_action_bar = 2131492872;
			
			public const int src_atop = 2131492902;
			
			public const int src_in = 2131492903;
			
			public const int src_over = 2131492904;
			
			public const int standard = 2131492887;
			
			public const int start = 2131492928;
			
			public const int start_new = 2131493379;
			
			public const int static_mapview = 2131493198;
			
			public const int status = 2131493253;
			
			public const int status_bar_latest_event_content = 2131493307;
			
			public const int status_edit_btn = 2131493021;
			
			public const int status_message_layout = 2131493234;
			
			public const int subTitle = 2131493041;
			
			public const int submenuarrow = 2131492988;
			
			public const int submit_area = 2131493005;
			
			public const int suggestion_img = 2131493344;
			
			public const int suggestion_text = 2131493345;
			
			public const int swipe_container = 2131493218;
			
			public const int switchButton = 2131493025;
			
			public const int tabItemImageView = 2131493347;
			
			public const int tabItemTextView = 2131493346;
			
			public const int tabMode = 2131492893;
			
			public const int tab_layout = 2131493328;
			
			public const int tempForLayoutAdjustment = 2131493271;
			
			public const int terrain = 2131492883;
			
			public const int text = 2131493322;
			
			public const int text1 = 2131493094;
			
			public const int text2 = 2131493093;
			
			public const int textSpacerNoButtons = 2131492977;
			
			public const int textSpacerNoTitle = 2131492976;
			
			public const int textViewStatus = 2131493162;
			
			public const int text_input_password_toggle = 2131493156;
			
			public const int textinput_counter = 2131492876;
			
			public const int textinput_error = 2131492877;
			
			public const int time = 2131493313;
			
			public const int title = 2131492969;
			
			public const int titleDividerNoCustom = 2131492984;
			
			public const int title_template = 2131492982;
			
			public const int toolbar = 2131493079;
			
			public const int toolbar_layout = 2131493076;
			
			public const int toolbar_map_screen = 2131493009;
			
			public const int tooltip_content_container = 2131493140;
			
			public const int top = 2131492916;
			
			public const int topPanel = 2131492981;
			
			public const int touch_outside = 2131493147;
			
			public const int transition_current_scene = 2131492874;
			
			public const int transition_scene_layoutid_cache = 2131492875;
			
			public const int txtName = 2131493214;
			
			public const int txtSubTitle = 2131493170;
			
			public const int txtTitle = 2131493215;
			
			public const int txtcount = 2131493193;
			
			public const int unmuteGroup = 2131493389;
			
			public const int unreadSmsCount = 2131493258;
			
			public const int up = 2131492873;
			
			public const int upload_camera_layout = 2131493067;
			
			public const int upload_gallery_layout = 2131493066;
			
			public const int upload_remove_image_layout = 2131493068;
			
			public const int useLogo = 2131492899;
			
			public const int userBlock = 2131493384;
			
			public const int userName = 2131493358;
			
			public const int userUnBlock = 2131493385;
			
			public const int user_not_able_to_chat_layout = 2131493243;
			
			public const int user_not_able_to_chat_textView = 2131493244;
			
			public const int vertical = 2131492940;
			
			public const int video_call = 2131493383;
			
			public const int video_icon = 2131493182;
			
			public const int viewPager = 2131493329;
			
			public const int view_offset_helper = 2131492878;
			
			public const int visible = 2131493365;
			
			public const int volume_item_container = 2131493290;
			
			public const int wide = 2131492888;
			
			public const int withText = 2131492914;
			
			public const int wrap_content = 2131492906;
		}
		
		public class Integer
		{
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
			
			public const int abc_config_activityDefaultDur = 2131230724;
			
			public const int abc_config_activityShortDur = 2131230725;
			
			public const int app_bar_elevation_anim_duration = 2131230729;
			
			public const int bottom_sheet_slide_duration = 2131230730;
			
			public const int cancel_button_image_alpha = 2131230726;
			
			public const int design_snackbar_text_max_lines = 2131230728;
			
			public const int google_play_services_version = 2131230720;
			
			public const int hide_password_duration = 2131230731;
			
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131230721;
			
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131230722;
			
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131230723;
			
			public const int show_password_duration = 2131230732;
			
			public const int status_bar_notification_info_maxnum = 2131230727;
		}
		
		public class Interpolator
		{
			
			static Interpolator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator()
			{
			}
			
			public const int mr_fast_out_slow_in = 2131099648;
			
			public const int mr_linear_out_slow_in = 2131099649;
		}
	}
}
#pragma warning restore 1591
