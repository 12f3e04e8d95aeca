#pragma warning disable 1591

namespace TelviRa.Droid {
    
    
    /// <summary>
    ///  Automatically generated class containing application designer generated resource identifiers.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        public class Drawable {
            // aapt resource value: 0x7f020000
            public const int abc_ab_share_pack_mtrl_alpha = 2130837504;

            // aapt resource value: 0x7f020001
            public const int abc_action_bar_item_background_material = 2130837505;

            // aapt resource value: 0x7f020002
            public const int abc_btn_borderless_material = 2130837506;

            // aapt resource value: 0x7f020003
            public const int abc_btn_check_material = 2130837507;

            // aapt resource value: 0x7f020004
            public const int abc_btn_check_to_on_mtrl_000 = 2130837508;

            // aapt resource value: 0x7f020005
            public const int abc_btn_check_to_on_mtrl_015 = 2130837509;

            // aapt resource value: 0x7f020006
            public const int abc_btn_colored_material = 2130837510;

            // aapt resource value: 0x7f020007
            public const int abc_btn_default_mtrl_shape = 2130837511;

            // aapt resource value: 0x7f020008
            public const int abc_btn_radio_material = 2130837512;

            // aapt resource value: 0x7f020009
            public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;

            // aapt resource value: 0x7f02000a
            public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;

            // aapt resource value: 0x7f02000b
            public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;

            // aapt resource value: 0x7f02000c
            public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;

            // aapt resource value: 0x7f02000d
            public const int abc_cab_background_internal_bg = 2130837517;

            // aapt resource value: 0x7f02000e
            public const int abc_cab_background_top_material = 2130837518;

            // aapt resource value: 0x7f02000f
            public const int abc_cab_background_top_mtrl_alpha = 2130837519;

            // aapt resource value: 0x7f020010
            public const int abc_control_background_material = 2130837520;

            // aapt resource value: 0x7f020011
            public const int abc_dialog_material_background = 2130837521;

            // aapt resource value: 0x7f020012
            public const int abc_edit_text_material = 2130837522;

            // aapt resource value: 0x7f020013
            public const int abc_ic_ab_back_material = 2130837523;

            // aapt resource value: 0x7f020014
            public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;

            // aapt resource value: 0x7f020015
            public const int abc_ic_clear_material = 2130837525;

            // aapt resource value: 0x7f020016
            public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;

            // aapt resource value: 0x7f020017
            public const int abc_ic_go_search_api_material = 2130837527;

            // aapt resource value: 0x7f020018
            public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;

            // aapt resource value: 0x7f020019
            public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;

            // aapt resource value: 0x7f02001a
            public const int abc_ic_menu_overflow_material = 2130837530;

            // aapt resource value: 0x7f02001b
            public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;

            // aapt resource value: 0x7f02001c
            public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;

            // aapt resource value: 0x7f02001d
            public const int abc_ic_menu_share_mtrl_alpha = 2130837533;

            // aapt resource value: 0x7f02001e
            public const int abc_ic_search_api_material = 2130837534;

            // aapt resource value: 0x7f02001f
            public const int abc_ic_star_black_16dp = 2130837535;

            // aapt resource value: 0x7f020020
            public const int abc_ic_star_black_36dp = 2130837536;

            // aapt resource value: 0x7f020021
            public const int abc_ic_star_black_48dp = 2130837537;

            // aapt resource value: 0x7f020022
            public const int abc_ic_star_half_black_16dp = 2130837538;

            // aapt resource value: 0x7f020023
            public const int abc_ic_star_half_black_36dp = 2130837539;

            // aapt resource value: 0x7f020024
            public const int abc_ic_star_half_black_48dp = 2130837540;

            // aapt resource value: 0x7f020025
            public const int abc_ic_voice_search_api_material = 2130837541;

            // aapt resource value: 0x7f020026
            public const int abc_item_background_holo_dark = 2130837542;

            // aapt resource value: 0x7f020027
            public const int abc_item_background_holo_light = 2130837543;

            // aapt resource value: 0x7f020028
            public const int abc_list_divider_material = 2130837544;

            // aapt resource value: 0x7f020029
            public const int abc_list_divider_mtrl_alpha = 2130837545;

            // aapt resource value: 0x7f02002a
            public const int abc_list_focused_holo = 2130837546;

            // aapt resource value: 0x7f02002b
            public const int abc_list_longpressed_holo = 2130837547;

            // aapt resource value: 0x7f02002c
            public const int abc_list_pressed_holo_dark = 2130837548;

            // aapt resource value: 0x7f02002d
            public const int abc_list_pressed_holo_light = 2130837549;

            // aapt resource value: 0x7f02002e
            public const int abc_list_selector_background_transition_holo_dark = 2130837550;

            // aapt resource value: 0x7f02002f
            public const int abc_list_selector_background_transition_holo_light = 2130837551;

            // aapt resource value: 0x7f020030
            public const int abc_list_selector_disabled_holo_dark = 2130837552;

            // aapt resource value: 0x7f020031
            public const int abc_list_selector_disabled_holo_light = 2130837553;

            // aapt resource value: 0x7f020032
            public const int abc_list_selector_holo_dark = 2130837554;

            // aapt resource value: 0x7f020033
            public const int abc_list_selector_holo_light = 2130837555;

            // aapt resource value: 0x7f020034
            public const int abc_menu_hardkey_panel_mtrl_mult = 2130837556;

            // aapt resource value: 0x7f020035
            public const int abc_popup_background_mtrl_mult = 2130837557;

            // aapt resource value: 0x7f020036
            public const int abc_ratingbar_indicator_material = 2130837558;

            // aapt resource value: 0x7f020037
            public const int abc_ratingbar_material = 2130837559;

            // aapt resource value: 0x7f020038
            public const int abc_ratingbar_small_material = 2130837560;

            // aapt resource value: 0x7f020039
            public const int abc_scrubber_control_off_mtrl_alpha = 2130837561;

            // aapt resource value: 0x7f02003a
            public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837562;

            // aapt resource value: 0x7f02003b
            public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837563;

            // aapt resource value: 0x7f02003c
            public const int abc_scrubber_primary_mtrl_alpha = 2130837564;

            // aapt resource value: 0x7f02003d
            public const int abc_scrubber_track_mtrl_alpha = 2130837565;

            // aapt resource value: 0x7f02003e
            public const int abc_seekbar_thumb_material = 2130837566;

            // aapt resource value: 0x7f02003f
            public const int abc_seekbar_tick_mark_material = 2130837567;

            // aapt resource value: 0x7f020040
            public const int abc_seekbar_track_material = 2130837568;

            // aapt resource value: 0x7f020041
            public const int abc_spinner_mtrl_am_alpha = 2130837569;

            // aapt resource value: 0x7f020042
            public const int abc_spinner_textfield_background_material = 2130837570;

            // aapt resource value: 0x7f020043
            public const int abc_switch_thumb_material = 2130837571;

            // aapt resource value: 0x7f020044
            public const int abc_switch_track_mtrl_alpha = 2130837572;

            // aapt resource value: 0x7f020045
            public const int abc_tab_indicator_material = 2130837573;

            // aapt resource value: 0x7f020046
            public const int abc_tab_indicator_mtrl_alpha = 2130837574;

            // aapt resource value: 0x7f020047
            public const int abc_text_cursor_material = 2130837575;

            // aapt resource value: 0x7f020048
            public const int abc_text_select_handle_left_mtrl_dark = 2130837576;

            // aapt resource value: 0x7f020049
            public const int abc_text_select_handle_left_mtrl_light = 2130837577;

            // aapt resource value: 0x7f02004a
            public const int abc_text_select_handle_middle_mtrl_dark = 2130837578;

            // aapt resource value: 0x7f02004b
            public const int abc_text_select_handle_middle_mtrl_light = 2130837579;

            // aapt resource value: 0x7f02004c
            public const int abc_text_select_handle_right_mtrl_dark = 2130837580;

            // aapt resource value: 0x7f02004d
            public const int abc_text_select_handle_right_mtrl_light = 2130837581;

            // aapt resource value: 0x7f02004e
            public const int abc_textfield_activated_mtrl_alpha = 2130837582;

            // aapt resource value: 0x7f02004f
            public const int abc_textfield_default_mtrl_alpha = 2130837583;

            // aapt resource value: 0x7f020050
            public const int abc_textfield_search_activated_mtrl_alpha = 2130837584;

            // aapt resource value: 0x7f020051
            public const int abc_textfield_search_default_mtrl_alpha = 2130837585;

            // aapt resource value: 0x7f020052
            public const int abc_textfield_search_material = 2130837586;

            // aapt resource value: 0x7f020053
            public const int abc_vector_test = 2130837587;

            // aapt resource value: 0x7f020054
            public const int add_offical = 2130837588;

            // aapt resource value: 0x7f020055
            public const int add_player = 2130837589;

            // aapt resource value: 0x7f020056
            public const int avd_hide_password = 2130837590;

            // aapt resource value: 0x7f020378
            public const int avd_hide_password_1 = 2130837880;

            // aapt resource value: 0x7f020379
            public const int avd_hide_password_2 = 2130837881;

            // aapt resource value: 0x7f02037a
            public const int avd_hide_password_3 = 2130837882;

            // aapt resource value: 0x7f020057
            public const int avd_show_password = 2130837591;

            // aapt resource value: 0x7f02037b
            public const int avd_show_password_1 = 2130837883;

            // aapt resource value: 0x7f02037c
            public const int avd_show_password_2 = 2130837884;

            // aapt resource value: 0x7f02037d
            public const int avd_show_password_3 = 2130837885;

            // aapt resource value: 0x7f020058
            public const int background = 2130837592;

            // aapt resource value: 0x7f020059
            public const int background2 = 2130837593;

            // aapt resource value: 0x7f02005a
            public const int button = 2130837594;

            // aapt resource value: 0x7f02005b
            public const int design_bottom_navigation_item_background = 2130837595;

            // aapt resource value: 0x7f02005c
            public const int design_fab_background = 2130837596;

            // aapt resource value: 0x7f02005d
            public const int design_ic_visibility = 2130837597;

            // aapt resource value: 0x7f02005e
            public const int design_ic_visibility_off = 2130837598;

            // aapt resource value: 0x7f02005f
            public const int design_password_eye = 2130837599;

            // aapt resource value: 0x7f020060
            public const int design_snackbar_background = 2130837600;

            // aapt resource value: 0x7f020061
            public const int fullbanner = 2130837601;

            // aapt resource value: 0x7f020062
            public const int ic_action_add_bench_blue = 2130837602;

            // aapt resource value: 0x7f020063
            public const int ic_action_add_bench_red = 2130837603;

            // aapt resource value: 0x7f020064
            public const int ic_action_add_person = 2130837604;

            // aapt resource value: 0x7f020065
            public const int ic_action_autorenew = 2130837605;

            // aapt resource value: 0x7f020066
            public const int ic_action_cap_blue = 2130837606;

            // aapt resource value: 0x7f020067
            public const int ic_action_cap_red = 2130837607;

            // aapt resource value: 0x7f020068
            public const int ic_action_cloud_download = 2130837608;

            // aapt resource value: 0x7f020069
            public const int ic_action_cloud_off = 2130837609;

            // aapt resource value: 0x7f02006a
            public const int ic_action_delete = 2130837610;

            // aapt resource value: 0x7f02006b
            public const int ic_action_delete_blue = 2130837611;

            // aapt resource value: 0x7f02006c
            public const int ic_action_directions_run = 2130837612;

            // aapt resource value: 0x7f02006d
            public const int ic_action_edit = 2130837613;

            // aapt resource value: 0x7f02006e
            public const int ic_action_lib = 2130837614;

            // aapt resource value: 0x7f02006f
            public const int ic_action_score_blue = 2130837615;

            // aapt resource value: 0x7f020070
            public const int ic_action_score_red = 2130837616;

            // aapt resource value: 0x7f020071
            public const int ic_action_select_all = 2130837617;

            // aapt resource value: 0x7f020072
            public const int ic_action_select_none = 2130837618;

            // aapt resource value: 0x7f020073
            public const int ic_action_settings = 2130837619;

            // aapt resource value: 0x7f020074
            public const int ic_action_signoff = 2130837620;

            // aapt resource value: 0x7f020075
            public const int ic_action_tick = 2130837621;

            // aapt resource value: 0x7f020076
            public const int ic_action_timeout_blue = 2130837622;

            // aapt resource value: 0x7f020077
            public const int ic_action_timeout_red = 2130837623;

            // aapt resource value: 0x7f020078
            public const int ic_action_timewaste_blue = 2130837624;

            // aapt resource value: 0x7f020079
            public const int ic_action_timewaste_red = 2130837625;

            // aapt resource value: 0x7f02007a
            public const int ic_action_undo_blue = 2130837626;

            // aapt resource value: 0x7f02007b
            public const int ic_action_undo_red = 2130837627;

            // aapt resource value: 0x7f02007c
            public const int ic_action_white_blue = 2130837628;

            // aapt resource value: 0x7f02007d
            public const int ic_arrow_drop_down_grey = 2130837629;

            // aapt resource value: 0x7f02007e
            public const int ic_arrow_drop_down_white = 2130837630;

            // aapt resource value: 0x7f02007f
            public const int ic_audiotrack_dark = 2130837631;

            // aapt resource value: 0x7f020080
            public const int ic_audiotrack_light = 2130837632;

            // aapt resource value: 0x7f020081
            public const int ic_check_green = 2130837633;

            // aapt resource value: 0x7f020082
            public const int ic_check_red = 2130837634;

            // aapt resource value: 0x7f020083
            public const int ic_close = 2130837635;

            // aapt resource value: 0x7f020084
            public const int ic_cloud_upload = 2130837636;

            // aapt resource value: 0x7f020085
            public const int ic_delete_white = 2130837637;

            // aapt resource value: 0x7f020086
            public const int ic_dialog_close_dark = 2130837638;

            // aapt resource value: 0x7f020087
            public const int ic_dialog_close_light = 2130837639;

            // aapt resource value: 0x7f020088
            public const int ic_edit = 2130837640;

            // aapt resource value: 0x7f020089
            public const int ic_edit_white = 2130837641;

            // aapt resource value: 0x7f02008a
            public const int ic_event_note = 2130837642;

            // aapt resource value: 0x7f02008b
            public const int ic_group_collapse_00 = 2130837643;

            // aapt resource value: 0x7f02008c
            public const int ic_group_collapse_01 = 2130837644;

            // aapt resource value: 0x7f02008d
            public const int ic_group_collapse_02 = 2130837645;

            // aapt resource value: 0x7f02008e
            public const int ic_group_collapse_03 = 2130837646;

            // aapt resource value: 0x7f02008f
            public const int ic_group_collapse_04 = 2130837647;

            // aapt resource value: 0x7f020090
            public const int ic_group_collapse_05 = 2130837648;

            // aapt resource value: 0x7f020091
            public const int ic_group_collapse_06 = 2130837649;

            // aapt resource value: 0x7f020092
            public const int ic_group_collapse_07 = 2130837650;

            // aapt resource value: 0x7f020093
            public const int ic_group_collapse_08 = 2130837651;

            // aapt resource value: 0x7f020094
            public const int ic_group_collapse_09 = 2130837652;

            // aapt resource value: 0x7f020095
            public const int ic_group_collapse_10 = 2130837653;

            // aapt resource value: 0x7f020096
            public const int ic_group_collapse_11 = 2130837654;

            // aapt resource value: 0x7f020097
            public const int ic_group_collapse_12 = 2130837655;

            // aapt resource value: 0x7f020098
            public const int ic_group_collapse_13 = 2130837656;

            // aapt resource value: 0x7f020099
            public const int ic_group_collapse_14 = 2130837657;

            // aapt resource value: 0x7f02009a
            public const int ic_group_collapse_15 = 2130837658;

            // aapt resource value: 0x7f02009b
            public const int ic_group_expand_00 = 2130837659;

            // aapt resource value: 0x7f02009c
            public const int ic_group_expand_01 = 2130837660;

            // aapt resource value: 0x7f02009d
            public const int ic_group_expand_02 = 2130837661;

            // aapt resource value: 0x7f02009e
            public const int ic_group_expand_03 = 2130837662;

            // aapt resource value: 0x7f02009f
            public const int ic_group_expand_04 = 2130837663;

            // aapt resource value: 0x7f0200a0
            public const int ic_group_expand_05 = 2130837664;

            // aapt resource value: 0x7f0200a1
            public const int ic_group_expand_06 = 2130837665;

            // aapt resource value: 0x7f0200a2
            public const int ic_group_expand_07 = 2130837666;

            // aapt resource value: 0x7f0200a3
            public const int ic_group_expand_08 = 2130837667;

            // aapt resource value: 0x7f0200a4
            public const int ic_group_expand_09 = 2130837668;

            // aapt resource value: 0x7f0200a5
            public const int ic_group_expand_10 = 2130837669;

            // aapt resource value: 0x7f0200a6
            public const int ic_group_expand_11 = 2130837670;

            // aapt resource value: 0x7f0200a7
            public const int ic_group_expand_12 = 2130837671;

            // aapt resource value: 0x7f0200a8
            public const int ic_group_expand_13 = 2130837672;

            // aapt resource value: 0x7f0200a9
            public const int ic_group_expand_14 = 2130837673;

            // aapt resource value: 0x7f0200aa
            public const int ic_group_expand_15 = 2130837674;

            // aapt resource value: 0x7f0200ab
            public const int ic_image = 2130837675;

            // aapt resource value: 0x7f0200ac
            public const int ic_media_pause_dark = 2130837676;

            // aapt resource value: 0x7f0200ad
            public const int ic_media_pause_light = 2130837677;

            // aapt resource value: 0x7f0200ae
            public const int ic_media_play_dark = 2130837678;

            // aapt resource value: 0x7f0200af
            public const int ic_media_play_light = 2130837679;

            // aapt resource value: 0x7f0200b0
            public const int ic_media_stop_dark = 2130837680;

            // aapt resource value: 0x7f0200b1
            public const int ic_media_stop_light = 2130837681;

            // aapt resource value: 0x7f0200b2
            public const int ic_mr_button_connected_00_dark = 2130837682;

            // aapt resource value: 0x7f0200b3
            public const int ic_mr_button_connected_00_light = 2130837683;

            // aapt resource value: 0x7f0200b4
            public const int ic_mr_button_connected_01_dark = 2130837684;

            // aapt resource value: 0x7f0200b5
            public const int ic_mr_button_connected_01_light = 2130837685;

            // aapt resource value: 0x7f0200b6
            public const int ic_mr_button_connected_02_dark = 2130837686;

            // aapt resource value: 0x7f0200b7
            public const int ic_mr_button_connected_02_light = 2130837687;

            // aapt resource value: 0x7f0200b8
            public const int ic_mr_button_connected_03_dark = 2130837688;

            // aapt resource value: 0x7f0200b9
            public const int ic_mr_button_connected_03_light = 2130837689;

            // aapt resource value: 0x7f0200ba
            public const int ic_mr_button_connected_04_dark = 2130837690;

            // aapt resource value: 0x7f0200bb
            public const int ic_mr_button_connected_04_light = 2130837691;

            // aapt resource value: 0x7f0200bc
            public const int ic_mr_button_connected_05_dark = 2130837692;

            // aapt resource value: 0x7f0200bd
            public const int ic_mr_button_connected_05_light = 2130837693;

            // aapt resource value: 0x7f0200be
            public const int ic_mr_button_connected_06_dark = 2130837694;

            // aapt resource value: 0x7f0200bf
            public const int ic_mr_button_connected_06_light = 2130837695;

            // aapt resource value: 0x7f0200c0
            public const int ic_mr_button_connected_07_dark = 2130837696;

            // aapt resource value: 0x7f0200c1
            public const int ic_mr_button_connected_07_light = 2130837697;

            // aapt resource value: 0x7f0200c2
            public const int ic_mr_button_connected_08_dark = 2130837698;

            // aapt resource value: 0x7f0200c3
            public const int ic_mr_button_connected_08_light = 2130837699;

            // aapt resource value: 0x7f0200c4
            public const int ic_mr_button_connected_09_dark = 2130837700;

            // aapt resource value: 0x7f0200c5
            public const int ic_mr_button_connected_09_light = 2130837701;

            // aapt resource value: 0x7f0200c6
            public const int ic_mr_button_connected_10_dark = 2130837702;

            // aapt resource value: 0x7f0200c7
            public const int ic_mr_button_connected_10_light = 2130837703;

            // aapt resource value: 0x7f0200c8
            public const int ic_mr_button_connected_11_dark = 2130837704;

            // aapt resource value: 0x7f0200c9
            public const int ic_mr_button_connected_11_light = 2130837705;

            // aapt resource value: 0x7f0200ca
            public const int ic_mr_button_connected_12_dark = 2130837706;

            // aapt resource value: 0x7f0200cb
            public const int ic_mr_button_connected_12_light = 2130837707;

            // aapt resource value: 0x7f0200cc
            public const int ic_mr_button_connected_13_dark = 2130837708;

            // aapt resource value: 0x7f0200cd
            public const int ic_mr_button_connected_13_light = 2130837709;

            // aapt resource value: 0x7f0200ce
            public const int ic_mr_button_connected_14_dark = 2130837710;

            // aapt resource value: 0x7f0200cf
            public const int ic_mr_button_connected_14_light = 2130837711;

            // aapt resource value: 0x7f0200d0
            public const int ic_mr_button_connected_15_dark = 2130837712;

            // aapt resource value: 0x7f0200d1
            public const int ic_mr_button_connected_15_light = 2130837713;

            // aapt resource value: 0x7f0200d2
            public const int ic_mr_button_connected_16_dark = 2130837714;

            // aapt resource value: 0x7f0200d3
            public const int ic_mr_button_connected_16_light = 2130837715;

            // aapt resource value: 0x7f0200d4
            public const int ic_mr_button_connected_17_dark = 2130837716;

            // aapt resource value: 0x7f0200d5
            public const int ic_mr_button_connected_17_light = 2130837717;

            // aapt resource value: 0x7f0200d6
            public const int ic_mr_button_connected_18_dark = 2130837718;

            // aapt resource value: 0x7f0200d7
            public const int ic_mr_button_connected_18_light = 2130837719;

            // aapt resource value: 0x7f0200d8
            public const int ic_mr_button_connected_19_dark = 2130837720;

            // aapt resource value: 0x7f0200d9
            public const int ic_mr_button_connected_19_light = 2130837721;

            // aapt resource value: 0x7f0200da
            public const int ic_mr_button_connected_20_dark = 2130837722;

            // aapt resource value: 0x7f0200db
            public const int ic_mr_button_connected_20_light = 2130837723;

            // aapt resource value: 0x7f0200dc
            public const int ic_mr_button_connected_21_dark = 2130837724;

            // aapt resource value: 0x7f0200dd
            public const int ic_mr_button_connected_21_light = 2130837725;

            // aapt resource value: 0x7f0200de
            public const int ic_mr_button_connected_22_dark = 2130837726;

            // aapt resource value: 0x7f0200df
            public const int ic_mr_button_connected_22_light = 2130837727;

            // aapt resource value: 0x7f0200e0
            public const int ic_mr_button_connected_23_dark = 2130837728;

            // aapt resource value: 0x7f0200e1
            public const int ic_mr_button_connected_23_light = 2130837729;

            // aapt resource value: 0x7f0200e2
            public const int ic_mr_button_connected_24_dark = 2130837730;

            // aapt resource value: 0x7f0200e3
            public const int ic_mr_button_connected_24_light = 2130837731;

            // aapt resource value: 0x7f0200e4
            public const int ic_mr_button_connected_25_dark = 2130837732;

            // aapt resource value: 0x7f0200e5
            public const int ic_mr_button_connected_25_light = 2130837733;

            // aapt resource value: 0x7f0200e6
            public const int ic_mr_button_connected_26_dark = 2130837734;

            // aapt resource value: 0x7f0200e7
            public const int ic_mr_button_connected_26_light = 2130837735;

            // aapt resource value: 0x7f0200e8
            public const int ic_mr_button_connected_27_dark = 2130837736;

            // aapt resource value: 0x7f0200e9
            public const int ic_mr_button_connected_27_light = 2130837737;

            // aapt resource value: 0x7f0200ea
            public const int ic_mr_button_connected_28_dark = 2130837738;

            // aapt resource value: 0x7f0200eb
            public const int ic_mr_button_connected_28_light = 2130837739;

            // aapt resource value: 0x7f0200ec
            public const int ic_mr_button_connected_29_dark = 2130837740;

            // aapt resource value: 0x7f0200ed
            public const int ic_mr_button_connected_29_light = 2130837741;

            // aapt resource value: 0x7f0200ee
            public const int ic_mr_button_connected_30_dark = 2130837742;

            // aapt resource value: 0x7f0200ef
            public const int ic_mr_button_connected_30_light = 2130837743;

            // aapt resource value: 0x7f0200f0
            public const int ic_mr_button_connecting_00_dark = 2130837744;

            // aapt resource value: 0x7f0200f1
            public const int ic_mr_button_connecting_00_light = 2130837745;

            // aapt resource value: 0x7f0200f2
            public const int ic_mr_button_connecting_01_dark = 2130837746;

            // aapt resource value: 0x7f0200f3
            public const int ic_mr_button_connecting_01_light = 2130837747;

            // aapt resource value: 0x7f0200f4
            public const int ic_mr_button_connecting_02_dark = 2130837748;

            // aapt resource value: 0x7f0200f5
            public const int ic_mr_button_connecting_02_light = 2130837749;

            // aapt resource value: 0x7f0200f6
            public const int ic_mr_button_connecting_03_dark = 2130837750;

            // aapt resource value: 0x7f0200f7
            public const int ic_mr_button_connecting_03_light = 2130837751;

            // aapt resource value: 0x7f0200f8
            public const int ic_mr_button_connecting_04_dark = 2130837752;

            // aapt resource value: 0x7f0200f9
            public const int ic_mr_button_connecting_04_light = 2130837753;

            // aapt resource value: 0x7f0200fa
            public const int ic_mr_button_connecting_05_dark = 2130837754;

            // aapt resource value: 0x7f0200fb
            public const int ic_mr_button_connecting_05_light = 2130837755;

            // aapt resource value: 0x7f0200fc
            public const int ic_mr_button_connecting_06_dark = 2130837756;

            // aapt resource value: 0x7f0200fd
            public const int ic_mr_button_connecting_06_light = 2130837757;

            // aapt resource value: 0x7f0200fe
            public const int ic_mr_button_connecting_07_dark = 2130837758;

            // aapt resource value: 0x7f0200ff
            public const int ic_mr_button_connecting_07_light = 2130837759;

            // aapt resource value: 0x7f020100
            public const int ic_mr_button_connecting_08_dark = 2130837760;

            // aapt resource value: 0x7f020101
            public const int ic_mr_button_connecting_08_light = 2130837761;

            // aapt resource value: 0x7f020102
            public const int ic_mr_button_connecting_09_dark = 2130837762;

            // aapt resource value: 0x7f020103
            public const int ic_mr_button_connecting_09_light = 2130837763;

            // aapt resource value: 0x7f020104
            public const int ic_mr_button_connecting_10_dark = 2130837764;

            // aapt resource value: 0x7f020105
            public const int ic_mr_button_connecting_10_light = 2130837765;

            // aapt resource value: 0x7f020106
            public const int ic_mr_button_connecting_11_dark = 2130837766;

            // aapt resource value: 0x7f020107
            public const int ic_mr_button_connecting_11_light = 2130837767;

            // aapt resource value: 0x7f020108
            public const int ic_mr_button_connecting_12_dark = 2130837768;

            // aapt resource value: 0x7f020109
            public const int ic_mr_button_connecting_12_light = 2130837769;

            // aapt resource value: 0x7f02010a
            public const int ic_mr_button_connecting_13_dark = 2130837770;

            // aapt resource value: 0x7f02010b
            public const int ic_mr_button_connecting_13_light = 2130837771;

            // aapt resource value: 0x7f02010c
            public const int ic_mr_button_connecting_14_dark = 2130837772;

            // aapt resource value: 0x7f02010d
            public const int ic_mr_button_connecting_14_light = 2130837773;

            // aapt resource value: 0x7f02010e
            public const int ic_mr_button_connecting_15_dark = 2130837774;

            // aapt resource value: 0x7f02010f
            public const int ic_mr_button_connecting_15_light = 2130837775;

            // aapt resource value: 0x7f020110
            public const int ic_mr_button_connecting_16_dark = 2130837776;

            // aapt resource value: 0x7f020111
            public const int ic_mr_button_connecting_16_light = 2130837777;

            // aapt resource value: 0x7f020112
            public const int ic_mr_button_connecting_17_dark = 2130837778;

            // aapt resource value: 0x7f020113
            public const int ic_mr_button_connecting_17_light = 2130837779;

            // aapt resource value: 0x7f020114
            public const int ic_mr_button_connecting_18_dark = 2130837780;

            // aapt resource value: 0x7f020115
            public const int ic_mr_button_connecting_18_light = 2130837781;

            // aapt resource value: 0x7f020116
            public const int ic_mr_button_connecting_19_dark = 2130837782;

            // aapt resource value: 0x7f020117
            public const int ic_mr_button_connecting_19_light = 2130837783;

            // aapt resource value: 0x7f020118
            public const int ic_mr_button_connecting_20_dark = 2130837784;

            // aapt resource value: 0x7f020119
            public const int ic_mr_button_connecting_20_light = 2130837785;

            // aapt resource value: 0x7f02011a
            public const int ic_mr_button_connecting_21_dark = 2130837786;

            // aapt resource value: 0x7f02011b
            public const int ic_mr_button_connecting_21_light = 2130837787;

            // aapt resource value: 0x7f02011c
            public const int ic_mr_button_connecting_22_dark = 2130837788;

            // aapt resource value: 0x7f02011d
            public const int ic_mr_button_connecting_22_light = 2130837789;

            // aapt resource value: 0x7f02011e
            public const int ic_mr_button_connecting_23_dark = 2130837790;

            // aapt resource value: 0x7f02011f
            public const int ic_mr_button_connecting_23_light = 2130837791;

            // aapt resource value: 0x7f020120
            public const int ic_mr_button_connecting_24_dark = 2130837792;

            // aapt resource value: 0x7f020121
            public const int ic_mr_button_connecting_24_light = 2130837793;

            // aapt resource value: 0x7f020122
            public const int ic_mr_button_connecting_25_dark = 2130837794;

            // aapt resource value: 0x7f020123
            public const int ic_mr_button_connecting_25_light = 2130837795;

            // aapt resource value: 0x7f020124
            public const int ic_mr_button_connecting_26_dark = 2130837796;

            // aapt resource value: 0x7f020125
            public const int ic_mr_button_connecting_26_light = 2130837797;

            // aapt resource value: 0x7f020126
            public const int ic_mr_button_connecting_27_dark = 2130837798;

            // aapt resource value: 0x7f020127
            public const int ic_mr_button_connecting_27_light = 2130837799;

            // aapt resource value: 0x7f020128
            public const int ic_mr_button_connecting_28_dark = 2130837800;

            // aapt resource value: 0x7f020129
            public const int ic_mr_button_connecting_28_light = 2130837801;

            // aapt resource value: 0x7f02012a
            public const int ic_mr_button_connecting_29_dark = 2130837802;

            // aapt resource value: 0x7f02012b
            public const int ic_mr_button_connecting_29_light = 2130837803;

            // aapt resource value: 0x7f02012c
            public const int ic_mr_button_connecting_30_dark = 2130837804;

            // aapt resource value: 0x7f02012d
            public const int ic_mr_button_connecting_30_light = 2130837805;

            // aapt resource value: 0x7f02012e
            public const int ic_mr_button_disabled_dark = 2130837806;

            // aapt resource value: 0x7f02012f
            public const int ic_mr_button_disabled_light = 2130837807;

            // aapt resource value: 0x7f020130
            public const int ic_mr_button_disconnected_dark = 2130837808;

            // aapt resource value: 0x7f020131
            public const int ic_mr_button_disconnected_light = 2130837809;

            // aapt resource value: 0x7f020132
            public const int ic_mr_button_grey = 2130837810;

            // aapt resource value: 0x7f020133
            public const int ic_mtrl_chip_checked_black = 2130837811;

            // aapt resource value: 0x7f020134
            public const int ic_mtrl_chip_checked_circle = 2130837812;

            // aapt resource value: 0x7f020135
            public const int ic_mtrl_chip_close_circle = 2130837813;

            // aapt resource value: 0x7f020136
            public const int ic_vol_type_speaker_dark = 2130837814;

            // aapt resource value: 0x7f020137
            public const int ic_vol_type_speaker_group_dark = 2130837815;

            // aapt resource value: 0x7f020138
            public const int ic_vol_type_speaker_group_light = 2130837816;

            // aapt resource value: 0x7f020139
            public const int ic_vol_type_speaker_light = 2130837817;

            // aapt resource value: 0x7f02013a
            public const int ic_vol_type_tv_dark = 2130837818;

            // aapt resource value: 0x7f02013b
            public const int ic_vol_type_tv_light = 2130837819;

            // aapt resource value: 0x7f02013c
            public const int ic_white_cross = 2130837820;

            // aapt resource value: 0x7f02013d
            public const int ic_white_tick = 2130837821;

            // aapt resource value: 0x7f02013e
            public const int icon = 2130837822;

            // aapt resource value: 0x7f02013f
            public const int iconfvwb = 2130837823;

            // aapt resource value: 0x7f020140
            public const int imp_req_black = 2130837824;

            // aapt resource value: 0x7f020141
            public const int imp_req_blue = 2130837825;

            // aapt resource value: 0x7f020142
            public const int imp_req_red = 2130837826;

            // aapt resource value: 0x7f020143
            public const int login_banner = 2130837827;

            // aapt resource value: 0x7f020144
            public const int mr_button_connected_dark = 2130837828;

            // aapt resource value: 0x7f020145
            public const int mr_button_connected_light = 2130837829;

            // aapt resource value: 0x7f020146
            public const int mr_button_connecting_dark = 2130837830;

            // aapt resource value: 0x7f020147
            public const int mr_button_connecting_light = 2130837831;

            // aapt resource value: 0x7f020148
            public const int mr_button_dark = 2130837832;

            // aapt resource value: 0x7f020149
            public const int mr_button_light = 2130837833;

            // aapt resource value: 0x7f02014a
            public const int mr_dialog_close_dark = 2130837834;

            // aapt resource value: 0x7f02014b
            public const int mr_dialog_close_light = 2130837835;

            // aapt resource value: 0x7f02014c
            public const int mr_dialog_material_background_dark = 2130837836;

            // aapt resource value: 0x7f02014d
            public const int mr_dialog_material_background_light = 2130837837;

            // aapt resource value: 0x7f02014e
            public const int mr_group_collapse = 2130837838;

            // aapt resource value: 0x7f02014f
            public const int mr_group_expand = 2130837839;

            // aapt resource value: 0x7f020150
            public const int mr_media_pause_dark = 2130837840;

            // aapt resource value: 0x7f020151
            public const int mr_media_pause_light = 2130837841;

            // aapt resource value: 0x7f020152
            public const int mr_media_play_dark = 2130837842;

            // aapt resource value: 0x7f020153
            public const int mr_media_play_light = 2130837843;

            // aapt resource value: 0x7f020154
            public const int mr_media_stop_dark = 2130837844;

            // aapt resource value: 0x7f020155
            public const int mr_media_stop_light = 2130837845;

            // aapt resource value: 0x7f020156
            public const int mr_vol_type_audiotrack_dark = 2130837846;

            // aapt resource value: 0x7f020157
            public const int mr_vol_type_audiotrack_light = 2130837847;

            // aapt resource value: 0x7f020158
            public const int mtrl_snackbar_background = 2130837848;

            // aapt resource value: 0x7f020159
            public const int mtrl_tabs_default_indicator = 2130837849;

            // aapt resource value: 0x7f02015a
            public const int navigation_empty_icon = 2130837850;

            // aapt resource value: 0x7f02015b
            public const int notification_action_background = 2130837851;

            // aapt resource value: 0x7f02015c
            public const int notification_bg = 2130837852;

            // aapt resource value: 0x7f02015d
            public const int notification_bg_low = 2130837853;

            // aapt resource value: 0x7f02015e
            public const int notification_bg_low_normal = 2130837854;

            // aapt resource value: 0x7f02015f
            public const int notification_bg_low_pressed = 2130837855;

            // aapt resource value: 0x7f020160
            public const int notification_bg_normal = 2130837856;

            // aapt resource value: 0x7f020161
            public const int notification_bg_normal_pressed = 2130837857;

            // aapt resource value: 0x7f020162
            public const int notification_icon_background = 2130837858;

            // aapt resource value: 0x7f020376
            public const int notification_template_icon_bg = 2130837878;

            // aapt resource value: 0x7f020377
            public const int notification_template_icon_low_bg = 2130837879;

            // aapt resource value: 0x7f020163
            public const int notification_tile_bg = 2130837859;

            // aapt resource value: 0x7f020164
            public const int notify_panel_notification_icon_bg = 2130837860;

            // aapt resource value: 0x7f020165
            public const int personbackground = 2130837861;

            // aapt resource value: 0x7f020166
            public const int personmale = 2130837862;

            // aapt resource value: 0x7f020167
            public const int register_banner = 2130837863;

            // aapt resource value: 0x7f020168
            public const int SelectBrussels = 2130837864;

            // aapt resource value: 0x7f020169
            public const int SelectWalloon = 2130837865;

            // aapt resource value: 0x7f02016a
            public const int signature_pad_background = 2130837866;

            // aapt resource value: 0x7f02016b
            public const int smallbanner = 2130837867;

            // aapt resource value: 0x7f02016c
            public const int splash = 2130837868;

            // aapt resource value: 0x7f02016d
            public const int splash_screen = 2130837869;

            // aapt resource value: 0x7f02016e
            public const int splash_screen_land = 2130837870;

            // aapt resource value: 0x7f02016f
            public const int splashscreen_h = 2130837871;

            // aapt resource value: 0x7f020170
            public const int splashscreen_v = 2130837872;

            // aapt resource value: 0x7f020171
            public const int thinbanner = 2130837873;

            // aapt resource value: 0x7f020172
            public const int tooltip_frame_dark = 2130837874;

            // aapt resource value: 0x7f020173
            public const int tooltip_frame_light = 2130837875;

            // aapt resource value: 0x7f020174
            public const int update_offical = 2130837876;

            // aapt resource value: 0x7f020175
            public const int update_player = 2130837877;

            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Drawable() {
            }
        }

        public class Layout {
            // aapt resource value: 0x7f040000
            public const int Tabbar = 2130968576;

            // aapt resource value: 0x7f040001
            public const int Toolbar = 2130968577;

            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Layout() {
            }
        }

		public partial class Styleable {
			
			public static int[] ActionBar = new int[] {
					2130772004,
					2130772006,
					2130772007,
					2130772008,
					2130772009,
					2130772010,
					2130772011,
					2130772012,
					2130772013,
					2130772014,
					2130772015,
					2130772016,
					2130772017,
					2130772018,
					2130772019,
					2130772020,
					2130772021,
					2130772022,
					2130772023,
					2130772024,
					2130772025,
					2130772026,
					2130772027,
					2130772028,
					2130772029,
					2130772030,
					2130772031,
					2130772032,
					2130772107};
			public static int[] ActionBarLayout = new int[] {
					16842931};
			public static int[] ActionMenuItemView = new int[] {
					16843071};
			public static int[] ActionMode = new int[] {
					2130772004,
					2130772010,
					2130772011,
					2130772015,
					2130772017,
					2130772033};
			public static int[] ActivityChooserView = new int[] {
					2130772034,
					2130772035};
			public static int[] AlertDialog = new int[] {
					16842994,
					2130772036,
					2130772037,
					2130772038,
					2130772039,
					2130772040,
					2130772041,
					2130772042};
			public static int[] AnimatedStateListDrawableCompat = new int[] {
					16843036,
					16843156,
					16843157,
					16843158,
					16843532,
					16843533};
			public static int[] AnimatedStateListDrawableItem = new int[] {
					16842960,
					16843161};
			public static int[] AnimatedStateListDrawableTransition = new int[] {
					16843161,
					16843849,
					16843850,
					16843851};
			public static int[] AppBarLayout = new int[] {
					16842964,
					16843919,
					16844096,
					2130772031,
					2130772287,
					2130772288};
			public static int[] AppBarLayoutStates = new int[] {
					2130772289,
					2130772290,
					2130772291,
					2130772292};
			public static int[] AppBarLayout_Layout = new int[] {
					2130772293,
					2130772294};
			public static int[] AppCompatImageView = new int[] {
					16843033,
					2130772043,
					2130772044,
					2130772045};
			public static int[] AppCompatSeekBar = new int[] {
					16843074,
					2130772046,
					2130772047,
					2130772048};
			public static int[] AppCompatTextHelper = new int[] {
					16842804,
					16843117,
					16843118,
					16843119,
					16843120,
					16843666,
					16843667};
			public static int[] AppCompatTextView = new int[] {
					16842804,
					2130772049,
					2130772050,
					2130772051,
					2130772052,
					2130772053,
					2130772054,
					2130772055,
					2130772056,
					2130772057,
					2130772058};
			public static int[] AppCompatTheme = new int[] {
					16842839,
					16842926,
					2130772059,
					2130772060,
					2130772061,
					2130772062,
					2130772063,
					2130772064,
					2130772065,
					2130772066,
					2130772067,
					2130772068,
					2130772069,
					2130772070,
					2130772071,
					2130772072,
					2130772073,
					2130772074,
					2130772075,
					2130772076,
					2130772077,
					2130772078,
					2130772079,
					2130772080,
					2130772081,
					2130772082,
					2130772083,
					2130772084,
					2130772085,
					2130772086,
					2130772087,
					2130772088,
					2130772089,
					2130772090,
					2130772091,
					2130772092,
					2130772093,
					2130772094,
					2130772095,
					2130772096,
					2130772097,
					2130772098,
					2130772099,
					2130772100,
					2130772101,
					2130772102,
					2130772103,
					2130772104,
					2130772105,
					2130772106,
					2130772107,
					2130772108,
					2130772109,
					2130772110,
					2130772111,
					2130772112,
					2130772113,
					2130772114,
					2130772115,
					2130772116,
					2130772117,
					2130772118,
					2130772119,
					2130772120,
					2130772121,
					2130772122,
					2130772123,
					2130772124,
					2130772125,
					2130772126,
					2130772127,
					2130772128,
					2130772129,
					2130772130,
					2130772131,
					2130772132,
					2130772133,
					2130772134,
					2130772135,
					2130772136,
					2130772137,
					2130772138,
					2130772139,
					2130772140,
					2130772141,
					2130772142,
					2130772143,
					2130772144,
					2130772145,
					2130772146,
					2130772147,
					2130772148,
					2130772149,
					2130772150,
					2130772151,
					2130772152,
					2130772153,
					2130772154,
					2130772155,
					2130772156,
					2130772157,
					2130772158,
					2130772159,
					2130772160,
					2130772161,
					2130772162,
					2130772163,
					2130772164,
					2130772165,
					2130772166,
					2130772167,
					2130772168,
					2130772169,
					2130772170,
					2130772171,
					2130772172,
					2130772173,
					2130772174,
					2130772175,
					2130772176,
					2130772177};
			public static int[] BottomAppBar = new int[] {
					2130772252,
					2130772295,
					2130772296,
					2130772297,
					2130772298,
					2130772299};
			public static int[] BottomNavigationView = new int[] {
					2130772031,
					2130772300,
					2130772301,
					2130772302,
					2130772303,
					2130772304,
					2130772372,
					2130772373,
					2130772374,
					2130772375};
			public static int[] BottomSheetBehavior_Layout = new int[] {
					2130772305,
					2130772306,
					2130772307,
					2130772308};
			public static int[] ButtonBarLayout = new int[] {
					2130772178};
			public static int[] CardView = new int[] {
					16843071,
					16843072,
					2130771992,
					2130771993,
					2130771994,
					2130771995,
					2130771996,
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002};
			public static int[] Chip = new int[] {
					16842804,
					16842923,
					16843039,
					16843087,
					16843237,
					2130772212,
					2130772263,
					2130772267,
					2130772269,
					2130772309,
					2130772310,
					2130772311,
					2130772312,
					2130772313,
					2130772314,
					2130772315,
					2130772316,
					2130772317,
					2130772318,
					2130772319,
					2130772320,
					2130772321,
					2130772322,
					2130772323,
					2130772324,
					2130772325,
					2130772326,
					2130772327,
					2130772328,
					2130772329,
					2130772330,
					2130772331,
					2130772332,
					2130772333};
			public static int[] ChipGroup = new int[] {
					2130772334,
					2130772335,
					2130772336,
					2130772337,
					2130772338,
					2130772339};
			public static int[] CollapsingToolbarLayout = new int[] {
					2130772006,
					2130772340,
					2130772341,
					2130772342,
					2130772343,
					2130772344,
					2130772345,
					2130772346,
					2130772347,
					2130772348,
					2130772349,
					2130772350,
					2130772351,
					2130772352,
					2130772353,
					2130772354};
			public static int[] CollapsingToolbarLayout_Layout = new int[] {
					2130772355,
					2130772356};
			public static int[] ColorStateListItem = new int[] {
					16843173,
					16843551,
					2130772447};
			public static int[] CompoundButton = new int[] {
					16843015,
					2130772179,
					2130772180};
			public static int[] CoordinatorLayout = new int[] {
					2130772439,
					2130772440};
			public static int[] CoordinatorLayout_Layout = new int[] {
					16842931,
					2130772441,
					2130772442,
					2130772443,
					2130772444,
					2130772445,
					2130772446};
			public static int[] DesignTheme = new int[] {
					2130772256,
					2130772257};
			public static int[] DrawerArrowToggle = new int[] {
					2130772181,
					2130772182,
					2130772183,
					2130772184,
					2130772185,
					2130772186,
					2130772187,
					2130772188};
			public static int[] FloatingActionButton = new int[] {
					2130772031,
					2130772252,
					2130772253,
					2130772263,
					2130772267,
					2130772269,
					2130772357,
					2130772358,
					2130772359,
					2130772360,
					2130772361,
					2130772362,
					2130772363};
			public static int[] FloatingActionButton_Behavior_Layout = new int[] {
					2130772364};
			public static int[] FlowLayout = new int[] {
					2130772365,
					2130772366};
			public static int[] FontFamily = new int[] {
					2130772448,
					2130772449,
					2130772450,
					2130772451,
					2130772452,
					2130772453};
			public static int[] FontFamilyFont = new int[] {
					16844082,
					16844083,
					16844095,
					16844143,
					16844144,
					2130772454,
					2130772455,
					2130772456,
					2130772457,
					2130772458};
			public static int[] ForegroundLinearLayout = new int[] {
					16843017,
					16843264,
					2130772367};
			public static int[] GradientColor = new int[] {
					16843165,
					16843166,
					16843169,
					16843170,
					16843171,
					16843172,
					16843265,
					16843275,
					16844048,
					16844049,
					16844050,
					16844051};
			public static int[] GradientColorItem = new int[] {
					16843173,
					16844052};
			public static int[] LinearLayoutCompat = new int[] {
					16842927,
					16842948,
					16843046,
					16843047,
					16843048,
					2130772014,
					2130772189,
					2130772190,
					2130772191};
			public static int[] LinearLayoutCompat_Layout = new int[] {
					16842931,
					16842996,
					16842997,
					16843137};
			public static int[] ListPopupWindow = new int[] {
					16843436,
					16843437};
			public static int[] MaterialButton = new int[] {
					16843191,
					16843192,
					16843193,
					16843194,
					2130772012,
					2130772200,
					2130772201,
					2130772252,
					2130772253,
					2130772267,
					2130772270,
					2130772271,
					2130772368,
					2130772369,
					2130772370,
					2130772371};
			public static int[] MaterialCardView = new int[] {
					2130772270,
					2130772271};
			public static int[] MaterialComponentsTheme = new int[] {
					2130772142,
					2130772143,
					2130772144,
					2130772151,
					2130772165,
					2130772256,
					2130772257,
					2130772258,
					2130772259,
					2130772260,
					2130772261,
					2130772262,
					2130772264,
					2130772265,
					2130772266,
					2130772268,
					2130772272,
					2130772273,
					2130772274,
					2130772275,
					2130772276,
					2130772277,
					2130772278,
					2130772279,
					2130772280,
					2130772281,
					2130772282,
					2130772283,
					2130772284,
					2130772285,
					2130772286,
					2130772383};
			public static int[] MediaRouteButton = new int[] {
					16843071,
					16843072,
					2130771989,
					2130771990};
			public static int[] MenuGroup = new int[] {
					16842766,
					16842960,
					16843156,
					16843230,
					16843231,
					16843232};
			public static int[] MenuItem = new int[] {
					16842754,
					16842766,
					16842960,
					16843014,
					16843156,
					16843230,
					16843231,
					16843233,
					16843234,
					16843235,
					16843236,
					16843237,
					16843375,
					2130772192,
					2130772193,
					2130772194,
					2130772195,
					2130772196,
					2130772197,
					2130772198,
					2130772199,
					2130772200,
					2130772201};
			public static int[] MenuView = new int[] {
					16842926,
					16843052,
					16843053,
					16843054,
					16843055,
					16843056,
					16843057,
					2130772202,
					2130772203};
			public static int[] NavigationView = new int[] {
					16842964,
					16842973,
					16843039,
					2130772031,
					2130772372,
					2130772373,
					2130772374,
					2130772375,
					2130772376,
					2130772377,
					2130772378,
					2130772379};
			public static int[] PopupWindow = new int[] {
					16843126,
					16843465,
					2130772204};
			public static int[] PopupWindowBackgroundState = new int[] {
					2130772205};
			public static int[] RecycleListView = new int[] {
					2130772206,
					2130772207};
			public static int[] RecyclerView = new int[] {
					16842948,
					16842993,
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976};
			public static int[] ScrimInsetsFrameLayout = new int[] {
					2130772380};
			public static int[] ScrollingViewBehavior_Layout = new int[] {
					2130772381};
			public static int[] SearchView = new int[] {
					16842970,
					16843039,
					16843296,
					16843364,
					2130772208,
					2130772209,
					2130772210,
					2130772211,
					2130772212,
					2130772213,
					2130772214,
					2130772215,
					2130772216,
					2130772217,
					2130772218,
					2130772219,
					2130772220};
			public static int[] SignaturePadView = new int[] {
					2130772270,
					2130772271,
					2130772459,
					2130772460,
					2130772461,
					2130772462,
					2130772463,
					2130772464,
					2130772465,
					2130772466,
					2130772467,
					2130772468,
					2130772469,
					2130772470};
			public static int[] Snackbar = new int[] {
					2130772382,
					2130772383};
			public static int[] SnackbarLayout = new int[] {
					16843039,
					2130772031,
					2130772384};
			public static int[] Spinner = new int[] {
					16842930,
					16843126,
					16843131,
					16843362,
					2130772032};
			public static int[] StateListDrawable = new int[] {
					16843036,
					16843156,
					16843157,
					16843158,
					16843532,
					16843533};
			public static int[] StateListDrawableItem = new int[] {
					16843161};
			public static int[] SwitchCompat = new int[] {
					16843044,
					16843045,
					16843074,
					2130772221,
					2130772222,
					2130772223,
					2130772224,
					2130772225,
					2130772226,
					2130772227,
					2130772228,
					2130772229,
					2130772230,
					2130772231};
			public static int[] TabItem = new int[] {
					16842754,
					16842994,
					16843087};
			public static int[] TabLayout = new int[] {
					2130772385,
					2130772386,
					2130772387,
					2130772388,
					2130772389,
					2130772390,
					2130772391,
					2130772392,
					2130772393,
					2130772394,
					2130772395,
					2130772396,
					2130772397,
					2130772398,
					2130772399,
					2130772400,
					2130772401,
					2130772402,
					2130772403,
					2130772404,
					2130772405,
					2130772406,
					2130772407,
					2130772408,
					2130772409};
			public static int[] TextAppearance = new int[] {
					16842901,
					16842902,
					16842903,
					16842904,
					16842906,
					16842907,
					16843105,
					16843106,
					16843107,
					16843108,
					16843692,
					2130772049,
					2130772055};
			public static int[] TextInputLayout = new int[] {
					16842906,
					16843088,
					2130772410,
					2130772411,
					2130772412,
					2130772413,
					2130772414,
					2130772415,
					2130772416,
					2130772417,
					2130772418,
					2130772419,
					2130772420,
					2130772421,
					2130772422,
					2130772423,
					2130772424,
					2130772425,
					2130772426,
					2130772427,
					2130772428,
					2130772429,
					2130772430,
					2130772431,
					2130772432,
					2130772433,
					2130772434,
					2130772435};
			public static int[] ThemeEnforcement = new int[] {
					16842804,
					2130772436,
					2130772437};
			public static int[] Toolbar = new int[] {
					16842927,
					16843072,
					2130772006,
					2130772009,
					2130772013,
					2130772025,
					2130772026,
					2130772027,
					2130772028,
					2130772029,
					2130772030,
					2130772032,
					2130772232,
					2130772233,
					2130772234,
					2130772235,
					2130772236,
					2130772237,
					2130772238,
					2130772239,
					2130772240,
					2130772241,
					2130772242,
					2130772243,
					2130772244,
					2130772245,
					2130772246,
					2130772247,
					2130772248};
			public static int[] View = new int[] {
					16842752,
					16842970,
					2130772249,
					2130772250,
					2130772251};
			public static int[] ViewBackgroundHelper = new int[] {
					16842964,
					2130772252,
					2130772253};
			public static int[] ViewStubCompat = new int[] {
					16842960,
					16842994,
					16842995};
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
    }
}
#pragma warning restore 1591
