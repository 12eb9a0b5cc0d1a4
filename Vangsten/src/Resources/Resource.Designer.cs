#pragma warning disable 1591

namespace Vangsten {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::Mapsui.UI.Android.Resource.Attribute.start_with_openstreetmap = global::Vangsten.Resource.Attribute.start_with_openstreetmap;
			global::Mapsui.UI.Android.Resource.String.ApplicationName = global::Vangsten.Resource.String.ApplicationName;
			global::Mapsui.UI.Android.Resource.String.Hello = global::Vangsten.Resource.String.Hello;
			global::Mapsui.UI.Android.Resource.Styleable.start_with_openstreetmap_style = global::Vangsten.Resource.Styleable.start_with_openstreetmap_style;
			global::Mapsui.UI.Android.Resource.Styleable.start_with_openstreetmap_style_start_with_openstreetmap = global::Vangsten.Resource.Styleable.start_with_openstreetmap_style_start_with_openstreetmap;
		}
		
		public class Array {
			
			// aapt resource value: 0x7f010000
			public const int battle_types = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int catch_dates = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int settings_push_sound_catch = 2130771970;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f020000
			public const int buttonSize = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int circleCrop = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int colorScheme = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int font = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int fontProviderAuthority = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int fontProviderCerts = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int fontProviderFetchStrategy = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int fontProviderFetchTimeout = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int fontProviderPackage = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int fontProviderQuery = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int fontStyle = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int fontWeight = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int imageAspectRatio = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int imageAspectRatioAdjust = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int scopeUris = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int start_with_openstreetmap = 2130837519;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_embed_tabs = 2130903040;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f040000
			public const int common_google_signin_btn_text_dark = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int common_google_signin_btn_text_dark_default = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int common_google_signin_btn_text_dark_disabled = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int common_google_signin_btn_text_dark_focused = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int common_google_signin_btn_text_dark_pressed = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int common_google_signin_btn_text_light = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int common_google_signin_btn_text_light_default = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int common_google_signin_btn_text_light_disabled = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int common_google_signin_btn_text_light_focused = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int common_google_signin_btn_text_light_pressed = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int common_google_signin_btn_tint = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int notification_action_color_filter = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int notification_icon_bg_color = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int notification_material_background_media_default_color = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int primary_text_default_material_dark = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public const int ripple_material_light = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int secondary_text_default_material_dark = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int secondary_text_default_material_light = 2130968593;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f050000
			public const int compat_button_inset_horizontal_material = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int compat_button_inset_vertical_material = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int compat_button_padding_horizontal_material = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int compat_button_padding_vertical_material = 2131034115;
			
			// aapt resource value: 0x7f050004
			public const int compat_control_corner_material = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int notification_action_icon_size = 2131034117;
			
			// aapt resource value: 0x7f050006
			public const int notification_action_text_size = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int notification_big_circle_margin = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int notification_content_margin_start = 2131034120;
			
			// aapt resource value: 0x7f050009
			public const int notification_large_icon_height = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int notification_large_icon_width = 2131034122;
			
			// aapt resource value: 0x7f05000b
			public const int notification_main_column_padding_top = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public const int notification_media_narrow_margin = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public const int notification_right_icon_size = 2131034125;
			
			// aapt resource value: 0x7f05000e
			public const int notification_right_side_padding_top = 2131034126;
			
			// aapt resource value: 0x7f05000f
			public const int notification_small_icon_background_padding = 2131034127;
			
			// aapt resource value: 0x7f050010
			public const int notification_small_icon_size_as_large = 2131034128;
			
			// aapt resource value: 0x7f050011
			public const int notification_subtext_size = 2131034129;
			
			// aapt resource value: 0x7f050012
			public const int notification_top_pad = 2131034130;
			
			// aapt resource value: 0x7f050013
			public const int notification_top_pad_large_text = 2131034131;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f060000
			public const int ActiveTab = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int bg_border = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int bgr_inputpanel = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int borderbottom = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int bordertopandbottom = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int btn_blank = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int btn_down = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int btn_green = 2131099655;
			
			// aapt resource value: 0x7f060008
			public const int btn_grey = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int btn_header = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int btn_listmenuitem = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int btn_menuicon_information = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int btn_menuicon_settings = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int btn_picker = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int btn_picker_optional = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int btn_profilepic_container = 2131099663;
			
			// aapt resource value: 0x7f060010
			public const int btn_profilepic_default = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int btn_red = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int btn_remove = 2131099666;
			
			// aapt resource value: 0x7f060013
			public const int btn_selector = 2131099667;
			
			// aapt resource value: 0x7f060014
			public const int btn_selector_optional = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int btn_toolbar_states = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int btn_toolbar_states_transp = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int btn_up = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int common_full_open_on_phone = 2131099672;
			
			// aapt resource value: 0x7f060019
			public const int common_google_signin_btn_icon_dark = 2131099673;
			
			// aapt resource value: 0x7f06001a
			public const int common_google_signin_btn_icon_dark_focused = 2131099674;
			
			// aapt resource value: 0x7f06001b
			public const int common_google_signin_btn_icon_dark_normal = 2131099675;
			
			// aapt resource value: 0x7f06001c
			public const int common_google_signin_btn_icon_dark_normal_background = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int common_google_signin_btn_icon_disabled = 2131099677;
			
			// aapt resource value: 0x7f06001e
			public const int common_google_signin_btn_icon_light = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int common_google_signin_btn_icon_light_focused = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int common_google_signin_btn_icon_light_normal = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int common_google_signin_btn_icon_light_normal_background = 2131099681;
			
			// aapt resource value: 0x7f060022
			public const int common_google_signin_btn_text_dark = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int common_google_signin_btn_text_dark_focused = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int common_google_signin_btn_text_dark_normal = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int common_google_signin_btn_text_dark_normal_background = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int common_google_signin_btn_text_disabled = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int common_google_signin_btn_text_light = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int common_google_signin_btn_text_light_focused = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int common_google_signin_btn_text_light_normal = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int common_google_signin_btn_text_light_normal_background = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int crosshair = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int filledborderbottom = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int googleg_disabled_color_18 = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int googleg_standard_color_18 = 2131099694;
			
			// aapt resource value: 0x7f06002f
			public const int header = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int icon_alert = 2131099696;
			
			// aapt resource value: 0x7f060031
			public const int icon_btn_battle = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int icon_btn_battle_active = 2131099698;
			
			// aapt resource value: 0x7f060033
			public const int icon_btn_camera = 2131099699;
			
			// aapt resource value: 0x7f060034
			public const int icon_btn_catch = 2131099700;
			
			// aapt resource value: 0x7f060035
			public const int icon_btn_checkall = 2131099701;
			
			// aapt resource value: 0x7f060036
			public const int icon_btn_sessionstart = 2131099702;
			
			// aapt resource value: 0x7f060037
			public const int icon_btn_sessionstop = 2131099703;
			
			// aapt resource value: 0x7f060038
			public const int icon_btn_settings = 2131099704;
			
			// aapt resource value: 0x7f060039
			public const int icon_btn_statedefault = 2131099705;
			
			// aapt resource value: 0x7f06003a
			public const int icon_btn_statepressed = 2131099706;
			
			// aapt resource value: 0x7f06003b
			public const int icon_checkmark = 2131099707;
			
			// aapt resource value: 0x7f06003c
			public const int icon_info = 2131099708;
			
			// aapt resource value: 0x7f06003d
			public const int icon_input_down = 2131099709;
			
			// aapt resource value: 0x7f06003e
			public const int icon_input_remove = 2131099710;
			
			// aapt resource value: 0x7f06003f
			public const int icon_input_select = 2131099711;
			
			// aapt resource value: 0x7f060040
			public const int icon_input_up = 2131099712;
			
			// aapt resource value: 0x7f060041
			public const int icon_menutoggle = 2131099713;
			
			// aapt resource value: 0x7f060042
			public const int icon_notification = 2131099714;
			
			// aapt resource value: 0x7f060043
			public const int icon_start = 2131099715;
			
			// aapt resource value: 0x7f060044
			public const int listview_btn_remove = 2131099716;
			
			// aapt resource value: 0x7f060045
			public const int listview_divider = 2131099717;
			
			// aapt resource value: 0x7f060046
			public const int menu_berichten = 2131099718;
			
			// aapt resource value: 0x7f060047
			public const int menu_information = 2131099719;
			
			// aapt resource value: 0x7f060048
			public const int menu_mijnvismaten = 2131099720;
			
			// aapt resource value: 0x7f060049
			public const int menu_reacties = 2131099721;
			
			// aapt resource value: 0x7f06004a
			public const int menu_settings = 2131099722;
			
			// aapt resource value: 0x7f06004b
			public const int menu_vangsten = 2131099723;
			
			// aapt resource value: 0x7f06004c
			public const int notification_action_background = 2131099724;
			
			// aapt resource value: 0x7f06004d
			public const int notification_bg = 2131099725;
			
			// aapt resource value: 0x7f06004e
			public const int notification_bg_low = 2131099726;
			
			// aapt resource value: 0x7f06004f
			public const int notification_bg_low_normal = 2131099727;
			
			// aapt resource value: 0x7f060050
			public const int notification_bg_low_pressed = 2131099728;
			
			// aapt resource value: 0x7f060051
			public const int notification_bg_normal = 2131099729;
			
			// aapt resource value: 0x7f060052
			public const int notification_bg_normal_pressed = 2131099730;
			
			// aapt resource value: 0x7f060053
			public const int notification_icon_background = 2131099731;
			
			// aapt resource value: 0x7f060054
			public const int notification_template_icon_bg = 2131099732;
			
			// aapt resource value: 0x7f060055
			public const int notification_template_icon_low_bg = 2131099733;
			
			// aapt resource value: 0x7f060056
			public const int notification_tile_bg = 2131099734;
			
			// aapt resource value: 0x7f060057
			public const int notify_panel_notification_icon_bg = 2131099735;
			
			// aapt resource value: 0x7f060058
			public const int splashimage = 2131099736;
			
			// aapt resource value: 0x7f060059
			public const int supporter_groot = 2131099737;
			
			// aapt resource value: 0x7f06005a
			public const int tab_actueel = 2131099738;
			
			// aapt resource value: 0x7f06005b
			public const int tab_actueel_selected = 2131099739;
			
			// aapt resource value: 0x7f06005c
			public const int tab_actueel_unselected = 2131099740;
			
			// aapt resource value: 0x7f06005d
			public const int tab_badge = 2131099741;
			
			// aapt resource value: 0x7f06005e
			public const int tab_mijn = 2131099742;
			
			// aapt resource value: 0x7f06005f
			public const int tab_mijn_selected = 2131099743;
			
			// aapt resource value: 0x7f060060
			public const int tab_mijn_unselected = 2131099744;
			
			// aapt resource value: 0x7f060061
			public const int tab_mooiste = 2131099745;
			
			// aapt resource value: 0x7f060062
			public const int tab_mooiste_selected = 2131099746;
			
			// aapt resource value: 0x7f060063
			public const int tab_mooiste_unselected = 2131099747;
			
			// aapt resource value: 0x7f060064
			public const int tab_notificaties = 2131099748;
			
			// aapt resource value: 0x7f060065
			public const int tab_notifications_selected = 2131099749;
			
			// aapt resource value: 0x7f060066
			public const int tab_notifications_unselected = 2131099750;
			
			// aapt resource value: 0x7f060067
			public const int tab_selected = 2131099751;
			
			// aapt resource value: 0x7f060068
			public const int tab_separator = 2131099752;
			
			// aapt resource value: 0x7f060069
			public const int tab_vismaten = 2131099753;
			
			// aapt resource value: 0x7f06006a
			public const int tab_vismaten_selected = 2131099754;
			
			// aapt resource value: 0x7f06006b
			public const int tab_vismaten_unselected = 2131099755;
			
			// aapt resource value: 0x7f06006c
			public const int themesplash = 2131099756;
			
			// aapt resource value: 0x7f06006d
			public const int Thumbs = 2131099757;
			
			// aapt resource value: 0x7f06006e
			public const int twitterlogo = 2131099758;
			
			// aapt resource value: 0x7f06006f
			public const int activebattle = 2131099759;
			
			// aapt resource value: 0x7f060070
			public const int activesession = 2131099760;
			
			// aapt resource value: 0x7f060071
			public const int battle = 2131099761;
			
			// aapt resource value: 0x7f060072
			public const int logo64 = 2131099762;
			
			// aapt resource value: 0x7f060073
			public const int logsession = 2131099763;
			
			// aapt resource value: 0x7f060074
			public const int no_image = 2131099764;
			
			// aapt resource value: 0x7f060075
			public const int question_mark = 2131099765;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f070000
			public const int AcceptPanel = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int AccountLabel = 2131165185;
			
			// aapt resource value: 0x7f070085
			public const int action0 = 2131165317;
			
			// aapt resource value: 0x7f07008a
			public const int actions = 2131165322;
			
			// aapt resource value: 0x7f070086
			public const int action_container = 2131165318;
			
			// aapt resource value: 0x7f070087
			public const int action_divider = 2131165319;
			
			// aapt resource value: 0x7f070088
			public const int action_image = 2131165320;
			
			// aapt resource value: 0x7f070089
			public const int action_text = 2131165321;
			
			// aapt resource value: 0x7f070002
			public const int ActiveChk = 2131165186;
			
			// aapt resource value: 0x7f07008b
			public const int adjust_height = 2131165323;
			
			// aapt resource value: 0x7f07008c
			public const int adjust_width = 2131165324;
			
			// aapt resource value: 0x7f07008d
			public const int alternative = 2131165325;
			
			// aapt resource value: 0x7f07008e
			public const int appheadersection = 2131165326;
			
			// aapt resource value: 0x7f07008f
			public const int @async = 2131165327;
			
			// aapt resource value: 0x7f070090
			public const int auto = 2131165328;
			
			// aapt resource value: 0x7f070003
			public const int BaitSpecsPanel = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int BioLabel = 2131165188;
			
			// aapt resource value: 0x7f070091
			public const int blocking = 2131165329;
			
			// aapt resource value: 0x7f070092
			public const int btncheckall = 2131165330;
			
			// aapt resource value: 0x7f070005
			public const int BuddyImage = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int ButtonForgot = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int ButtonLicense = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int ButtonLogin = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int ButtonQuestions = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int ButtonRequest = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int ButtonSignup = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int ButtonSignupContinue = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int CancelBtn = 2131165197;
			
			// aapt resource value: 0x7f070093
			public const int cancel_action = 2131165331;
			
			// aapt resource value: 0x7f07000e
			public const int Caption = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int CatchStepPanel = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int ChallengerImg = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int ChallengerNameText = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int ChallengerScoreText = 2131165202;
			
			// aapt resource value: 0x7f070094
			public const int chronometer = 2131165332;
			
			// aapt resource value: 0x7f070013
			public const int ClearOptional = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int CopyLastOptional = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int CountDown = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int CountUp = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int CrossHair = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int CurrentLabel = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int CurrentPanel = 2131165209;
			
			// aapt resource value: 0x7f070095
			public const int dark = 2131165333;
			
			// aapt resource value: 0x7f07001a
			public const int DatePicker = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int DateSpinner = 2131165211;
			
			// aapt resource value: 0x7f07001c
			public const int DepthPanel = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int EditBio = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int EditCity = 2131165214;
			
			// aapt resource value: 0x7f07001f
			public const int EditEmail = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int EditEquipment = 2131165216;
			
			// aapt resource value: 0x7f070022
			public const int EditFirstname = 2131165218;
			
			// aapt resource value: 0x7f070021
			public const int EditFirstName = 2131165217;
			
			// aapt resource value: 0x7f070024
			public const int EditLastname = 2131165220;
			
			// aapt resource value: 0x7f070023
			public const int EditLastName = 2131165219;
			
			// aapt resource value: 0x7f070025
			public const int EditMd5pw = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int EndDatePicker = 2131165222;
			
			// aapt resource value: 0x7f070096
			public const int end_padder = 2131165334;
			
			// aapt resource value: 0x7f070027
			public const int EqiupmentLabel = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int FirstNameLabel = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int FishRecToggle = 2131165225;
			
			// aapt resource value: 0x7f070097
			public const int forever = 2131165335;
			
			// aapt resource value: 0x7f070098
			public const int header = 2131165336;
			
			// aapt resource value: 0x7f07002a
			public const int HintText = 2131165226;
			
			// aapt resource value: 0x7f070099
			public const int icon = 2131165337;
			
			// aapt resource value: 0x7f07009a
			public const int icon_group = 2131165338;
			
			// aapt resource value: 0x7f07009b
			public const int icon_only = 2131165339;
			
			// aapt resource value: 0x7f07009c
			public const int info = 2131165340;
			
			// aapt resource value: 0x7f07002b
			public const int InfoLabel = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int InputBaitSize = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int InputCatchDepth = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int InputComment = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int InputCount = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int InputLength = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int InputWaterDepth = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int InputWeight = 2131165234;
			
			// aapt resource value: 0x7f07009d
			public const int italic = 2131165341;
			
			// aapt resource value: 0x7f070033
			public const int ItemDeleteBtn = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int ItemImg = 2131165236;
			
			// aapt resource value: 0x7f070035
			public const int LastNameLabel = 2131165237;
			
			// aapt resource value: 0x7f070036
			public const int LeftBtn = 2131165238;
			
			// aapt resource value: 0x7f07009e
			public const int light = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int line1 = 2131165343;
			
			// aapt resource value: 0x7f0700a0
			public const int line3 = 2131165344;
			
			// aapt resource value: 0x7f0700a1
			public const int linearLayout2 = 2131165345;
			
			// aapt resource value: 0x7f070037
			public const int LinkBtn = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int ListView = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int LocationsChk = 2131165241;
			
			// aapt resource value: 0x7f0700a2
			public const int mainbuttons = 2131165346;
			
			// aapt resource value: 0x7f07003a
			public const int MainPanel = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int MapHolder = 2131165243;
			
			// aapt resource value: 0x7f0700a3
			public const int maprow = 2131165347;
			
			// aapt resource value: 0x7f07003c
			public const int MapView = 2131165244;
			
			// aapt resource value: 0x7f0700a4
			public const int media_actions = 2131165348;
			
			// aapt resource value: 0x7f0700a5
			public const int menubtnbattle = 2131165349;
			
			// aapt resource value: 0x7f0700a6
			public const int menubtncatch = 2131165350;
			
			// aapt resource value: 0x7f0700a7
			public const int menubtnprofilepic = 2131165351;
			
			// aapt resource value: 0x7f0700a8
			public const int menubtnprofilepicContainer = 2131165352;
			
			// aapt resource value: 0x7f0700a9
			public const int menubtnsession = 2131165353;
			
			// aapt resource value: 0x7f0700aa
			public const int menubtnsettings = 2131165354;
			
			// aapt resource value: 0x7f0700ab
			public const int newbaitbrand = 2131165355;
			
			// aapt resource value: 0x7f0700ac
			public const int newbaitname = 2131165356;
			
			// aapt resource value: 0x7f0700ad
			public const int newbaitsavebtn = 2131165357;
			
			// aapt resource value: 0x7f0700ae
			public const int newbaittype = 2131165358;
			
			// aapt resource value: 0x7f0700af
			public const int newfishbtn = 2131165359;
			
			// aapt resource value: 0x7f0700b0
			public const int newfishname = 2131165360;
			
			// aapt resource value: 0x7f0700b1
			public const int newfishpanel = 2131165361;
			
			// aapt resource value: 0x7f0700b2
			public const int newfishsavebtn = 2131165362;
			
			// aapt resource value: 0x7f07003d
			public const int NewPanel = 2131165245;
			
			// aapt resource value: 0x7f0700b3
			public const int none = 2131165363;
			
			// aapt resource value: 0x7f0700b4
			public const int normal = 2131165364;
			
			// aapt resource value: 0x7f0700b5
			public const int notification_background = 2131165365;
			
			// aapt resource value: 0x7f0700b6
			public const int notification_main_column = 2131165366;
			
			// aapt resource value: 0x7f0700b7
			public const int notification_main_column_container = 2131165367;
			
			// aapt resource value: 0x7f07003e
			public const int OpponentImg = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int OpponentNameText = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int OpponentScoreText = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int OptionalStepPanel = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int PicLabel = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int Picture1 = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int Picture2 = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int Picture3 = 2131165253;
			
			// aapt resource value: 0x7f070046
			public const int Picture4 = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int Picture5 = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int PictureDelete1 = 2131165256;
			
			// aapt resource value: 0x7f070049
			public const int PictureDelete2 = 2131165257;
			
			// aapt resource value: 0x7f07004a
			public const int PictureDelete3 = 2131165258;
			
			// aapt resource value: 0x7f07004b
			public const int PictureDelete4 = 2131165259;
			
			// aapt resource value: 0x7f07004c
			public const int PictureDelete5 = 2131165260;
			
			// aapt resource value: 0x7f07004d
			public const int PositionStatus = 2131165261;
			
			// aapt resource value: 0x7f07004e
			public const int PrivateDataChk = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int RefreshWeather = 2131165263;
			
			// aapt resource value: 0x7f0700b8
			public const int relativeLayout1 = 2131165368;
			
			// aapt resource value: 0x7f070050
			public const int RightBtn = 2131165264;
			
			// aapt resource value: 0x7f0700b9
			public const int right_icon = 2131165369;
			
			// aapt resource value: 0x7f0700ba
			public const int right_side = 2131165370;
			
			// aapt resource value: 0x7f070051
			public const int SaveBtn = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int ScoreStatusLabel = 2131165266;
			
			// aapt resource value: 0x7f070053
			public const int ScrollView = 2131165267;
			
			// aapt resource value: 0x7f0700bb
			public const int scrollView1 = 2131165371;
			
			// aapt resource value: 0x7f070054
			public const int SearchText = 2131165268;
			
			// aapt resource value: 0x7f070055
			public const int SelectBait = 2131165269;
			
			// aapt resource value: 0x7f070056
			public const int SelectBaitColour = 2131165270;
			
			// aapt resource value: 0x7f070057
			public const int SelectBuddy = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int SelectDateEnd = 2131165272;
			
			// aapt resource value: 0x7f070059
			public const int SelectEndDate = 2131165273;
			
			// aapt resource value: 0x7f07005a
			public const int SelectFish = 2131165274;
			
			// aapt resource value: 0x7f07005b
			public const int SelectMethod = 2131165275;
			
			// aapt resource value: 0x7f07005c
			public const int SelectRods = 2131165276;
			
			// aapt resource value: 0x7f07005d
			public const int SelectSpecies = 2131165277;
			
			// aapt resource value: 0x7f07005e
			public const int SelectState = 2131165278;
			
			// aapt resource value: 0x7f07005f
			public const int SelectTechnique = 2131165279;
			
			// aapt resource value: 0x7f070060
			public const int SelectTime = 2131165280;
			
			// aapt resource value: 0x7f070061
			public const int SelectTimeEnd = 2131165281;
			
			// aapt resource value: 0x7f070062
			public const int SelectType = 2131165282;
			
			// aapt resource value: 0x7f070063
			public const int SelectWatertype = 2131165283;
			
			// aapt resource value: 0x7f070064
			public const int SharePictureToggleOff = 2131165284;
			
			// aapt resource value: 0x7f070065
			public const int SharePictureToggleOn = 2131165285;
			
			// aapt resource value: 0x7f070066
			public const int SizeClassSpinner = 2131165286;
			
			// aapt resource value: 0x7f070067
			public const int SizeInputToggleClass = 2131165287;
			
			// aapt resource value: 0x7f070068
			public const int SizeInputToggleExact = 2131165288;
			
			// aapt resource value: 0x7f070069
			public const int SpecRecInfo = 2131165289;
			
			// aapt resource value: 0x7f07006a
			public const int SpecRecResult = 2131165290;
			
			// aapt resource value: 0x7f07006b
			public const int SpecRecStatus = 2131165291;
			
			// aapt resource value: 0x7f0700bc
			public const int standard = 2131165372;
			
			// aapt resource value: 0x7f07006c
			public const int StartPanel = 2131165292;
			
			// aapt resource value: 0x7f07006d
			public const int StateLabel = 2131165293;
			
			// aapt resource value: 0x7f07006e
			public const int StatusBtn = 2131165294;
			
			// aapt resource value: 0x7f07006f
			public const int StatusLabel = 2131165295;
			
			// aapt resource value: 0x7f070070
			public const int StatusPanel = 2131165296;
			
			// aapt resource value: 0x7f0700bd
			public const int status_bar_latest_event_content = 2131165373;
			
			// aapt resource value: 0x7f070071
			public const int SubTitle = 2131165297;
			
			// aapt resource value: 0x7f0700be
			public const int subtitle = 2131165374;
			
			// aapt resource value: 0x7f070072
			public const int SubtitleLabel = 2131165298;
			
			// aapt resource value: 0x7f0700bf
			public const int text = 2131165375;
			
			// aapt resource value: 0x7f0700c0
			public const int text2 = 2131165376;
			
			// aapt resource value: 0x7f070073
			public const int TextLabel = 2131165299;
			
			// aapt resource value: 0x7f0700c1
			public const int textView2 = 2131165377;
			
			// aapt resource value: 0x7f070074
			public const int TextViewClose = 2131165300;
			
			// aapt resource value: 0x7f070075
			public const int TextViewMessage = 2131165301;
			
			// aapt resource value: 0x7f070076
			public const int TextViewTitle = 2131165302;
			
			// aapt resource value: 0x7f0700c2
			public const int time = 2131165378;
			
			// aapt resource value: 0x7f0700c3
			public const int title = 2131165379;
			
			// aapt resource value: 0x7f070077
			public const int Title = 2131165303;
			
			// aapt resource value: 0x7f070078
			public const int TitleLabel = 2131165304;
			
			// aapt resource value: 0x7f070079
			public const int TitleView = 2131165305;
			
			// aapt resource value: 0x7f07007a
			public const int TypeBtn = 2131165306;
			
			// aapt resource value: 0x7f0700c4
			public const int unknownfishbtn = 2131165380;
			
			// aapt resource value: 0x7f07007b
			public const int UsePreviousLocation = 2131165307;
			
			// aapt resource value: 0x7f07007c
			public const int WaterStepPanel = 2131165308;
			
			// aapt resource value: 0x7f07007d
			public const int WeatherPressure = 2131165309;
			
			// aapt resource value: 0x7f07007e
			public const int WeatherStatus = 2131165310;
			
			// aapt resource value: 0x7f07007f
			public const int WeatherTemp = 2131165311;
			
			// aapt resource value: 0x7f070080
			public const int WeatherWindDirection = 2131165312;
			
			// aapt resource value: 0x7f070081
			public const int WeatherWindForce = 2131165313;
			
			// aapt resource value: 0x7f0700c5
			public const int webview = 2131165381;
			
			// aapt resource value: 0x7f070082
			public const int WeightInputToggleGrams = 2131165314;
			
			// aapt resource value: 0x7f070083
			public const int WeightInputToggleKilograms = 2131165315;
			
			// aapt resource value: 0x7f070084
			public const int WeightInputTogglePounds = 2131165316;
			
			// aapt resource value: 0x7f0700c6
			public const int wide = 2131165382;
			
			// aapt resource value: 0x7f0700c7
			public const int ChallengerNameLabel = 2131165383;
			
			// aapt resource value: 0x7f0700c8
			public const int ChallengerPicture = 2131165384;
			
			// aapt resource value: 0x7f0700c9
			public const int ChallengerScoreLabel = 2131165385;
			
			// aapt resource value: 0x7f0700ca
			public const int HeaderSection = 2131165386;
			
			// aapt resource value: 0x7f0700cb
			public const int OpponentNameLabel = 2131165387;
			
			// aapt resource value: 0x7f0700cc
			public const int OpponentPicture = 2131165388;
			
			// aapt resource value: 0x7f0700cd
			public const int OpponentScoreLabel = 2131165389;
			
			// aapt resource value: 0x7f0700ce
			public const int accountLabelEditor = 2131165390;
			
			// aapt resource value: 0x7f0700cf
			public const int baitButton = 2131165391;
			
			// aapt resource value: 0x7f0700d0
			public const int baitColourButton = 2131165392;
			
			// aapt resource value: 0x7f0700d1
			public const int baitSizeText = 2131165393;
			
			// aapt resource value: 0x7f0700d2
			public const int baitSpecsPanel = 2131165394;
			
			// aapt resource value: 0x7f0700d3
			public const int btnApply = 2131165395;
			
			// aapt resource value: 0x7f0700d4
			public const int btnBattle = 2131165396;
			
			// aapt resource value: 0x7f0700d5
			public const int btnFangst = 2131165397;
			
			// aapt resource value: 0x7f0700d6
			public const int btnSessie = 2131165398;
			
			// aapt resource value: 0x7f0700d7
			public const int btnSettings = 2131165399;
			
			// aapt resource value: 0x7f0700d8
			public const int buddyBtn = 2131165400;
			
			// aapt resource value: 0x7f0700d9
			public const int buddyButton = 2131165401;
			
			// aapt resource value: 0x7f0700da
			public const int cancelButton = 2131165402;
			
			// aapt resource value: 0x7f0700db
			public const int catchDepthText = 2131165403;
			
			// aapt resource value: 0x7f0700dc
			public const int catchStepPanel = 2131165404;
			
			// aapt resource value: 0x7f0700dd
			public const int clearOptionalBtn = 2131165405;
			
			// aapt resource value: 0x7f0700de
			public const int commentsText = 2131165406;
			
			// aapt resource value: 0x7f0700df
			public const int copyOptionalBtn = 2131165407;
			
			// aapt resource value: 0x7f0700e0
			public const int countDownButton = 2131165408;
			
			// aapt resource value: 0x7f0700e1
			public const int countText = 2131165409;
			
			// aapt resource value: 0x7f0700e2
			public const int countUpButton = 2131165410;
			
			// aapt resource value: 0x7f0700e3
			public const int crosshair = 2131165411;
			
			// aapt resource value: 0x7f0700e4
			public const int datePicker = 2131165412;
			
			// aapt resource value: 0x7f0700e5
			public const int dateSpinner = 2131165413;
			
			// aapt resource value: 0x7f0700e6
			public const int editBio = 2131165414;
			
			// aapt resource value: 0x7f0700e7
			public const int editCity = 2131165415;
			
			// aapt resource value: 0x7f0700e8
			public const int editEquipment = 2131165416;
			
			// aapt resource value: 0x7f0700e9
			public const int editFirstName = 2131165417;
			
			// aapt resource value: 0x7f0700ea
			public const int editLastName = 2131165418;
			
			// aapt resource value: 0x7f0700eb
			public const int editState = 2131165419;
			
			// aapt resource value: 0x7f0700ec
			public const int editcatch = 2131165420;
			
			// aapt resource value: 0x7f0700ed
			public const int email = 2131165421;
			
			// aapt resource value: 0x7f0700ee
			public const int endDatePicker = 2131165422;
			
			// aapt resource value: 0x7f0700ef
			public const int endDateSpinner = 2131165423;
			
			// aapt resource value: 0x7f0700f0
			public const int firstname = 2131165424;
			
			// aapt resource value: 0x7f0700f1
			public const int fishButton = 2131165425;
			
			// aapt resource value: 0x7f0700f2
			public const int forgotbutton = 2131165426;
			
			// aapt resource value: 0x7f0700f3
			public const int googleMail = 2131165427;
			
			// aapt resource value: 0x7f0700f4
			public const int groupPageTitle = 2131165428;
			
			// aapt resource value: 0x7f0700f5
			public const int item_delete = 2131165429;
			
			// aapt resource value: 0x7f0700f6
			public const int item_image = 2131165430;
			
			// aapt resource value: 0x7f0700f7
			public const int item_info = 2131165431;
			
			// aapt resource value: 0x7f0700f8
			public const int item_title = 2131165432;
			
			// aapt resource value: 0x7f0700f9
			public const int ivProfielImg = 2131165433;
			
			// aapt resource value: 0x7f0700fa
			public const int lastname = 2131165434;
			
			// aapt resource value: 0x7f0700fb
			public const int leftBtn = 2131165435;
			
			// aapt resource value: 0x7f0700fc
			public const int lengthText = 2131165436;
			
			// aapt resource value: 0x7f0700fd
			public const int licenceHyperLink = 2131165437;
			
			// aapt resource value: 0x7f0700fe
			public const int linkBtn = 2131165438;
			
			// aapt resource value: 0x7f0700ff
			public const int loader = 2131165439;
			
			// aapt resource value: 0x7f070100
			public const int loginbutton = 2131165440;
			
			// aapt resource value: 0x7f070101
			public const int mainInputView = 2131165441;
			
			// aapt resource value: 0x7f070102
			public const int mainScrollView = 2131165442;
			
			// aapt resource value: 0x7f070103
			public const int map = 2131165443;
			
			// aapt resource value: 0x7f070104
			public const int mapholder = 2131165444;
			
			// aapt resource value: 0x7f070105
			public const int methodButton = 2131165445;
			
			// aapt resource value: 0x7f070106
			public const int nameTextView = 2131165446;
			
			// aapt resource value: 0x7f070107
			public const int optionalStepPanel = 2131165447;
			
			// aapt resource value: 0x7f070108
			public const int password = 2131165448;
			
			// aapt resource value: 0x7f070109
			public const int pictureDeleteControl1 = 2131165449;
			
			// aapt resource value: 0x7f07010a
			public const int pictureDeleteControl2 = 2131165450;
			
			// aapt resource value: 0x7f07010b
			public const int pictureDeleteControl3 = 2131165451;
			
			// aapt resource value: 0x7f07010c
			public const int pictureDeleteControl4 = 2131165452;
			
			// aapt resource value: 0x7f07010d
			public const int pictureDeleteControl5 = 2131165453;
			
			// aapt resource value: 0x7f07010e
			public const int pictureSelectControl1 = 2131165454;
			
			// aapt resource value: 0x7f07010f
			public const int pictureSelectControl2 = 2131165455;
			
			// aapt resource value: 0x7f070110
			public const int pictureSelectControl3 = 2131165456;
			
			// aapt resource value: 0x7f070111
			public const int pictureSelectControl4 = 2131165457;
			
			// aapt resource value: 0x7f070112
			public const int pictureSelectControl5 = 2131165458;
			
			// aapt resource value: 0x7f070113
			public const int positionStatus = 2131165459;
			
			// aapt resource value: 0x7f070114
			public const int proceedbutton = 2131165460;
			
			// aapt resource value: 0x7f070115
			public const int profilePicBtn = 2131165461;
			
			// aapt resource value: 0x7f070116
			public const int refreshWeatherBtn = 2131165462;
			
			// aapt resource value: 0x7f070117
			public const int requestbutton = 2131165463;
			
			// aapt resource value: 0x7f070118
			public const int rightBtn = 2131165464;
			
			// aapt resource value: 0x7f070119
			public const int saveButton = 2131165465;
			
			// aapt resource value: 0x7f07011a
			public const int scrollview1 = 2131165466;
			
			// aapt resource value: 0x7f07011b
			public const int signupbutton = 2131165467;
			
			// aapt resource value: 0x7f07011c
			public const int sizeClassButton = 2131165468;
			
			// aapt resource value: 0x7f07011d
			public const int speciesSpinner = 2131165469;
			
			// aapt resource value: 0x7f07011e
			public const int specrecInfo = 2131165470;
			
			// aapt resource value: 0x7f07011f
			public const int specrecResult = 2131165471;
			
			// aapt resource value: 0x7f070120
			public const int specrecStatus = 2131165472;
			
			// aapt resource value: 0x7f070121
			public const int subTitleTxt = 2131165473;
			
			// aapt resource value: 0x7f070122
			public const int techniqueButton = 2131165474;
			
			// aapt resource value: 0x7f070123
			public const int textclose = 2131165475;
			
			// aapt resource value: 0x7f070124
			public const int texttitle = 2131165476;
			
			// aapt resource value: 0x7f070125
			public const int timeSpinner = 2131165477;
			
			// aapt resource value: 0x7f070126
			public const int titleLabel = 2131165478;
			
			// aapt resource value: 0x7f070127
			public const int titleTxt = 2131165479;
			
			// aapt resource value: 0x7f070128
			public const int toggleIsBuddy = 2131165480;
			
			// aapt resource value: 0x7f070129
			public const int toggleSeeLocations = 2131165481;
			
			// aapt resource value: 0x7f07012a
			public const int toggleSeePrivateData = 2131165482;
			
			// aapt resource value: 0x7f07012b
			public const int toggleSharePictureOff = 2131165483;
			
			// aapt resource value: 0x7f07012c
			public const int toggleSharePictureOn = 2131165484;
			
			// aapt resource value: 0x7f07012d
			public const int toggleSizeClass = 2131165485;
			
			// aapt resource value: 0x7f07012e
			public const int toggleSizeExact = 2131165486;
			
			// aapt resource value: 0x7f07012f
			public const int toggleWeightGr = 2131165487;
			
			// aapt resource value: 0x7f070130
			public const int toggleWeightKG = 2131165488;
			
			// aapt resource value: 0x7f070131
			public const int toggleWeightPnd = 2131165489;
			
			// aapt resource value: 0x7f070132
			public const int togglefishRec = 2131165490;
			
			// aapt resource value: 0x7f070133
			public const int tvSubtitle = 2131165491;
			
			// aapt resource value: 0x7f070134
			public const int typeButton = 2131165492;
			
			// aapt resource value: 0x7f070135
			public const int typeSpinner = 2131165493;
			
			// aapt resource value: 0x7f070136
			public const int usePreviousLocation = 2131165494;
			
			// aapt resource value: 0x7f070137
			public const int waterDepthText = 2131165495;
			
			// aapt resource value: 0x7f070138
			public const int waterStepPanel = 2131165496;
			
			// aapt resource value: 0x7f070139
			public const int watertypeButton = 2131165497;
			
			// aapt resource value: 0x7f07013a
			public const int weatherPressure = 2131165498;
			
			// aapt resource value: 0x7f07013b
			public const int weatherStatus = 2131165499;
			
			// aapt resource value: 0x7f07013c
			public const int weatherTemp = 2131165500;
			
			// aapt resource value: 0x7f07013d
			public const int weatherWindDirection = 2131165501;
			
			// aapt resource value: 0x7f07013e
			public const int weatherWindForce = 2131165502;
			
			// aapt resource value: 0x7f07013f
			public const int webview1 = 2131165503;
			
			// aapt resource value: 0x7f070140
			public const int weightText = 2131165504;
			
			// aapt resource value: 0x7f070141
			public const int welcometext = 2131165505;
			
			// aapt resource value: 0x7f070142
			public const int wvRefresh = 2131165506;
			
			// aapt resource value: 0x7f070143
			public const int newbaitpanel = 2131165507;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f080000
			public const int cancel_button_image_alpha = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int google_play_services_version = 2131230721;
			
			// aapt resource value: 0x7f080002
			public const int status_bar_notification_info_maxnum = 2131230722;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f090000
			public const int autocomplete = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int EditBattle = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int EditBuddy = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int EditCatch = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int EditProfile = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int EditSession = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int Forgot = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int GenericListView = 2131296263;
			
			// aapt resource value: 0x7f090008
			public const int ListMenuItem = 2131296264;
			
			// aapt resource value: 0x7f090009
			public const int ListMenuItemDivider = 2131296265;
			
			// aapt resource value: 0x7f09000a
			public const int ListMenuItemSmall = 2131296266;
			
			// aapt resource value: 0x7f09000b
			public const int ListMenuSection = 2131296267;
			
			// aapt resource value: 0x7f09000c
			public const int listviewitem = 2131296268;
			
			// aapt resource value: 0x7f09000d
			public const int listviewitem_generic = 2131296269;
			
			// aapt resource value: 0x7f09000e
			public const int Login = 2131296270;
			
			// aapt resource value: 0x7f09000f
			public const int main = 2131296271;
			
			// aapt resource value: 0x7f090010
			public const int map = 2131296272;
			
			// aapt resource value: 0x7f090011
			public const int nativewebview = 2131296273;
			
			// aapt resource value: 0x7f090012
			public const int notification_action = 2131296274;
			
			// aapt resource value: 0x7f090013
			public const int notification_action_tombstone = 2131296275;
			
			// aapt resource value: 0x7f090014
			public const int notification_media_action = 2131296276;
			
			// aapt resource value: 0x7f090015
			public const int notification_media_cancel_action = 2131296277;
			
			// aapt resource value: 0x7f090016
			public const int notification_template_big_media = 2131296278;
			
			// aapt resource value: 0x7f090017
			public const int notification_template_big_media_custom = 2131296279;
			
			// aapt resource value: 0x7f090018
			public const int notification_template_big_media_narrow = 2131296280;
			
			// aapt resource value: 0x7f090019
			public const int notification_template_big_media_narrow_custom = 2131296281;
			
			// aapt resource value: 0x7f09001a
			public const int notification_template_custom_big = 2131296282;
			
			// aapt resource value: 0x7f09001b
			public const int notification_template_icon_group = 2131296283;
			
			// aapt resource value: 0x7f09001c
			public const int notification_template_lines_media = 2131296284;
			
			// aapt resource value: 0x7f09001d
			public const int notification_template_media = 2131296285;
			
			// aapt resource value: 0x7f09001e
			public const int notification_template_media_custom = 2131296286;
			
			// aapt resource value: 0x7f09001f
			public const int notification_template_part_chronometer = 2131296287;
			
			// aapt resource value: 0x7f090020
			public const int notification_template_part_time = 2131296288;
			
			// aapt resource value: 0x7f090021
			public const int Signup = 2131296289;
			
			// aapt resource value: 0x7f090022
			public const int SignupOK = 2131296290;
			
			// aapt resource value: 0x7f090023
			public const int Supporter = 2131296291;
			
			// aapt resource value: 0x7f090024
			public const int TabListView = 2131296292;
			
			// aapt resource value: 0x7f090025
			public const int tablistview_baitsalternative = 2131296293;
			
			// aapt resource value: 0x7f090026
			public const int tablistview_fishalternative = 2131296294;
			
			// aapt resource value: 0x7f090027
			public const int WebView = 2131296295;
			
			// aapt resource value: 0x7f090028
			public const int Buddy = 2131296296;
			
			// aapt resource value: 0x7f090029
			public const int ProfileEditor = 2131296297;
			
			// aapt resource value: 0x7f09002a
			public const int VangstenTabbed = 2131296298;
			
			// aapt resource value: 0x7f09002b
			public const int custom_list_item_two_textviews = 2131296299;
			
			// aapt resource value: 0x7f09002c
			public const int forgot = 2131296300;
			
			// aapt resource value: 0x7f09002d
			public const int login = 2131296301;
			
			// aapt resource value: 0x7f09002e
			public const int signup = 2131296302;
			
			// aapt resource value: 0x7f09002f
			public const int signupok = 2131296303;
			
			// aapt resource value: 0x7f090030
			public const int simple_dropdown_item_1line = 2131296304;
			
			// aapt resource value: 0x7f090031
			public const int webpage = 2131296305;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Raw {
			
			// aapt resource value: 0x7f0a0000
			public const int catch_long = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int catch_short = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int call = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int mannetjes = 2131361795;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f0b0000
			public const int ApplicationName = 2131427328;
			
			// aapt resource value: 0x7f0b0004
			public const int buttoncontinue = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int buttonforgotpw = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int buttonlogin = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int buttonrequest = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int buttonsignup = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int buttonsignupfree = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int common_google_play_services_enable_button = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int common_google_play_services_enable_text = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int common_google_play_services_enable_title = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int common_google_play_services_install_button = 2131427341;
			
			// aapt resource value: 0x7f0b000e
			public const int common_google_play_services_install_text = 2131427342;
			
			// aapt resource value: 0x7f0b000f
			public const int common_google_play_services_install_title = 2131427343;
			
			// aapt resource value: 0x7f0b0010
			public const int common_google_play_services_notification_ticker = 2131427344;
			
			// aapt resource value: 0x7f0b0011
			public const int common_google_play_services_unknown_issue = 2131427345;
			
			// aapt resource value: 0x7f0b0012
			public const int common_google_play_services_unsupported_text = 2131427346;
			
			// aapt resource value: 0x7f0b0013
			public const int common_google_play_services_update_button = 2131427347;
			
			// aapt resource value: 0x7f0b0014
			public const int common_google_play_services_update_text = 2131427348;
			
			// aapt resource value: 0x7f0b0015
			public const int common_google_play_services_update_title = 2131427349;
			
			// aapt resource value: 0x7f0b0016
			public const int common_google_play_services_updating_text = 2131427350;
			
			// aapt resource value: 0x7f0b0017
			public const int common_google_play_services_wear_update_text = 2131427351;
			
			// aapt resource value: 0x7f0b0018
			public const int common_open_on_phone = 2131427352;
			
			// aapt resource value: 0x7f0b0019
			public const int common_signin_button_text = 2131427353;
			
			// aapt resource value: 0x7f0b001a
			public const int common_signin_button_text_long = 2131427354;
			
			// aapt resource value: 0x7f0b001b
			public const int default_web_client_id = 2131427355;
			
			// aapt resource value: 0x7f0b001c
			public const int email = 2131427356;
			
			// aapt resource value: 0x7f0b001d
			public const int fcm_fallback_notification_channel_label = 2131427357;
			
			// aapt resource value: 0x7f0b001e
			public const int firebase_database_url = 2131427358;
			
			// aapt resource value: 0x7f0b001f
			public const int firstname = 2131427359;
			
			// aapt resource value: 0x7f0b0020
			public const int forgotmsg = 2131427360;
			
			// aapt resource value: 0x7f0b0021
			public const int forgottitle = 2131427361;
			
			// aapt resource value: 0x7f0b0022
			public const int gcm_defaultSenderId = 2131427362;
			
			// aapt resource value: 0x7f0b0023
			public const int google_api_key = 2131427363;
			
			// aapt resource value: 0x7f0b0024
			public const int google_app_id = 2131427364;
			
			// aapt resource value: 0x7f0b0025
			public const int google_crash_reporting_api_key = 2131427365;
			
			// aapt resource value: 0x7f0b0026
			public const int google_storage_bucket = 2131427366;
			
			// aapt resource value: 0x7f0b0001
			public const int Hello = 2131427329;
			
			// aapt resource value: 0x7f0b0027
			public const int lastname = 2131427367;
			
			// aapt resource value: 0x7f0b0028
			public const int logintitle = 2131427368;
			
			// aapt resource value: 0x7f0b0002
			public const int MenuCatch = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int MenuInfo = 2131427331;
			
			// aapt resource value: 0x7f0b0029
			public const int nieuwevangsttitle = 2131427369;
			
			// aapt resource value: 0x7f0b002a
			public const int password = 2131427370;
			
			// aapt resource value: 0x7f0b002b
			public const int passwordagain = 2131427371;
			
			// aapt resource value: 0x7f0b002c
			public const int signupoktext = 2131427372;
			
			// aapt resource value: 0x7f0b002d
			public const int signupoktitle = 2131427373;
			
			// aapt resource value: 0x7f0b002e
			public const int signuptitle = 2131427374;
			
			// aapt resource value: 0x7f0b002f
			public const int status_bar_notification_info_overflow = 2131427375;
			
			// aapt resource value: 0x7f0b0030
			public const int menunieuwevangst = 2131427376;
			
			// aapt resource value: 0x7f0b0031
			public const int menuover = 2131427377;
			
			// aapt resource value: 0x7f0b0032
			public const int signupmail = 2131427378;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f0c0000
			public const int BarButton = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int BigTitle = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int ButtonAction = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int ButtonActionSub = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int ButtonLink = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int ButtonText = 2131492869;
			
			// aapt resource value: 0x7f0c001c
			public const int contentblock = 2131492892;
			
			// aapt resource value: 0x7f0c0006
			public const int FieldLabelText = 2131492870;
			
			// aapt resource value: 0x7f0c0007
			public const int GenericListView = 2131492871;
			
			// aapt resource value: 0x7f0c001d
			public const int infolabel = 2131492893;
			
			// aapt resource value: 0x7f0c001e
			public const int inputcaption = 2131492894;
			
			// aapt resource value: 0x7f0c001f
			public const int inputcaptionlink = 2131492895;
			
			// aapt resource value: 0x7f0c0020
			public const int inputfield = 2131492896;
			
			// aapt resource value: 0x7f0c0021
			public const int inputfieldoptional = 2131492897;
			
			// aapt resource value: 0x7f0c0022
			public const int inputinfo = 2131492898;
			
			// aapt resource value: 0x7f0c0023
			public const int inputlabel = 2131492899;
			
			// aapt resource value: 0x7f0c0024
			public const int inputlabellink = 2131492900;
			
			// aapt resource value: 0x7f0c0008
			public const int InputPanel = 2131492872;
			
			// aapt resource value: 0x7f0c0009
			public const int InputPanelHeader = 2131492873;
			
			// aapt resource value: 0x7f0c000a
			public const int InputPanelSubTitle = 2131492874;
			
			// aapt resource value: 0x7f0c000b
			public const int InputPanelTitle = 2131492875;
			
			// aapt resource value: 0x7f0c0025
			public const int inputpicker = 2131492901;
			
			// aapt resource value: 0x7f0c0026
			public const int inputpickeroptional = 2131492902;
			
			// aapt resource value: 0x7f0c0027
			public const int inputrow = 2131492903;
			
			// aapt resource value: 0x7f0c0028
			public const int inputrowblock = 2131492904;
			
			// aapt resource value: 0x7f0c0029
			public const int inputrowfull = 2131492905;
			
			// aapt resource value: 0x7f0c002a
			public const int inputrowfulltop = 2131492906;
			
			// aapt resource value: 0x7f0c002b
			public const int inputrowsub = 2131492907;
			
			// aapt resource value: 0x7f0c002c
			public const int inputselector = 2131492908;
			
			// aapt resource value: 0x7f0c002d
			public const int inputselectoroptional = 2131492909;
			
			// aapt resource value: 0x7f0c002e
			public const int inputsubtitle = 2131492910;
			
			// aapt resource value: 0x7f0c002f
			public const int inputtitle = 2131492911;
			
			// aapt resource value: 0x7f0c0030
			public const int inputtitletop = 2131492912;
			
			// aapt resource value: 0x7f0c0031
			public const int inputtoggler = 2131492913;
			
			// aapt resource value: 0x7f0c0032
			public const int labellink = 2131492914;
			
			// aapt resource value: 0x7f0c000c
			public const int RecordItemText = 2131492876;
			
			// aapt resource value: 0x7f0c000d
			public const int RecordItemTitle = 2131492877;
			
			// aapt resource value: 0x7f0c0033
			public const int screencontainer = 2131492915;
			
			// aapt resource value: 0x7f0c0034
			public const int screenscroll = 2131492916;
			
			// aapt resource value: 0x7f0c000e
			public const int SmallButtonText = 2131492878;
			
			// aapt resource value: 0x7f0c000f
			public const int TextAppearance_Compat_Notification = 2131492879;
			
			// aapt resource value: 0x7f0c0010
			public const int TextAppearance_Compat_Notification_Info = 2131492880;
			
			// aapt resource value: 0x7f0c0011
			public const int TextAppearance_Compat_Notification_Info_Media = 2131492881;
			
			// aapt resource value: 0x7f0c0012
			public const int TextAppearance_Compat_Notification_Line2 = 2131492882;
			
			// aapt resource value: 0x7f0c0013
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131492883;
			
			// aapt resource value: 0x7f0c0014
			public const int TextAppearance_Compat_Notification_Media = 2131492884;
			
			// aapt resource value: 0x7f0c0015
			public const int TextAppearance_Compat_Notification_Time = 2131492885;
			
			// aapt resource value: 0x7f0c0016
			public const int TextAppearance_Compat_Notification_Time_Media = 2131492886;
			
			// aapt resource value: 0x7f0c0017
			public const int TextAppearance_Compat_Notification_Title = 2131492887;
			
			// aapt resource value: 0x7f0c0018
			public const int TextAppearance_Compat_Notification_Title_Media = 2131492888;
			
			// aapt resource value: 0x7f0c0019
			public const int Theme_Splash = 2131492889;
			
			// aapt resource value: 0x7f0c0035
			public const int toggletext = 2131492917;
			
			// aapt resource value: 0x7f0c0036
			public const int toggletextactive = 2131492918;
			
			// aapt resource value: 0x7f0c001a
			public const int Widget_Compat_NotificationActionContainer = 2131492890;
			
			// aapt resource value: 0x7f0c001b
			public const int Widget_Compat_NotificationActionText = 2131492891;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: { 0x7f020004, 0x7f020005, 0x7f020006, 0x7f020007, 0x7f020008, 0x7f020009 }
			public static int[] FontFamily = new int[] {
					2130837508,
					2130837509,
					2130837510,
					2130837511,
					2130837512,
					2130837513};
			
			// aapt resource value: { 0x7f020003, 0x7f02000a, 0x7f02000b }
			public static int[] FontFamilyFont = new int[] {
					2130837507,
					2130837514,
					2130837515};
			
			// aapt resource value: 0
			public const int FontFamilyFont_font = 0;
			
			// aapt resource value: 1
			public const int FontFamilyFont_fontStyle = 1;
			
			// aapt resource value: 2
			public const int FontFamilyFont_fontWeight = 2;
			
			// aapt resource value: 0
			public const int FontFamily_fontProviderAuthority = 0;
			
			// aapt resource value: 1
			public const int FontFamily_fontProviderCerts = 1;
			
			// aapt resource value: 2
			public const int FontFamily_fontProviderFetchStrategy = 2;
			
			// aapt resource value: 3
			public const int FontFamily_fontProviderFetchTimeout = 3;
			
			// aapt resource value: 4
			public const int FontFamily_fontProviderPackage = 4;
			
			// aapt resource value: 5
			public const int FontFamily_fontProviderQuery = 5;
			
			// aapt resource value: { 0x7f020001, 0x7f02000c, 0x7f02000d }
			public static int[] LoadingImageView = new int[] {
					2130837505,
					2130837516,
					2130837517};
			
			// aapt resource value: 0
			public const int LoadingImageView_circleCrop = 0;
			
			// aapt resource value: 1
			public const int LoadingImageView_imageAspectRatio = 1;
			
			// aapt resource value: 2
			public const int LoadingImageView_imageAspectRatioAdjust = 2;
			
			// aapt resource value: { 0x7f020000, 0x7f020002, 0x7f02000e }
			public static int[] SignInButton = new int[] {
					2130837504,
					2130837506,
					2130837518};
			
			// aapt resource value: 0
			public const int SignInButton_buttonSize = 0;
			
			// aapt resource value: 1
			public const int SignInButton_colorScheme = 1;
			
			// aapt resource value: 2
			public const int SignInButton_scopeUris = 2;
			
			// aapt resource value: { 0x7f02000f }
			public static int[] start_with_openstreetmap_style = new int[] {
					2130837519};
			
			// aapt resource value: 0
			public const int start_with_openstreetmap_style_start_with_openstreetmap = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f0e0000
			public const int Preferences = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int preferences = 2131623937;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
