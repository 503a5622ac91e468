#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("Telriria.Droid.Resource", IsApplication=true)]

namespace Telriria.Droid
{
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Animation
		{
			
			// aapt resource value: 0x7F010000
			public const int activity_from_left = 2130771968;
			
			// aapt resource value: 0x7F010001
			public const int activity_from_right = 2130771969;
			
			// aapt resource value: 0x7F010002
			public const int activity_to_left = 2130771970;
			
			// aapt resource value: 0x7F010003
			public const int activity_to_right = 2130771971;
			
			// aapt resource value: 0x7F010004
			public const int bottom_to_top = 2130771972;
			
			// aapt resource value: 0x7F010005
			public const int cross_fade_animation_activity = 2130771973;
			
			// aapt resource value: 0x7F010006
			public const int fade_in = 2130771974;
			
			// aapt resource value: 0x7F010007
			public const int fade_out = 2130771975;
			
			// aapt resource value: 0x7F010008
			public const int fragment_enter_anim = 2130771976;
			
			// aapt resource value: 0x7F010009
			public const int fragment_exit_anim = 2130771977;
			
			// aapt resource value: 0x7F01000A
			public const int fragment_pop_enter_anim = 2130771978;
			
			// aapt resource value: 0x7F01000B
			public const int fragment_pop_exit_anim = 2130771979;
			
			// aapt resource value: 0x7F01000C
			public const int fragment_slide_left_enter = 2130771980;
			
			// aapt resource value: 0x7F01000D
			public const int fragment_slide_left_exit = 2130771981;
			
			// aapt resource value: 0x7F01000E
			public const int fragment_slide_right_enter = 2130771982;
			
			// aapt resource value: 0x7F01000F
			public const int fragment_slide_right_exit = 2130771983;
			
			// aapt resource value: 0x7F010010
			public const int hold = 2130771984;
			
			// aapt resource value: 0x7F010011
			public const int side_slide_in_from_left = 2130771985;
			
			// aapt resource value: 0x7F010012
			public const int side_slide_in_from_right = 2130771986;
			
			// aapt resource value: 0x7F010013
			public const int side_slide_out_to_left = 2130771987;
			
			// aapt resource value: 0x7F010014
			public const int side_slide_out_to_right = 2130771988;
			
			// aapt resource value: 0x7F010015
			public const int slide_down = 2130771989;
			
			// aapt resource value: 0x7F010016
			public const int slide_in_bottom = 2130771990;
			
			// aapt resource value: 0x7F010017
			public const int slide_in_from_bottom = 2130771991;
			
			// aapt resource value: 0x7F010018
			public const int slide_in_left = 2130771992;
			
			// aapt resource value: 0x7F010019
			public const int slide_in_right = 2130771993;
			
			// aapt resource value: 0x7F01001A
			public const int slide_out_bottom = 2130771994;
			
			// aapt resource value: 0x7F01001B
			public const int slide_out_close_to_bottom = 2130771995;
			
			// aapt resource value: 0x7F01001C
			public const int slide_out_left = 2130771996;
			
			// aapt resource value: 0x7F01001D
			public const int slide_out_right = 2130771997;
			
			// aapt resource value: 0x7F01001E
			public const int slide_out_to_bottom = 2130771998;
			
			// aapt resource value: 0x7F01001F
			public const int top_to_bottom = 2130771999;
			
			// aapt resource value: 0x7F010020
			public const int view_scale_down = 2130772000;
			
			// aapt resource value: 0x7F010021
			public const int view_scale_up = 2130772001;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public partial class Attribute
		{
			
			// aapt resource value: 0x7F030000
			public const int ATextColor = 2130903040;
			
			// aapt resource value: 0x7F030001
			public const int descriptionText = 2130903041;
			
			// aapt resource value: 0x7F030002
			public const int drawControlPath = 2130903042;
			
			// aapt resource value: 0x7F030003
			public const int heightFactorEnd = 2130903043;
			
			// aapt resource value: 0x7F030004
			public const int heightFactorStart = 2130903044;
			
			// aapt resource value: 0x7F030005
			public const int maxprogress = 2130903045;
			
			// aapt resource value: 0x7F030006
			public const int minAvailable = 2130903046;
			
			// aapt resource value: 0x7F030007
			public const int powerProgressSide = 2130903047;
			
			// aapt resource value: 0x7F030008
			public const int progress = 2130903048;
			
			// aapt resource value: 0x7F030009
			public const int strokeBorderColor = 2130903049;
			
			// aapt resource value: 0x7F03000A
			public const int strokeBorderWidth = 2130903050;
			
			// aapt resource value: 0x7F03000B
			public const int strokeColorGradientEnd = 2130903051;
			
			// aapt resource value: 0x7F03000C
			public const int strokeColorGradientStart = 2130903052;
			
			// aapt resource value: 0x7F03000D
			public const int strokeColorSolid = 2130903053;
			
			// aapt resource value: 0x7F03000E
			public const int strokeWidth = 2130903054;
			
			// aapt resource value: 0x7F03000F
			public const int widthFactorEnd = 2130903055;
			
			// aapt resource value: 0x7F030010
			public const int widthFactorStart = 2130903056;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7F050000
			public const int Color1 = 2131034112;
			
			// aapt resource value: 0x7F050001
			public const int Color11 = 2131034113;
			
			// aapt resource value: 0x7F050002
			public const int OpaqueText = 2131034114;
			
			// aapt resource value: 0x7F050003
			public const int White = 2131034115;
			
			// aapt resource value: 0x7F050004
			public const int blue_telriria = 2131034116;
			
			// aapt resource value: 0x7F050005
			public const int brand_secondary = 2131034117;
			
			// aapt resource value: 0x7F050006
			public const int cAccent = 2131034118;
			
			// aapt resource value: 0x7F050007
			public const int color1 = 2131034119;
			
			// aapt resource value: 0x7F050008
			public const int color10 = 2131034120;
			
			// aapt resource value: 0x7F050009
			public const int color12 = 2131034121;
			
			// aapt resource value: 0x7F05000A
			public const int color13 = 2131034122;
			
			// aapt resource value: 0x7F05000B
			public const int colorGrayDeviceOff = 2131034123;
			
			// aapt resource value: 0x7F05000C
			public const int color_blue = 2131034124;
			
			// aapt resource value: 0x7F05000D
			public const int color_white = 2131034125;
			
			// aapt resource value: 0x7F05000E
			public const int dark_sky_blue = 2131034126;
			
			// aapt resource value: 0x7F05000F
			public const int divider_grey = 2131034127;
			
			// aapt resource value: 0x7F050010
			public const int gpg_black = 2131034128;
			
			// aapt resource value: 0x7F050011
			public const int nyanza = 2131034129;
			
			// aapt resource value: 0x7F050012
			public const int primary = 2131034130;
			
			// aapt resource value: 0x7F050013
			public const int selector_tint_connected_item = 2131034131;
			
			// aapt resource value: 0x7F050014
			public const int teal_blue_nevada = 2131034132;
			
			// aapt resource value: 0x7F050015
			public const int telririaColor = 2131034133;
			
			// aapt resource value: 0x7F050016
			public const int telriria_dark_gray = 2131034134;
			
			// aapt resource value: 0x7F050017
			public const int telriria_gray = 2131034135;
			
			// aapt resource value: 0x7F050018
			public const int transparent = 2131034136;
			
			// aapt resource value: 0x7F050019
			public const int white = 2131034137;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Dimension
		{
			
			// aapt resource value: 0x7F060000
			public const int article_details_play_video_image_height = 2131099648;
			
			// aapt resource value: 0x7F060001
			public const int article_image_default_height = 2131099649;
			
			// aapt resource value: 0x7F060002
			public const int article_play_video_default_height = 2131099650;
			
			// aapt resource value: 0x7F060003
			public const int article_simple_item_bottom_margin = 2131099651;
			
			// aapt resource value: 0x7F060004
			public const int companionModal_teaserMargin = 2131099652;
			
			// aapt resource value: 0x7F060005
			public const int devicePreview_height = 2131099653;
			
			// aapt resource value: 0x7F060006
			public const int devicePreview_width = 2131099654;
			
			// aapt resource value: 0x7F060007
			public const int margin_default = 2131099655;
			
			// aapt resource value: 0x7F060008
			public const int pager_overlap_margin = 2131099656;
			
			// aapt resource value: 0x7F060009
			public const int preset_program_icon_margin = 2131099657;
			
			// aapt resource value: 0x7F06000A
			public const int program_carousel_small_padding = 2131099658;
			
			// aapt resource value: 0x7F06000B
			public const int program_pager_margin = 2131099659;
			
			// aapt resource value: 0x7F06000C
			public const int program_pager_peek_area_width = 2131099660;
			
			// aapt resource value: 0x7F06000D
			public const int program_pager_visible_margin = 2131099661;
			
			// aapt resource value: 0x7F06000E
			public const int scale_16dp = 2131099662;
			
			// aapt resource value: 0x7F06000F
			public const int status_bar_margin = 2131099663;
			
			// aapt resource value: 0x7F060010
			public const int titleBarHeight = 2131099664;
			
			// aapt resource value: 0x7F060011
			public const int volumeControlCollapsedHeight = 2131099665;
			
			// aapt resource value: 0x7F060012
			public const int volumeControlExpandedHeight = 2131099666;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7F070000
			public const int ButtonEncerStriped = 2131165184;
			
			// aapt resource value: 0x7F070001
			public const int ButtonGreenStriped = 2131165185;
			
			// aapt resource value: 0x7F070002
			public const int ControlCenterEditGray = 2131165186;
			
			// aapt resource value: 0x7F070003
			public const int ControlCenterSave = 2131165187;
			
			// aapt resource value: 0x7F070004
			public const int FirmwareNotSupported = 2131165188;
			
			// aapt resource value: 0x7F070005
			public const int RoundedPolicyControll = 2131165189;
			
			// aapt resource value: 0x7F070006
			public const int RoundedSelectedPolicyControll = 2131165190;
			
			// aapt resource value: 0x7F070007
			public const int Up_icon_ui2 = 2131165191;
			
			// aapt resource value: 0x7F070008
			public const int about_telriria_icon = 2131165192;
			
			// aapt resource value: 0x7F070009
			public const int action_button_magenta = 2131165193;
			
			// aapt resource value: 0x7F07000A
			public const int action_button_magenta_filled = 2131165194;
			
			// aapt resource value: 0x7F07000B
			public const int animation_hearing_direction_0 = 2131165195;
			
			// aapt resource value: 0x7F07000C
			public const int animation_hearing_direction_1 = 2131165196;
			
			// aapt resource value: 0x7F07000D
			public const int animation_hearing_direction_10 = 2131165197;
			
			// aapt resource value: 0x7F07000E
			public const int animation_hearing_direction_11 = 2131165198;
			
			// aapt resource value: 0x7F07000F
			public const int animation_hearing_direction_12 = 2131165199;
			
			// aapt resource value: 0x7F070010
			public const int animation_hearing_direction_13 = 2131165200;
			
			// aapt resource value: 0x7F070011
			public const int animation_hearing_direction_14 = 2131165201;
			
			// aapt resource value: 0x7F070012
			public const int animation_hearing_direction_15 = 2131165202;
			
			// aapt resource value: 0x7F070013
			public const int animation_hearing_direction_2 = 2131165203;
			
			// aapt resource value: 0x7F070014
			public const int animation_hearing_direction_3 = 2131165204;
			
			// aapt resource value: 0x7F070015
			public const int animation_hearing_direction_4 = 2131165205;
			
			// aapt resource value: 0x7F070016
			public const int animation_hearing_direction_5 = 2131165206;
			
			// aapt resource value: 0x7F070017
			public const int animation_hearing_direction_6 = 2131165207;
			
			// aapt resource value: 0x7F070018
			public const int animation_hearing_direction_7 = 2131165208;
			
			// aapt resource value: 0x7F070019
			public const int animation_hearing_direction_8 = 2131165209;
			
			// aapt resource value: 0x7F07001A
			public const int animation_hearing_direction_9 = 2131165210;
			
			// aapt resource value: 0x7F07001B
			public const int app_introduction = 2131165211;
			
			// aapt resource value: 0x7F07001C
			public const int arrow_back = 2131165212;
			
			// aapt resource value: 0x7F07001D
			public const int back_icon = 2131165213;
			
			// aapt resource value: 0x7F07001E
			public const int bg_grayborder_button = 2131165214;
			
			// aapt resource value: 0x7F07001F
			public const int bg_red_button = 2131165215;
			
			// aapt resource value: 0x7F070020
			public const int bg_whiteappseparator_button = 2131165216;
			
			// aapt resource value: 0x7F070021
			public const int book_appointment_icon = 2131165217;
			
			// aapt resource value: 0x7F070022
			public const int border_rounded_yellow_bg = 2131165218;
			
			// aapt resource value: 0x7F070023
			public const int bte_unselected = 2131165219;
			
			// aapt resource value: 0x7F070024
			public const int button_bluebackground_whitefont = 2131165220;
			
			// aapt resource value: 0x7F070025
			public const int change_hearing_aid_type = 2131165221;
			
			// aapt resource value: 0x7F070026
			public const int companionIcon = 2131165222;
			
			// aapt resource value: 0x7F070027
			public const int connect_ha = 2131165223;
			
			// aapt resource value: 0x7F070028
			public const int connect_ha_settings = 2131165224;
			
			// aapt resource value: 0x7F070029
			public const int connect_hearing_aid_icon = 2131165225;
			
			// aapt resource value: 0x7F07002A
			public const int couple = 2131165226;
			
			// aapt resource value: 0x7F07002B
			public const int custom_unselected = 2131165227;
			
			// aapt resource value: 0x7F07002C
			public const int find_it = 2131165228;
			
			// aapt resource value: 0x7F07002D
			public const int front_hearing_aids = 2131165229;
			
			// aapt resource value: 0x7F07002E
			public const int ha_information = 2131165230;
			
			// aapt resource value: 0x7F07002F
			public const int hearing_aid_option_icon = 2131165231;
			
			// aapt resource value: 0x7F070030
			public const int hearing_aids_light = 2131165232;
			
			// aapt resource value: 0x7F070031
			public const int hearing_health = 2131165233;
			
			// aapt resource value: 0x7F070032
			public const int home_icon_failconnect = 2131165234;
			
			// aapt resource value: 0x7F070033
			public const int home_icon_start_disconnect = 2131165235;
			
			// aapt resource value: 0x7F070034
			public const int ic_bluetooth = 2131165236;
			
			// aapt resource value: 0x7F070035
			public const int ic_bluetooth_222222 = 2131165237;
			
			// aapt resource value: 0x7F070036
			public const int ic_bluetooth_warning = 2131165238;
			
			// aapt resource value: 0x7F070037
			public const int ic_charging_simple_gray = 2131165239;
			
			// aapt resource value: 0x7F070038
			public const int ic_chat = 2131165240;
			
			// aapt resource value: 0x7F070039
			public const int ic_contact = 2131165241;
			
			// aapt resource value: 0x7F07003A
			public const int ic_contact_phone = 2131165242;
			
			// aapt resource value: 0x7F07003B
			public const int ic_gide = 2131165243;
			
			// aapt resource value: 0x7F07003C
			public const int ic_knowledge_center = 2131165244;
			
			// aapt resource value: 0x7F07003D
			public const int ic_map_pin = 2131165245;
			
			// aapt resource value: 0x7F07003E
			public const int ic_pin_position = 2131165246;
			
			// aapt resource value: 0x7F07003F
			public const int ic_share_white = 2131165247;
			
			// aapt resource value: 0x7F070040
			public const int ic_stats = 2131165248;
			
			// aapt resource value: 0x7F070041
			public const int ic_store = 2131165249;
			
			// aapt resource value: 0x7F070042
			public const int icon_about_telriria = 2131165250;
			
			// aapt resource value: 0x7F070043
			public const int icon_edit_out_ui2 = 2131165251;
			
			// aapt resource value: 0x7F070044
			public const int icon_firmware_update = 2131165252;
			
			// aapt resource value: 0x7F070045
			public const int icon_map_home = 2131165253;
			
			// aapt resource value: 0x7F070046
			public const int icon_position = 2131165254;
			
			// aapt resource value: 0x7F070047
			public const int iconic_split = 2131165255;
			
			// aapt resource value: 0x7F070048
			public const int imprint_icon = 2131165256;
			
			// aapt resource value: 0x7F070049
			public const int jewel_gs_balance_white = 2131165257;
			
			// aapt resource value: 0x7F07004A
			public const int jewel_gs_hc_white = 2131165258;
			
			// aapt resource value: 0x7F07004B
			public const int jewel_gs_nn_white = 2131165259;
			
			// aapt resource value: 0x7F07004C
			public const int jewel_gs_sl_white = 2131165260;
			
			// aapt resource value: 0x7F07004D
			public const int jewel_gs_volumecontrol_white = 2131165261;
			
			// aapt resource value: 0x7F07004E
			public const int librarianIcon = 2131165262;
			
			// aapt resource value: 0x7F07004F
			public const int loading_teaser = 2131165263;
			
			// aapt resource value: 0x7F070050
			public const int man = 2131165264;
			
			// aapt resource value: 0x7F070051
			public const int manufacturer_icon = 2131165265;
			
			// aapt resource value: 0x7F0705D9
			public const int map_marker = 2131166681;
			
			// aapt resource value: 0x7F0705D8
			public const int map_marker_p = 2131166680;
			
			// aapt resource value: 0x7F0705D6
			public const int map_marker_p_selected = 2131166678;
			
			// aapt resource value: 0x7F0705D7
			public const int map_marker_selected = 2131166679;
			
			// aapt resource value: 0x7F070052
			public const int multi_country_icon_settings = 2131165266;
			
			// aapt resource value: 0x7F070053
			public const int noRoundedButtonBorderRed = 2131165267;
			
			// aapt resource value: 0x7F070054
			public const int noRoundedButtonRed = 2131165268;
			
			// aapt resource value: 0x7F070055
			public const int personal_information = 2131165269;
			
			// aapt resource value: 0x7F070056
			public const int privacy_policy_icon = 2131165270;
			
			// aapt resource value: 0x7F070057
			public const int rect_black_circle = 2131165271;
			
			// aapt resource value: 0x7F070058
			public const int red_button_round = 2131165272;
			
			// aapt resource value: 0x7F070059
			public const int red_buttons_whitefont_rounded = 2131165273;
			
			// aapt resource value: 0x7F07005A
			public const int remote_history = 2131165274;
			
			// aapt resource value: 0x7F07005B
			public const int rite_unselected = 2131165275;
			
			// aapt resource value: 0x7F07005C
			public const int rounded_button_blue_outline = 2131165276;
			
			// aapt resource value: 0x7F07005D
			public const int rounded_button_primary_color = 2131165277;
			
			// aapt resource value: 0x7F07005E
			public const int semitone_background_blue = 2131165278;
			
			// aapt resource value: 0x7F07005F
			public const int services_appointment = 2131165279;
			
			// aapt resource value: 0x7F070060
			public const int services_background = 2131165280;
			
			// aapt resource value: 0x7F070061
			public const int tab_home = 2131165281;
			
			// aapt resource value: 0x7F070062
			public const int telriria_image = 2131165282;
			
			// aapt resource value: 0x7F070063
			public const int telriria_logo = 2131165283;
			
			// aapt resource value: 0x7F070064
			public const int transparent_button_red_round = 2131165284;
			
			// aapt resource value: 0x7F070065
			public const int transparent_button_round = 2131165285;
			
			// aapt resource value: 0x7F070066
			public const int transperent_redbutton = 2131165286;
			
			// aapt resource value: 0x7F070067
			public const int usage_history = 2131165287;
			
			// aapt resource value: 0x7F070068
			public const int warning_force_update = 2131165288;
			
			// aapt resource value: 0x7F070069
			public const int warning_personalization = 2131165289;
			
			// aapt resource value: 0x7F07006A
			public const int woman = 2131165290;
			
			// aapt resource value: 0x7F07006B
			public const int animation_waves_0_00000 = 2131165291;
			
			// aapt resource value: 0x7F07006C
			public const int animation_waves_color_00000 = 2131165292;
			
			// aapt resource value: 0x7F07006D
			public const int animation_success_00000 = 2131165293;
			
			// aapt resource value: 0x7F07006E
			public const int app_tour_1_00000 = 2131165294;
			
			// aapt resource value: 0x7F07006F
			public const int app_tour_2_00000 = 2131165295;
			
			// aapt resource value: 0x7F070070
			public const int animation_hp_connected_00000 = 2131165296;
			
			// aapt resource value: 0x7F070071
			public const int animation_waves_1_00000 = 2131165297;
			
			// aapt resource value: 0x7F070072
			public const int animation_bluetooth_00000 = 2131165298;
			
			// aapt resource value: 0x7F070073
			public const int animation_connecting_hi_00000 = 2131165299;
			
			// aapt resource value: 0x7F070074
			public const int ha_no_connection_00000 = 2131165300;
			
			// aapt resource value: 0x7F070075
			public const int animation_open_close_00000 = 2131165301;
			
			// aapt resource value: 0x7F070076
			public const int hearing_direction_line = 2131165302;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7F080000
			public const int AcceptButton1 = 2131230720;
			
			// aapt resource value: 0x7F080001
			public const int AcceptButton2 = 2131230721;
			
			// aapt resource value: 0x7F080002
			public const int AcceptButton3 = 2131230722;
			
			// aapt resource value: 0x7F080003
			public const int AddToCalendar = 2131230723;
			
			// aapt resource value: 0x7F080004
			public const int AppointmentDate = 2131230724;
			
			// aapt resource value: 0x7F080005
			public const int ArrowImage = 2131230725;
			
			// aapt resource value: 0x7F080006
			public const int AudiologisSpinner = 2131230726;
			
			// aapt resource value: 0x7F080007
			public const int AudiologistContainer = 2131230727;
			
			// aapt resource value: 0x7F080008
			public const int AudiologistName = 2131230728;
			
			// aapt resource value: 0x7F080009
			public const int AudiologistTitle = 2131230729;
			
			// aapt resource value: 0x7F08000A
			public const int BackgroundImageView = 2131230730;
			
			// aapt resource value: 0x7F08000B
			public const int BigTimeGapLabel = 2131230731;
			
			// aapt resource value: 0x7F08000C
			public const int BluetoothButton = 2131230732;
			
			// aapt resource value: 0x7F08000D
			public const int ButtonAction = 2131230733;
			
			// aapt resource value: 0x7F08000E
			public const int ButtonCenter = 2131230734;
			
			// aapt resource value: 0x7F08000F
			public const int ButtonLeft = 2131230735;
			
			// aapt resource value: 0x7F080010
			public const int ButtonSkipOrCancel = 2131230736;
			
			// aapt resource value: 0x7F080011
			public const int ButtonStack = 2131230737;
			
			// aapt resource value: 0x7F080012
			public const int CabinLengthTextView = 2131230738;
			
			// aapt resource value: 0x7F080013
			public const int CallUsBtn = 2131230739;
			
			// aapt resource value: 0x7F080014
			public const int CancelOrDelete = 2131230740;
			
			// aapt resource value: 0x7F080015
			public const int Checkbox1 = 2131230741;
			
			// aapt resource value: 0x7F080016
			public const int Checkbox2 = 2131230742;
			
			// aapt resource value: 0x7F080017
			public const int Checkbox3 = 2131230743;
			
			// aapt resource value: 0x7F080018
			public const int CloseCollect = 2131230744;
			
			// aapt resource value: 0x7F080019
			public const int CloseImage = 2131230745;
			
			// aapt resource value: 0x7F08001A
			public const int CloseImageView = 2131230746;
			
			// aapt resource value: 0x7F08001B
			public const int CommonModal_Root = 2131230747;
			
			// aapt resource value: 0x7F08001C
			public const int CompanionModal = 2131230748;
			
			// aapt resource value: 0x7F08001D
			public const int ConfirmEmail = 2131230749;
			
			// aapt resource value: 0x7F08001E
			public const int ContactsContainer = 2131230750;
			
			// aapt resource value: 0x7F08001F
			public const int ContainerOptionalCheckbox = 2131230751;
			
			// aapt resource value: 0x7F080020
			public const int ContinueButton = 2131230752;
			
			// aapt resource value: 0x7F080021
			public const int ContinueWithoutPairingButton = 2131230753;
			
			// aapt resource value: 0x7F080022
			public const int ControlCenterViewHolder_Balance_Button = 2131230754;
			
			// aapt resource value: 0x7F080023
			public const int ControlCenterViewHolder_Balance_FrameLayout = 2131230755;
			
			// aapt resource value: 0x7F080024
			public const int ControlCenterViewHolder_Balance_Redline = 2131230756;
			
			// aapt resource value: 0x7F080025
			public const int ControlCenterViewHolder_Balanceimage = 2131230757;
			
			// aapt resource value: 0x7F080026
			public const int ControlCenterViewHolder_ImageView = 2131230758;
			
			// aapt resource value: 0x7F080027
			public const int ControlCenterViewHolder_LowMidHighFrequency_Button = 2131230759;
			
			// aapt resource value: 0x7F080028
			public const int ControlCenterViewHolder_LowMidHighFrequency_FrameLayout = 2131230760;
			
			// aapt resource value: 0x7F080029
			public const int ControlCenterViewHolder_LowMidHighFrequency_Redline = 2131230761;
			
			// aapt resource value: 0x7F08002A
			public const int ControlCenterViewHolder_LowMidHighFrequencyimage = 2131230762;
			
			// aapt resource value: 0x7F08002B
			public const int ControlCenterViewHolder_PersisonalProgram_FrameLayout = 2131230763;
			
			// aapt resource value: 0x7F08002C
			public const int ControlCenterViewHolder_PersonalProgramImageView = 2131230764;
			
			// aapt resource value: 0x7F08002D
			public const int ControlCenterViewHolder_PersonalProgramTextView = 2131230765;
			
			// aapt resource value: 0x7F08002E
			public const int ControlCenterViewHolder_ProgramIconImageView = 2131230766;
			
			// aapt resource value: 0x7F08002F
			public const int ControlCenterViewHolder_ProgramName = 2131230767;
			
			// aapt resource value: 0x7F080030
			public const int ControlCenterViewHolder_Spatial_Button = 2131230768;
			
			// aapt resource value: 0x7F080031
			public const int ControlCenterViewHolder_Spatial_FrameLayout = 2131230769;
			
			// aapt resource value: 0x7F080032
			public const int ControlCenterViewHolder_Spatial_Redline = 2131230770;
			
			// aapt resource value: 0x7F080033
			public const int ControlCenterViewHolder_Spatialimage = 2131230771;
			
			// aapt resource value: 0x7F080034
			public const int ControlCenterViewHolder_SpeechFocusimage = 2131230772;
			
			// aapt resource value: 0x7F080035
			public const int ControlCenterViewHolder_Speechfocus_Button = 2131230773;
			
			// aapt resource value: 0x7F080036
			public const int ControlCenterViewHolder_Speechfocus_FrameLayout = 2131230774;
			
			// aapt resource value: 0x7F080037
			public const int ControlCenterViewHolder_Speechfocusd_Redline = 2131230775;
			
			// aapt resource value: 0x7F080038
			public const int ControlCenterViewHolder_Volume_Button = 2131230776;
			
			// aapt resource value: 0x7F080039
			public const int ControlCenterViewHolder_Volumeimage = 2131230777;
			
			// aapt resource value: 0x7F08003A
			public const int ControlCenterViewHolder_WindNoiseFrequency_Button = 2131230778;
			
			// aapt resource value: 0x7F08003B
			public const int ControlCenterViewHolder_WindNoiseFrequency_FrameLayout = 2131230779;
			
			// aapt resource value: 0x7F08003C
			public const int ControlCenterViewHolder_WindNoiseFrequency_Redline = 2131230780;
			
			// aapt resource value: 0x7F08003D
			public const int ControlCenterViewHolder_WindNoiseFrequencyimage = 2131230781;
			
			// aapt resource value: 0x7F08003E
			public const int ControlCenterViewHolder_volume_FrameLayout = 2131230782;
			
			// aapt resource value: 0x7F08003F
			public const int ControlCenterViewHolder_volume_Redline = 2131230783;
			
			// aapt resource value: 0x7F080040
			public const int CustomerEmail = 2131230784;
			
			// aapt resource value: 0x7F080041
			public const int CustomerName = 2131230785;
			
			// aapt resource value: 0x7F080042
			public const int CustomerNumber = 2131230786;
			
			// aapt resource value: 0x7F080043
			public const int EditSpinner_textview = 2131230787;
			
			// aapt resource value: 0x7F080044
			public const int Email = 2131230788;
			
			// aapt resource value: 0x7F080045
			public const int EnableLocation = 2131230789;
			
			// aapt resource value: 0x7F080046
			public const int EndOfCalendarLabel = 2131230790;
			
			// aapt resource value: 0x7F080047
			public const int FR_homeContainer = 2131230791;
			
			// aapt resource value: 0x7F080048
			public const int FifthDay = 2131230792;
			
			// aapt resource value: 0x7F080049
			public const int FifthIcon = 2131230793;
			
			// aapt resource value: 0x7F08004A
			public const int FirstButton = 2131230794;
			
			// aapt resource value: 0x7F08004B
			public const int FirstButtonCenter = 2131230795;
			
			// aapt resource value: 0x7F08004C
			public const int FirstButtonLeft = 2131230796;
			
			// aapt resource value: 0x7F08004D
			public const int FirstDay = 2131230797;
			
			// aapt resource value: 0x7F08004E
			public const int FirstIcon = 2131230798;
			
			// aapt resource value: 0x7F08004F
			public const int FirstName = 2131230799;
			
			// aapt resource value: 0x7F080050
			public const int FirstPolicyText = 2131230800;
			
			// aapt resource value: 0x7F080051
			public const int FirstPolicyTitle = 2131230801;
			
			// aapt resource value: 0x7F080052
			public const int FmaButton = 2131230802;
			
			// aapt resource value: 0x7F080053
			public const int FourthDay = 2131230803;
			
			// aapt resource value: 0x7F080054
			public const int FourthIcon = 2131230804;
			
			// aapt resource value: 0x7F080055
			public const int GiveUsCallLabel_bigtime = 2131230805;
			
			// aapt resource value: 0x7F080056
			public const int GiveUsCallLabel_endof = 2131230806;
			
			// aapt resource value: 0x7F080057
			public const int GiveUsCallLabel_with = 2131230807;
			
			// aapt resource value: 0x7F080058
			public const int GiveUsCallLabel_without = 2131230808;
			
			// aapt resource value: 0x7F080059
			public const int GreenBackCloseImageButton = 2131230809;
			
			// aapt resource value: 0x7F08005A
			public const int GreenBackToolbar = 2131230810;
			
			// aapt resource value: 0x7F08005B
			public const int HeaderImageView = 2131230811;
			
			// aapt resource value: 0x7F08005C
			public const int HeaderTitleLabe = 2131230812;
			
			// aapt resource value: 0x7F08005D
			public const int HidePolicyButton = 2131230813;
			
			// aapt resource value: 0x7F08005E
			public const int HidePolicyTextView = 2131230814;
			
			// aapt resource value: 0x7F08005F
			public const int HomeContainer = 2131230815;
			
			// aapt resource value: 0x7F080060
			public const int HomeContainerModal = 2131230816;
			
			// aapt resource value: 0x7F080061
			public const int HoursProgress = 2131230817;
			
			// aapt resource value: 0x7F080062
			public const int Image = 2131230818;
			
			// aapt resource value: 0x7F080063
			public const int ImageNotSelected = 2131230819;
			
			// aapt resource value: 0x7F080064
			public const int ImageSelected = 2131230820;
			
			// aapt resource value: 0x7F080065
			public const int ImageView = 2131230821;
			
			// aapt resource value: 0x7F080066
			public const int LastName = 2131230822;
			
			// aapt resource value: 0x7F080067
			public const int LaunchAppButton = 2131230823;
			
			// aapt resource value: 0x7F080068
			public const int LayoutButtonCenter = 2131230824;
			
			// aapt resource value: 0x7F080069
			public const int LayoutButtonLeft = 2131230825;
			
			// aapt resource value: 0x7F08006A
			public const int LayoutDoubleButton = 2131230826;
			
			// aapt resource value: 0x7F08006B
			public const int LayoutIconButtons = 2131230827;
			
			// aapt resource value: 0x7F08006C
			public const int LayoutMain = 2131230828;
			
			// aapt resource value: 0x7F08006D
			public const int LeftButton = 2131230829;
			
			// aapt resource value: 0x7F08006E
			public const int Linear = 2131230830;
			
			// aapt resource value: 0x7F08006F
			public const int LinearLayoutFullText = 2131230831;
			
			// aapt resource value: 0x7F080070
			public const int LinearLayoutPartialText = 2131230832;
			
			// aapt resource value: 0x7F080071
			public const int LinearLayout_Main = 2131230833;
			
			// aapt resource value: 0x7F080072
			public const int LinkCtaTextView = 2131230834;
			
			// aapt resource value: 0x7F080073
			public const int LinkSeparator = 2131230835;
			
			// aapt resource value: 0x7F080074
			public const int LongPeriodLabel1 = 2131230836;
			
			// aapt resource value: 0x7F080075
			public const int LongPeriodLabel2 = 2131230837;
			
			// aapt resource value: 0x7F080076
			public const int MapCalloutContainer = 2131230838;
			
			// aapt resource value: 0x7F080077
			public const int MyAppointmentsRecyclerView = 2131230839;
			
			// aapt resource value: 0x7F080078
			public const int NoDateLinearLayoutBigTimeGap = 2131230840;
			
			// aapt resource value: 0x7F080079
			public const int NoDateLinearLayoutEndOfCalendar = 2131230841;
			
			// aapt resource value: 0x7F08007A
			public const int NoDateLinearLayoutLongPeriod = 2131230842;
			
			// aapt resource value: 0x7F08007B
			public const int NoDateLinearLayoutWithAvailability = 2131230843;
			
			// aapt resource value: 0x7F08007C
			public const int NoDateLinearLayoutWithoutAvailability = 2131230844;
			
			// aapt resource value: 0x7F08007D
			public const int NoiseReductionView = 2131230845;
			
			// aapt resource value: 0x7F08007E
			public const int NormalTextView = 2131230846;
			
			// aapt resource value: 0x7F08007F
			public const int Onboarding = 2131230847;
			
			// aapt resource value: 0x7F080080
			public const int PairingContainer = 2131230848;
			
			// aapt resource value: 0x7F080081
			public const int PhoneNumber = 2131230849;
			
			// aapt resource value: 0x7F080082
			public const int PhoneNumberLabelNoAvailability_bigtime = 2131230850;
			
			// aapt resource value: 0x7F080083
			public const int PhoneNumberLabelNoAvailability_endof = 2131230851;
			
			// aapt resource value: 0x7F080084
			public const int PhoneNumberLabelNoAvailability_with = 2131230852;
			
			// aapt resource value: 0x7F080085
			public const int PhoneNumberLabelNoAvailability_without = 2131230853;
			
			// aapt resource value: 0x7F080086
			public const int PhoneNumberLinearLayout = 2131230854;
			
			// aapt resource value: 0x7F080087
			public const int PrivacyConsense = 2131230855;
			
			// aapt resource value: 0x7F080088
			public const int PrivacyConsense_text = 2131230856;
			
			// aapt resource value: 0x7F080089
			public const int PrivacyPolicyTermsText = 2131230857;
			
			// aapt resource value: 0x7F08008A
			public const int ReconnectButton = 2131230858;
			
			// aapt resource value: 0x7F08008B
			public const int RequestACallbackBtn = 2131230859;
			
			// aapt resource value: 0x7F08008C
			public const int RightButton = 2131230860;
			
			// aapt resource value: 0x7F08008D
			public const int SaveDataConsense = 2131230861;
			
			// aapt resource value: 0x7F08008E
			public const int SaveDataConsense_text = 2131230862;
			
			// aapt resource value: 0x7F08008F
			public const int SearchAgainButton = 2131230863;
			
			// aapt resource value: 0x7F080090
			public const int SecondButton = 2131230864;
			
			// aapt resource value: 0x7F080091
			public const int SecondDay = 2131230865;
			
			// aapt resource value: 0x7F080092
			public const int SecondIcon = 2131230866;
			
			// aapt resource value: 0x7F080093
			public const int SecondPolicyText = 2131230867;
			
			// aapt resource value: 0x7F080094
			public const int SecondPolicyTitle = 2131230868;
			
			// aapt resource value: 0x7F080095
			public const int SeekBarSpatial = 2131230869;
			
			// aapt resource value: 0x7F080096
			public const int SeekbarLeft = 2131230870;
			
			// aapt resource value: 0x7F080097
			public const int SeekbarMaster = 2131230871;
			
			// aapt resource value: 0x7F080098
			public const int SeekbarRight = 2131230872;
			
			// aapt resource value: 0x7F080099
			public const int SeekbarWind = 2131230873;
			
			// aapt resource value: 0x7F08009A
			public const int SelectAnotherStoreBtn = 2131230874;
			
			// aapt resource value: 0x7F08009B
			public const int SelectedTextView = 2131230875;
			
			// aapt resource value: 0x7F08009C
			public const int SendInterestToCentre = 2131230876;
			
			// aapt resource value: 0x7F08009D
			public const int ServiceContainer = 2131230877;
			
			// aapt resource value: 0x7F08009E
			public const int ServiceContainerModal = 2131230878;
			
			// aapt resource value: 0x7F08009F
			public const int ServiceTransparentToolbar = 2131230879;
			
			// aapt resource value: 0x7F0800A0
			public const int SeventhDay = 2131230880;
			
			// aapt resource value: 0x7F0800A1
			public const int ShowAppointmentBtn1 = 2131230881;
			
			// aapt resource value: 0x7F0800A2
			public const int ShowAppointmentBtn2 = 2131230882;
			
			// aapt resource value: 0x7F0800A3
			public const int ShowPolicyButton = 2131230883;
			
			// aapt resource value: 0x7F0800A4
			public const int ShowPolicyTextView = 2131230884;
			
			// aapt resource value: 0x7F0800A5
			public const int SixthDay = 2131230885;
			
			// aapt resource value: 0x7F0800A6
			public const int SnackBarAppointment = 2131230886;
			
			// aapt resource value: 0x7F0800A7
			public const int SnackBarTextView = 2131230887;
			
			// aapt resource value: 0x7F0800A8
			public const int SnackBartTextView_success = 2131230888;
			
			// aapt resource value: 0x7F0800A9
			public const int SorryLabel1 = 2131230889;
			
			// aapt resource value: 0x7F0800AA
			public const int SorryLabel2 = 2131230890;
			
			// aapt resource value: 0x7F0800AB
			public const int SorryLabel3 = 2131230891;
			
			// aapt resource value: 0x7F0800AC
			public const int SpaceIcon = 2131230892;
			
			// aapt resource value: 0x7F0800AD
			public const int StoreAddress = 2131230893;
			
			// aapt resource value: 0x7F0800AE
			public const int StoreLocatorDetailGoToWebsite = 2131230894;
			
			// aapt resource value: 0x7F0800AF
			public const int StoreLocatorDistance = 2131230895;
			
			// aapt resource value: 0x7F0800B0
			public const int StoreLocatorMapFragment = 2131230896;
			
			// aapt resource value: 0x7F0800B1
			public const int StoreLocatorStoreAddress = 2131230897;
			
			// aapt resource value: 0x7F0800B2
			public const int StoreLocatorStoreName = 2131230898;
			
			// aapt resource value: 0x7F0800B3
			public const int StoreLocatorStoreTelephone = 2131230899;
			
			// aapt resource value: 0x7F0800B4
			public const int StoreName = 2131230900;
			
			// aapt resource value: 0x7F0800B5
			public const int StoreNumber = 2131230901;
			
			// aapt resource value: 0x7F0800B6
			public const int SubTitle = 2131230902;
			
			// aapt resource value: 0x7F0800B7
			public const int SubtitleTextView = 2131230903;
			
			// aapt resource value: 0x7F0800B8
			public const int TApageViewerRecycler = 2131230904;
			
			// aapt resource value: 0x7F0800B9
			public const int TermsCheck = 2131230905;
			
			// aapt resource value: 0x7F0800BA
			public const int TestRuleAppLocation = 2131230906;
			
			// aapt resource value: 0x7F0800BB
			public const int TestRuleArticleTagging = 2131230907;
			
			// aapt resource value: 0x7F0800BC
			public const int TestRuleBassChanged = 2131230908;
			
			// aapt resource value: 0x7F0800BD
			public const int TestRuleConnectionType = 2131230909;
			
			// aapt resource value: 0x7F0800BE
			public const int TestRuleDateOfAppointment = 2131230910;
			
			// aapt resource value: 0x7F0800BF
			public const int TestRuleDeviceType = 2131230911;
			
			// aapt resource value: 0x7F0800C0
			public const int TestRuleFittingDate = 2131230912;
			
			// aapt resource value: 0x7F0800C1
			public const int TestRuleHearingDirectionChanged = 2131230913;
			
			// aapt resource value: 0x7F0800C2
			public const int TestRuleHomeCountry = 2131230914;
			
			// aapt resource value: 0x7F0800C3
			public const int TestRuleMeanDailyUsage = 2131230915;
			
			// aapt resource value: 0x7F0800C4
			public const int TestRuleNoiseChanged = 2131230916;
			
			// aapt resource value: 0x7F0800C5
			public const int TestRuleOnboardingCompletion = 2131230917;
			
			// aapt resource value: 0x7F0800C6
			public const int TestRuleProgramChanged = 2131230918;
			
			// aapt resource value: 0x7F0800C7
			public const int TestRuleTodayDate = 2131230919;
			
			// aapt resource value: 0x7F0800C8
			public const int TestRuleTrebleChanged = 2131230920;
			
			// aapt resource value: 0x7F0800C9
			public const int TestRuleVolumeChanged = 2131230921;
			
			// aapt resource value: 0x7F0800CA
			public const int TestRuleWindChanged = 2131230922;
			
			// aapt resource value: 0x7F0800CB
			public const int Text = 2131230923;
			
			// aapt resource value: 0x7F0800CC
			public const int TextCollect = 2131230924;
			
			// aapt resource value: 0x7F0800CD
			public const int TextImageView = 2131230925;
			
			// aapt resource value: 0x7F0800CE
			public const int TextSelectedDay = 2131230926;
			
			// aapt resource value: 0x7F0800CF
			public const int TextTextFmAView = 2131230927;
			
			// aapt resource value: 0x7F0800D0
			public const int TextTextView = 2131230928;
			
			// aapt resource value: 0x7F0800D1
			public const int TextTextView1 = 2131230929;
			
			// aapt resource value: 0x7F0800D2
			public const int TextTextView2 = 2131230930;
			
			// aapt resource value: 0x7F0800D3
			public const int TextView1 = 2131230931;
			
			// aapt resource value: 0x7F0800D4
			public const int TextView2 = 2131230932;
			
			// aapt resource value: 0x7F0800D5
			public const int ThirdDay = 2131230933;
			
			// aapt resource value: 0x7F0800D6
			public const int ThirdIcon = 2131230934;
			
			// aapt resource value: 0x7F0800D7
			public const int TipsBackButton = 2131230935;
			
			// aapt resource value: 0x7F0800D8
			public const int TipsContainer = 2131230936;
			
			// aapt resource value: 0x7F0800D9
			public const int TirdPolicyText = 2131230937;
			
			// aapt resource value: 0x7F0800DA
			public const int TirdPolicyTitle = 2131230938;
			
			// aapt resource value: 0x7F0800DB
			public const int Title = 2131230939;
			
			// aapt resource value: 0x7F0800DC
			public const int TitleCollect = 2131230940;
			
			// aapt resource value: 0x7F0800DD
			public const int TitleText = 2131230941;
			
			// aapt resource value: 0x7F0800DE
			public const int TitleTextView = 2131230942;
			
			// aapt resource value: 0x7F0800DF
			public const int TitleTextView1 = 2131230943;
			
			// aapt resource value: 0x7F0800E0
			public const int TitleTextView2 = 2131230944;
			
			// aapt resource value: 0x7F0800E1
			public const int TopImage = 2131230945;
			
			// aapt resource value: 0x7F0800E2
			public const int TryAgainButton = 2131230946;
			
			// aapt resource value: 0x7F0800E3
			public const int UpdateMyDataButton = 2131230947;
			
			// aapt resource value: 0x7F0800E4
			public const int Volume = 2131230948;
			
			// aapt resource value: 0x7F0800E5
			public const int WarningButton = 2131230949;
			
			// aapt resource value: 0x7F0800E6
			public const int WarningDescription = 2131230950;
			
			// aapt resource value: 0x7F0800E7
			public const int WarningImage = 2131230951;
			
			// aapt resource value: 0x7F0800E8
			public const int WarningTitle = 2131230952;
			
			// aapt resource value: 0x7F0800E9
			public const int WithAvailabilityLabel = 2131230953;
			
			// aapt resource value: 0x7F0800EA
			public const int WithoutAvailabilityLabel = 2131230954;
			
			// aapt resource value: 0x7F0800EB
			public const int _map = 2131230955;
			
			// aapt resource value: 0x7F0800EC
			public const int action = 2131230956;
			
			// aapt resource value: 0x7F0800ED
			public const int actionImage = 2131230957;
			
			// aapt resource value: 0x7F0800EE
			public const int addressText = 2131230958;
			
			// aapt resource value: 0x7F0800EF
			public const int animatedImage = 2131230959;
			
			// aapt resource value: 0x7F0800F0
			public const int animated_image = 2131230960;
			
			// aapt resource value: 0x7F0800F1
			public const int arrow_image = 2131230961;
			
			// aapt resource value: 0x7F0800F2
			public const int article_book_type = 2131230962;
			
			// aapt resource value: 0x7F0800F3
			public const int article_date_and_name = 2131230963;
			
			// aapt resource value: 0x7F0800F4
			public const int article_image = 2131230964;
			
			// aapt resource value: 0x7F0800F5
			public const int article_text = 2131230965;
			
			// aapt resource value: 0x7F0800F6
			public const int article_title = 2131230966;
			
			// aapt resource value: 0x7F0800F7
			public const int articles = 2131230967;
			
			// aapt resource value: 0x7F0800F8
			public const int articles_categories_spinner = 2131230968;
			
			// aapt resource value: 0x7F0800F9
			public const int articles_spinner_item_text = 2131230969;
			
			// aapt resource value: 0x7F0800FA
			public const int articles_tv = 2131230970;
			
			// aapt resource value: 0x7F0800FB
			public const int back_button = 2131230971;
			
			// aapt resource value: 0x7F0800FC
			public const int balanceControllersContainer = 2131230972;
			
			// aapt resource value: 0x7F0800FD
			public const int balanceTextDx = 2131230973;
			
			// aapt resource value: 0x7F0800FE
			public const int balanceTextSx = 2131230974;
			
			// aapt resource value: 0x7F0800FF
			public const int balanceTitle = 2131230975;
			
			// aapt resource value: 0x7F080100
			public const int base_modal_main_fragment_container = 2131230976;
			
			// aapt resource value: 0x7F080101
			public const int battery_icon = 2131230977;
			
			// aapt resource value: 0x7F080102
			public const int battery_image_view = 2131230978;
			
			// aapt resource value: 0x7F080103
			public const int battery_value = 2131230979;
			
			// aapt resource value: 0x7F080104
			public const int battery_value_large = 2131230980;
			
			// aapt resource value: 0x7F080105
			public const int bezierView_equalizer_left = 2131230981;
			
			// aapt resource value: 0x7F080106
			public const int bezierView_equalizer_right = 2131230982;
			
			// aapt resource value: 0x7F080107
			public const int blackbar = 2131230983;
			
			// aapt resource value: 0x7F080108
			public const int bookButton = 2131230984;
			
			// aapt resource value: 0x7F080109
			public const int bottomSheetViewPager = 2131230985;
			
			// aapt resource value: 0x7F08010A
			public const int bottom_navigation_bar = 2131230986;
			
			// aapt resource value: 0x7F08010B
			public const int btnAcceptButton = 2131230987;
			
			// aapt resource value: 0x7F08010C
			public const int btnCancel = 2131230988;
			
			// aapt resource value: 0x7F08010D
			public const int btnCenter = 2131230989;
			
			// aapt resource value: 0x7F08010E
			public const int btnContactsMore = 2131230990;
			
			// aapt resource value: 0x7F08010F
			public const int btnGeocode = 2131230991;
			
			// aapt resource value: 0x7F080110
			public const int btnGoNext = 2131230992;
			
			// aapt resource value: 0x7F080111
			public const int btnLeft = 2131230993;
			
			// aapt resource value: 0x7F080112
			public const int btnOne = 2131230994;
			
			// aapt resource value: 0x7F080113
			public const int btnPickerClear = 2131230995;
			
			// aapt resource value: 0x7F080114
			public const int btnPickerOk = 2131230996;
			
			// aapt resource value: 0x7F080115
			public const int btnSendComments = 2131230997;
			
			// aapt resource value: 0x7F080116
			public const int btnServicesMore = 2131230998;
			
			// aapt resource value: 0x7F080117
			public const int btnTwo = 2131230999;
			
			// aapt resource value: 0x7F080118
			public const int btnWnecessary = 2131231000;
			
			// aapt resource value: 0x7F080119
			public const int btn_automatic_noise = 2131231001;
			
			// aapt resource value: 0x7F08011A
			public const int btn_booknow = 2131231002;
			
			// aapt resource value: 0x7F08011B
			public const int btn_confirm_book_appointment_summary = 2131231003;
			
			// aapt resource value: 0x7F08011C
			public const int btn_create_account = 2131231004;
			
			// aapt resource value: 0x7F08011D
			public const int btn_reset_noise = 2131231005;
			
			// aapt resource value: 0x7F08011E
			public const int btn_update = 2131231006;
			
			// aapt resource value: 0x7F08011F
			public const int button = 2131231007;
			
			// aapt resource value: 0x7F080120
			public const int button1 = 2131231008;
			
			// aapt resource value: 0x7F080121
			public const int button2 = 2131231009;
			
			// aapt resource value: 0x7F080122
			public const int button3 = 2131231010;
			
			// aapt resource value: 0x7F080123
			public const int button4 = 2131231011;
			
			// aapt resource value: 0x7F080124
			public const int buttonChangeStore = 2131231012;
			
			// aapt resource value: 0x7F080125
			public const int buttonClose = 2131231013;
			
			// aapt resource value: 0x7F080126
			public const int buttonMakeAnAppointment = 2131231014;
			
			// aapt resource value: 0x7F080127
			public const int buttonReset = 2131231015;
			
			// aapt resource value: 0x7F080128
			public const int buttonSelectList = 2131231016;
			
			// aapt resource value: 0x7F080129
			public const int buttonSelectMap = 2131231017;
			
			// aapt resource value: 0x7F08012A
			public const int buttonSettings = 2131231018;
			
			// aapt resource value: 0x7F08012B
			public const int buttonText = 2131231019;
			
			// aapt resource value: 0x7F08012C
			public const int buttonTip = 2131231020;
			
			// aapt resource value: 0x7F08012D
			public const int button_add_new = 2131231021;
			
			// aapt resource value: 0x7F08012E
			public const int button_center = 2131231022;
			
			// aapt resource value: 0x7F08012F
			public const int button_confirm = 2131231023;
			
			// aapt resource value: 0x7F080130
			public const int button_hearing_Direction_Auto = 2131231024;
			
			// aapt resource value: 0x7F080131
			public const int button_left = 2131231025;
			
			// aapt resource value: 0x7F080132
			public const int button_save = 2131231026;
			
			// aapt resource value: 0x7F080133
			public const int call_store = 2131231027;
			
			// aapt resource value: 0x7F080134
			public const int cell_appointment_bottombar = 2131231028;
			
			// aapt resource value: 0x7F080135
			public const int cell_appointment_cancel_appointment = 2131231029;
			
			// aapt resource value: 0x7F080136
			public const int cell_appointment_date = 2131231030;
			
			// aapt resource value: 0x7F080137
			public const int cell_appointment_hour = 2131231031;
			
			// aapt resource value: 0x7F080138
			public const int cell_appointment_shop_locator = 2131231032;
			
			// aapt resource value: 0x7F080139
			public const int cell_newAppointMessage = 2131231033;
			
			// aapt resource value: 0x7F08013A
			public const int circular = 2131231034;
			
			// aapt resource value: 0x7F08013B
			public const int circularLeft = 2131231035;
			
			// aapt resource value: 0x7F08013C
			public const int circularPowerLeft = 2131231036;
			
			// aapt resource value: 0x7F08013D
			public const int circularPowerRight = 2131231037;
			
			// aapt resource value: 0x7F08013E
			public const int circularRight = 2131231038;
			
			// aapt resource value: 0x7F08013F
			public const int cleartext = 2131231039;
			
			// aapt resource value: 0x7F080140
			public const int close = 2131231040;
			
			// aapt resource value: 0x7F080141
			public const int closeBtn = 2131231041;
			
			// aapt resource value: 0x7F080142
			public const int closeImage = 2131231042;
			
			// aapt resource value: 0x7F080143
			public const int close_btn = 2131231043;
			
			// aapt resource value: 0x7F080144
			public const int close_full_screenAFIP = 2131231044;
			
			// aapt resource value: 0x7F080145
			public const int confirmation_audiotitle_textview = 2131231045;
			
			// aapt resource value: 0x7F080146
			public const int confirmation_datetitle_textview = 2131231046;
			
			// aapt resource value: 0x7F080147
			public const int confirmation_detailstitle_textview = 2131231047;
			
			// aapt resource value: 0x7F080148
			public const int confirmation_linearlayout_audiologist = 2131231048;
			
			// aapt resource value: 0x7F080149
			public const int confirmation_linearlayout_date = 2131231049;
			
			// aapt resource value: 0x7F08014A
			public const int confirmation_title_textview = 2131231050;
			
			// aapt resource value: 0x7F08014B
			public const int contactsTitle = 2131231051;
			
			// aapt resource value: 0x7F08014C
			public const int contactsTitleSmall = 2131231052;
			
			// aapt resource value: 0x7F08014D
			public const int container_hearingaid_volume = 2131231053;
			
			// aapt resource value: 0x7F08014E
			public const int content = 2131231054;
			
			// aapt resource value: 0x7F08014F
			public const int content_home = 2131231055;
			
			// aapt resource value: 0x7F080150
			public const int content_home_top_container = 2131231056;
			
			// aapt resource value: 0x7F080151
			public const int controlcenter_hcp_hearingtype = 2131231057;
			
			// aapt resource value: 0x7F080152
			public const int controlcenter_hcp_switchcontrol = 2131231058;
			
			// aapt resource value: 0x7F080153
			public const int controlcenterenablebluethoot_animimage = 2131231059;
			
			// aapt resource value: 0x7F080154
			public const int controlcenterenablebluethoot_description_textView = 2131231060;
			
			// aapt resource value: 0x7F080155
			public const int controlcenterenablebluethoot_title_textView = 2131231061;
			
			// aapt resource value: 0x7F080156
			public const int country_label = 2131231062;
			
			// aapt resource value: 0x7F080157
			public const int customServiceInfoTextView = 2131231063;
			
			// aapt resource value: 0x7F080158
			public const int customServiceTextView = 2131231064;
			
			// aapt resource value: 0x7F080159
			public const int dashboard_container = 2131231065;
			
			// aapt resource value: 0x7F08015A
			public const int dayLayout = 2131231066;
			
			// aapt resource value: 0x7F08015B
			public const int default_phone = 2131231067;
			
			// aapt resource value: 0x7F08015C
			public const int desc = 2131231068;
			
			// aapt resource value: 0x7F08015D
			public const int desc_device = 2131231069;
			
			// aapt resource value: 0x7F08015E
			public const int descr = 2131231070;
			
			// aapt resource value: 0x7F08015F
			public const int description = 2131231071;
			
			// aapt resource value: 0x7F080160
			public const int description_progress = 2131231072;
			
			// aapt resource value: 0x7F080161
			public const int dialog_main_content = 2131231073;
			
			// aapt resource value: 0x7F080162
			public const int didyouknow_space = 2131231074;
			
			// aapt resource value: 0x7F080163
			public const int directionsLayout = 2131231075;
			
			// aapt resource value: 0x7F080164
			public const int directionsText = 2131231076;
			
			// aapt resource value: 0x7F080165
			public const int distanceText = 2131231077;
			
			// aapt resource value: 0x7F080166
			public const int divider = 2131231078;
			
			// aapt resource value: 0x7F080167
			public const int dots = 2131231079;
			
			// aapt resource value: 0x7F080168
			public const int editText_firstname = 2131231080;
			
			// aapt resource value: 0x7F080169
			public const int editText_lastname = 2131231081;
			
			// aapt resource value: 0x7F08016A
			public const int edit_text = 2131231082;
			
			// aapt resource value: 0x7F08016B
			public const int edt_confirm_email = 2131231083;
			
			// aapt resource value: 0x7F08016C
			public const int edt_email = 2131231084;
			
			// aapt resource value: 0x7F08016D
			public const int email_store = 2131231085;
			
			// aapt resource value: 0x7F08016E
			public const int employee_id = 2131231086;
			
			// aapt resource value: 0x7F08016F
			public const int emptyListTextView = 2131231087;
			
			// aapt resource value: 0x7F080170
			public const int enable_btn = 2131231088;
			
			// aapt resource value: 0x7F080171
			public const int enablebluethoot_button = 2131231089;
			
			// aapt resource value: 0x7F080172
			public const int enquiryInfoTextView = 2131231090;
			
			// aapt resource value: 0x7F080173
			public const int enquiryTextView = 2131231091;
			
			// aapt resource value: 0x7F080174
			public const int equalizer_guideline_dx = 2131231092;
			
			// aapt resource value: 0x7F080175
			public const int equalizer_guideline_sx = 2131231093;
			
			// aapt resource value: 0x7F080176
			public const int equalizer_icon_reset = 2131231094;
			
			// aapt resource value: 0x7F080177
			public const int etConfirmationComments = 2131231095;
			
			// aapt resource value: 0x7F080178
			public const int exlstv_faq = 2131231096;
			
			// aapt resource value: 0x7F080179
			public const int featureTitle = 2131231097;
			
			// aapt resource value: 0x7F08017A
			public const int featureValue = 2131231098;
			
			// aapt resource value: 0x7F08017B
			public const int feature_icon = 2131231099;
			
			// aapt resource value: 0x7F08017C
			public const int fifth_icon = 2131231100;
			
			// aapt resource value: 0x7F08017D
			public const int first_device_name = 2131231101;
			
			// aapt resource value: 0x7F08017E
			public const int first_icon = 2131231102;
			
			// aapt resource value: 0x7F08017F
			public const int firstbutton = 2131231103;
			
			// aapt resource value: 0x7F080180
			public const int fourth_icon = 2131231104;
			
			// aapt resource value: 0x7F080181
			public const int fragmentAlertVideo_closeBtn_imageButton = 2131231105;
			
			// aapt resource value: 0x7F080182
			public const int fragmentAlertVideo_videoView = 2131231106;
			
			// aapt resource value: 0x7F080183
			public const int fragmentContainer = 2131231107;
			
			// aapt resource value: 0x7F080184
			public const int fragmentWarning = 2131231108;
			
			// aapt resource value: 0x7F080185
			public const int fragment_alert_aars_number_close_imageButton = 2131231109;
			
			// aapt resource value: 0x7F080186
			public const int fragment_alert_aars_number_textview = 2131231110;
			
			// aapt resource value: 0x7F080187
			public const int fragment_find_my_aid_map_GetDirection_Button = 2131231111;
			
			// aapt resource value: 0x7F080188
			public const int fragment_find_my_aid_map_TextViewDate = 2131231112;
			
			// aapt resource value: 0x7F080189
			public const int fragment_find_my_aid_map_Title_TextView = 2131231113;
			
			// aapt resource value: 0x7F08018A
			public const int fragment_find_my_aid_map_text_TextView = 2131231114;
			
			// aapt resource value: 0x7F08018B
			public const int fragment_find_my_aid_signal_DeviceImage = 2131231115;
			
			// aapt resource value: 0x7F08018C
			public const int fragment_find_my_aid_signal_Left_TextView = 2131231116;
			
			// aapt resource value: 0x7F08018D
			public const int fragment_find_my_aid_signal_Right_TextView = 2131231117;
			
			// aapt resource value: 0x7F08018E
			public const int fragment_find_my_aid_signal_Title_TextView = 2131231118;
			
			// aapt resource value: 0x7F08018F
			public const int fragment_find_my_aid_signal_rsb_heap_left_tue = 2131231119;
			
			// aapt resource value: 0x7F080190
			public const int fragment_find_my_aid_signal_rsb_heap_right_tue = 2131231120;
			
			// aapt resource value: 0x7F080191
			public const int fragment_find_my_aid_signal_textBottom_TextView = 2131231121;
			
			// aapt resource value: 0x7F080192
			public const int fragment_find_my_aid_signal_textTop_TextView = 2131231122;
			
			// aapt resource value: 0x7F080193
			public const int fragment_onBoarding_types_RecyclerView = 2131231123;
			
			// aapt resource value: 0x7F080194
			public const int fragment_onBoarding_types_info_imageButton = 2131231124;
			
			// aapt resource value: 0x7F080195
			public const int fragment_onBoarding_types_recyclerView = 2131231125;
			
			// aapt resource value: 0x7F080196
			public const int fragment_onBoarding_types_title_textView = 2131231126;
			
			// aapt resource value: 0x7F080197
			public const int frame_element = 2131231127;
			
			// aapt resource value: 0x7F0801A1
			public const int genericPicker = 2131231137;
			
			// aapt resource value: 0x7F080198
			public const int goBackButton = 2131231128;
			
			// aapt resource value: 0x7F080199
			public const int goTomapButton = 2131231129;
			
			// aapt resource value: 0x7F08019A
			public const int ha_interchargeable = 2131231130;
			
			// aapt resource value: 0x7F08019B
			public const int ha_interchargeable_selected = 2131231131;
			
			// aapt resource value: 0x7F08019C
			public const int ha_interchargeable_text = 2131231132;
			
			// aapt resource value: 0x7F08019D
			public const int ha_rechargeable = 2131231133;
			
			// aapt resource value: 0x7F08019E
			public const int ha_rechargeable_selected = 2131231134;
			
			// aapt resource value: 0x7F08019F
			public const int ha_rechargeable_text = 2131231135;
			
			// aapt resource value: 0x7F0801A0
			public const int header_title = 2131231136;
			
			// aapt resource value: 0x7F0801A2
			public const int hearingDirectionContainer = 2131231138;
			
			// aapt resource value: 0x7F0801A3
			public const int hearingDirectionImage = 2131231139;
			
			// aapt resource value: 0x7F0801A4
			public const int hearingDirectionInfo = 2131231140;
			
			// aapt resource value: 0x7F0801A5
			public const int hearing_aids_recycler_view = 2131231141;
			
			// aapt resource value: 0x7F0801A6
			public const int hedarTitleLabel = 2131231142;
			
			// aapt resource value: 0x7F0801A7
			public const int homeNotPairedStatusView = 2131231143;
			
			// aapt resource value: 0x7F0801A8
			public const int home_bottomview_button = 2131231144;
			
			// aapt resource value: 0x7F0801A9
			public const int home_bottomview_description = 2131231145;
			
			// aapt resource value: 0x7F0801AA
			public const int home_control_center_relativelayout = 2131231146;
			
			// aapt resource value: 0x7F0801AB
			public const int home_fragment = 2131231147;
			
			// aapt resource value: 0x7F0801AC
			public const int home_navigation = 2131231148;
			
			// aapt resource value: 0x7F0801AD
			public const int home_program_title = 2131231149;
			
			// aapt resource value: 0x7F0801AE
			public const int hoursProgressDescription = 2131231150;
			
			// aapt resource value: 0x7F0801AF
			public const int hr = 2131231151;
			
			// aapt resource value: 0x7F0801B0
			public const int iconButton1 = 2131231152;
			
			// aapt resource value: 0x7F0801B1
			public const int iconButton2 = 2131231153;
			
			// aapt resource value: 0x7F0801B2
			public const int iconButton3 = 2131231154;
			
			// aapt resource value: 0x7F0801B3
			public const int iconButton4 = 2131231155;
			
			// aapt resource value: 0x7F0801B4
			public const int iconButton5 = 2131231156;
			
			// aapt resource value: 0x7F0801B5
			public const int icon_header_img_view = 2131231157;
			
			// aapt resource value: 0x7F0801B6
			public const int icon_image = 2131231158;
			
			// aapt resource value: 0x7F0801B7
			public const int ifuPageViewPager = 2131231159;
			
			// aapt resource value: 0x7F0801B8
			public const int image = 2131231160;
			
			// aapt resource value: 0x7F0801B9
			public const int imageAnimated = 2131231161;
			
			// aapt resource value: 0x7F0801BA
			public const int imageBalanceDx = 2131231162;
			
			// aapt resource value: 0x7F0801BB
			public const int imageBalanceOther = 2131231163;
			
			// aapt resource value: 0x7F0801BC
			public const int imageBalanceSx = 2131231164;
			
			// aapt resource value: 0x7F0801BD
			public const int imageBalanceTV = 2131231165;
			
			// aapt resource value: 0x7F0801BE
			public const int imageCloseCard = 2131231166;
			
			// aapt resource value: 0x7F0801BF
			public const int imageView = 2131231167;
			
			// aapt resource value: 0x7F0801C0
			public const int image_body_due = 2131231168;
			
			// aapt resource value: 0x7F0801C1
			public const int image_body_uno = 2131231169;
			
			// aapt resource value: 0x7F0801C2
			public const int image_device_two = 2131231170;
			
			// aapt resource value: 0x7F0801C3
			public const int image_directivity_medium = 2131231171;
			
			// aapt resource value: 0x7F0801C4
			public const int image_directivity_narrow = 2131231172;
			
			// aapt resource value: 0x7F0801C5
			public const int image_front_device = 2131231173;
			
			// aapt resource value: 0x7F0801C6
			public const int image_hearing_Direction = 2131231174;
			
			// aapt resource value: 0x7F0801C7
			public const int image_navbar_program_selection = 2131231175;
			
			// aapt resource value: 0x7F0801C8
			public const int image_settings_manufacturer_ce_mark = 2131231176;
			
			// aapt resource value: 0x7F0801C9
			public const int image_wide = 2131231177;
			
			// aapt resource value: 0x7F0801CA
			public const int imagebutton_toolbar = 2131231178;
			
			// aapt resource value: 0x7F0801CB
			public const int imgBackgroundCarousel = 2131231179;
			
			// aapt resource value: 0x7F0801CC
			public const int imgEndOFCalendar = 2131231180;
			
			// aapt resource value: 0x7F0801CD
			public const int imgUnpairing = 2131231181;
			
			// aapt resource value: 0x7F0801CE
			public const int img_header = 2131231182;
			
			// aapt resource value: 0x7F0801CF
			public const int info_subtitle = 2131231183;
			
			// aapt resource value: 0x7F0801D0
			public const int info_title = 2131231184;
			
			// aapt resource value: 0x7F0801D1
			public const int itemGrid = 2131231185;
			
			// aapt resource value: 0x7F0801D2
			public const int item_description = 2131231186;
			
			// aapt resource value: 0x7F0801D3
			public const int item_find_my_aid_recycler_description_textView = 2131231187;
			
			// aapt resource value: 0x7F0801D4
			public const int item_find_my_aid_recycler_next_imageView = 2131231188;
			
			// aapt resource value: 0x7F0801D5
			public const int item_find_my_aid_recycler_type_textView = 2131231189;
			
			// aapt resource value: 0x7F0801D6
			public const int item_find_my_aid_recycler_view = 2131231190;
			
			// aapt resource value: 0x7F0801D7
			public const int item_frequent_question_image = 2131231191;
			
			// aapt resource value: 0x7F0801D8
			public const int item_image = 2131231192;
			
			// aapt resource value: 0x7F0801D9
			public const int item_measures_divider = 2131231193;
			
			// aapt resource value: 0x7F0801DA
			public const int item_on_boarding_image = 2131231194;
			
			// aapt resource value: 0x7F0801DB
			public const int item_on_boarding_typeName_textView = 2131231195;
			
			// aapt resource value: 0x7F0801DC
			public const int item_on_boarding_view = 2131231196;
			
			// aapt resource value: 0x7F0801DD
			public const int item_onboarding_fitting_type = 2131231197;
			
			// aapt resource value: 0x7F0801DE
			public const int item_type = 2131231198;
			
			// aapt resource value: 0x7F0801DF
			public const int iv_close = 2131231199;
			
			// aapt resource value: 0x7F0801E0
			public const int iv_preview_image = 2131231200;
			
			// aapt resource value: 0x7F0801E1
			public const int labelMain = 2131231201;
			
			// aapt resource value: 0x7F0801E2
			public const int labelMainHearingDirectionTitle = 2131231202;
			
			// aapt resource value: 0x7F0801E3
			public const int labelMainSoundproofingTitle = 2131231203;
			
			// aapt resource value: 0x7F0801E4
			public const int labelMainVolumeControlTitle = 2131231204;
			
			// aapt resource value: 0x7F0801E5
			public const int labelSpatialTitle = 2131231205;
			
			// aapt resource value: 0x7F0801E6
			public const int label_first_name = 2131231206;
			
			// aapt resource value: 0x7F0801E7
			public const int label_hearing_direction_state = 2131231207;
			
			// aapt resource value: 0x7F0801E8
			public const int labels_bass_text = 2131231208;
			
			// aapt resource value: 0x7F0801E9
			public const int labels_equalizertitle = 2131231209;
			
			// aapt resource value: 0x7F0801EA
			public const int labels_middle_text = 2131231210;
			
			// aapt resource value: 0x7F0801EB
			public const int labels_treble_text = 2131231211;
			
			// aapt resource value: 0x7F0801EC
			public const int launch_app_btn = 2131231212;
			
			// aapt resource value: 0x7F0801ED
			public const int layoutCenter = 2131231213;
			
			// aapt resource value: 0x7F0801EE
			public const int layoutDetail = 2131231214;
			
			// aapt resource value: 0x7F0801EF
			public const int layoutDoubleButton = 2131231215;
			
			// aapt resource value: 0x7F0801F0
			public const int layoutEdtConfirmEmail = 2131231216;
			
			// aapt resource value: 0x7F0801F1
			public const int layoutEdtEmail = 2131231217;
			
			// aapt resource value: 0x7F0801F2
			public const int layoutEdtFirstName = 2131231218;
			
			// aapt resource value: 0x7F0801F3
			public const int layoutEdtLastName = 2131231219;
			
			// aapt resource value: 0x7F0801F4
			public const int layoutEdtPhoneNumber = 2131231220;
			
			// aapt resource value: 0x7F0801F5
			public const int layoutFitting = 2131231221;
			
			// aapt resource value: 0x7F0801F6
			public const int layoutIconButtons = 2131231222;
			
			// aapt resource value: 0x7F0801F7
			public const int layoutLeft = 2131231223;
			
			// aapt resource value: 0x7F0801F8
			public const int layoutMain = 2131231224;
			
			// aapt resource value: 0x7F0801F9
			public const int layout_button_center = 2131231225;
			
			// aapt resource value: 0x7F0801FA
			public const int layout_button_left = 2131231226;
			
			// aapt resource value: 0x7F0801FB
			public const int layout_confirm_email = 2131231227;
			
			// aapt resource value: 0x7F0801FC
			public const int layout_double_button = 2131231228;
			
			// aapt resource value: 0x7F0801FD
			public const int layout_email = 2131231229;
			
			// aapt resource value: 0x7F0801FE
			public const int layout_firstname = 2131231230;
			
			// aapt resource value: 0x7F0801FF
			public const int layout_icon_button = 2131231231;
			
			// aapt resource value: 0x7F080200
			public const int layout_lastname = 2131231232;
			
			// aapt resource value: 0x7F080201
			public const int layout_main = 2131231233;
			
			// aapt resource value: 0x7F080202
			public const int layout_phone = 2131231234;
			
			// aapt resource value: 0x7F080203
			public const int lblListItem = 2131231235;
			
			// aapt resource value: 0x7F080204
			public const int left = 2131231236;
			
			// aapt resource value: 0x7F080205
			public const int leftContainer = 2131231237;
			
			// aapt resource value: 0x7F080206
			public const int leftIntelliZoomImage = 2131231238;
			
			// aapt resource value: 0x7F080207
			public const int leftRightContainer = 2131231239;
			
			// aapt resource value: 0x7F080208
			public const int leftWheel = 2131231240;
			
			// aapt resource value: 0x7F080209
			public const int left_hearing_device = 2131231241;
			
			// aapt resource value: 0x7F08020A
			public const int left_line_view = 2131231242;
			
			// aapt resource value: 0x7F08020B
			public const int legendsContainer = 2131231243;
			
			// aapt resource value: 0x7F08020C
			public const int linearLayout = 2131231244;
			
			// aapt resource value: 0x7F08020D
			public const int linearLayoutMain = 2131231245;
			
			// aapt resource value: 0x7F08020E
			public const int linear_layout = 2131231246;
			
			// aapt resource value: 0x7F08020F
			public const int linearlayout_days = 2131231247;
			
			// aapt resource value: 0x7F080210
			public const int linearlayout_info_selected_day = 2131231248;
			
			// aapt resource value: 0x7F080211
			public const int linearlayout_scroll = 2131231249;
			
			// aapt resource value: 0x7F080212
			public const int link_layout = 2131231250;
			
			// aapt resource value: 0x7F080213
			public const int list_recycler_view = 2131231251;
			
			// aapt resource value: 0x7F080214
			public const int llConfirmationComments = 2131231252;
			
			// aapt resource value: 0x7F080215
			public const int location_management_recyclerview = 2131231253;
			
			// aapt resource value: 0x7F080216
			public const int lyt_LocationManagement_cell_TextView = 2131231254;
			
			// aapt resource value: 0x7F080217
			public const int mainImage = 2131231255;
			
			// aapt resource value: 0x7F080218
			public const int main_frame_onboarding = 2131231256;
			
			// aapt resource value: 0x7F080219
			public const int maindescription = 2131231257;
			
			// aapt resource value: 0x7F08021A
			public const int maintitle = 2131231258;
			
			// aapt resource value: 0x7F08021B
			public const int manufacturer_info_sponsor_distributor_section_description = 2131231259;
			
			// aapt resource value: 0x7F08021C
			public const int manufacturer_info_sponsor_distributor_section_title = 2131231260;
			
			// aapt resource value: 0x7F08021D
			public const int mapGeoContainer = 2131231261;
			
			// aapt resource value: 0x7F08021E
			public const int mapNoGeoContainer = 2131231262;
			
			// aapt resource value: 0x7F08021F
			public const int mapResultsContainer = 2131231263;
			
			// aapt resource value: 0x7F080220
			public const int mapView = 2131231264;
			
			// aapt resource value: 0x7F080221
			public const int masterContainer = 2131231265;
			
			// aapt resource value: 0x7F080222
			public const int masterWheel = 2131231266;
			
			// aapt resource value: 0x7F080223
			public const int materialTextEdit = 2131231267;
			
			// aapt resource value: 0x7F080224
			public const int menu_dynamic = 2131231268;
			
			// aapt resource value: 0x7F080225
			public const int menu_home = 2131231269;
			
			// aapt resource value: 0x7F080226
			public const int menu_services = 2131231270;
			
			// aapt resource value: 0x7F080227
			public const int menu_settings = 2131231271;
			
			// aapt resource value: 0x7F080228
			public const int modalClose = 2131231272;
			
			// aapt resource value: 0x7F080229
			public const int modal_fragment_container = 2131231273;
			
			// aapt resource value: 0x7F08022A
			public const int muteLeft = 2131231274;
			
			// aapt resource value: 0x7F08022B
			public const int muteMaster = 2131231275;
			
			// aapt resource value: 0x7F08022C
			public const int muteRight = 2131231276;
			
			// aapt resource value: 0x7F08022D
			public const int my_teaser_recycler = 2131231277;
			
			// aapt resource value: 0x7F08022E
			public const int navigation_container = 2131231278;
			
			// aapt resource value: 0x7F08022F
			public const int nearByStoresLabel = 2131231279;
			
			// aapt resource value: 0x7F080230
			public const int nested_scroll = 2131231280;
			
			// aapt resource value: 0x7F080231
			public const int no = 2131231281;
			
			// aapt resource value: 0x7F080232
			public const int notconnected_image = 2131231282;
			
			// aapt resource value: 0x7F080233
			public const int number = 2131231283;
			
			// aapt resource value: 0x7F080234
			public const int numbersWheel = 2131231284;
			
			// aapt resource value: 0x7F080235
			public const int objView = 2131231285;
			
			// aapt resource value: 0x7F080236
			public const int oldValue = 2131231286;
			
			// aapt resource value: 0x7F080237
			public const int onboarding_done_text_textview = 2131231287;
			
			// aapt resource value: 0x7F080238
			public const int onboarding_done_title_textview = 2131231288;
			
			// aapt resource value: 0x7F080239
			public const int onboarding_fitting_recycler = 2131231289;
			
			// aapt resource value: 0x7F08023A
			public const int onboarding_fitting_skip_textview = 2131231290;
			
			// aapt resource value: 0x7F08023B
			public const int onboarding_fitting_title_textview = 2131231291;
			
			// aapt resource value: 0x7F08023C
			public const int onboarding_get_started_btn = 2131231292;
			
			// aapt resource value: 0x7F08023D
			public const int onboarding_learn_more = 2131231293;
			
			// aapt resource value: 0x7F08023E
			public const int onboarding_locationservices_skip_textview = 2131231294;
			
			// aapt resource value: 0x7F08023F
			public const int onboarding_locationservices_text_textview = 2131231295;
			
			// aapt resource value: 0x7F080240
			public const int onboarding_locationservices_title_textview = 2131231296;
			
			// aapt resource value: 0x7F080241
			public const int onboarding_personaldetail_firstname_textinputlayout = 2131231297;
			
			// aapt resource value: 0x7F080242
			public const int onboarding_personaldetail_lastname_textinputlayout = 2131231298;
			
			// aapt resource value: 0x7F080243
			public const int onboarding_personaldetail_rootview = 2131231299;
			
			// aapt resource value: 0x7F080244
			public const int onboarding_personaldetail_title_textview = 2131231300;
			
			// aapt resource value: 0x7F080245
			public const int onboarding_personaldetails_continue_btn = 2131231301;
			
			// aapt resource value: 0x7F080246
			public const int onboarding_personaldetails_firstname_edittext = 2131231302;
			
			// aapt resource value: 0x7F080247
			public const int onboarding_personaldetails_lastname_edittext = 2131231303;
			
			// aapt resource value: 0x7F080248
			public const int onboarding_personaldetails_skip_textview = 2131231304;
			
			// aapt resource value: 0x7F080249
			public const int onboarding_types_skip_textview = 2131231305;
			
			// aapt resource value: 0x7F08024A
			public const int pageTitle = 2131231306;
			
			// aapt resource value: 0x7F08024B
			public const int pageViewerDays = 2131231307;
			
			// aapt resource value: 0x7F08024C
			public const int page_autocomplete_search_input = 2131231308;
			
			// aapt resource value: 0x7F08024D
			public const int page_autocomplete_search_location = 2131231309;
			
			// aapt resource value: 0x7F08024E
			public const int page_randez_vous_search_clear = 2131231310;
			
			// aapt resource value: 0x7F08024F
			public const int pager_programs = 2131231311;
			
			// aapt resource value: 0x7F080250
			public const int pairingConnectingToDevicePage_AnimationImageView = 2131231312;
			
			// aapt resource value: 0x7F080251
			public const int pairingConnectingToDevicePage_TextLabel = 2131231313;
			
			// aapt resource value: 0x7F080252
			public const int pairingConnectingToDevicePage_TitleLabel = 2131231314;
			
			// aapt resource value: 0x7F080253
			public const int pairingFragmentTurnHearingOnWaitingBootPage_AnimationImageView = 2131231315;
			
			// aapt resource value: 0x7F080254
			public const int pairingFragmentTurnHearingOnWaitingBootPage_TextLabel = 2131231316;
			
			// aapt resource value: 0x7F080255
			public const int pairingFragmentTurnHearingOnWaitingBootPage_TitleLabel = 2131231317;
			
			// aapt resource value: 0x7F080256
			public const int pairingRetrievingInformationPageTextLabel = 2131231318;
			
			// aapt resource value: 0x7F080257
			public const int pairingRetrievingInformationPageTitleLabel = 2131231319;
			
			// aapt resource value: 0x7F080258
			public const int pairingTurnHearingAidsOnPage_AnimationImageView = 2131231320;
			
			// aapt resource value: 0x7F080259
			public const int pairingTurnHearingAidsOnPage_BottomButton = 2131231321;
			
			// aapt resource value: 0x7F08025A
			public const int pairingTurnHearingAidsOnPage_TextLabel = 2131231322;
			
			// aapt resource value: 0x7F08025B
			public const int pairingTurnHearingAidsOnPage_TitleLabel = 2131231323;
			
			// aapt resource value: 0x7F08025C
			public const int pairing_button = 2131231324;
			
			// aapt resource value: 0x7F08025D
			public const int pairing_text_label = 2131231325;
			
			// aapt resource value: 0x7F08025E
			public const int pairing_title_label = 2131231326;
			
			// aapt resource value: 0x7F08025F
			public const int pb_preview_progress = 2131231327;
			
			// aapt resource value: 0x7F080260
			public const int play_image = 2131231328;
			
			// aapt resource value: 0x7F080261
			public const int play_rectangle_image = 2131231329;
			
			// aapt resource value: 0x7F080262
			public const int popup_text = 2131231330;
			
			// aapt resource value: 0x7F080263
			public const int popup_title = 2131231331;
			
			// aapt resource value: 0x7F080264
			public const int position_store = 2131231332;
			
			// aapt resource value: 0x7F080265
			public const int power_progress_circular = 2131231333;
			
			// aapt resource value: 0x7F080266
			public const int power_progress_side = 2131231334;
			
			// aapt resource value: 0x7F080267
			public const int power_progress_text = 2131231335;
			
			// aapt resource value: 0x7F080268
			public const int privacyPolicy = 2131231336;
			
			// aapt resource value: 0x7F080269
			public const int privacy_close_btn = 2131231337;
			
			// aapt resource value: 0x7F08026A
			public const int product_GTIN_row = 2131231338;
			
			// aapt resource value: 0x7F08026B
			public const int programList_back = 2131231339;
			
			// aapt resource value: 0x7F08026C
			public const int programList_next = 2131231340;
			
			// aapt resource value: 0x7F08026D
			public const int programNameLength = 2131231341;
			
			// aapt resource value: 0x7F08026E
			public const int programNotSelected = 2131231342;
			
			// aapt resource value: 0x7F08026F
			public const int programSelected = 2131231343;
			
			// aapt resource value: 0x7F080270
			public const int programs_pager = 2131231344;
			
			// aapt resource value: 0x7F080271
			public const int progressBar = 2131231345;
			
			// aapt resource value: 0x7F080272
			public const int progressBattery = 2131231346;
			
			// aapt resource value: 0x7F080273
			public const int progressLabelsContainer = 2131231347;
			
			// aapt resource value: 0x7F080274
			public const int progress_full_screen = 2131231348;
			
			// aapt resource value: 0x7F080275
			public const int progress_horizontal = 2131231349;
			
			// aapt resource value: 0x7F080276
			public const int progress_reward_text = 2131231350;
			
			// aapt resource value: 0x7F080277
			public const int radioButton_StartHearingaid = 2131231351;
			
			// aapt resource value: 0x7F080278
			public const int radioButton_more = 2131231352;
			
			// aapt resource value: 0x7F080279
			public const int radioButton_thisMonth = 2131231353;
			
			// aapt resource value: 0x7F08027A
			public const int radioButton_thisYear = 2131231354;
			
			// aapt resource value: 0x7F08027B
			public const int radioButton_today = 2131231355;
			
			// aapt resource value: 0x7F08027C
			public const int recycler = 2131231356;
			
			// aapt resource value: 0x7F08027D
			public const int recycler_view = 2131231357;
			
			// aapt resource value: 0x7F08027E
			public const int recyclerview = 2131231358;
			
			// aapt resource value: 0x7F08027F
			public const int recyclerview_link = 2131231359;
			
			// aapt resource value: 0x7F080280
			public const int reflinear = 2131231360;
			
			// aapt resource value: 0x7F080281
			public const int registerDataButton = 2131231361;
			
			// aapt resource value: 0x7F080282
			public const int remote_firmware_update_fragment_container = 2131231362;
			
			// aapt resource value: 0x7F080283
			public const int resetButton = 2131231363;
			
			// aapt resource value: 0x7F080284
			public const int resultsContainer = 2131231364;
			
			// aapt resource value: 0x7F080285
			public const int resultsList = 2131231365;
			
			// aapt resource value: 0x7F080286
			public const int right = 2131231366;
			
			// aapt resource value: 0x7F080287
			public const int rightContainer = 2131231367;
			
			// aapt resource value: 0x7F080288
			public const int rightIntelliZoomImage = 2131231368;
			
			// aapt resource value: 0x7F080289
			public const int rightWheel = 2131231369;
			
			// aapt resource value: 0x7F08028A
			public const int right_hearing_device = 2131231370;
			
			// aapt resource value: 0x7F08028B
			public const int right_line_view = 2131231371;
			
			// aapt resource value: 0x7F08028C
			public const int root = 2131231372;
			
			// aapt resource value: 0x7F08028D
			public const int screen_change_ha_button = 2131231373;
			
			// aapt resource value: 0x7F08028E
			public const int screen_subtitle_tv = 2131231374;
			
			// aapt resource value: 0x7F08028F
			public const int screen_title = 2131231375;
			
			// aapt resource value: 0x7F080290
			public const int screen_titles_recycler = 2131231376;
			
			// aapt resource value: 0x7F080291
			public const int scrollView = 2131231377;
			
			// aapt resource value: 0x7F080292
			public const int searchLocationText = 2131231378;
			
			// aapt resource value: 0x7F080293
			public const int second_device_name = 2131231379;
			
			// aapt resource value: 0x7F080294
			public const int second_icon = 2131231380;
			
			// aapt resource value: 0x7F080295
			public const int secondbutton = 2131231381;
			
			// aapt resource value: 0x7F080296
			public const int section_label = 2131231382;
			
			// aapt resource value: 0x7F080297
			public const int seekBarBalance = 2131231383;
			
			// aapt resource value: 0x7F080298
			public const int seekbar_noise = 2131231384;
			
			// aapt resource value: 0x7F080299
			public const int seekbar_rotate_left = 2131231385;
			
			// aapt resource value: 0x7F08029A
			public const int seekbar_rotate_middle = 2131231386;
			
			// aapt resource value: 0x7F08029B
			public const int seekbar_rotate_middle2 = 2131231387;
			
			// aapt resource value: 0x7F08029C
			public const int seekbar_rotate_right = 2131231388;
			
			// aapt resource value: 0x7F08029D
			public const int send_mail_button = 2131231389;
			
			// aapt resource value: 0x7F08029E
			public const int servicesTitle = 2131231390;
			
			// aapt resource value: 0x7F08029F
			public const int servicesTitleSmall = 2131231391;
			
			// aapt resource value: 0x7F0802A0
			public const int settingsContainer = 2131231392;
			
			// aapt resource value: 0x7F0802A1
			public const int settingsLabel1 = 2131231393;
			
			// aapt resource value: 0x7F0802A2
			public const int settingsLabel2Container = 2131231394;
			
			// aapt resource value: 0x7F0802A3
			public const int settings_personal_editInformation = 2131231395;
			
			// aapt resource value: 0x7F0802A4
			public const int settings_personal_emailLayout = 2131231396;
			
			// aapt resource value: 0x7F0802A5
			public const int settings_personal_emailTextView = 2131231397;
			
			// aapt resource value: 0x7F0802A6
			public const int settings_personal_emailTitleTextView = 2131231398;
			
			// aapt resource value: 0x7F0802A7
			public const int settings_personal_firstnameTextView = 2131231399;
			
			// aapt resource value: 0x7F0802A8
			public const int settings_personal_firstnameTitleTextView = 2131231400;
			
			// aapt resource value: 0x7F0802A9
			public const int settings_personal_hearingTimeLayout = 2131231401;
			
			// aapt resource value: 0x7F0802AA
			public const int settings_personal_hearingTimeTextView = 2131231402;
			
			// aapt resource value: 0x7F0802AB
			public const int settings_personal_hearingTimeTitle = 2131231403;
			
			// aapt resource value: 0x7F0802AC
			public const int settings_personal_lastnameLayout = 2131231404;
			
			// aapt resource value: 0x7F0802AD
			public const int settings_personal_lastnameTextView = 2131231405;
			
			// aapt resource value: 0x7F0802AE
			public const int settings_personal_lastnameTitleTextView = 2131231406;
			
			// aapt resource value: 0x7F0802AF
			public const int settings_personal_mainTitle = 2131231407;
			
			// aapt resource value: 0x7F0802B0
			public const int settings_personal_nameLayout = 2131231408;
			
			// aapt resource value: 0x7F0802B1
			public const int settings_personal_phoneLayout = 2131231409;
			
			// aapt resource value: 0x7F0802B2
			public const int settings_personal_phoneTextView = 2131231410;
			
			// aapt resource value: 0x7F0802B3
			public const int settings_personal_phoneTitleTextView = 2131231411;
			
			// aapt resource value: 0x7F0802B4
			public const int settings_personal_topText = 2131231412;
			
			// aapt resource value: 0x7F0802B5
			public const int shopText = 2131231413;
			
			// aapt resource value: 0x7F0802B6
			public const int skip = 2131231414;
			
			// aapt resource value: 0x7F0802B7
			public const int skipView_textView = 2131231415;
			
			// aapt resource value: 0x7F0802B8
			public const int soundproofingContainer = 2131231416;
			
			// aapt resource value: 0x7F0802B9
			public const int spatial360Btn = 2131231417;
			
			// aapt resource value: 0x7F0802BA
			public const int spatialAutoBtn = 2131231418;
			
			// aapt resource value: 0x7F0802BB
			public const int spatialBottomBtn = 2131231419;
			
			// aapt resource value: 0x7F0802BC
			public const int spatialConfigImage = 2131231420;
			
			// aapt resource value: 0x7F0802BD
			public const int spatialContainer = 2131231421;
			
			// aapt resource value: 0x7F0802BE
			public const int spatialFrontBtn = 2131231422;
			
			// aapt resource value: 0x7F0802BF
			public const int spatialLeftBtn = 2131231423;
			
			// aapt resource value: 0x7F0802C0
			public const int spatialRightBtn = 2131231424;
			
			// aapt resource value: 0x7F0802C1
			public const int sponsor_distributor = 2131231425;
			
			// aapt resource value: 0x7F0802C2
			public const int statusViewControlCenter = 2131231426;
			
			// aapt resource value: 0x7F0802C3
			public const int storeLocatorDetailDistanceTitle = 2131231427;
			
			// aapt resource value: 0x7F0802C4
			public const int storeLocatorDetailGoToWebsite = 2131231428;
			
			// aapt resource value: 0x7F0802C5
			public const int storeLocatorDetailInfoWithTitle1Line = 2131231429;
			
			// aapt resource value: 0x7F0802C6
			public const int storeLocatorDetailInfoWithTitle1Text = 2131231430;
			
			// aapt resource value: 0x7F0802C7
			public const int storeLocatorDetailInfoWithTitle1Title = 2131231431;
			
			// aapt resource value: 0x7F0802C8
			public const int storeLocatorDetailInfoWithTitle2Text = 2131231432;
			
			// aapt resource value: 0x7F0802C9
			public const int storeLocatorDetailInfoWithTitle2Title = 2131231433;
			
			// aapt resource value: 0x7F0802CA
			public const int streamerSwitchContainer = 2131231434;
			
			// aapt resource value: 0x7F0802CB
			public const int streamerVolumeContainer = 2131231435;
			
			// aapt resource value: 0x7F0802CC
			public const int stub_view_automatic = 2131231436;
			
			// aapt resource value: 0x7F0802CD
			public const int subDescriptionOnboardingState = 2131231437;
			
			// aapt resource value: 0x7F0802CE
			public const int subTitle = 2131231438;
			
			// aapt resource value: 0x7F0802CF
			public const int subtitle = 2131231439;
			
			// aapt resource value: 0x7F0802D0
			public const int subtitleText = 2131231440;
			
			// aapt resource value: 0x7F0802D1
			public const int successfullyAdded = 2131231441;
			
			// aapt resource value: 0x7F0802D2
			public const int summary_title = 2131231442;
			
			// aapt resource value: 0x7F0802D3
			public const int tabDots = 2131231443;
			
			// aapt resource value: 0x7F0802D4
			public const int tabLayout = 2131231444;
			
			// aapt resource value: 0x7F0802D5
			public const int tabs = 2131231445;
			
			// aapt resource value: 0x7F0802D6
			public const int tag = 2131231446;
			
			// aapt resource value: 0x7F0802D7
			public const int text = 2131231447;
			
			// aapt resource value: 0x7F0802D8
			public const int text1 = 2131231448;
			
			// aapt resource value: 0x7F0802D9
			public const int text2 = 2131231449;
			
			// aapt resource value: 0x7F0802DA
			public const int text3 = 2131231450;
			
			// aapt resource value: 0x7F0802DB
			public const int textBatteryProgress = 2131231451;
			
			// aapt resource value: 0x7F0802DC
			public const int textHaCharging = 2131231452;
			
			// aapt resource value: 0x7F0802DD
			public const int textView5 = 2131231453;
			
			// aapt resource value: 0x7F0802DE
			public const int textViewHour = 2131231454;
			
			// aapt resource value: 0x7F0802DF
			public const int textView_noise = 2131231455;
			
			// aapt resource value: 0x7F0802E0
			public const int text_body_due = 2131231456;
			
			// aapt resource value: 0x7F0802E1
			public const int text_body_uno = 2131231457;
			
			// aapt resource value: 0x7F0802E2
			public const int text_description = 2131231458;
			
			// aapt resource value: 0x7F0802E3
			public const int text_header_title = 2131231459;
			
			// aapt resource value: 0x7F0802E4
			public const int text_manufacturer_gtin = 2131231460;
			
			// aapt resource value: 0x7F0802E5
			public const int text_settings_gtin_info_label = 2131231461;
			
			// aapt resource value: 0x7F0802E6
			public const int text_settings_manufacturer_bottom_text = 2131231462;
			
			// aapt resource value: 0x7F0802E7
			public const int text_settings_manufacturer_date = 2131231463;
			
			// aapt resource value: 0x7F0802E8
			public const int text_settings_manufacturer_description = 2131231464;
			
			// aapt resource value: 0x7F0802E9
			public const int text_settings_manufacturer_info = 2131231465;
			
			// aapt resource value: 0x7F0802EA
			public const int text_settings_manufacturer_info_label = 2131231466;
			
			// aapt resource value: 0x7F0802EB
			public const int text_settings_manufacturer_instruction_description = 2131231467;
			
			// aapt resource value: 0x7F0802EC
			public const int text_settings_manufacturer_link_title = 2131231468;
			
			// aapt resource value: 0x7F0802ED
			public const int text_settings_manufacturer_title = 2131231469;
			
			// aapt resource value: 0x7F0802EE
			public const int text_settings_manufacturer_version = 2131231470;
			
			// aapt resource value: 0x7F0802EF
			public const int third_icon = 2131231471;
			
			// aapt resource value: 0x7F0802F0
			public const int time_recycler_view = 2131231472;
			
			// aapt resource value: 0x7F0802F1
			public const int tipImageView = 2131231473;
			
			// aapt resource value: 0x7F0802F2
			public const int title = 2131231474;
			
			// aapt resource value: 0x7F0802F3
			public const int titleDateTime = 2131231475;
			
			// aapt resource value: 0x7F0802F4
			public const int titleInCard = 2131231476;
			
			// aapt resource value: 0x7F0802F5
			public const int titlePage = 2131231477;
			
			// aapt resource value: 0x7F0802F6
			public const int titlePersonalDetail = 2131231478;
			
			// aapt resource value: 0x7F0802F7
			public const int titleText = 2131231479;
			
			// aapt resource value: 0x7F0802F8
			public const int title_comments = 2131231480;
			
			// aapt resource value: 0x7F0802F9
			public const int title_introductory = 2131231481;
			
			// aapt resource value: 0x7F0802FA
			public const int title_page = 2131231482;
			
			// aapt resource value: 0x7F0802FB
			public const int toast_message = 2131231483;
			
			// aapt resource value: 0x7F0802FC
			public const int toggleSplit = 2131231484;
			
			// aapt resource value: 0x7F0802FD
			public const int toolbarHome = 2131231485;
			
			// aapt resource value: 0x7F0802FE
			public const int toolbar_modal = 2131231486;
			
			// aapt resource value: 0x7F0802FF
			public const int toolbar_title = 2131231487;
			
			// aapt resource value: 0x7F080300
			public const int touch_intercept_view = 2131231488;
			
			// aapt resource value: 0x7F080301
			public const int trebleAndBassContainer = 2131231489;
			
			// aapt resource value: 0x7F080302
			public const int triangular_warning = 2131231490;
			
			// aapt resource value: 0x7F080303
			public const int tutorials = 2131231491;
			
			// aapt resource value: 0x7F080304
			public const int tutorials_tv = 2131231492;
			
			// aapt resource value: 0x7F080305
			public const int tvAudiologistHeaderBookAppointmentSummary = 2131231493;
			
			// aapt resource value: 0x7F080306
			public const int tvAudiologistNameBookAppointmentSummary = 2131231494;
			
			// aapt resource value: 0x7F080307
			public const int tvCustomerEmailBookAppointmentSummary = 2131231495;
			
			// aapt resource value: 0x7F080308
			public const int tvCustomerNameBookAppointmentSummary = 2131231496;
			
			// aapt resource value: 0x7F080309
			public const int tvCustomerNumberBookAppointmentSummary = 2131231497;
			
			// aapt resource value: 0x7F08030A
			public const int tvDateTimeBookAppointmentSummary = 2131231498;
			
			// aapt resource value: 0x7F08030B
			public const int tvDateTimeHeaderBookAppointmentSummary = 2131231499;
			
			// aapt resource value: 0x7F08030C
			public const int tvDescription = 2131231500;
			
			// aapt resource value: 0x7F08030D
			public const int tvPersonalCarousel = 2131231501;
			
			// aapt resource value: 0x7F08030E
			public const int tvPersonalCarouselBackground = 2131231502;
			
			// aapt resource value: 0x7F08030F
			public const int tvShopInShop = 2131231503;
			
			// aapt resource value: 0x7F080310
			public const int tvStore = 2131231504;
			
			// aapt resource value: 0x7F080311
			public const int tvStoreAddressBookAppointmentSummary = 2131231505;
			
			// aapt resource value: 0x7F080312
			public const int tvStoreNameBookAppointmentSummary = 2131231506;
			
			// aapt resource value: 0x7F080313
			public const int tvStoreNumberBookAppointmentSummary = 2131231507;
			
			// aapt resource value: 0x7F080314
			public const int tvTitle = 2131231508;
			
			// aapt resource value: 0x7F080315
			public const int tvTitleBookAppointmentSummary = 2131231509;
			
			// aapt resource value: 0x7F080316
			public const int tvYouAreRequestingHeaderBookAppointmentSummary = 2131231510;
			
			// aapt resource value: 0x7F080317
			public const int tvYourDetailsHeaderBookAppointmentSummary = 2131231511;
			
			// aapt resource value: 0x7F080318
			public const int tv_courtesy_text_privacypolicy = 2131231512;
			
			// aapt resource value: 0x7F080319
			public const int tv_courtesy_title_privacypolicy = 2131231513;
			
			// aapt resource value: 0x7F08031A
			public const int txtDate = 2131231514;
			
			// aapt resource value: 0x7F08031B
			public const int txtDescriptionPage = 2131231515;
			
			// aapt resource value: 0x7F08031C
			public const int txtPage = 2131231516;
			
			// aapt resource value: 0x7F08031D
			public const int txt_hearing_label = 2131231517;
			
			// aapt resource value: 0x7F08031E
			public const int txt_label = 2131231518;
			
			// aapt resource value: 0x7F08031F
			public const int txt_label_top = 2131231519;
			
			// aapt resource value: 0x7F080320
			public const int txt_personal_info_label = 2131231520;
			
			// aapt resource value: 0x7F080321
			public const int txt_placeholder = 2131231521;
			
			// aapt resource value: 0x7F080322
			public const int txt_title = 2131231522;
			
			// aapt resource value: 0x7F080323
			public const int video_view = 2131231523;
			
			// aapt resource value: 0x7F080324
			public const int viewPager = 2131231524;
			
			// aapt resource value: 0x7F080325
			public const int view_directivity_medium_wide = 2131231525;
			
			// aapt resource value: 0x7F080326
			public const int view_directivity_narrow_medium = 2131231526;
			
			// aapt resource value: 0x7F080327
			public const int view_line = 2131231527;
			
			// aapt resource value: 0x7F080328
			public const int viewcontrolcenter_label_volume = 2131231528;
			
			// aapt resource value: 0x7F080329
			public const int viewcontrolcenter_switch_volume = 2131231529;
			
			// aapt resource value: 0x7F08032A
			public const int viewpager = 2131231530;
			
			// aapt resource value: 0x7F08032B
			public const int viewpager_articles_redline = 2131231531;
			
			// aapt resource value: 0x7F08032C
			public const int viewpager_tutorials_redline = 2131231532;
			
			// aapt resource value: 0x7F08032D
			public const int volumeAidContainer = 2131231533;
			
			// aapt resource value: 0x7F08032E
			public const int volumeLeft = 2131231534;
			
			// aapt resource value: 0x7F08032F
			public const int volumeRight = 2131231535;
			
			// aapt resource value: 0x7F080330
			public const int volumesContainer = 2131231536;
			
			// aapt resource value: 0x7F080331
			public const int wheel_label_left = 2131231537;
			
			// aapt resource value: 0x7F080332
			public const int wheel_label_middle = 2131231538;
			
			// aapt resource value: 0x7F080333
			public const int wheel_label_right = 2131231539;
			
			// aapt resource value: 0x7F080334
			public const int wind_reset = 2131231540;
			
			// aapt resource value: 0x7F080335
			public const int windreductionContainer = 2131231541;
			
			// aapt resource value: 0x7F080336
			public const int writeUsInfoTextView = 2131231542;
			
			// aapt resource value: 0x7F080337
			public const int writeUsTextView = 2131231543;
			
			// aapt resource value: 0x7F080338
			public const int yes = 2131231544;
			
			// aapt resource value: 0x7F080339
			public const int youtube_player = 2131231545;
			
			// aapt resource value: 0x7F08033A
			public const int contact_characters_left = 2131231546;
			
			// aapt resource value: 0x7F08033B
			public const int contact_comment_layout = 2131231547;
			
			// aapt resource value: 0x7F08033C
			public const int contact_middle_name = 2131231548;
			
			// aapt resource value: 0x7F08033D
			public const int contact_middle_name_layout = 2131231549;
			
			// aapt resource value: 0x7F08033E
			public const int contact_postal_code = 2131231550;
			
			// aapt resource value: 0x7F08033F
			public const int contact_postal_code_layout = 2131231551;
			
			// aapt resource value: 0x7F080340
			public const int contact_submit = 2131231552;
			
			// aapt resource value: 0x7F080341
			public const int contact_title_group = 2131231553;
			
			// aapt resource value: 0x7F080342
			public const int contact_title_left = 2131231554;
			
			// aapt resource value: 0x7F080343
			public const int contact_title_right = 2131231555;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7F0B0000
			public const int BaseTeaserType2Layout = 2131427328;
			
			// aapt resource value: 0x7F0B0001
			public const int BaseTeaserType3Layout = 2131427329;
			
			// aapt resource value: 0x7F0B0002
			public const int CoachMarksFragment = 2131427330;
			
			// aapt resource value: 0x7F0B0003
			public const int Dialog_Privacy_Consense = 2131427331;
			
			// aapt resource value: 0x7F0B0004
			public const int EnableBluetoothFMA = 2131427332;
			
			// aapt resource value: 0x7F0B0005
			public const int FindMyAidCoutesyPageNoPosition = 2131427333;
			
			// aapt resource value: 0x7F0B0006
			public const int FragmentButtonText = 2131427334;
			
			// aapt resource value: 0x7F0B0007
			public const int FragmentImageText = 2131427335;
			
			// aapt resource value: 0x7F0B0008
			public const int FragmentMyDevice = 2131427336;
			
			// aapt resource value: 0x7F0B0009
			public const int FragmentSettingsManufacturerInfoPage = 2131427337;
			
			// aapt resource value: 0x7F0B000A
			public const int Fragment_Pairing_Tutorial = 2131427338;
			
			// aapt resource value: 0x7F0B000B
			public const int Fragment_Personal_Information_Edit = 2131427339;
			
			// aapt resource value: 0x7F0B000C
			public const int FrameLayout_GetStarted = 2131427340;
			
			// aapt resource value: 0x7F0B000D
			public const int FrameLayout_MultiCountry = 2131427341;
			
			// aapt resource value: 0x7F0B000E
			public const int HearingInstrumentCell = 2131427342;
			
			// aapt resource value: 0x7F0B000F
			public const int MyAppointment = 2131427343;
			
			// aapt resource value: 0x7F0B0010
			public const int Pairing = 2131427344;
			
			// aapt resource value: 0x7F0B0011
			public const int PairingEndingPage = 2131427345;
			
			// aapt resource value: 0x7F0B0012
			public const int PairingFragmentConnectionIssue = 2131427346;
			
			// aapt resource value: 0x7F0B0013
			public const int PairingFragmentHearingNotFoundPage = 2131427347;
			
			// aapt resource value: 0x7F0B0014
			public const int PairingFragmentReconnecting = 2131427348;
			
			// aapt resource value: 0x7F0B0015
			public const int PairingLookingForDevice = 2131427349;
			
			// aapt resource value: 0x7F0B0016
			public const int PairingSelectDevicePage = 2131427350;
			
			// aapt resource value: 0x7F0B0017
			public const int PersonalInfoDetails = 2131427351;
			
			// aapt resource value: 0x7F0B0018
			public const int PopUpRateApp = 2131427352;
			
			// aapt resource value: 0x7F0B0019
			public const int PrivacyPolicyPageOnboarding = 2131427353;
			
			// aapt resource value: 0x7F0B001A
			public const int Settings_PersonalInformationNew = 2131427354;
			
			// aapt resource value: 0x7F0B001B
			public const int SingleImageTeaserView = 2131427355;
			
			// aapt resource value: 0x7F0B001C
			public const int Splash = 2131427356;
			
			// aapt resource value: 0x7F0B001D
			public const int StoreLocatorFragment = 2131427357;
			
			// aapt resource value: 0x7F0B001E
			public const int StoreRowResult = 2131427358;
			
			// aapt resource value: 0x7F0B001F
			public const int TeaserId1 = 2131427359;
			
			// aapt resource value: 0x7F0B0020
			public const int TeaserLinkCardView = 2131427360;
			
			// aapt resource value: 0x7F0B0021
			public const int TeaserType4 = 2131427361;
			
			// aapt resource value: 0x7F0B0022
			public const int TeaserType5 = 2131427362;
			
			// aapt resource value: 0x7F0B0023
			public const int _dialog_privacy = 2131427363;
			
			// aapt resource value: 0x7F0B0024
			public const int _fragment_book_appointment_step_one_calendar_page = 2131427364;
			
			// aapt resource value: 0x7F0B0025
			public const int activity_get_started = 2131427365;
			
			// aapt resource value: 0x7F0B0026
			public const int activity_home = 2131427366;
			
			// aapt resource value: 0x7F0B0027
			public const int activity_pairing = 2131427367;
			
			// aapt resource value: 0x7F0B0028
			public const int activity_privacy_policy = 2131427368;
			
			// aapt resource value: 0x7F0B0029
			public const int activity_remote_firmware = 2131427369;
			
			// aapt resource value: 0x7F0B002A
			public const int activity_warning = 2131427370;
			
			// aapt resource value: 0x7F0B002B
			public const int activity_youtube_player = 2131427371;
			
			// aapt resource value: 0x7F0B002C
			public const int alert_dialog_layout = 2131427372;
			
			// aapt resource value: 0x7F0B002D
			public const int alert_on_boarding_types_info = 2131427373;
			
			// aapt resource value: 0x7F0B002E
			public const int alert_video = 2131427374;
			
			// aapt resource value: 0x7F0B002F
			public const int app_tour_fragment = 2131427375;
			
			// aapt resource value: 0x7F0B0030
			public const int app_tour_view_holder_layout = 2131427376;
			
			// aapt resource value: 0x7F0B0031
			public const int article_category_spinner_item = 2131427377;
			
			// aapt resource value: 0x7F0B0032
			public const int article_simple_item = 2131427378;
			
			// aapt resource value: 0x7F0B0033
			public const int articles = 2131427379;
			
			// aapt resource value: 0x7F0B0034
			public const int articles_details_fragment = 2131427380;
			
			// aapt resource value: 0x7F0B0035
			public const int base_modal_main_layout = 2131427381;
			
			// aapt resource value: 0x7F0B0036
			public const int battery_indicator_custom_view = 2131427382;
			
			// aapt resource value: 0x7F0B0037
			public const int cast_info_layout = 2131427383;
			
			// aapt resource value: 0x7F0B0038
			public const int cc_balance = 2131427384;
			
			// aapt resource value: 0x7F0B0039
			public const int cc_hearing_direction = 2131427385;
			
			// aapt resource value: 0x7F0B003A
			public const int cc_soundproofing = 2131427386;
			
			// aapt resource value: 0x7F0B003B
			public const int cc_spatial = 2131427387;
			
			// aapt resource value: 0x7F0B003D
			public const int cc_treble_bass = 2131427389;
			
			// aapt resource value: 0x7F0B003E
			public const int cc_volume_switch = 2131427390;
			
			// aapt resource value: 0x7F0B003F
			public const int cell_appointment = 2131427391;
			
			// aapt resource value: 0x7F0B0040
			public const int circular_bar_graph = 2131427392;
			
			// aapt resource value: 0x7F0B0041
			public const int circular_bar_power = 2131427393;
			
			// aapt resource value: 0x7F0B0042
			public const int control_center_enable_bluetooth_fragment = 2131427394;
			
			// aapt resource value: 0x7F0B0043
			public const int control_center_fragment = 2131427395;
			
			// aapt resource value: 0x7F0B0044
			public const int control_center_program_layout = 2131427396;
			
			// aapt resource value: 0x7F0B0045
			public const int country = 2131427397;
			
			// aapt resource value: 0x7F0B0046
			public const int dialog_layout = 2131427398;
			
			// aapt resource value: 0x7F0B0047
			public const int double_text_custom_view = 2131427399;
			
			// aapt resource value: 0x7F0B0048
			public const int fragment_FMA_courtesy = 2131427400;
			
			// aapt resource value: 0x7F0B0049
			public const int fragment_FMA_generic = 2131427401;
			
			// aapt resource value: 0x7F0B004A
			public const int fragment_PrivacyPolicyPage = 2131427402;
			
			// aapt resource value: 0x7F0B0078 (the file fragment_tips.xml: the build lower-cases resource file names)
			public const int fragment_Tips = 2131427448;
			
			// aapt resource value: 0x7F0B004C
			public const int fragment_articles_tutorials_parent = 2131427404;
			
			// aapt resource value: 0x7F0B004D
			public const int fragment_book_appointment_confirmation_detail = 2131427405;
			
			// aapt resource value: 0x7F0B004E
			public const int fragment_book_appointment_step_one = 2131427406;
			
			// aapt resource value: 0x7F0B004F
			public const int fragment_book_appointment_summary = 2131427407;
			
			// aapt resource value: 0x7F0B0050
			public const int fragment_cc_charging = 2131427408;
			
			// aapt resource value: 0x7F0B0051
			public const int fragment_cc_controls = 2131427409;
			
			// aapt resource value: 0x7F0B0052
			public const int fragment_contactus_thankyou = 2131427410;
			
			// aapt resource value: 0x7F0B0053
			public const int fragment_control_center_widget = 2131427411;
			
			// aapt resource value: 0x7F0B0054
			public const int fragment_faq = 2131427412;
			
			// aapt resource value: 0x7F0B0055
			public const int fragment_find_my_aid_map = 2131427413;
			
			// aapt resource value: 0x7F0B0056
			public const int fragment_find_my_aid_signal = 2131427414;
			
			// aapt resource value: 0x7F0B0057
			public const int fragment_home_reconnect = 2131427415;
			
			// aapt resource value: 0x7F0B0058
			public const int fragment_home_reconnecting = 2131427416;
			
			// aapt resource value: 0x7F0B0059
			public const int fragment_home_rfu_failed = 2131427417;
			
			// aapt resource value: 0x7F0B005A
			public const int fragment_main_companion_modal = 2131427418;
			
			// aapt resource value: 0x7F0B005B
			public const int fragment_main_contacts = 2131427419;
			
			// aapt resource value: 0x7F0B005C
			public const int fragment_main_home = 2131427420;
			
			// aapt resource value: 0x7F0B005D
			public const int fragment_main_onboarding = 2131427421;
			
			// aapt resource value: 0x7F0B005E
			public const int fragment_main_pairing = 2131427422;
			
			// aapt resource value: 0x7F0B005F
			public const int fragment_main_service = 2131427423;
			
			// aapt resource value: 0x7F0B0060
			public const int fragment_main_settings = 2131427424;
			
			// aapt resource value: 0x7F0B0061
			public const int fragment_main_tips = 2131427425;
			
			// aapt resource value: 0x7F0B0062
			public const int fragment_multicountry_finish = 2131427426;
			
			// aapt resource value: 0x7F0B0063
			public const int fragment_multicountry_home = 2131427427;
			
			// aapt resource value: 0x7F0B0064
			public const int fragment_multicountry_list = 2131427428;
			
			// aapt resource value: 0x7F0B0065
			public const int fragment_multicountry_loading = 2131427429;
			
			// aapt resource value: 0x7F0B0066
			public const int fragment_noise_custom_view = 2131427430;
			
			// aapt resource value: 0x7F0B0067
			public const int fragment_on_boarding_types = 2131427431;
			
			// aapt resource value: 0x7F0B0068
			public const int fragment_onboarding_done = 2131427432;
			
			// aapt resource value: 0x7F0B0069
			public const int fragment_onboarding_fitting = 2131427433;
			
			// aapt resource value: 0x7F0B006A
			public const int fragment_onboarding_locationservices = 2131427434;
			
			// aapt resource value: 0x7F0B006B
			public const int fragment_onboarding_personal_detail = 2131427435;
			
			// aapt resource value: 0x7F0B006C
			public const int fragment_onboarding_splash = 2131427436;
			
			// aapt resource value: 0x7F0B006D
			public const int fragment_pairing_benefits = 2131427437;
			
			// aapt resource value: 0x7F0B006E
			public const int fragment_pairing_ha_battery_type = 2131427438;
			
			// aapt resource value: 0x7F0B006F
			public const int fragment_point_list = 2131427439;
			
			// aapt resource value: 0x7F0B0070
			public const int fragment_remote_firmware_reset_dialog = 2131427440;
			
			// aapt resource value: 0x7F0B0071
			public const int fragment_remote_firmware_update = 2131427441;
			
			// aapt resource value: 0x7F0B0072
			public const int fragment_remote_firmware_update_privacy_policy = 2131427442;
			
			// aapt resource value: 0x7F0B0073
			public const int fragment_remote_firmware_update_progress = 2131427443;
			
			// aapt resource value: 0x7F0B0074
			public const int fragment_rule_test = 2131427444;
			
			// aapt resource value: 0x7F0B0075
			public const int fragment_settings_recycler = 2131427445;
			
			// aapt resource value: 0x7F0B0076
			public const int fragment_static_navigation_base = 2131427446;
			
			// aapt resource value: 0x7F0B0077
			public const int fragment_tablet_courtesy_privacypolicy = 2131427447;
			
			// aapt resource value: 0x7F0B0078
			public const int fragment_tips = 2131427448;
			
			// aapt resource value: 0x7F0B003C
			public const int generic_picker = 2131427388;
			
			// aapt resource value: 0x7F0B0079
			public const int hearing_aid_info_item = 2131427449;
			
			// aapt resource value: 0x7F0B007A
			public const int hearing_aid_information_fragment = 2131427450;
			
			// aapt resource value: 0x7F0B007B
			public const int home_connected_fragment = 2131427451;
			
			// aapt resource value: 0x7F0B007C
			public const int home_not_paired_fragment = 2131427452;
			
			// aapt resource value: 0x7F0B007D
			public const int item_base_grid_cell = 2131427453;
			
			// aapt resource value: 0x7F0B007E
			public const int item_base_list_cell = 2131427454;
			
			// aapt resource value: 0x7F0B007F
			public const int item_calendar = 2131427455;
			
			// aapt resource value: 0x7F0B0080
			public const int item_faq = 2131427456;
			
			// aapt resource value: 0x7F0B0081
			public const int item_faq_header = 2131427457;
			
			// aapt resource value: 0x7F0B0082
			public const int item_findmyaid_r = 2131427458;
			
			// aapt resource value: 0x7F0B0083
			public const int item_hearing_aid_type = 2131427459;
			
			// aapt resource value: 0x7F0B0084
			public const int item_history_sessions = 2131427460;
			
			// aapt resource value: 0x7F0B0085
			public const int item_on_boarding_types = 2131427461;
			
			// aapt resource value: 0x7F0B0086
			public const int item_onboarding_fitting = 2131427462;
			
			// aapt resource value: 0x7F0B0087
			public const int item_settings_item = 2131427463;
			
			// aapt resource value: 0x7F0B0088
			public const int layoutForbiddenHome = 2131427464;
			
			// aapt resource value: 0x7F0B0089
			public const int layoutFragmentNotEnabled = 2131427465;
			
			// aapt resource value: 0x7F0B008A
			public const int layoutFragmentUsage = 2131427466;
			
			// aapt resource value: 0x7F0B008B
			public const int layoutHaCharging = 2131427467;
			
			// aapt resource value: 0x7F0B008C
			public const int layoutWarning = 2131427468;
			
			// aapt resource value: 0x7F0B008D
			public const int lyt_LocationManagement_cell_item = 2131427469;
			
			// aapt resource value: 0x7F0B008E
			public const int multi_country_item_layout = 2131427470;
			
			// aapt resource value: 0x7F0B008F
			public const int onboarding_layout_bottom_image = 2131427471;
			
			// aapt resource value: 0x7F0B0090
			public const int onboarding_layout_top_image = 2131427472;
			
			// aapt resource value: 0x7F0B0091
			public const int page_autocomplete = 2131427473;
			
			// aapt resource value: 0x7F0B0092
			public const int page_pairing_animation_turn_on_hearings = 2131427474;
			
			// aapt resource value: 0x7F0B0093
			public const int page_pairing_connecting = 2131427475;
			
			// aapt resource value: 0x7F0B0094
			public const int page_pairing_instructions = 2131427476;
			
			// aapt resource value: 0x7F0B0095
			public const int page_pairing_retrieving_information = 2131427477;
			
			// aapt resource value: 0x7F0B0096
			public const int row_program_zoom = 2131427478;
			
			// aapt resource value: 0x7F0B0097
			public const int save_program_feature_view_cell = 2131427479;
			
			// aapt resource value: 0x7F0B0098
			public const int save_program_fragment = 2131427480;
			
			// aapt resource value: 0x7F0B0099
			public const int screen_companion = 2131427481;
			
			// aapt resource value: 0x7F0B009A
			public const int screen_contact_us = 2131427482;
			
			// aapt resource value: 0x7F0B009B
			public const int screen_contact_us_email = 2131427483;
			
			// aapt resource value: 0x7F0B009C
			public const int screen_ha_types_list = 2131427484;
			
			// aapt resource value: 0x7F0B009D
			public const int screen_ha_types_single = 2131427485;
			
			// aapt resource value: 0x7F0B009E
			public const int spinner_item = 2131427486;
			
			// aapt resource value: 0x7F0B009F
			public const int store_locator_detail_page = 2131427487;
			
			// aapt resource value: 0x7F0B00A0
			public const int teaser_type_1_fragment = 2131427488;
			
			// aapt resource value: 0x7F0B00A1
			public const int teaser_type_2_fragment = 2131427489;
			
			// aapt resource value: 0x7F0B00A2
			public const int teaser_type_3_fragment = 2131427490;
			
			// aapt resource value: 0x7F0B00A3
			public const int teaser_type_4_fragment = 2131427491;
			
			// aapt resource value: 0x7F0B00A4
			public const int teaser_type_5_fragment = 2131427492;
			
			// aapt resource value: 0x7F0B00A5
			public const int teaser_type_6_fragment = 2131427493;
			
			// aapt resource value: 0x7F0B00A6
			public const int telriria_seekbar = 2131427494;
			
			// aapt resource value: 0x7F0B00A7
			public const int tip_layout = 2131427495;
			
			// aapt resource value: 0x7F0B00A8
			public const int toast_view = 2131427496;
			
			// aapt resource value: 0x7F0B00A9
			public const int unpairing_page = 2131427497;
			
			// aapt resource value: 0x7F0B00AA
			public const int usage_value = 2131427498;
			
			// aapt resource value: 0x7F0B00AB
			public const int view_didyouknow = 2131427499;
			
			// aapt resource value: 0x7F0B00AC
			public const int volume_controls = 2131427500;
			
			// aapt resource value: 0x7F0B00AD
			public const int widget_seekbar = 2131427501;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			
			// aapt resource value: 0x7F0C0000
			public const int bottom_navigation_menu = 2131492864;
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public partial class Mipmap
		{
			
			// aapt resource value: 0x7F0D0000
			public const int bte = 2131558400;
			
			// aapt resource value: 0x7F0D0001
			public const int cic = 2131558401;
			
			// aapt resource value: 0x7F0D0002
			public const int ric_iso = 2131558402;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7F0E0000
			public const int app_name = 2131623936;
			
			// aapt resource value: 0x7F0E0001
			public const int generic_share = 2131623937;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7F0F0000
			public const int SplashTheme = 2131689472;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7F100000
			public const int numbers_wheel = 2131755008;
			
			// aapt resource value: 0x7F100001
			public const int textview_calendarday_fills = 2131755009;
			
			// aapt resource value: 0x7F100002
			public const int textview_calendarday_nofills = 2131755010;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
		
		public partial class Styleable
		{
			
			public static int[] CircularView = new int[] {
					2130903041,
					2130903045,
					2130903047,
					2130903048};
			
			// aapt resource value: 0
			public const int CircularView_descriptionText = 0;
			
			// aapt resource value: 1
			public const int CircularView_maxprogress = 1;
			
			// aapt resource value: 2
			public const int CircularView_powerProgressSide = 2;
			
			// aapt resource value: 3
			public const int CircularView_progress = 3;
			
			public static int[] CubicBezierView = new int[] {
					2130903042,
					2130903043,
					2130903044,
					2130903049,
					2130903050,
					2130903051,
					2130903052,
					2130903053,
					2130903054,
					2130903055,
					2130903056};
			
			// aapt resource value: 0
			public const int CubicBezierView_drawControlPath = 0;
			
			// aapt resource value: 1
			public const int CubicBezierView_heightFactorEnd = 1;
			
			// aapt resource value: 2
			public const int CubicBezierView_heightFactorStart = 2;
			
			// aapt resource value: 3
			public const int CubicBezierView_strokeBorderColor = 3;
			
			// aapt resource value: 4
			public const int CubicBezierView_strokeBorderWidth = 4;
			
			// aapt resource value: 5
			public const int CubicBezierView_strokeColorGradientEnd = 5;
			
			// aapt resource value: 6
			public const int CubicBezierView_strokeColorGradientStart = 6;
			
			// aapt resource value: 7
			public const int CubicBezierView_strokeColorSolid = 7;
			
			// aapt resource value: 8
			public const int CubicBezierView_strokeWidth = 8;
			
			// aapt resource value: 9
			public const int CubicBezierView_widthFactorEnd = 9;
			
			// aapt resource value: 10
			public const int CubicBezierView_widthFactorStart = 10;
			
			public static int[] MySeekBar = new int[] {
					2130903046};
			
			// aapt resource value: 0
			public const int MySeekBar_minAvailable = 0;
			
			public static int[] TelririaButton = new int[] {
					2130903040};
			
			// aapt resource value: 0
			public const int TelririaButton_ATextColor = 0;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
