#pragma warning disable 1591

namespace TelmeNix {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::SvgLib.Resource.String.ApplicationName = global::TelmeNix.Resource.String.ApplicationName;
			global::SvgLib.Resource.String.Hello = global::TelmeNix.Resource.String.Hello;
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040000
			public const int dialog_enter_anim = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int dialog_exit_anim = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int fade = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int fadein = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int fadeout = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int in_lefttoright = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int in_toptobottom = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int layout_random_fade = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int list_anim = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int list_anim_layout = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int new_dync_in_from_right = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int new_dync_out_to_left = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int out_bottomtotop = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int out_righttoleft = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int pophidden2_anim = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public const int pophidden_anim = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int popshow2_anim = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int popshow_anim = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int popupanimation = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int praise_anim = 2130968595;
			
			// aapt resource value: 0x7f040014
			public const int slide_right = 2130968596;
			
			// aapt resource value: 0x7f040015
			public const int zoomin = 2130968597;
			
			// aapt resource value: 0x7f040016
			public const int zoomout = 2130968598;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010000
			public const int animationDuration = 2130771968;
			
			// aapt resource value: 0x7f010004
			public const int closedHandle = 2130771972;
			
			// aapt resource value: 0x7f010002
			public const int linearFlying = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int openedHandle = 2130771971;
			
			// aapt resource value: 0x7f010001
			public const int position = 2130771969;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f06000c
			public const int bg = 2131099660;
			
			// aapt resource value: 0x7f060009
			public const int bg_gray = 2131099657;
			
			// aapt resource value: 0x7f060007
			public const int black = 2131099655;
			
			// aapt resource value: 0x7f06001c
			public const int black2 = 2131099676;
			
			// aapt resource value: 0x7f060019
			public const int blue = 2131099673;
			
			// aapt resource value: 0x7f06001d
			public const int button_color_pressed = 2131099677;
			
			// aapt resource value: 0x7f06001b
			public const int coffee = 2131099675;
			
			// aapt resource value: 0x7f060021
			public const int color_white = 2131099681;
			
			// aapt resource value: 0x7f06001f
			public const int folder_bg = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int folder_fg = 2131099680;
			
			// aapt resource value: 0x7f060013
			public const int gray = 2131099667;
			
			// aapt resource value: 0x7f06001e
			public const int green = 2131099678;
			
			// aapt resource value: 0x7f060003
			public const int grew = 2131099651;
			
			// aapt resource value: 0x7f060014
			public const int light_blue = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int light_gray = 2131099669;
			
			// aapt resource value: 0x7f06001a
			public const int light_orange = 2131099674;
			
			// aapt resource value: 0x7f06000d
			public const int lightblue = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int lightorange = 2131099662;
			
			// aapt resource value: 0x7f060018
			public const int nomalGray = 2131099672;
			
			// aapt resource value: 0x7f06000a
			public const int orange = 2131099658;
			
			// aapt resource value: 0x7f060016
			public const int orange_red = 2131099670;
			
			// aapt resource value: 0x7f06000f
			public const int red = 2131099663;
			
			// aapt resource value: 0x7f060022
			public const int text_appraisal = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int text_appraisal_score = 2131099683;
			
			// aapt resource value: 0x7f06000b
			public const int transparent = 2131099659;
			
			// aapt resource value: 0x7f060010
			public const int transparentdarkgray = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int transparentgray = 2131099665;
			
			// aapt resource value: 0x7f060004
			public const int txt_blue = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int txt_gray = 2131099653;
			
			// aapt resource value: 0x7f060008
			public const int txt_orange = 2131099656;
			
			// aapt resource value: 0x7f060001
			public const int view_shadowcolor = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int view_textcolor = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int vifrification = 2131099650;
			
			// aapt resource value: 0x7f060006
			public const int white = 2131099654;
			
			// aapt resource value: 0x7f060017
			public const int whiteGray = 2131099671;
			
			// aapt resource value: 0x7f060012
			public const int yellow = 2131099666;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f070001
			public const int bg_sel_height = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int margin_height = 2131165186;
			
			// aapt resource value: 0x7f070000
			public const int text_size = 2131165184;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int background_popwindows = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int bg_lockscreen = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int border_pic = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int btn_close = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int btn_del = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int btn_edit_control_CP = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int btn_edit_control_DL = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int btn_edit_control_Pas = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int btn_edit_control_UL = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int btn_editor_camera = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int btn_editor_camera_big = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int btn_editor_control_add = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int btn_editor_control_cut = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int btn_editor_control_down = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int btn_editor_control_left = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int btn_editor_control_right = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int btn_editor_control_rotate_left = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int btn_editor_control_rotate_right = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int btn_editor_control_up = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int btn_editor_delete = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int btn_editor_delete_page = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int btn_editor_eraser2 = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int btn_editor_floder = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int btn_editor_line = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int btn_editor_mouse = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int btn_editor_oval = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int btn_editor_photo = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int btn_editor_photo_big = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int btn_editor_rect = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int btn_editor_text = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int btn_editor_trapezoidal = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int btn_editor_triangle = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int btn_editor_triangle90 = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int btn_Imagebt = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int btn_pen_black = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int btn_pen_blue = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int btn_pen_large = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int btn_pen_mid = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int btn_pen_red = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int btn_pen_small = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int btn_save = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int btn_view = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int btn_webbrowser_close = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int bUndo = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int button_background = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int button_normal = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int button_normal1 = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int button_press = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int button_press1 = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int class_background = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int close = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int close_press = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int control = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int control_add = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int control_add_press = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int control_center = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int control_CP = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int control_CP_press = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int control_cut = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int control_cut_press = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int control_DL = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int control_DL_press = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int control_down = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int control_down_press = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int control_left = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int control_left_press = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int control_line = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int control_Pas = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int control_Pas_press = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int control_right = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int control_right_press = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int control_rotateleft = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int control_rotateleft_press = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int control_rotateright = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int control_rotateright_press = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int control_UL = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int control_UL_Press = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int control_up = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int control_up_press = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int editor_a = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int editor_a1 = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int editor_a_press = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int editor_background = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int editor_camera = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int editor_camera_big = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int editor_camera_press = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int editor_collapsed = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int editor_delete = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int editor_delete_page = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int editor_delete_page_press = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int editor_delete_press = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int editor_eraser1 = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int editor_eraser2 = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int editor_eraser2_press = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int editor_expand = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int editor_folder_01 = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int editor_folder_01_press = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int editor_line = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int editor_mouse = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int editor_mouse1 = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int editor_mouse_press = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int editor_pen_black = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int editor_pen_black1 = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int editor_pen_black_press = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int editor_pen_blue = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int editor_pen_blue1 = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int editor_pen_blue_press = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int editor_pen_large = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int editor_pen_large1 = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int editor_pen_large_press = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int editor_pen_mid = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int editor_pen_mid1 = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int editor_pen_mid_press = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int editor_pen_red = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int editor_pen_red1 = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int editor_pen_red_press = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int editor_pen_small = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int editor_pen_small1 = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int editor_pen_small_press = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int editor_photo = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int editor_photo1 = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int editor_photo_big = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int editor_photo_press = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int editor_tool_line = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int editor_tool_line1 = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int editor_tool_line_press = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int editor_tool_oval = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int editor_tool_oval1 = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int editor_tool_oval_press = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int editor_tool_rect = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int editor_tool_rect1 = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int editor_tool_rect_press = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int editor_tool_trapezoidal = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int editor_tool_trapezoidal1 = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int editor_tool_trapezoidal_press = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int editor_tool_triangle = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int editor_tool_triangle1 = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int editor_tool_triangle90 = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int editor_tool_triangle901 = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int editor_tool_triangle90_press = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int editor_tool_triangle_press = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int enforce_pop_box = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int file = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int folder = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int form_bj = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int form_delete = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int form_delete1 = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int form_title_bj = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int fzhz = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int gRedo = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int handle = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int Icon = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int imgbd = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int imgbdy = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int input_box = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int kejian = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int kejian2 = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int kjpic = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int left = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int left_switcher_collapsed_background = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int left_switcher_expanded_background = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int listviewbg = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int mizi = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int NBig = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int NBlackPen = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int NBlank = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int NBluePen = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int NCamera = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int NCyanPen = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int NDel = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int NELLIPSE = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int NErase = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int Network = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int NGreenPen = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int NImage = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int NImage1 = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int NleftClick = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int NleftNormal = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int NLine = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int NLine1 = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int NMain = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int NMiback = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int NMiBack1 = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int NMiddle = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int NMouse = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int NOpen = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int NOrangePen = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int NOval = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int NPARALLELOGRAM = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int NPen = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int NPOLYGON = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int npopback = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int NPurplePen = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int NRect = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int NRect1 = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int NRedPen = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int NrightClick = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int NrightNormal = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int NSave = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int NSmal = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int NText = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int NTiBack = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int NTrapezoidal = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int NTriangle = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int NTriangle90 = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int NYellowPen = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int open11 = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int page2 = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int page3 = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int page6 = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int page8 = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int page_next = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int page_point_normal = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int page_point_press = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int page_pre = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int pagenext = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int pagepre = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int play = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public const int pop_button = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int pop_button_press = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int REdit = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int right = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int save = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int save_press = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int selselstu = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int splash_screen = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public const int splashscreen = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int student = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public const int stuselect = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int tb_btn_back = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int tb_btn_back46 = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int tian = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int voice = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public const int webbrowser_close = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int webbrowser_close_press = 2130837738;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f08001e
			public const int MyButton = 2131230750;
			
			// aapt resource value: 0x7f0800a5
			public const int PoupEdit = 2131230885;
			
			// aapt resource value: 0x7f0800bb
			public const int backPic = 2131230907;
			
			// aapt resource value: 0x7f080003
			public const int bottom = 2131230723;
			
			// aapt resource value: 0x7f08001b
			public const int bottom_part = 2131230747;
			
			// aapt resource value: 0x7f0800a4
			public const int btnCamera = 2131230884;
			
			// aapt resource value: 0x7f080051
			public const int btnCameraLayout = 2131230801;
			
			// aapt resource value: 0x7f080009
			public const int btnClose = 2131230729;
			
			// aapt resource value: 0x7f080057
			public const int btnDelete = 2131230807;
			
			// aapt resource value: 0x7f080056
			public const int btnDeleteLayout = 2131230806;
			
			// aapt resource value: 0x7f080055
			public const int btnDeletePage = 2131230805;
			
			// aapt resource value: 0x7f080050
			public const int btnEraser = 2131230800;
			
			// aapt resource value: 0x7f080054
			public const int btnEraserLayout = 2131230804;
			
			// aapt resource value: 0x7f08004c
			public const int btnFolderLayout = 2131230796;
			
			// aapt resource value: 0x7f08004b
			public const int btnFolderTbk = 2131230795;
			
			// aapt resource value: 0x7f08004a
			public const int btnFolderTbkLayout = 2131230794;
			
			// aapt resource value: 0x7f0800c0
			public const int btnLayout = 2131230912;
			
			// aapt resource value: 0x7f08003b
			public const int btnLine = 2131230779;
			
			// aapt resource value: 0x7f08003a
			public const int btnLineLayout = 2131230778;
			
			// aapt resource value: 0x7f080025
			public const int btnMouse = 2131230757;
			
			// aapt resource value: 0x7f080024
			public const int btnMouseLayout = 2131230756;
			
			// aapt resource value: 0x7f0800ae
			public const int btnNo = 2131230894;
			
			// aapt resource value: 0x7f080040
			public const int btnOval = 2131230784;
			
			// aapt resource value: 0x7f08003f
			public const int btnOvalLayout = 2131230783;
			
			// aapt resource value: 0x7f08002b
			public const int btnPenBlack = 2131230763;
			
			// aapt resource value: 0x7f08002a
			public const int btnPenBlackLayout = 2131230762;
			
			// aapt resource value: 0x7f080030
			public const int btnPenBlue = 2131230768;
			
			// aapt resource value: 0x7f08002f
			public const int btnPenBlueLayout = 2131230767;
			
			// aapt resource value: 0x7f080037
			public const int btnPenLarge = 2131230775;
			
			// aapt resource value: 0x7f080036
			public const int btnPenLargeLayout = 2131230774;
			
			// aapt resource value: 0x7f080032
			public const int btnPenMid = 2131230770;
			
			// aapt resource value: 0x7f080031
			public const int btnPenMidLayout = 2131230769;
			
			// aapt resource value: 0x7f080035
			public const int btnPenRed = 2131230773;
			
			// aapt resource value: 0x7f080034
			public const int btnPenRedLayout = 2131230772;
			
			// aapt resource value: 0x7f08002d
			public const int btnPenSmall = 2131230765;
			
			// aapt resource value: 0x7f08002c
			public const int btnPenSmallLayout = 2131230764;
			
			// aapt resource value: 0x7f08004f
			public const int btnPhotoLayout = 2131230799;
			
			// aapt resource value: 0x7f08004d
			public const int btnPicture = 2131230797;
			
			// aapt resource value: 0x7f08003d
			public const int btnRect = 2131230781;
			
			// aapt resource value: 0x7f08003c
			public const int btnRectLayout = 2131230780;
			
			// aapt resource value: 0x7f080058
			public const int btnSave = 2131230808;
			
			// aapt resource value: 0x7f080027
			public const int btnText = 2131230759;
			
			// aapt resource value: 0x7f080026
			public const int btnTextLayout = 2131230758;
			
			// aapt resource value: 0x7f080047
			public const int btnTrapezoidal = 2131230791;
			
			// aapt resource value: 0x7f080046
			public const int btnTrapezoidalLayout = 2131230790;
			
			// aapt resource value: 0x7f080042
			public const int btnTriangle = 2131230786;
			
			// aapt resource value: 0x7f080045
			public const int btnTriangle90 = 2131230789;
			
			// aapt resource value: 0x7f080044
			public const int btnTriangle90Layout = 2131230788;
			
			// aapt resource value: 0x7f080041
			public const int btnTriangleLayout = 2131230785;
			
			// aapt resource value: 0x7f0800ad
			public const int btnYes = 2131230893;
			
			// aapt resource value: 0x7f0800b9
			public const int bts_layout = 2131230905;
			
			// aapt resource value: 0x7f0800a6
			public const int buttonCopy = 2131230886;
			
			// aapt resource value: 0x7f0800a7
			public const int buttonCut = 2131230887;
			
			// aapt resource value: 0x7f0800a9
			public const int buttonDelete = 2131230889;
			
			// aapt resource value: 0x7f0800aa
			public const int buttonGroup = 2131230890;
			
			// aapt resource value: 0x7f0800a8
			public const int buttonPaste = 2131230888;
			
			// aapt resource value: 0x7f0800ab
			public const int buttonUngroup = 2131230891;
			
			// aapt resource value: 0x7f080014
			public const int cancel = 2131230740;
			
			// aapt resource value: 0x7f0800c2
			public const int cancelBtn = 2131230914;
			
			// aapt resource value: 0x7f08007e
			public const int control_add = 2131230846;
			
			// aapt resource value: 0x7f08007b
			public const int control_center = 2131230843;
			
			// aapt resource value: 0x7f08007d
			public const int control_cut = 2131230845;
			
			// aapt resource value: 0x7f08007a
			public const int control_down = 2131230842;
			
			// aapt resource value: 0x7f080077
			public const int control_left = 2131230839;
			
			// aapt resource value: 0x7f080078
			public const int control_right = 2131230840;
			
			// aapt resource value: 0x7f080080
			public const int control_rotate_left = 2131230848;
			
			// aapt resource value: 0x7f080081
			public const int control_rotate_right = 2131230849;
			
			// aapt resource value: 0x7f080079
			public const int control_up = 2131230841;
			
			// aapt resource value: 0x7f0800c1
			public const int cutBtn = 2131230913;
			
			// aapt resource value: 0x7f08005a
			public const int cutscreen_img = 2131230810;
			
			// aapt resource value: 0x7f080076
			public const int direction = 2131230838;
			
			// aapt resource value: 0x7f08007c
			public const int dist = 2131230844;
			
			// aapt resource value: 0x7f080065
			public const int downToolbar = 2131230821;
			
			// aapt resource value: 0x7f080007
			public const int edit = 2131230727;
			
			// aapt resource value: 0x7f080085
			public const int eleCopy = 2131230853;
			
			// aapt resource value: 0x7f080086
			public const int elePas = 2131230854;
			
			// aapt resource value: 0x7f0800c3
			public const int etFileName = 2131230915;
			
			// aapt resource value: 0x7f080010
			public const int fileDel = 2131230736;
			
			// aapt resource value: 0x7f08000e
			public const int file_contents = 2131230734;
			
			// aapt resource value: 0x7f080012
			public const int file_createdir = 2131230738;
			
			// aapt resource value: 0x7f08000f
			public const int file_icon = 2131230735;
			
			// aapt resource value: 0x7f08000d
			public const int file_lastmodified = 2131230733;
			
			// aapt resource value: 0x7f08000b
			public const int file_name = 2131230731;
			
			// aapt resource value: 0x7f080008
			public const int file_path = 2131230728;
			
			// aapt resource value: 0x7f08000c
			public const int file_size = 2131230732;
			
			// aapt resource value: 0x7f08000a
			public const int filebrowseList = 2131230730;
			
			// aapt resource value: 0x7f0800c5
			public const int fullscreenBtn = 2131230917;
			
			// aapt resource value: 0x7f0800bc
			public const int fullscreen_custom_content = 2131230908;
			
			// aapt resource value: 0x7f0800ba
			public const int getPic = 2131230906;
			
			// aapt resource value: 0x7f08001c
			public const int gridView_kejian = 2131230748;
			
			// aapt resource value: 0x7f080017
			public const int handle = 2131230743;
			
			// aapt resource value: 0x7f0800b4
			public const int head_img = 2131230900;
			
			// aapt resource value: 0x7f08009a
			public const int ibtBlack = 2131230874;
			
			// aapt resource value: 0x7f08008f
			public const int ibtBlank = 2131230863;
			
			// aapt resource value: 0x7f080098
			public const int ibtBlue = 2131230872;
			
			// aapt resource value: 0x7f08008c
			public const int ibtCamera = 2131230860;
			
			// aapt resource value: 0x7f080097
			public const int ibtCyan = 2131230871;
			
			// aapt resource value: 0x7f08006b
			public const int ibtDel = 2131230827;
			
			// aapt resource value: 0x7f080087
			public const int ibtDelPage = 2131230855;
			
			// aapt resource value: 0x7f080088
			public const int ibtDelSelected = 2131230856;
			
			// aapt resource value: 0x7f080067
			public const int ibtDoEdit = 2131230823;
			
			// aapt resource value: 0x7f08009e
			public const int ibtELLIPSE = 2131230878;
			
			// aapt resource value: 0x7f080060
			public const int ibtEraser = 2131230816;
			
			// aapt resource value: 0x7f080096
			public const int ibtGreen = 2131230870;
			
			// aapt resource value: 0x7f080002
			public const int ibtGroup = 2131230722;
			
			// aapt resource value: 0x7f080066
			public const int ibtImage = 2131230822;
			
			// aapt resource value: 0x7f08008b
			public const int ibtImage1 = 2131230859;
			
			// aapt resource value: 0x7f08009b
			public const int ibtLine = 2131230875;
			
			// aapt resource value: 0x7f080064
			public const int ibtMain = 2131230820;
			
			// aapt resource value: 0x7f08008d
			public const int ibtMiBack1 = 2131230861;
			
			// aapt resource value: 0x7f080063
			public const int ibtMiback = 2131230819;
			
			// aapt resource value: 0x7f08005e
			public const int ibtMouse = 2131230814;
			
			// aapt resource value: 0x7f080068
			public const int ibtOpen = 2131230824;
			
			// aapt resource value: 0x7f080094
			public const int ibtOrange = 2131230868;
			
			// aapt resource value: 0x7f08009d
			public const int ibtOval = 2131230877;
			
			// aapt resource value: 0x7f0800a2
			public const int ibtPARALLELOGRAM = 2131230882;
			
			// aapt resource value: 0x7f0800a3
			public const int ibtPOLYGON = 2131230883;
			
			// aapt resource value: 0x7f08005f
			public const int ibtPen = 2131230815;
			
			// aapt resource value: 0x7f080090
			public const int ibtPenBig = 2131230864;
			
			// aapt resource value: 0x7f080091
			public const int ibtPenMiddle = 2131230865;
			
			// aapt resource value: 0x7f080092
			public const int ibtPenSmall = 2131230866;
			
			// aapt resource value: 0x7f080099
			public const int ibtPurple = 2131230873;
			
			// aapt resource value: 0x7f08008a
			public const int ibtReDo = 2131230858;
			
			// aapt resource value: 0x7f08009c
			public const int ibtRect1 = 2131230876;
			
			// aapt resource value: 0x7f080093
			public const int ibtRed = 2131230867;
			
			// aapt resource value: 0x7f080069
			public const int ibtResource = 2131230825;
			
			// aapt resource value: 0x7f08006a
			public const int ibtSave = 2131230826;
			
			// aapt resource value: 0x7f080062
			public const int ibtShape = 2131230818;
			
			// aapt resource value: 0x7f080061
			public const int ibtText = 2131230817;
			
			// aapt resource value: 0x7f08008e
			public const int ibtTiBack = 2131230862;
			
			// aapt resource value: 0x7f0800a1
			public const int ibtTrapezoidal = 2131230881;
			
			// aapt resource value: 0x7f08009f
			public const int ibtTriangle = 2131230879;
			
			// aapt resource value: 0x7f0800a0
			public const int ibtTriangle90 = 2131230880;
			
			// aapt resource value: 0x7f080089
			public const int ibtUnDo = 2131230857;
			
			// aapt resource value: 0x7f080095
			public const int ibtYellow = 2131230869;
			
			// aapt resource value: 0x7f08006c
			public const int ibttemp = 2131230828;
			
			// aapt resource value: 0x7f0800af
			public const int image = 2131230895;
			
			// aapt resource value: 0x7f080019
			public const int image_show = 2131230745;
			
			// aapt resource value: 0x7f08005b
			public const int iv = 2131230811;
			
			// aapt resource value: 0x7f08001d
			public const int kejian = 2131230749;
			
			// aapt resource value: 0x7f080052
			public const int kjpic = 2131230802;
			
			// aapt resource value: 0x7f080082
			public const int layerbts = 2131230850;
			
			// aapt resource value: 0x7f080023
			public const int layout1 = 2131230755;
			
			// aapt resource value: 0x7f080053
			public const int layout10 = 2131230803;
			
			// aapt resource value: 0x7f080029
			public const int layout2 = 2131230761;
			
			// aapt resource value: 0x7f08002e
			public const int layout3 = 2131230766;
			
			// aapt resource value: 0x7f080033
			public const int layout4 = 2131230771;
			
			// aapt resource value: 0x7f080039
			public const int layout5 = 2131230777;
			
			// aapt resource value: 0x7f08003e
			public const int layout6 = 2131230782;
			
			// aapt resource value: 0x7f080043
			public const int layout7 = 2131230787;
			
			// aapt resource value: 0x7f080049
			public const int layout8 = 2131230793;
			
			// aapt resource value: 0x7f08004e
			public const int layout9 = 2131230798;
			
			// aapt resource value: 0x7f080016
			public const int layout_main = 2131230742;
			
			// aapt resource value: 0x7f080004
			public const int left = 2131230724;
			
			// aapt resource value: 0x7f080020
			public const int leftPanel1 = 2131230752;
			
			// aapt resource value: 0x7f080028
			public const int line1 = 2131230760;
			
			// aapt resource value: 0x7f080038
			public const int line2 = 2131230776;
			
			// aapt resource value: 0x7f080048
			public const int line3 = 2131230792;
			
			// aapt resource value: 0x7f0800b2
			public const int list_view_student_data = 2131230898;
			
			// aapt resource value: 0x7f080011
			public const int ll_bottom = 2131230737;
			
			// aapt resource value: 0x7f0800bf
			public const int loading = 2131230911;
			
			// aapt resource value: 0x7f08001f
			public const int mainViewLayout = 2131230751;
			
			// aapt resource value: 0x7f0800bd
			public const int main_content = 2131230909;
			
			// aapt resource value: 0x7f080059
			public const int main_edit = 2131230809;
			
			// aapt resource value: 0x7f080084
			public const int moveDown = 2131230852;
			
			// aapt resource value: 0x7f080083
			public const int moveUp = 2131230851;
			
			// aapt resource value: 0x7f080073
			public const int page = 2131230835;
			
			// aapt resource value: 0x7f08006e
			public const int pageNoViewer = 2131230830;
			
			// aapt resource value: 0x7f080015
			public const int pageNum = 2131230741;
			
			// aapt resource value: 0x7f080071
			public const int pageNumLayout = 2131230833;
			
			// aapt resource value: 0x7f080074
			public const int page_next = 2131230836;
			
			// aapt resource value: 0x7f080070
			public const int page_next_old = 2131230832;
			
			// aapt resource value: 0x7f080072
			public const int page_pre = 2131230834;
			
			// aapt resource value: 0x7f08006f
			public const int page_pre_old = 2131230831;
			
			// aapt resource value: 0x7f080001
			public const int panelContent = 2131230721;
			
			// aapt resource value: 0x7f080000
			public const int panelHandle = 2131230720;
			
			// aapt resource value: 0x7f080013
			public const int paste = 2131230739;
			
			// aapt resource value: 0x7f0800c4
			public const int relativeLayout = 2131230916;
			
			// aapt resource value: 0x7f080005
			public const int right = 2131230725;
			
			// aapt resource value: 0x7f08007f
			public const int rotate = 2131230847;
			
			// aapt resource value: 0x7f080075
			public const int screenLocker = 2131230837;
			
			// aapt resource value: 0x7f0800b3
			public const int sel = 2131230899;
			
			// aapt resource value: 0x7f0800b7
			public const int shareImage = 2131230903;
			
			// aapt resource value: 0x7f0800b6
			public const int shareItem = 2131230902;
			
			// aapt resource value: 0x7f0800b5
			public const int stu_name = 2131230901;
			
			// aapt resource value: 0x7f0800b8
			public const int surface_camera = 2131230904;
			
			// aapt resource value: 0x7f0800b0
			public const int text = 2131230896;
			
			// aapt resource value: 0x7f0800b1
			public const int textView1 = 2131230897;
			
			// aapt resource value: 0x7f0800c6
			public const int text_loading = 2131230918;
			
			// aapt resource value: 0x7f080022
			public const int toolbar = 2131230754;
			
			// aapt resource value: 0x7f080021
			public const int toolbarScroll = 2131230753;
			
			// aapt resource value: 0x7f08005c
			public const int toolbarViewer = 2131230812;
			
			// aapt resource value: 0x7f080006
			public const int top = 2131230726;
			
			// aapt resource value: 0x7f080018
			public const int top_part = 2131230744;
			
			// aapt resource value: 0x7f0800ac
			public const int txtTitle = 2131230892;
			
			// aapt resource value: 0x7f08005d
			public const int upToolbar = 2131230813;
			
			// aapt resource value: 0x7f08006d
			public const int videoView = 2131230829;
			
			// aapt resource value: 0x7f0800be
			public const int webView1 = 2131230910;
			
			// aapt resource value: 0x7f08001a
			public const int web_show = 2131230746;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int edit = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int file_browser = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int file_create = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int file_info = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int file_item = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int file_paste = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int file_rename = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int item_showpagenum = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int kejian = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int kejian_layout = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int Main = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int main_view = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int microControls = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int NDelete_Pop = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int NDoEdit_Pop = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int NImage_Pop = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int NMiBack_Pop = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int NPens_Pop = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int NShape_Pop = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int pen_layout = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int pic_pop = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int Popup_Edit = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int popup_window = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int shareview = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int SparkView = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int student_group = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int student_head = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int student_share_data = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int view_camera = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int view_groupprobe_show = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int view_save_layout = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int view_webshow = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int waiting_contacts_dialog = 2130903072;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f050001
			public const int ApplicationName = 2131034113;
			
			// aapt resource value: 0x7f050000
			public const int Hello = 2131034112;
			
			// aapt resource value: 0x7f05005d
			public const int accomplisha = 2131034205;
			
			// aapt resource value: 0x7f05002e
			public const int alpha_degree = 2131034158;
			
			// aapt resource value: 0x7f05002a
			public const int app_name = 2131034154;
			
			// aapt resource value: 0x7f050018
			public const int app_title = 2131034136;
			
			// aapt resource value: 0x7f050028
			public const int arial = 2131034152;
			
			// aapt resource value: 0x7f05004c
			public const int b_style = 2131034188;
			
			// aapt resource value: 0x7f050029
			public const int bold = 2131034153;
			
			// aapt resource value: 0x7f050047
			public const int border_color = 2131034183;
			
			// aapt resource value: 0x7f050046
			public const int border_thinkness = 2131034182;
			
			// aapt resource value: 0x7f05003d
			public const int c_group = 2131034173;
			
			// aapt resource value: 0x7f050017
			public const int cancel = 2131034135;
			
			// aapt resource value: 0x7f050038
			public const int ch_zuo = 2131034168;
			
			// aapt resource value: 0x7f050037
			public const int che_xiao = 2131034167;
			
			// aapt resource value: 0x7f05004e
			public const int click_agin = 2131034190;
			
			// aapt resource value: 0x7f05004f
			public const int click_exit = 2131034191;
			
			// aapt resource value: 0x7f05003a
			public const int clip = 2131034170;
			
			// aapt resource value: 0x7f05001d
			public const int close = 2131034141;
			
			// aapt resource value: 0x7f050039
			public const int copy = 2131034169;
			
			// aapt resource value: 0x7f050019
			public const int cutpage = 2131034137;
			
			// aapt resource value: 0x7f05003c
			public const int delete = 2131034172;
			
			// aapt resource value: 0x7f050027
			public const int dialog_color_picker = 2131034151;
			
			// aapt resource value: 0x7f05005b
			public const int dialog_tracepad_deletepage = 2131034203;
			
			// aapt resource value: 0x7f050020
			public const int dialog_txt_fileexist = 2131034144;
			
			// aapt resource value: 0x7f050041
			public const int draw_side = 2131034177;
			
			// aapt resource value: 0x7f050030
			public const int draw_side_size = 2131034160;
			
			// aapt resource value: 0x7f05002f
			public const int draw_size = 2131034159;
			
			// aapt resource value: 0x7f050033
			public const int draw_style = 2131034163;
			
			// aapt resource value: 0x7f050032
			public const int eraser_side_size = 2131034162;
			
			// aapt resource value: 0x7f050031
			public const int eraser_size = 2131034161;
			
			// aapt resource value: 0x7f050010
			public const int file_cannotopen = 2131034128;
			
			// aapt resource value: 0x7f050004
			public const int file_contents = 2131034116;
			
			// aapt resource value: 0x7f050007
			public const int file_copy = 2131034119;
			
			// aapt resource value: 0x7f05000a
			public const int file_copy_fail = 2131034122;
			
			// aapt resource value: 0x7f050009
			public const int file_create = 2131034121;
			
			// aapt resource value: 0x7f050013
			public const int file_create_fail = 2131034131;
			
			// aapt resource value: 0x7f050015
			public const int file_createdir = 2131034133;
			
			// aapt resource value: 0x7f05000e
			public const int file_delete = 2131034126;
			
			// aapt resource value: 0x7f050011
			public const int file_exists = 2131034129;
			
			// aapt resource value: 0x7f05000f
			public const int file_info = 2131034127;
			
			// aapt resource value: 0x7f050005
			public const int file_lastmodified = 2131034117;
			
			// aapt resource value: 0x7f050008
			public const int file_move = 2131034120;
			
			// aapt resource value: 0x7f05000b
			public const int file_move_fail = 2131034123;
			
			// aapt resource value: 0x7f050002
			public const int file_name = 2131034114;
			
			// aapt resource value: 0x7f050012
			public const int file_namecannotempty = 2131034130;
			
			// aapt resource value: 0x7f05000c
			public const int file_notexists = 2131034124;
			
			// aapt resource value: 0x7f050006
			public const int file_paste = 2131034118;
			
			// aapt resource value: 0x7f05000d
			public const int file_rename = 2131034125;
			
			// aapt resource value: 0x7f050014
			public const int file_rename_fail = 2131034132;
			
			// aapt resource value: 0x7f050003
			public const int file_size = 2131034115;
			
			// aapt resource value: 0x7f050040
			public const int fill = 2131034176;
			
			// aapt resource value: 0x7f050048
			public const int fill_color = 2131034184;
			
			// aapt resource value: 0x7f050049
			public const int font_size = 2131034185;
			
			// aapt resource value: 0x7f05004a
			public const int font_style = 2131034186;
			
			// aapt resource value: 0x7f050042
			public const int fullscreen = 2131034178;
			
			// aapt resource value: 0x7f05002b
			public const int hello_world = 2131034155;
			
			// aapt resource value: 0x7f05004d
			public const int i_style = 2131034189;
			
			// aapt resource value: 0x7f05003e
			public const int j_group = 2131034174;
			
			// aapt resource value: 0x7f05001b
			public const int layout_camera1 = 2131034139;
			
			// aapt resource value: 0x7f050022
			public const int layout_student_info_btn_record = 2131034146;
			
			// aapt resource value: 0x7f05001a
			public const int layout_tracepad_close = 2131034138;
			
			// aapt resource value: 0x7f050026
			public const int layout_tracepad_open = 2131034150;
			
			// aapt resource value: 0x7f05001c
			public const int layout_tracepad_save = 2131034140;
			
			// aapt resource value: 0x7f05002c
			public const int menu_settings = 2131034156;
			
			// aapt resource value: 0x7f050054
			public const int msgNo = 2131034196;
			
			// aapt resource value: 0x7f050053
			public const int msgYes = 2131034195;
			
			// aapt resource value: 0x7f05001e
			public const int msg_notsave = 2131034142;
			
			// aapt resource value: 0x7f05001f
			public const int msg_save_exit = 2131034143;
			
			// aapt resource value: 0x7f050052
			public const int needSave = 2131034194;
			
			// aapt resource value: 0x7f050051
			public const int noSelectedElement = 2131034193;
			
			// aapt resource value: 0x7f050050
			public const int nofindfile = 2131034192;
			
			// aapt resource value: 0x7f050016
			public const int ok = 2131034134;
			
			// aapt resource value: 0x7f05003b
			public const int paser = 2131034171;
			
			// aapt resource value: 0x7f05005c
			public const int picture = 2131034204;
			
			// aapt resource value: 0x7f050043
			public const int press_color_to_apply = 2131034179;
			
			// aapt resource value: 0x7f050056
			public const int recordStop = 2131034198;
			
			// aapt resource value: 0x7f050055
			public const int recordVoice = 2131034197;
			
			// aapt resource value: 0x7f05003f
			public const int regular = 2131034175;
			
			// aapt resource value: 0x7f050057
			public const int scanFail = 2131034199;
			
			// aapt resource value: 0x7f050058
			public const int scanSuccess = 2131034200;
			
			// aapt resource value: 0x7f050034
			public const int shape_style = 2131034164;
			
			// aapt resource value: 0x7f050059
			public const int string_record = 2131034201;
			
			// aapt resource value: 0x7f05005a
			public const int string_stop = 2131034202;
			
			// aapt resource value: 0x7f050045
			public const int stroke_dashtype = 2131034181;
			
			// aapt resource value: 0x7f050044
			public const int stroke_thinkness = 2131034180;
			
			// aapt resource value: 0x7f05005e
			public const int stu_submit = 2131034206;
			
			// aapt resource value: 0x7f050036
			public const int text_color = 2131034166;
			
			// aapt resource value: 0x7f050035
			public const int text_size = 2131034165;
			
			// aapt resource value: 0x7f05002d
			public const int title_activity_main = 2131034157;
			
			// aapt resource value: 0x7f050023
			public const int txt_delnote = 2131034147;
			
			// aapt resource value: 0x7f050021
			public const int txt_saveas = 2131034145;
			
			// aapt resource value: 0x7f05004b
			public const int u_style = 2131034187;
			
			// aapt resource value: 0x7f050025
			public const int view_tracepad_open = 2131034149;
			
			// aapt resource value: 0x7f050024
			public const int view_tracepad_save = 2131034148;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f09000a
			public const int AnimationFadeHor = 2131296266;
			
			// aapt resource value: 0x7f090009
			public const int AnimationFadeVer = 2131296265;
			
			// aapt resource value: 0x7f09000b
			public const int AnimationPop = 2131296267;
			
			// aapt resource value: 0x7f090000
			public const int CustomDialog = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int CustomProgressDialog = 2131296257;
			
			// aapt resource value: 0x7f09000d
			public const int MyDialogStyle = 2131296269;
			
			// aapt resource value: 0x7f09000c
			public const int Theme_Splash = 2131296268;
			
			// aapt resource value: 0x7f090008
			public const int common_text_style = 2131296264;
			
			// aapt resource value: 0x7f090004
			public const int dialogWindowAnim = 2131296260;
			
			// aapt resource value: 0x7f090006
			public const int mypopwindow_anim_style = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int popwindow_anim_style = 2131296263;
			
			// aapt resource value: 0x7f090005
			public const int tab_item_text_style = 2131296261;
			
			// aapt resource value: 0x7f090003
			public const int theme_fullScreen = 2131296259;
			
			// aapt resource value: 0x7f090002
			public const int translucent = 2131296258;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: 0x7f010000
			public static int[] MyPanel = new int[] {
					global::TelmeNix.Resource.Attribute.animationDuration,
					global::TelmeNix.Resource.Attribute.position,
					global::TelmeNix.Resource.Attribute.linearFlying,
					global::TelmeNix.Resource.Attribute.openedHandle,
					global::TelmeNix.Resource.Attribute.closedHandle};
			// aapt resource value: 0
			public const int MyPanel_animationDuration = 0;
			
			// aapt resource value: 4
			public const int MyPanel_closedHandle = 4;
			
			// aapt resource value: 2
			public const int MyPanel_linearFlying = 2;
			
			// aapt resource value: 3
			public const int MyPanel_openedHandle = 3;
			
			// aapt resource value: 1
			public const int MyPanel_position = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
