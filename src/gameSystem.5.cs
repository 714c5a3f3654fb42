/*
 * Draws one frame of an in-app shop menu: an explanation page, a list of shop actions, purchase
 * and save confirmations, FRP purchase, refresh and review prompts, and the "Try a Tower" screens
 * with prize lists, rates, paging and draw results. Every branch is chosen from state already held
 * on app (selSys, selGrp, selItm, selAsk, genCnt, the kakin_* flags and menu_pos_add_x), and the
 * text comes from the japan flag. The method only draws and registers touch areas through
 * sys_key_req and the id arguments of draw_win_cur_area and sel_window_draw, so the input code can
 * map touches to those ids. While a page swipe is in progress it turns off clipping and resets the
 * 2D transform, then restores both before drawing the arrows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 道具管理
public partial class gameSystem
{
        /// <summary>
        /// flg is only tested for bit 0x1000, which suppresses the whole frame, background
        /// included. Every other decision reads fields of app, and nothing on app is assigned here.
        /// </summary>
        private void kakin_menu_draw(GameLib app, int flg) {

		// The layout is written as fractions of a 960-wide screen, such as SCREEN_WIDTH * 627 /
		// 960. With the width fixed at 960 each of these is simply the numerator (627).
		// Multiplying before dividing keeps integer division from truncating a fraction such as
		// 1/160 to zero.
		const int SCREEN_WIDTH = 960, SCREEN_HEIGHT = 640;
		int ybs, selLin, bx;
	    int lineHei = 0;
	    // Holds two pattern ids per main-list row: index i*2 for the left-hand decoration and
	    // i*2+1 for the right-hand one. A -1 at the left index means the row gets no decoration,
	    // so row 3 is drawn plain while rows 0, 1, 2 and 4 get patterns 314, 85, 277 and 75.
	    int[] toku_str = new int[] { 314, 314, 85, 85, 277, 277, -1, -1, 75, 75 };
	    string itm001;
	    // These are the main-list labels, indexed by row. The loop below replaces rows 2 and 3
	    // with shorter labels, so only rows 0, 1 and 4 are shown exactly as written here.
	    string[] menu_set_japan = { "アイテムを購入する", "塔に挑戦！！", "広告の消去、ＦＡＰを購入する", "「広告消去」購入の復元/ＦＡＰ情報の更新" , "レビューを投稿する" };
	    string[] menu_set_english = { "Purchase items", "Try a Tower!", "Remove ads and purchase FRP", "'Remove ads' purchase restore/FRP data refresh", "Post a review" };
	    // Holds three hint lines per main-list row, read as entries selGrp*3, selGrp*3+1 and
	    // selGrp*3+2. For example, selGrp 1 shows entries 3, 4 and 5. The 15 entries cover five
	    // rows, and empty strings leave a line blank.
	    string[] recomend_set_japan = { "ＦＡＰを使用してアイテムを購入します。", "セーブすると情報が保存されます。", "", "ドリームチケットやＦＡＰを使用して",
			            "強力な武器・防具・結晶石を自動で手に入れることができます。", "データセーブ後に、挑戦画面にうつります。", "データセーブ後に、購入画面にうつります。",
			            "ＦＡＰの購入は有料コンテンツです。", "", "データセーブ後に、情報取得のため通信を行い、", "未反映のＦＡＰがあればアプリへ反映させます。",
			            "", "Google Playにアクセスします。", "", "" };
	    string[] recomend_set_english = { "Purchase items using FRP.", "When you save, the data will be saved.", "",
			            "Use Dream Tickets and FRP", "to obtain powerful weapons, armor, and Crystals.", "After saving the data, you will be taken to the challenge screen.",
			            "After saving the data, you will be taken to the purchase screen.", "Obtaining FRP requires an in-app purchase.", "", "After saving, the device will connect to the network to obtain data.",
			            "If necessary, data for FRP will be updated in the app.", "", "Access Google Play.", "", ""};
	    string[] recomend_tower_japan = { "ドリームチケットやＦＡＰで、強力な防具・結晶石などを", "入手できます。データセーブ後に、挑戦画面にうつります。", "ＦＡＰをつかった【武器の塔】は、後ほど解放されます。" };
	    string[] recomend_tower_english = { "With Dream Tickets and FRP, you can obtain powerful armor and Crystals.", "After saving the data, you will be taken to the challenge screen.", "The Tower of Weapons, which uses FRP, will be released later." };
		string[] recomend_menu_japan = { "レビューを書く", "戻る" };
        string[] recomend_menu_english = { "Write a review", "Return" };
        // Entries 0 and 1 are the two tab captions on the tower list page. Entries 2 and 3 are the
        // captions of the two text buttons on a page whose category falls outside 0 and 1, read as
        // 2 + i.
        string[] menu_list_str = { "説明", "リスト", "ドリームチケット１枚で１回挑戦！", "ドリームチケット１０枚で１１回挑戦！" };
        string[] menu_list_str2 = { "Details", "List", "Try once, using 1 Dream Ticket!", "Try 11 times, using 10 Dream Tickets!" };
	    int i, sulv, ii, add_max, rr;

	    int gx, gy;
        string cw;
        int si, lp, yb, gc, mnuMax, ifs, profx0, prpr, fx, ibs, ofs;

        int j;

        // w01 and w02 are later reused as x offsets for swiped pages. w01 is also reused as the
        // last drawString_sub argument on the cancel page.
        int w01 = 3;
        int w02 = 3;
        // rr is the direction of the second page drawn during a swipe, +1 for the next page and -1
        // for the previous. add_max is the number of pages drawn, 1 normally and 2 while
        // menu_pos_add_x is non-zero.
        rr = 1;
        add_max = 1;

        if( (flg & 0x1000) != 0 ) return;

        // The background is drawn before any of the early returns, so the hidden states below
        // still show it.
        draw_menu_back( app );

        // When title_jump is non-zero, the header box, the counter boxes and the early return are
        // all skipped, and drawing goes straight to the page content.
        if( app.title_jump == 0 ){
		    // The header strip is drawn only on the main list (selSys 0 with
		    // sys_save[KEY_DIR_ASTER] set). It also needs either no kakin shop state with mnuFlg
		    // clear, or kakin_shop_flg 1 with no draw in progress.
		    if( app.selSys == 0 && app.sys_save[KEY_DIR_ASTER] != 0 ){
                if( (app.kakin_shop_flg == 0 && app.mnuFlg == 0) ||
        	        (app.kakin_shop_flg == 1 && app.kakin_gatya_flg == 0) ){
	    		    window_draw( app, SCREEN_WIDTH * 1 / 160, 8, SCREEN_WIDTH * 158 / 160, 102, 4, 1, 100 );
	            }
		    }
            // The counter box is skipped entirely whenever scr_hensu[277] equals 9.
            if( app.scr_hensu[277] != 9 ){  // ドリームチケット
		        // The box is shown when no draw is in progress, or on tower sub-screens other than
		        // help (3) and list (4) outside selSys 0, or on the plain menu with mnuFlg clear.
		        if( (app.kakin_shop_flg == 1 && (app.kakin_gatya_flg == 0 ||
			        (app.selGrp == 1 && app.selItm != 4 && app.selItm != 3 && app.selSys != 0) ) ) ||
			        (app.kakin_shop_flg == 0 && app.mnuFlg == 0) ){
					// The first form is a box at the bottom right, x 627 and y 581, showing
					// pattern 277 and the value sint_get reads from kakin_hensu. The else form is
					// used only on a tower screen with a draw flag set and no swipe in progress,
					// and it moves a box to the top right.
					if( app.selGrp != 1 || app.kakin_gatya_flg == 0 ){
		                window_draw( app, SCREEN_WIDTH * 627 / 960, 581, SCREEN_WIDTH * 194 / 960, KEY_DIR_ALL, 1, 4, 100 );
                        draw_ptn( app, 277, SCREEN_WIDTH * 655 / 960, 593 );
                        __setColor( app, 0xFFFFFF );
                        draw_kazu_str_sub( app, sint_get(app, app.kakin_hensu, 0), 1, SCREEN_WIDTH * 770 / 960, 597, 1, 8, KEY_DIR_5 );
					}else if( app.menu_pos_add_x == 0){
		                window_draw( app, SCREEN_WIDTH * 766 / 960, 0, SCREEN_WIDTH * 194 / 960, 62, 1, 4, 100 );
                        gc = 1;
		                // The category comes from row gc = 1 of gatya_category_tbl at the current
		                // page itemIdxSta. Category 2 pages show pattern 278 with the count of
		                // held item 599. Every other category shows pattern 277 with the
		                // kakin_hensu value, the same pair the bottom box uses.
		                if( gatya_category_tbl[gc, app.itemIdxSta] == 2 ){
			                draw_ptn( app, 278, SCREEN_WIDTH * 792 / 960, KEY_DIR_3 );
			                __setColor( app, 0xffffff );
			                draw_kazu_str_sub( app, get_have_item_num(app, 599, 0), 1, SCREEN_WIDTH * 878 / 960, KEY_DIR_7, 1, 8, KEY_DIR_5 );
			                if( japan )
			                    drawString_sub( app, "枚", SCREEN_WIDTH * 902 / 960, KEY_DIR_7, 8 );
			                else
			                    drawString_sub( app, " ", SCREEN_WIDTH * 902 / 960, KEY_DIR_7, 8 );
		                }else{
			                draw_ptn( app, 277, SCREEN_WIDTH * 792 / 960, KEY_DIR_6 );
			                __setColor( app, 0xffffff );
			                draw_kazu_str_sub( app, sint_get(app, app.kakin_hensu, 0), 1, SCREEN_WIDTH * 902 / 960, KEY_DIR_7, 1, 8, KEY_DIR_5 );
    	                }
	                }
                }
            }
            // Everything below is skipped while mnuFlg is set in plain mode, while kakin_shop_flg
            // is 2 or 3, and on the first tower screen while a draw flag is set. The header and
            // counter drawn above stay on screen.
            if( (app.kakin_shop_flg == 0 && app.mnuFlg != 0) || app.kakin_shop_flg == 2 || app.kakin_shop_flg == 3
                 || (app.selGrp == 1 && app.selItm == 0 && app.selSys == 0 && app.kakin_gatya_flg > 0) ) return; // 購入中,購入選択中,保存依頼中は非表示
        }

        // selSys 0 is the top level: the explanation page or the action list, plus the ad-removal
        // dialog on top of either. selSys 1 draws the sub-screen chosen by selGrp.
        if( app.selSys == 0 ){
            // While sys_save[KEY_DIR_ASTER] is zero, the explanation text and a single OK button
            // are shown instead of the action list.
            if( app.sys_save[KEY_DIR_ASTER] == 0 ) {	// 説明
                __setColor( app, 0xffffff );
                setShadowColor( app, 0 );
                if( japan ){
                    drawString_sub( app, "ここでは、ゲームをより楽しんでいただくためのアイテムを入手できます。", SCREEN_WIDTH * 480 / 960, 106, 9 );
                    // itm001 is a scratch string, reassigned before each formatted line is drawn.
                    itm001 = string.Format( "アイテム入手には「{0}」を消費します。", (japan ? "ＦＡＰ" : "FRP") );
		        }else{
                    drawString_sub( app, "Here you can obtain items to make playing the game even more enjoyable.", SCREEN_WIDTH * 480 / 960, 106, 9 );
                    itm001 = string.Format( "You will need {0} in order to make purchases.", (japan ? "ＦＡＰ" : "FRP") );
		        }
                drawString_sub( app, itm001, SCREEN_WIDTH * 480 / 960, 132, 9 );
                if( japan ){
                    itm001 = string.Format( "「{0}」はゲーム内で入手されるほか、追加でご購入いただくこともできます。", (japan ? "ＦＡＰ" : "FRP") );
                }else{
                    itm001 = string.Format( "{0} can be gained in the game, or obtained by an in-app purchase.", (japan ? "ＦＡＰ" : "FRP") );
                }
                drawString_sub( app, itm001, SCREEN_WIDTH * 480 / 960, 158, 9 );
                // The caution heading alone is drawn in this colour. Each language branch switches
                // back to white right after the heading.
                __setColor( app, 0xff432e );
                if( japan ){
                    drawString_sub( app, "【ご注意】", SCREEN_WIDTH * 480 / 960, 210, 9 );
                    __setColor( app, 0xffffff );
                    itm001 = string.Format( "{0}ご購入時には通信が発生しますが、通信トラブルなどの原因により、", (japan ? "ＦＡＰ" : "FRP") );
                    drawString_sub( app, itm001, SCREEN_WIDTH * 480 / 960, 262, 9 );
                    itm001 = string.Format( "まれに{0}の購入が失敗することがあります。", (japan ? "ＦＡＰ" : "FRP") );
                    drawString_sub( app, itm001, SCREEN_WIDTH * 480 / 960, 288, 9 );
                    drawString_sub( app, "この場合はお手数ですが、タイトル画面の「攻略／お問い合わせ」などから", SCREEN_WIDTH * 480 / 960, 314, 9 );
                    drawString_sub( app, "KEMCOユーザサポートにご連絡下さい。トラブル解決のご案内を致します。", SCREEN_WIDTH * 480 / 960, 340, 9 );
                }else{
                    drawString_sub( app, "Caution:", SCREEN_WIDTH * 480 / 960, 210, 9 );
                    __setColor( app, 0xffffff );
                    itm001 = string.Format( "Purchasing {0} requires a network connection, but if there is", (japan ? "ＦＡＰ" : "FRP") );
                    drawString_sub( app, itm001, SCREEN_WIDTH * 480 / 960, 262, 9 );
                    itm001 = string.Format( "trouble with the connection, occasionally the purchase may fail.", (japan ? "ＦＡＰ" : "FRP") );
                    drawString_sub( app, itm001, SCREEN_WIDTH * 480 / 960, 288, 9 );
                    drawString_sub( app, "In this case, please contact PRIRITEC User Support using the 'Contact' button on", SCREEN_WIDTH * 480 / 960, 314, 9 );
                    drawString_sub( app, "the title screen. We will be able to assist you with solving the problem.", SCREEN_WIDTH * 480 / 960, 340, 9 );
                }
                // The OK button registers touch id 14. Its style value 0x4000 | 0x0010 equals
                // 16400, the literal used for the single button on the save-cancelled page.
                draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 420, SCREEN_WIDTH * 684 / 960, 80, 0x4000 | 0x0010, 4, 100, 14 );

                __setColor( app, 0xffff00 );
                if( japan ){
                    drawString_sub( app, "ＯＫ", SCREEN_WIDTH * 480 / 960, 448, 9 );
                }else{
                    drawString_sub( app, "OK", SCREEN_WIDTH * 480 / 960, 448, 9 );
                }
            }else{
                // The row count comes from app.selMax, and rows are spaced 90 apart only when
                // there are exactly five. With five rows, row 2 starts at y = 135 + 2 * 90 = 315
                // and its label is drawn KEY_DIR_14 lower.
                selLin  = app.selMax;
                bx = 90;

                // Any row count other than five uses KEY_ALL_WORK_IDX as the spacing instead.
                if( selLin != 5 ) bx = KEY_ALL_WORK_IDX;
                lineHei = 135;
                for( i = 0; i < selLin; i++){
                    yb = lineHei + i * bx;
                    si = KEY_DIR_2;
                    lp = 0;
                    // Colour, shadow and the sulv value are reset for every row, so the highlight
                    // from the previous row does not carry over.
                    __setColor( app, 0xffffff );
                    sulv = 100;
                    setShadowColor( app, 0 );
                    // The row matching selGrp gets bit 0x4000 in its style, yellow text and the
                    // value 4 for the lp argument. All other rows pass 0.
                    if( i == app.selGrp ){
                        si  |= 0x4000;
                        __setColor( app, 0xffff00 );
                        lp = 4;
                    }
                    // The FRP purchase row (row 2) is greyed once the kakin_hensu value reaches
                    // 15000. Because & binds tighter than |, si becomes KEY_DIR_2 | (si & 0x4000):
                    // the selection bit survives, and any other bits are dropped.
                    if( i == 2 && sint_get( app, app.kakin_hensu, 0 ) >= 15000 ){
                        __setColor( app, 0x949494 );
                        si = KEY_DIR_2 | si & 0x4000;
                        sulv = KEY_DIR_ANA_ALL;
                    }
                    // Each row registers id 14 + i, so 14 to 18 for five rows. The id becomes 0
                    // while dialogFlg or koukoku_buy_chk is non-zero, which keeps the rows from
                    // using their ids under a dialog.
                    draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, yb, SCREEN_WIDTH * 684 / 960, 80, si, lp, sulv,
                                       ((app.dialogFlg != 0 || app.koukoku_buy_chk != 0) ? 0 : 14 + i) );
                    if( japan ){
                        cw = menu_set_japan[i];
                        // Rows 2 and 3 show shorter labels than the table holds. The width of this
                        // shortened text is what positions the decorations below.
                        if( i == 2 ){
                            cw = "ＦＡＰを購入する";
						}else if( i == 3 ){
						    cw = "ＦＡＰ情報の更新";
						}
                    }else{
                        cw = menu_set_english[i];
                        if( i == 2 ){
                            cw = "Purchase FRP";
						}else if( i == 3 ){
						    cw = "Refresh FRP data";
						}
                    }
                    drawString_sub( app, cw, SCREEN_WIDTH * 480 / 960, yb + KEY_DIR_14, 9 );
                    // Decorations are placed around the centred label from its measured width. The
                    // left pattern goes at 480 - width/2 - KEY_SENSOR_INIT - 10 and the right at
                    // 480 + width/2 + 10. Row 2 draws them at 130 instead of 80 and at y +
                    // KEY_DIR_4 instead of y + 10.
                    if( toku_str[i * 2] != -1 ){
                        if( i == 2 ){
                            draw_ptn_sub( app, toku_str[i * 2], 480 - str_getWidth(cw) / 2 - KEY_SENSOR_INIT - 10, yb + KEY_DIR_4, 130, 130, 0 );
                            draw_ptn_sub( app, toku_str[i * 2 + 1], 480 + str_getWidth(cw) / 2 + 10, yb + KEY_DIR_4, 130, 130, 0 );
                        }else{
                            draw_ptn_sub( app, toku_str[i * 2], 480 - str_getWidth(cw) / 2 - KEY_SENSOR_INIT - 10, yb + 10, 80, 80, 0 );
                            draw_ptn_sub( app, toku_str[i * 2 + 1], 480 + str_getWidth(cw) / 2 + 10, yb + 10, 80, 80, 0 );
                        }
                    }
                }
                __setColor( app, 0xffffff );
                setShadowColor( app, 0 );

                // On the FRP purchase row, once the kakin_hensu value reaches 15000, the
                // over-limit message replaces that row's three hint lines.
                if( app.selGrp == 2 && sint_get(app, app.kakin_hensu, 0) >= 15000 ){
                    if( japan ){
                        drawString_sub( app, "ＦＡＰの所持制限を超えています。", SCREEN_WIDTH * 480 / 960, KEY_DIR_4, 9 );
                        drawString_sub( app, "ＦＡＰを消費した後、新たにＦＡＰを", SCREEN_WIDTH * 480 / 960, KEY_DIR_MENU, 9 );
                        drawString_sub( app, "ご購入ください。", SCREEN_WIDTH * 480 / 960, 74, 9 );
                    }else{
                        drawString_sub( app, "You have more FRP than the limit allowed.", SCREEN_WIDTH * 480 / 960, KEY_DIR_4, 9 );
                        drawString_sub( app, "Please use some of your current FRP", SCREEN_WIDTH * 480 / 960, KEY_DIR_MENU, 9 );
                        drawString_sub( app, "before purchasing more.", SCREEN_WIDTH * 480 / 960, 74, 9 );
                    }
                }else{
                    // Entry selGrp*3 of the hint table is the first line and is always drawn in
                    // white.
                    if( japan ){
                        drawString_sub( app, recomend_set_japan[app.selGrp * 3], SCREEN_WIDTH * 480 / 960, KEY_DIR_4, 9 );
                    }else{
                        drawString_sub( app, recomend_set_english[app.selGrp * 3], SCREEN_WIDTH * 480 / 960, KEY_DIR_4, 9 );
                    }
                    // For rows 2 to 4 the second and third hint lines use a highlight colour. Rows
                    // 0 and 1 keep them white.
                    if( app.selGrp > 1 ) __setColor( app, 0xfff787 );
                    if( japan ){
                        drawString_sub( app, recomend_set_japan[app.selGrp * 3 + 1], SCREEN_WIDTH * 480 / 960, KEY_DIR_MENU, 9 );
                        drawString_sub( app, recomend_set_japan[app.selGrp * 3 + 2], SCREEN_WIDTH * 480 / 960, 74, 9 );
                    }else{
                        drawString_sub( app, recomend_set_english[app.selGrp * 3 + 1], SCREEN_WIDTH * 480 / 960, KEY_DIR_MENU, 9 );
                        drawString_sub( app, recomend_set_english[app.selGrp * 3 + 2], SCREEN_WIDTH * 480 / 960, 74, 9 );
                    }
				}
            }

            // With koukoku_buy_chk equal to 2, a full-screen overlay and the ad-removal notice are
            // drawn over whichever top-level page was drawn above.
            if( app.koukoku_buy_chk == 2 ){ // 広告消去ダイアログ
                fillRectRGB( 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, -1308622848, 0, 1 );
                // While genCnt is positive the window grows frame by frame. Its size is scaled by
                // (5 - genCnt) * KEY_DIR_6 / 100, and each offset is half the scaled size, so the
                // box stays centred on (480, 320). At full scale it matches the static window: 480
                // - 359 = 121 and 320 - 140 = 180, size 718 by 280.
                if( app.genCnt > 0 ){
                    window_draw( app,
                        480 - 359 * (5 - app.genCnt) * KEY_DIR_6 / 100,
                        320 - 140 * (5 - app.genCnt) * KEY_DIR_6 / 100,
                        718 * (5 - app.genCnt) * KEY_DIR_6 / 100,
                        280 * (5 - app.genCnt) * KEY_DIR_6 / 100, 128, 2, 100 );
                }else{
                    // Text and the touch area appear only after the growth finishes, once genCnt
                    // reaches 0.
                    window_draw( app, SCREEN_WIDTH * 121 / 960, 180, SCREEN_WIDTH * 718 / 960, 280, 128, 2, 100 );
					{
					    // A single touch area, id 14, covers the whole screen width shifted by
					    // -screen_ofx, so a touch anywhere answers the notice.
					    sys_key_req( 14, -screen_ofx, 0, screen_width, 640, 1, 2 );
					}

                    __setColor( app, 0xffffff );
                    setShadowColor( app, 0 );
                    // bx is reused as the text baseline. The lines sit at 239, 299, 329 and 239 +
                    // KEY_ALL_WORK_IDX, and only the third is red.
                    bx = 239;
                    if( japan ){
                        drawString_sub( app, "広告表示が消去されました。", SCREEN_WIDTH * 480 / 960, bx, 9 );
                        drawString_sub( app, "どこでもバトルでＨＰやＭＰを回復できる", SCREEN_WIDTH * 480 / 960, bx+60, 9 );
                        __setColor( app, 0xff0000 );
                        drawString_sub( app, "動画広告は、広告を解除しても表示されます。", SCREEN_WIDTH * 480 / 960, bx+90, 9 );
                        __setColor( app, 0xffffff );
                        drawString_sub( app, "（オプションで動画広告を非表示にすることも可能です）", SCREEN_WIDTH * 480 / 960, bx + KEY_ALL_WORK_IDX, 9 );
                    }else{
                        drawString_sub( app, "Ads have been removed.", SCREEN_WIDTH * 480 / 960, bx, 9 );
                        drawString_sub( app, "Movie ads, which allow you to restore HP and MP in Anywhere Battles,", SCREEN_WIDTH * 480 / 960, bx+60, 9 );
                        __setColor( app, 0xff0000 );
                        drawString_sub( app, "will continue to be displayed even after ads have been removed.", SCREEN_WIDTH * 480 / 960, bx+90, 9 );
                        __setColor( app, 0xffffff );
                        drawString_sub( app, "(You can choose not to display movie ads from the Options.)", SCREEN_WIDTH * 480 / 960, bx + KEY_ALL_WORK_IDX, 9 );
                    }
                }
            }
        }else if( app.selSys == 1 ){
            // Group 0 is the FRP item shop flow. selItm picks the page: 0 is the notice, 1 is shop
            // or finish, 2 to 4 draw nothing here, 5 is the save confirmation and 6 is save
            // cancelled.
            if( app.selGrp == 0 ){
                if( app.selItm == 0 ){
                    // The notice page has one button, id 14, already in the selected style with no
                    // selAsk highlight, because there is nothing else to choose.
                    window_draw( app, SCREEN_WIDTH * 6 / 960, 192, SCREEN_WIDTH * 158 / 160, 62, 4, 1, 100 );
                    __setColor( app, 0xffffff );
                    if( japan ){
                        drawStringCenter( "ＦＡＰでの買い物終了後", 480, 200 );
                        drawStringCenter( "データのセーブが必要となります｡", 480, 224 );
                    }else{
                        drawStringCenter( "After making purchases using FRP,", 480, 200 );
                        drawStringCenter( "it will be necessary to save the data.", 480, 224 );
                    }
                    si = 0x4000 | 0x0010;
                    draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 320, SCREEN_WIDTH * 684 / 960, 80, si, 4, 100, 14 );
                    __setColor( app, 0xffff00 );
                    setShadowColor( app, 0 );
                    if( japan ){
                        drawString_sub( app, "買い物画面へ進む", SCREEN_WIDTH * 480 / 960, 348, 9 );
                    }else{
                        drawString_sub( app, "Go to the purchase screen", SCREEN_WIDTH * 480 / 960, 348, 9 );
                    }
                }else if( app.selItm == 1 ){
                    // Row 0 (id 14, y 270) is "purchase items" and row 1 (id 15, y 360) is "finish
                    // shopping". selAsk marks which one is highlighted.
                    string[] buy_str   = { "アイテム購入", "買い物終了" };
                    string[] buy_str2  = { "Purchase items", "Finish shopping" };
                    for( i = 0; i < 2; i++ ){
                        lp = 0;
                        si = KEY_DIR_2;
                        __setColor( app, 0xffffff );
                        setShadowColor( app, 0 );
                        if( app.selAsk == i ){
                            __setColor( app, 0xffff00 );
                            si |= 0x4000;
                            lp = 4;
                        }
                        draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 270+i*90, SCREEN_WIDTH * 684 / 960, 80, si, lp, 100, 14 + i );
                        if( japan ){
                            drawString_sub( app, buy_str[i], SCREEN_WIDTH * 480 / 960, 298+i*90, 9 );
                        }else{
                            drawString_sub( app, buy_str2[i], SCREEN_WIDTH * 480 / 960, 298+i*90, 9 );
                        }
                    }
                }else if( app.selItm >= 2 && app.selItm <= 4 ) {

                }else if( app.selItm == 5 ){    // ＦＡＰ購入確認
                    __setColor( app, 0xffffff );
                    if( japan ){
                        drawStringCenter( "現在のデータをセーブします｡", 480, 150 );
                        drawStringCenter( "｢いいえ｣を選ぶと購入結果は", 480, 280 );
                        drawStringCenter( "全てキャンセルされます。　", 480, 304 );
                    }else{
                        drawStringCenter( "The current data will be saved.", 480, 150 );
                        drawStringCenter( "If you select 'No', the results of your purchase(s)", 480, 280 );
                        drawStringCenter( "will all be canceled.", 480, 304 );
                    }
                    // The answers are read from ask_str[1 - i], so the top button (id 14) shows
                    // ask_str[1] and the bottom button (id 15) shows ask_str[0]. Any code that
                    // maps selAsk or the ids to yes and no has to keep this reversed order.
                    for( i = 0; i < 2; i++ ){
                        lp = 0;
                        si = KEY_DIR_2;
                        __setColor( app, 0xffffff );
                        setShadowColor( app, 0 );
                        if( app.selAsk == i ){
                            __setColor( app, 0xffff00 );
                            si |= 0x4000;
                            lp = 4;
                        }
                        draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 370+i*90, SCREEN_WIDTH * 684 / 960, 80, si, lp, 100, 14 + i );
                        if( japan ){
                            drawString_sub( app, ask_str[1-i], SCREEN_WIDTH * 480 / 960, 398+i*90, 9 );
                        }else{
                            drawString_sub( app, e_ask_str[1-i], SCREEN_WIDTH * 480 / 960, 398+i*90, 9 );
                        }
                    }
                }else if( app.selItm == 6 ){    // データのセーブをキャンセルしました
                    __setColor( app, 0xffffff );
                    if( japan ){
                        drawStringCenter( "データのセーブを", 480, 150 );
                        drawStringCenter( "キャンセルしました｡", 480, 174 );

                        // アイテムの購入はキャンセルされました
                        __setColor( app, 0xffff00 );
                        // setHutiColor sets the outline colour for the outlined text that follows.
                        // These lines pass 5 as the last drawString_sub argument, through w01,
                        // instead of the 9 used elsewhere.
                        setHutiColor( app, 0 );
                        w01 = 5;
                        drawString_sub( app, "アイテムの購入は", SCREEN_WIDTH * 480 / 960, 250, w01 );
                        drawString_sub( app, "キャンセルされました｡", SCREEN_WIDTH * 480 / 960, 274, w01 );
                    }else{
                        drawStringCenter( "The data save", 480, 150 );
                        drawStringCenter( "has been canceled.", 480, 174 );

                        // アイテムの購入はキャンセルされました
                        __setColor( app, 0xffff00 );
                        setHutiColor( app, 0 );
                        w01 = 5;
                        drawString_sub( app, "The purchase of item(s)", SCREEN_WIDTH * 480 / 960, 250, w01 );
                        drawString_sub( app, "has been canceled.", SCREEN_WIDTH * 480 / 960, 274, w01 );
                    }
                    // The single return button registers id 14 with style 16400, the same value as
                    // 0x4000 | 0x0010 on the explanation page.
                    si = 16400;
                    draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 420, SCREEN_WIDTH * 684 / 960, 80, si, 4, 100, 14 );
                    __setColor( app, 0xffff00 );
                    setHutiColor( app, 0 );
                    if( japan ){
                        drawString_sub( app, "購入選択画面に戻る", SCREEN_WIDTH * 480 / 960, 448, 5 );
                    }else{
                        drawString_sub( app, "Return to the purchase selection screen", SCREEN_WIDTH * 480 / 960, 448, 5 );
                    }
                }
            }else if( app.selGrp == 1 ){
                // selItm 8 draws nothing in this method. Every other selItm in this group draws a
                // tower screen.
                if( app.selItm == 8 ){

                }else{		// 塔に挑戦！！
                    // gc selects row 1 of gatya_category_tbl for all the tower screens.
                    gc = 1;
                    if( app.selItm == 3 ){
					    __setColor( app, 0xffffff );
                        setShadowColor( app, 0 );
                        // The help text set is chosen by the category of page itemIdxSta: 0, 1, or
                        // anything else. Each line sits KEY_DIR_16 below the previous one,
                        // starting at y 76.
                        if( gatya_category_tbl[gc, app.itemIdxSta] == 0 ){
                            if( japan ){
                                for( i = 0; i < gatya_help.Length; i++ ){
                                    drawString_sub( app, gatya_help[i], SCREEN_WIDTH * 480 / 960, 76+i*KEY_DIR_16, 9 );
                                }
                            }else{
                                for( i = 0; i < e_gatya_help.Length; i++ ){
                                    drawString_sub( app, e_gatya_help[i], SCREEN_WIDTH * 480 / 960, 76+i*KEY_DIR_16, 9 );
                                }
                            }
                            // The notice about the first free tower is drawn at y 496 for category
                            // 0 and at y 376 for the other two categories. Its position is
                            // independent of the length of the help text drawn above.
                            if( app.gatya_event_flg != 0 ){
                                __setColor( app, 0xffff00 );
                                if( japan ){
                                    drawString_sub( app, "初回サービスの【武器の塔】ではレアのアイテムしか当たりません。", SCREEN_WIDTH * 480 / 960, 496, 9 );
                                }else{
                                    drawString_sub( app, "In the first free tower, the Tower of Weapons, you will only win rare items.", SCREEN_WIDTH * 480 / 960, 496, 9 );
                                }
                            }
                        }else if( gatya_category_tbl[gc, app.itemIdxSta] == 1 ){
                            if( japan ){
                                for( i = 0; i < gatya_ace_help.Length; i++ ){
                                    drawString_sub( app, gatya_ace_help[i], SCREEN_WIDTH * 480 / 960, 76+i*KEY_DIR_16, 9 );
                                }
                            }else{
                                for( i = 0; i < e_gatya_ace_help.Length; i++ ){
                                    drawString_sub( app, e_gatya_ace_help[i], SCREEN_WIDTH * 480 / 960, 76+i*KEY_DIR_16, 9 );
                                }
                            }
                            if( app.gatya_event_flg != 0 ){
                                __setColor( app, 0xffff00 );
                                if( japan ){
                                    drawString_sub( app, "初回サービスの【武器の塔】ではレアのアイテムしか当たりません。", SCREEN_WIDTH * 480 / 960, 376, 9 );
                                }else{
                                    drawString_sub( app, "In the first free tower, the Tower of Weapons, you will only win rare items.", SCREEN_WIDTH * 480 / 960, 376, 9 );
                                }
                            }
                        }else{
                            if( japan ){
                                for( i = 0; i < gatya_free_help.Length; i++ ){
                                    drawString_sub( app, gatya_free_help[i], SCREEN_WIDTH * 480 / 960, 76+i*KEY_DIR_16, 9 );
                                }
                            }else{
                                for( i = 0; i < e_gatya_free_help.Length; i++ ){
                                    drawString_sub( app, e_gatya_free_help[i], SCREEN_WIDTH * 480 / 960, 76+i*KEY_DIR_16, 9 );
                                }
                            }
                            if( app.gatya_event_flg != 0 ){
                                __setColor( app, 0xffff00 );
                                if( japan ){
                                    drawString_sub( app, "初回サービスの【武器の塔】ではレアのアイテムしか当たりません。", SCREEN_WIDTH * 480 / 960, 376, 9 );
                                }else{
                                    drawString_sub( app, "In the first free tower, the Tower of Weapons, you will only win rare items.", SCREEN_WIDTH * 480 / 960, 376, 9 );
                                }
                            }
                        }
                    }else if( app.selItm == 4 ){
                        // The page indicator gets mnuMax pages. During a jump (menu_flick_jump_idx
                        // >= 0) it shows the target page with no drag offset. Otherwise it shows
                        // itemIdxSta shifted by menu_pos_add_x.
                        mnuMax = app.mnuMax;

                        if( app.menu_flick_jump_idx >= 0 ) {
                            page_window_draw( app, SCREEN_WIDTH * 480 / 960, KEY_DIR_9, KEY_DIR_14, KEY_DIR_22, mnuMax, app.menu_flick_jump_idx, 0, SCREEN_WIDTH );
                        } else {
                            page_window_draw( app, SCREEN_WIDTH * 480 / 960, KEY_DIR_9, KEY_DIR_14, KEY_DIR_22, mnuMax, app.itemIdxSta, app.menu_pos_add_x, SCREEN_WIDTH );
                        }
                        window_draw( app, SCREEN_WIDTH * 6 / 960, USER_KEY_BUTTON_MAX, SCREEN_WIDTH * 158 / 160, 570, 4, 1, 100 );

                        // All offsets start at zero. The swipe setup below moves w01 and gx by the
                        // screen offsets.
                        w02 = w01 = gx = gy = 0;
                        // The drag area is re-registered over the whole screen every frame so
                        // swipes are picked up anywhere.
                        drag_area_set( 0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0 );
                        // During a swipe, pending draws are flushed and the transform is reset to
                        // the plain 960x640 view centred at (480, 320). Clipping is also turned
                        // off so the neighbouring page can be drawn off-centre. The matching
                        // restore after the loop is required, or later draws would keep this
                        // state.
                        if( app.menu_pos_add_x != 0 ){
                            req_flush( 1 );
                            g2d_req_init( layer_zoom[cam_layer], (float)(w01 + screen_ofx), (float)(gx - screen_ofy), (float)(960), (float)(640), (float)(480), (float)(320) );
                            clip_enable_flg = false;
                            w01 -= screen_ofx;
                            gx -= screen_ofy;
                            add_max = 2;	// 前後データも表示
                        }

                        int fn = 0;
                        __setColor( app, 0xffffff );
                        setShadowColor( app, 0 );
                        int mnuBgn = app.itemIdxSta;
                        ifs = mnuBgn * KEY_DIR_6;
                        // Pass ii = 0 draws the current page at the drag offset. Pass ii = 1 draws
                        // its neighbour one screen width away. For example, with itemIdxSta 3 and
                        // menu_pos_add_x +200, page 3 is drawn at x 200 and page 2 at 200 - 960 =
                        // -760. With -200, page 4 is drawn at 760.
                        for( ii = 0; ii < add_max; ii++ ){
                            w02 = w01 + app.menu_pos_add_x;

                            // A positive drag sets rr to -1 for the second pass, so the previous
                            // page is shown. rr is never reset inside the loop, and since there
                            // are only two passes that does not matter.
                            if( ii != 0 && app.menu_pos_add_x > 0 )	rr = -1;
                            // During a jump the second pass shows the jump target instead of an
                            // adjacent page.
                            if( app.menu_flick_jump_idx >= 0 && ii > 0 ) {
                                mnuBgn = app.menu_flick_jump_idx;
                            } else {
                                // mnuBgn accumulates. Pass 0 adds 0 and pass 1 adds rr to the
                                // value left by pass 0, which gives itemIdxSta + rr.
                                mnuBgn = mnuBgn + ii * rr;
                            }

                            ifs = mnuBgn * KEY_DIR_6;
                            w02 += SCREEN_WIDTH * ( ii * rr );
                            gy   = gx;
                            // The layout is chosen by the category of selEqu, not of the page
                            // index. Category 1 gets the crystal and armour list, and every other
                            // category gets the weapon pages.
                            if( gatya_category_tbl[gc, app.selEqu] != 1 ){
                                // Page 0 lists the possible weapons grouped by rarity. Later pages
                                // show the strength, sub-slot and level tables.
                                if( mnuBgn == 0 ){	// 共通
                                    __setColor( app, 0xffff00 );
                                    if( japan ){
                                        drawString_sub( app, "出現する武器", w02 + SCREEN_WIDTH * 480 / 960, gy + 76 - 2, 9 );
                                    }else{
                                        drawString_sub( app, "Appearing Weapons", w02 + SCREEN_WIDTH * 480 / 960, gy + 76 - 2, 9 );
                                    }
                                    // shop_price_list[fn + i] is used as the number of names for
                                    // rarity i, and a rarity with zero names is skipped entirely.
                                    fn = mnuBgn;	// 先も参照
                                    profx0 = 0;
                                    // profx0 counts cells in a 4-column grid: row = profx0 / 4 and
                                    // column = profx0 % 4. A rarity heading fills a whole row
                                    // (+4), each name fills one cell at x 80 + column * 205, and
                                    // the count is then rounded up to a row boundary. With 5 names
                                    // from 0: heading row 0, names in cells 4 to 8, then (9 + 3) /
                                    // 4 * 4 = 12, so the next heading lands on row 3.
                                    for( i = 0; i < 4; i++ ){
                                        if( app.shop_price_list[fn + i] > 0 ){
                                            if( japan ){
                                                cw = gatya_rare_str_tbl[i];
                                            }else{
                                                cw = e_gatya_rare_str_tbl[i];
                                            }
                                            // For category 0 the rarity label is taken one entry
                                            // further along, i + 1. The rate still comes from
                                            // entry i of gatya_rare_tbl[0][selOpt].
                                            if( gatya_category_tbl[gc, app.selEqu] == 0 ){
                                                if( japan ){
                                                    cw = gatya_rare_str_tbl[i+1];
                                                }else{
                                                    cw = e_gatya_rare_str_tbl[i+1];
                                                }
                                            }

                                            __setColor( app, 0xffff00 );
                                            if( japan ){
                                                drawString_sub( app, cw + "出現確率【" + get_str_large_num(app, gatya_rare_tbl[0][app.selOpt][i], 1) +"％】", w02 + SCREEN_WIDTH * 480 / 960, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 9 );
                                            }else{
                                                drawString_sub( app, cw + "appearance possibility【" + get_str_large_num(app, gatya_rare_tbl[0][app.selOpt][i], 1) +"%】", w02 + SCREEN_WIDTH * 480 / 960, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 9 );
                                            }
                                            profx0 += 4;

                                            // Names use the smaller font KEY_DIR_4, and the font
                                            // is set back to KEY_DIR_10 before the next heading.
                                            setFont( 0, KEY_DIR_4 );
                                            __setColor( app, 0xffffff );
                                            for( j = 0; j < app.shop_price_list[fn + i]; j++ ){
                                                if( japan ){
                                                    // Each rarity reads its names from its own block of
                                                    // KEY_DIR_6 entries in have_item_list, starting at i
                                                    // * KEY_DIR_6.
                                                    drawString_sub( app, item_nam_tbl[app.have_item_list[i * KEY_DIR_6 + j]], w02 + 80 + (profx0 % 4) * 205, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 8);
                                                }else{
                                                    drawString_sub( app, e_item_nam_tbl[app.have_item_list[i * KEY_DIR_6 + j]], w02 + 80 + (profx0 % 4) * 205, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 8);
                                                }
                                                profx0 ++;
                                            }
                                            setFont( 0, KEY_DIR_10 );
                                            profx0 = (profx0 + 3) / 4 * 4;
                                        }
                                    }
								}else{
                                    __setColor( app, 0xffff00 );
                                    if( japan ){
                                        drawString_sub( app, "付与される強さ", w02 + 400 - KEY_DIR_ANA_ALL, gy + 76, 9 );
                                        drawString_sub( app, "付与されるレア度", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76, 9 );
                                    }else{
                                        drawString_sub( app, "Applied strength", w02 + 400 - KEY_DIR_ANA_ALL, gy + 76, 9 );
                                        drawString_sub( app, "Rarity", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76, 9 );
                                    }

                                    // ofs shifts every rarity label one entry along for category
                                    // 0, matching the shift used on the name list page.
                                    ofs = 0;
                                    if( gatya_category_tbl[gc, app.selEqu] == 0 ) ofs = 1;

                                    __setColor( app, 0xffffff );
                                    // The strength table has one row per entry of
                                    // gatya_atk_tbl[selOpt], each KEY_DIR_15 apart. The "+" bonus
                                    // goes in the left column and the rarity in the right column,
                                    // 260 further over.
                                    for( i = 0; i < gatya_atk_tbl[app.selOpt].Length; i++ ){
                                        if( japan ){
                                            drawString_sub( app, gatya_rare_str_tbl[i + ofs], w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + KEY_DIR_15 + i * KEY_DIR_15, 9 );
                                        }else{
                                            drawString_sub( app, e_gatya_rare_str_tbl[i + ofs], w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + KEY_DIR_15 + i * KEY_DIR_15, 9 );
                                        }
                                        drawString_sub( app, string.Format( "＋{0}", get_str_large_num(app, gatya_atk_tbl[app.selOpt][i], 1) ), w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + KEY_DIR_15 + i * KEY_DIR_15, 9 );
                                    }
                                    __setColor( app, 0xffff00 );
                                    if( japan ){
                                        // The sub-slot count and level sections begin 174 and 348
                                        // below the first heading. Their rows also step by
                                        // KEY_DIR_15.
                                        drawString_sub( app, "付与サブスロットの数", w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 174, 9 );
                                        drawString_sub( app, "付与されるレア度", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 174, 9 );
                                    }else{
                                        drawString_sub( app, "Number of applied sub-slots", w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 174, 9 );
                                        drawString_sub( app, "Rarity", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 174, 9 );
                                    }
                                    __setColor( app, 0xffffff );
                                    for( i = 0; i < gatya_op_num_tbl[app.selOpt].Length; i++ ){
                                        if( japan ){
                                            drawString_sub( app, gatya_rare_str_tbl[i + ofs], w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 203 + i * KEY_DIR_15, 9 );
                                        }else{
                                            drawString_sub( app, e_gatya_rare_str_tbl[i + ofs], w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 203 + i * KEY_DIR_15, 9 );
                                        }
                                        fx = gatya_op_num_tbl[app.selOpt][i];
                                        drawString_sub( app, get_str_large_num(app, fx, 1), w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 203 + i * KEY_DIR_15, 9 );
                                    }
                                    __setColor( app, 0xffff00 );
                                    if( japan ){
                                        drawString_sub( app, "付与サブスロットのレベル", w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 348, 9 );
                                        drawString_sub( app, "付与確率", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 348, 9 );
                                    }else{
                                        drawString_sub( app, "Applied sub-slot level", w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 348, 9 );
                                        drawString_sub( app, "Possibility", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 348, 9 );
                                    }
                                    __setColor( app, 0xffffff );

                                    // When the first three level entries are equal, a single row
                                    // with that level at 100% is shown. This comparison reads
                                    // indices 0 to 2, so each gatya_op_lv_tbl row is expected to
                                    // have at least three entries.
                                    if( gatya_op_lv_tbl[app.selOpt][0] == gatya_op_lv_tbl[app.selOpt][1] && gatya_op_lv_tbl[app.selOpt][1] == gatya_op_lv_tbl[app.selOpt][2] ){
                                        if( japan ){
                                            drawString_sub( app, "１００％", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 377, 9 );
                                            drawString_sub( app, string.Format("{0}", get_str_large_num(app, gatya_op_lv_tbl[app.selOpt][0], 1)), w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 377, 9 );
                                        }else{
                                            drawString_sub( app, "100%", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 377, 9 );
                                            drawString_sub( app, string.Format("{0}", get_str_large_num(app, gatya_op_lv_tbl[app.selOpt][0], 1)), w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 377, 9 );
                                        }
                                    }else{
                                        // Otherwise one row is drawn per level whose rate in
                                        // gatya_rare_tbl[2][selOpt] is positive. The row position
                                        // still uses the full index i, so a skipped zero-rate
                                        // entry leaves a gap.
                                        for( i = 0; i < gatya_rare_tbl[2][app.selOpt].Length; i++ ){
                                            if( gatya_rare_tbl[2][app.selOpt][i] > 0 ){
                                                if( japan ){
                                                    drawString_sub( app, get_str_large_num(app, gatya_rare_tbl[2][app.selOpt][i], 1) + "％", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 377 + i * KEY_DIR_15, 9 );
                                                    drawString_sub( app, string.Format("{0}", get_str_large_num(app, gatya_op_lv_tbl[app.selOpt][i], 1)), w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 377 + i * KEY_DIR_15, 9 );
                                                }else{
                                                    drawString_sub( app, get_str_large_num(app, gatya_rare_tbl[2][app.selOpt][i], 1) + "%", w02 + 400 - KEY_DIR_ANA_ALL + 260, gy + 76 + 377 + i * KEY_DIR_15, 9 );
                                                    drawString_sub( app, string.Format("{0}", get_str_large_num(app, gatya_op_lv_tbl[app.selOpt][i], 1)), w02 + 400 - KEY_DIR_ANA_ALL, gy + 76 + 377 + i * KEY_DIR_15, 9 );
                                                }
                                            }
                                        }
                                    }
                                }
                            }else{
                                // For the crystal and armour list, prpr is the running count of
                                // names already drawn, so each rarity continues through
                                // have_item_list where the previous one stopped.
                                fn = 0;
                                profx0 = 0;
                                prpr = 0;
                                for( i = 0; i < 4; i++ ){
                                    if( app.shop_price_list[fn + i] > 0 ){
                                        __setColor( app, 0xffff00 );
                                        if( japan ){
                                            // The section heading is redrawn at the same spot for
                                            // every rarity that has names, so only its last draw
                                            // is visible.
                                            drawString_sub( app, "出現する結晶石・防具", w02 + SCREEN_WIDTH * 480 / 960, gy + 76 - 2, 9 );
                                            cw = gatya_rare_str_tbl[app.selOpt +i];
                                            drawString_sub( app, cw + "の出現確率【" + get_str_large_num(app, gatya_rare_tbl[3][app.selOpt][i], 1) +"％】",
                                                            w02 + SCREEN_WIDTH * 480 / 960, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 9 );
                                        }else{
                                            drawString_sub( app, "Appearing Crystals and Armor", w02 + SCREEN_WIDTH * 480 / 960, gy + 76 - 2, 9 );
                                            cw = e_gatya_rare_str_tbl[app.selOpt +i];
                                            drawString_sub( app, cw + "appearance possibility【" + get_str_large_num(app, gatya_rare_tbl[3][app.selOpt][i], 1) +"%】",
                                                            w02 + SCREEN_WIDTH * 480 / 960, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 9 );
                                        }
                                        profx0 += 4;

                                        __setColor( app, 0xffffff );
                                        setFont( 0, KEY_DIR_4 );
                                        for( j = 0; j < app.shop_price_list[fn + i]; j++ ){
                                            if( japan ){
                                                // Names are read seven entries apart. For example,
                                                // if rarity 0 has 2 names they come from indices 0
                                                // and 7, prpr becomes 2, and rarity 1 starts at
                                                // index 14.
                                                drawString_sub( app, item_nam_tbl[app.have_item_list[prpr*7+j*7]], w02 + 80 + (profx0 % 4) * 205, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 8 );
                                            }else{
                                                drawString_sub( app, e_item_nam_tbl[app.have_item_list[prpr*7+j*7]], w02 + 80 + (profx0 % 4) * 205, gy + 102 - 2 + (profx0 / 4) * KEY_DIR_14, 8 );
                                            }
                                            profx0 ++;
                                        }
                                        // After the inner loop j equals the number of names just
                                        // drawn, which is what moves prpr on.
                                        prpr += j;
                                        setFont( 0, KEY_DIR_10 );
                                        profx0 = (profx0 + 3) / 4 * 4;
                                    }
                                }
                            }
                        }
                        // The state changed for the swipe is restored: pending draws are flushed,
                        // the default transform is set again and clipping is turned back on before
                        // the fixed-position arrows are drawn.
                        if( app.menu_pos_add_x != 0 ) {
                            req_flush( 1 );
                            g2d_req_init( layer_zoom[cam_layer] );
                            clip_enable_flg = true;
                        }
                        // The page arrows and their touch areas are shown on the weapon pages
                        // only, not on the crystal and armour list.
                        if( gatya_category_tbl[gc, app.selEqu] != 1 ){
                            __setColor( app, 0xffffff );
                            // The left arrow sits at x 10 and moves left and back by up to 3
                            // pixels as sysTim / 4 % 4 cycles. The right arrow at 900 moves the
                            // same way in the other direction.
                            draw_ptn_sub2( app, 254, 10 - app.sysTim / 4 % 4, 118 + 50 + 120, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0 );
                            // Each arrow registers its own touch area, KEY_DIR_SC_UP on the left
                            // and KEY_DIR_SC_DN on the right.
                            sys_key_req( KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2 );

                            draw_ptn_sub2( app, 255, 900 + app.sysTim / 4 % 4, 118 + 50 + 120,  100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0 );
                            sys_key_req( KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2 );
                        }
                    }else if( app.selItm == 5 || app.selItm == 6 || app.selItm == 10 ){	// 結果
                        // ガチャに集中
                        if( GameObject.Find("ef255(Clone)") != null ){
                            if( japan ){
                                drawString_sub( app, "冒険中････", SCREEN_WIDTH * 480 / 960, KEY_DIR_ASTER, 9 );
                            }else{
                                drawString_sub( app, "Adventuring...", SCREEN_WIDTH * 480 / 960, KEY_DIR_ASTER, 9 );
                            }
                        }
                        // selItm 6 shows only the weapons-full message over a darkened screen. The
                        // whole screen becomes touch id 14, and pattern 214 bobs through 0 to 4
                        // pixels with sysTim.
                        if( app.selItm == 6 ){
                            fillRectRGB( 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, 0x7F000000, 0, 1 );
                            window_draw( app, SCREEN_WIDTH * 8 / 960, 205, SCREEN_WIDTH * 944 / 960, 230, 1, 5, 100 );
                            __setColor( app, 0xffffff );
                            if( japan ){
                                drawString_sub( app, "武器がいっぱいなので、これ以上塔に挑戦できません。", SCREEN_WIDTH * 480 / 960, 307, 9 );
                            }else{
                                drawString_sub( app, "Weapons full: you can't try any more Towers.", SCREEN_WIDTH * 480 / 960, 307, 9 );
                            }
                            draw_ptn( app, 214, SCREEN_WIDTH * 860 / 960, 355 + app.sysTim / 4 % 5 );
                            sys_key_req( 14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2 );
                        }else{
                            // genCnt steps through the result: 0 shows a Skip button, 1 shows the
                            // prize window, and any other value shows the continue prompt, which
                            // is drawn only when no dialog is open.
                            if( app.genCnt == 0 ){
                                lp = 0;
                                si = KEY_DIR_2;
                                __setColor( app, 0xffffff );
                                setShadowColor( app, 0 );
                                // The Skip button (id 18) is highlighted only while
                                // sys_save[KEY_DIR_17] is non-zero, without checking any cursor
                                // index.
                                if( app.sys_save[KEY_DIR_17] != 0 ){
                                    __setColor( app, 0xffff00 );
                                    si |= 0x4000;
                                    lp = 4;
                                }
                                draw_win_cur_area( app, SCREEN_WIDTH * 750 / 960, 480, SCREEN_WIDTH * 200 / 960, 70, si, lp, 100, 18 );
                                if( japan ){
                                    drawString_sub( app, "スキップ", SCREEN_WIDTH * 850 / 960, 502, 9 );
                                }else{
                                    drawString_sub( app, "Skip", SCREEN_WIDTH * 850 / 960, 502, 9 );
                                }
                            }else if( app.genCnt == 1 ){
                                fillRectRGB( 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, 0x7F000000, 0, 1 );
                                window_draw( app, SCREEN_WIDTH * 8 / 960, 205, SCREEN_WIDTH * 944 / 960, 230, 1, 5, 100 );
                                // ibs shifts the rarity label and its pattern by one except when
                                // kakin_gatya_flg is 1. For example, gatya_rare 2 shows entry 3
                                // and pattern 327 in that case, and entry 2 and pattern 326
                                // otherwise.
                                ibs = 0;
                                if( app.kakin_gatya_flg != 1 ) ibs = 1;
                                __setColor( app, 0xffff00 );
                                if( japan ){
                                    drawString_sub( app, "【" + gatya_rare_str_tbl[app.gatya_rare+ibs] + "】", SCREEN_WIDTH * 480 / 960, 227, 9 );
                                }else{
                                    drawString_sub( app, "【" + e_gatya_rare_str_tbl[app.gatya_rare+ibs] + "】", SCREEN_WIDTH * 480 / 960, 227, 9 );
                                }
                                draw_ptn( app, 324 + app.gatya_rare + ibs, KEY_DIR_MOVE, 281 );

                                __setColor( app, 0xffffff );
                                // kakin_gatya_mode 0 shows one prize together with its weapon
                                // slots and description. Any other mode lists several prize lines
                                // followed by the "gained" text.
                                if( app.kakin_gatya_mode == 0 ){
                                    _code_drawString2( app, app.code_put_work_str[0], SCREEN_WIDTH * 480 / 960, 279, 0, 1, 0 );
                                    draw_ptn( app, 214, SCREEN_WIDTH * 860 / 960, 355 + app.sysTim / 4 % 5 );

                                    int sl;
                                    // The weapon entry is read from scr_hensu[1700 + selUse]. Bits
                                    // 8 to 15 give the value passed to the slot functions, and the
                                    // low 8 bits pick the description.
                                    sl = get_wep_slot_num( app, (short)((app.scr_hensu[1700 + app.selUse] >> 8) & 0xff) );
                                    // The slot row starts 60 pixels further left for every slot
                                    // beyond the first, so a single slot starts at x 480. Nothing
                                    // is drawn when there are no slots.
                                    if( sl > 0 ) {
                                        wep_option_draw( app, SCREEN_WIDTH * 480 / 960 - (sl-1) * 60, 316,
                                                (short)((app.scr_hensu[1700 + app.selUse] >> 8) & 0xff) , 3 );
                                    }

                                    //　武器の説明表示
                                    window_draw( app, SCREEN_WIDTH * 6 / 960, 123, SCREEN_WIDTH * 948 / 960, 74, 4, 1, 100 );
                                    // Each item has two description lines at entries (fn_x << 1)
                                    // and (fn_x << 1) + 1. For example, a low byte of 5 gives fn_x
                                    // 105 and entries 210 and 211.
                                    int fn_x = (short)(app.scr_hensu[1700 + app.selUse] & 0xff) + 100;
                                    for( j = 0; j < 2; j++){
                                        if( japan ){
                                            drawString_sub( app, get_quest_setumei_chg( app, item_setumei_tbl[(fn_x << 1) + j] ), SCREEN_WIDTH * 480 / 960, 138 + j * KEY_DIR_18 - 6, 9 );
                                        }else{
                                            drawString_sub( app, get_quest_setumei_chg( app, e_item_setumei_tbl[(fn_x << 1) + j] ), SCREEN_WIDTH * 480 / 960, 138 + j * KEY_DIR_18 - 6, 9 );
                                        }
                                    }

                                }else{
                                    // generate_data[0] holds the number of prize lines. The
                                    // block's first line moves up by KEY_DIR_2 for each extra
                                    // line, and the lines follow one another KEY_DIR_18 apart from
                                    // 279.
                                    for( i = 0; i < app.generate_data[0]; i++ ){
                                        drawString_sub( app, app.code_put_work_str[i], SCREEN_WIDTH * 480 / 960, 279 - (app.generate_data[0]-1) * KEY_DIR_2 + i * KEY_DIR_18, 9 );
                                    }
                                    if( japan ){
                                        drawString_sub( app, "を手に入れました！", SCREEN_WIDTH * 480 / 960, 327, 9 );
                                    }else{
                                        drawString_sub( app, " gained!", SCREEN_WIDTH * 480 / 960, 327, 9 );
                                    }
                                    draw_ptn( app, 214, SCREEN_WIDTH * 860 / 960, 355 + app.sysTim / 4 % 5 );
                                }
                                // The whole screen becomes touch id 14 so a touch anywhere moves
                                // the result on.
                                sys_key_req( 14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2 );
							}else if( app.dialogFlg == 0 ) {
								fillRectRGB( 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, 0x7F000000, 0, 1 );
								if( japan ){
									// The yes/no window uses entry KEY_DIR_26 of the selection
									// tables, highlights selPos, and starts its ids at 14.
									sel_window_draw( app, SCREEN_WIDTH * 8 / 960, 205, menu_sel_str_tbl[KEY_DIR_26], menu_sel_ans_str_tbl[KEY_DIR_26], 2, app.selPos, 14, 0 );
									__setColor( app, 0xffffff );
									drawString_sub( app, "続けて、挑戦しますか？", SCREEN_WIDTH * 480 / 960, 227, 9 );
								}else{
									sel_window_draw( app, SCREEN_WIDTH * 8 / 960, 205, e_menu_sel_str_tbl[KEY_DIR_26], e_menu_sel_ans_str_tbl[KEY_DIR_26], 2, app.selPos, 14, 0 );
									__setColor( app, 0xffffff );
									drawString_sub( app, "Do you want to continue?", SCREEN_WIDTH * 480 / 960, 227, 9 );
								}
								__setColor( app, 0xfff787 );
								// The cost line matches the draw that was just made. Dream Tickets
								// are used when kakin_gatya_flg is 1, FRP at the tower price when
								// mode is 0, and FRP at the other price otherwise. In each case
								// gatya_renzoku_flg switches to the multi-try price in
								// gatya_10_price_tbl.
								if( app.kakin_gatya_flg == 1 ){
									if( japan ){
                                        if( app.gatya_renzoku_flg != 0 ){
                                            drawString_sub( app, string.Format( "ドリームチケット{0}枚消費", get_str_large_num(app, gatya_10_price_tbl[0], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            drawString_sub( app, "ドリームチケット１枚消費", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }else{
                                        if( app.gatya_renzoku_flg != 0 ){
                                            drawString_sub( app, string.Format( "(Use {0} Dream Ticket(s).)", get_str_large_num( app, gatya_10_price_tbl[0], 1 )), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            drawString_sub( app, "(Use 1 Dream Ticket.)", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }
								}else if( app.kakin_gatya_mode == 0 ){
									if( japan ){
                                        if( app.gatya_renzoku_flg != 0 ){
                                            drawString_sub( app, string.Format( "{0}ＦＡＰ消費", get_str_large_num(app, gatya_10_price_tbl[1], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            drawString_sub( app, string.Format( "{0}ＦＡＰ消費", get_str_large_num(app, gatya_price_tbl[app.selOpt], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }else{
                                        if( app.gatya_renzoku_flg != 0 ){
                                            drawString_sub( app, string.Format( "(Use {0} FRP.)", get_str_large_num(app, gatya_10_price_tbl[1], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            drawString_sub( app, string.Format( "(Use {0} FRP.)", get_str_large_num(app, gatya_price_tbl[app.selOpt], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }
								}else{
									if( japan ){
                                        if( app.gatya_renzoku_flg != 0 ){
                                            drawString_sub( app, string.Format( "{0}ＦＡＰ消費", get_str_large_num(app, gatya_10_price_tbl[2], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            drawString_sub( app, string.Format( "{0}ＦＡＰ消費", get_str_large_num(app, gatya_price_tbl[3], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }else{
                                        if( app.gatya_renzoku_flg != 0 ){
                                            drawString_sub( app, string.Format( "(Use {0} FRP.)", get_str_large_num(app, gatya_10_price_tbl[2], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            drawString_sub( app, string.Format( "(Use {0} FRP.)", get_str_large_num(app, gatya_price_tbl[3], 1) ), SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }
								}
							}
							// draw_2d_req_draw is called on every result sub-state, including
							// selItm 6 and the Skip stage.
							draw_2d_req_draw( app );
                        }
                    }else{
                        // Any other selItm draws the page list with tabs, its buttons and the
                        // confirm dialogs. selLin 3 is passed as the page count for the indicator.
                        selLin = 3;

                        gc = 1;
                        w02 = w01 = gx = gy = 0;
                        if( app.menu_pos_add_x == 0 ){
                            for( i = 0; i < 2; i++ ){
                                // While gatya_event_flg is set only the first tab is drawn,
                                // because the loop stops before the second one.
                                if( i != 0 && app.gatya_event_flg != 0 ) break;
                                __setColor( app, 0xffffff );
                                si = KEY_DIR_2;
                                lp = 0;
                                // A tab is highlighted only when selBtl matches it, selCurSubPos
                                // is 2 and sys_save[KEY_DIR_17] is non-zero.
                                if( app.selBtl == i && app.selCurSubPos == 2 && app.sys_save[KEY_DIR_17] != 0 ){
                                    lp = 4;
                                    si |= 0x4000;
                                    __setColor( app, 0xffff00 );
                                }
                                window_draw( app, 14 + i * KEY_ALL_WORK_IDX, KEY_DIR_SC_DN, SCREEN_WIDTH * 116 / 960, 62, si, lp, 100 );
                                if( japan ){
                                    drawString_sub( app, menu_list_str[i], 72 + i * KEY_ALL_WORK_IDX, KEY_DIR_17, 9 );
                                }else{
                                    drawString_sub( app, menu_list_str2[i], 72 + i * KEY_ALL_WORK_IDX, KEY_DIR_17, 9 );
                                }
                                // Tab touch ids KEY_DIR_2 + i are registered only on the base list
                                // screen (selItm 0) with no dialog open. Tabs appear only when no
                                // swipe is in progress.
                                if( app.selItm == 0 && app.dialogFlg == 0 )
                                    sys_key_req( KEY_DIR_2 + i, 14 + i * KEY_ALL_WORK_IDX, KEY_DIR_SC_DN, SCREEN_WIDTH * 116 / 960, 62, 1, 2);
                            }
                        }
                        if( app.menu_flick_jump_idx >= 0 ) {
                            page_window_draw( app, SCREEN_WIDTH * 480 / 960, KEY_DIR_9, KEY_DIR_14, KEY_DIR_22, selLin, app.menu_flick_jump_idx, 0, SCREEN_WIDTH );
                        } else {
                            page_window_draw( app, SCREEN_WIDTH * 480 / 960, KEY_DIR_9, KEY_DIR_14, KEY_DIR_22, selLin, app.itemIdxSta, app.menu_pos_add_x, SCREEN_WIDTH );
                        }
                        drag_area_set( 0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0 );

                        // This is the same swipe setup as on the list page: flush, transform
                        // reset, clipping off and two pages drawn. It is undone after the loop.
                        if( app.menu_pos_add_x != 0 ){
                            req_flush( 1 );
                            g2d_req_init( layer_zoom[cam_layer], (float)(screen_ofx), (float)(gx - screen_ofy), (float)(960), (float)(640), (float)(480), (float)(320) );
                            clip_enable_flg = false;
                            w01 -= screen_ofx;
                            gx -= screen_ofy;
                            add_max = 2;	// 前後データも表示
                        }

                        __setColor( app, 0xffffff );
                        setShadowColor( app, 0 );
                        ifs = app.itemIdxSta;
                        // This loop uses the same two-pass paging as the list page, with ifs as
                        // the page index. A positive drag shows the previous page as the second
                        // one.
                        for( ii = 0; ii < add_max; ii++ ){
                            w02 = w01 + app.menu_pos_add_x;

                            if( ii != 0 && app.menu_pos_add_x > 0 )	rr = -1;
                            if( app.menu_flick_jump_idx >= 0 && ii > 0 ) {
                                ifs = app.menu_flick_jump_idx;
                            } else {
                                ifs = ifs + ii * rr;
                            }

                            w02 += SCREEN_WIDTH * ( ii * rr );
                            gy   = gx;

                            // The page banner is pattern 336 plus the page's category, drawn at x
                            // KEY_ALL_WORK_IDX within the page.
                            draw_ptn( app, 336 + gatya_category_tbl[gc, ifs], w02 + KEY_ALL_WORK_IDX, gy + 84 );

                            // Category 0 uses button images 339 and 340, and category 1 uses 341
                            // and 342. Both stack two buttons KEY_ALL_WORK_IDX apart from y 390.
                            if( gatya_category_tbl[gc, ifs] == 0 ){
                                i = 0;
                                while( true ){
                                    if( i >= 2 ) break;

                                    // sulv starts at 0x64 (100). The button under the cursor takes
                                    // icade_col_par_get() instead, provided sys_save[KEY_DIR_17]
                                    // is set.
                                    sulv = 0x64;
                                    if( app.selCurSubPos == i && app.sys_save[KEY_DIR_17] != 0 ) sulv = icade_col_par_get();
                                    // During an event the second button is drawn with KEY_DIR_16,
                                    // the first button switches to image 343, and the touch check
                                    // below leaves the second button without a touch area.
                                    if( i == 1 && app.gatya_event_flg != 0 )  sulv = KEY_DIR_16;

                                    ybs = 339 + i;
                                    if( i == 0 && app.gatya_event_flg != 0 ) ybs = 343;
                                    draw_ptn_sub2( app, ybs, w02 + SCREEN_WIDTH * 172 / 960, gy + 390 + i * KEY_ALL_WORK_IDX, 100, 100, 0, sulv, 100, 0, 0, 0, 0, 0, 0 );

                                    // Button touch ids 14 and 15 are registered only on the base
                                    // screen (selItm 0), with no swipe and no dialog, so they are
                                    // never active while a page is sliding.
                                    if( app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0 ){
                                        if( i == 0 || app.gatya_event_flg == 0 ){
                                            sys_key_req( 14 + i, w02 + SCREEN_WIDTH * 172 / 960, gy + 390 + i * KEY_ALL_WORK_IDX, SCREEN_WIDTH * 616 / 960, 100, 1, 2 );
                                        }
                                    }
                                    ++i;
                                }
                            }else if( gatya_category_tbl[gc, ifs] == 1 ){
                                i = 0;
                                while( true ){
                                    if( i >= 2 ) break;

                                    sulv = 0x64;
                                    if( app.selCurSubPos == i && app.sys_save[KEY_DIR_17] != 0 ) sulv = icade_col_par_get();
                                    if( i == 1 && app.gatya_event_flg != 0 ) sulv = KEY_DIR_16;

                                    ybs = 341 + i;
                                    if( i == 0 && app.gatya_event_flg != 0 ) ybs = 343;
                                    draw_ptn_sub2( app, ybs, w02 + SCREEN_WIDTH * 172 / 960, gy + 390 + i * KEY_ALL_WORK_IDX, 100, 100, 0, sulv, 100, 0, 0, 0, 0, 0, 0 );

                                    if( app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0 ){
                                        if( i == 0 || app.gatya_event_flg == 0 ){
                                            sys_key_req( 14 + i, w02 + SCREEN_WIDTH * 172 / 960, gy + 390 + i * KEY_ALL_WORK_IDX, SCREEN_WIDTH * 616 / 960, 100, 1, 2 );
                                        }
                                    }
                                    ++i;
                                }
                            }else{	// 無料
                                // Other categories get two text buttons captioned by menu_list_str
                                // entries 2 and 3. They keep their touch areas even during an
                                // event, because this loop has no gatya_event_flg check.
                                for( i = 0; i < 2; i++ ){
                                    __setColor( app, 0xffffff );
                                    si = KEY_DIR_2;
                                    lp = 0;
                                    if( app.selCurSubPos == i && app.sys_save[KEY_DIR_17] != 0 ){
                                        lp = 4;
                                        si |= 0x4000;
                                        __setColor( app, 0xffff00 );
                                    }
                                    window_draw( app, w02 + SCREEN_WIDTH * 172 / 960, gy + 390 + i * KEY_ALL_WORK_IDX, SCREEN_WIDTH * 616 / 960, 100, si, lp, 100 );
                                    if( japan ){
                                        drawString_sub( app, menu_list_str[2 + i], w02 + SCREEN_WIDTH * 172 / 960 + SCREEN_WIDTH * 308 / 960, gy + 390 + i * KEY_ALL_WORK_IDX + KEY_DIR_24, 9 );
                                    }else{
                                        drawString_sub( app, menu_list_str2[2 + i], w02 + SCREEN_WIDTH * 172 / 960 + SCREEN_WIDTH * 308 / 960, gy + 390 + i * KEY_ALL_WORK_IDX + KEY_DIR_24, 9 );
                                    }
                                    if( app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0 ){
                                        sys_key_req( 14 + i, w02 + SCREEN_WIDTH * 172 / 960, gy + 390 + i * KEY_ALL_WORK_IDX, SCREEN_WIDTH * 616 / 960, 100, 1, 2 );
                                    }
                                }
                            }
                        }
                        if( app.menu_pos_add_x != 0 ) {
                            req_flush( 1 );
                            g2d_req_init( layer_zoom[cam_layer] );
                            clip_enable_flg = true;
                        }
                        // The page arrows are hidden during an event. Their touch areas are
                        // registered only on the base screen with no swipe or dialog.
                        if( app.gatya_event_flg == 0 ){
                            draw_ptn_sub2( app, 254, 10 - app.sysTim / 4 % 4, 170, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0 );
                            draw_ptn_sub2( app, 255, 900 + app.sysTim / 4 % 4, 170, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0 );
                            if( app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0 ){
                                sys_key_req( KEY_DIR_SC_UP, 10, 172, KEY_DIR_ANA_ALL, 60, 1, 2 );
                                sys_key_req( KEY_DIR_SC_DN, 895, 172, KEY_DIR_ANA_ALL, 60, 1, 2 );
                            }
						}
      	                /* ガチャの注意事項 */
                        if( app.selItm == 1 || app.selItm == 9 ){ // ガチャ
                            // genFlg takes priority over selItm 9. With genFlg set, the dialog is
                            // drawn only for Dream Tickets (kakin_gatya_flg 1), and other
                            // currencies get just the darkened overlay.
                            if( app.dialogFlg == 0){
                                if( app.genFlg != 0 ){
                                    fillRectRGB( 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, 0x7F000000, 0, 1 );
                                    if( app.kakin_gatya_flg == 1 ){	// ドリームチケット
                                        if( japan ){
                                            // This dialog uses selection table entry
                                            // KEY_DIR_ASTER, while the selItm 9 dialog uses
                                            // KEY_DIR_SHARP. Both highlight selEqu and start their
                                            // ids at 14.
                                            sel_window_draw( app, SCREEN_WIDTH * 8 / 960, 205, menu_sel_str_tbl[KEY_DIR_ASTER], menu_sel_ans_str_tbl[KEY_DIR_ASTER], 2, app.selEqu, 14, 0 );
                                            __setColor( app, 0xffffff );
                                            drawString_sub( app, "ドリームチケットを消費して挑戦しますか？", SCREEN_WIDTH * 480 / 960, 227, 9 );
                                            __setColor( app, 0xffff00 );
                                            drawString_sub( app, "（挑戦するを選択するとチケットを消費します。）", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            sel_window_draw( app, SCREEN_WIDTH * 8 / 960, 205, e_menu_sel_str_tbl[KEY_DIR_ASTER], e_menu_sel_ans_str_tbl[KEY_DIR_ASTER], 2, app.selEqu, 14, 0 );
                                            __setColor( app, 0xffffff );
                                            __setColor( app, 0xffffff );
                                            drawString_sub( app, "Try, using Dream Ticket(s)?", SCREEN_WIDTH * 480 / 960, 227, 9 );
                                            __setColor( app, 0xffff00 );
                                            drawString_sub( app, "(If you select 'Try', ticket(s) will be used.)", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }
                                }else if( app.selItm == 9 ) { // 通常使用可
                                    fillRectRGB( 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, 0x7F000000, 0, 1 );
                                    if( japan ){
                                        sel_window_draw( app, SCREEN_WIDTH * 8 / 960, 205, menu_sel_str_tbl[KEY_DIR_SHARP], menu_sel_ans_str_tbl[KEY_DIR_SHARP], 2, app.selEqu, 14, 0 );
                                    }else{
                                        sel_window_draw( app, SCREEN_WIDTH * 8 / 960, 205, e_menu_sel_str_tbl[KEY_DIR_SHARP], e_menu_sel_ans_str_tbl[KEY_DIR_SHARP], 2, app.selEqu, 14, 0 );
                                    }

                                    if( app.kakin_gatya_flg == 1 ){	// ドリームチケット
                                        if( japan ){
                                            __setColor( app, 0xffffff );
                                            drawString_sub( app, "ドリームチケットを消費して挑戦しますか？", SCREEN_WIDTH * 480 / 960, 227, 9 );
                                            __setColor( app, 0xffff00 );
                                            drawString_sub( app, "（挑戦するを選択するとチケットを消費します。）", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }else{
                                            __setColor( app, 0xffffff );
                                            drawString_sub( app, "Try, using Dream Ticket(s)?", SCREEN_WIDTH * 480 / 960, 227, 9 );
                                            __setColor( app, 0xffff00 );
                                            drawString_sub( app, "(If you select 'Try', ticket(s) will be used.)", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                        }
                                    }else{	// ＦＡＰ
                                        __setColor( app, 0xffffff );
                                        // The FRP cost is worked out the same way as in the
                                        // continue prompt: in mode 0 the single-try price follows
                                        // selOpt, the other mode uses entry 3, and a multi-try
                                        // uses gatya_10_price_tbl. The try count shown for a
                                        // multi-try is the literal 11.
                                        if( app.gatya_event_flg == 0 ){	// ＦＡＰ
                                            if( app.kakin_gatya_mode == 0 ){	// 塔
                                                if( japan ){
                                                    if( app.gatya_renzoku_flg == 0 ){
                                                        cw = string.Format( "{0}ＦＡＰを消費して１回挑戦しますか？", get_str_large_num( app, gatya_price_tbl[app.selOpt], 1 ) );
                                                    }else{
                                                        cw = string.Format( "{0}ＦＡＰを消費して{1}回挑戦しますか？", get_str_large_num( app, gatya_10_price_tbl[1], 1 ), get_str_large_num(app, 11, 1) );
                                                    }
                                                }else{
                                                    if( app.gatya_renzoku_flg == 0 ){
                                                        cw = string.Format( "Try once, using {0} FRP?", get_str_large_num( app, gatya_price_tbl[app.selOpt], 1 ) );
                                                    }else{
                                                        cw = string.Format( "Try {1} times, using {0} FRP?", get_str_large_num( app, gatya_10_price_tbl[1], 1 ), get_str_large_num(app, 11, 1) );
                                                    }
                                                }
                                            }else{	// 宝箱
                                                if( japan ){
                                                    if( app.gatya_renzoku_flg == 0 ){
                                                        cw = string.Format( "{0}ＦＡＰを消費して１回挑戦しますか？", get_str_large_num( app, gatya_price_tbl[3], 1 ) );
                                                    }else{
                                                        cw = string.Format( "{0}ＦＡＰを消費して{1}回挑戦しますか？", get_str_large_num( app, gatya_10_price_tbl[2], 1 ), get_str_large_num(app, 11, 1) );
                                                    }
                                                }else{
                                                    if( app.gatya_renzoku_flg == 0 ){
                                                        cw = string.Format( "Try once, using {0} FRP?", get_str_large_num( app, gatya_price_tbl[3], 1 ) );
                                                    }else{
                                                        cw = string.Format( "Try {1} times, using {0} FRP?", get_str_large_num( app, gatya_10_price_tbl[2], 1 ), get_str_large_num(app, 11, 1) );
                                                    }
                                                }
                                            }
                                            drawString_sub( app, cw, SCREEN_WIDTH * 480 / 960, 227, 9 );
                                            __setColor( app, 0xffff00 );
                                            if( japan ){
                                                drawString_sub( app, "（挑戦するを選択するとＦＡＰを消費します。）", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                            }else{
                                                drawString_sub( app, "(If you select 'Try', FRP will be used.)", SCREEN_WIDTH * 480 / 960, 259, 9 );
                                            }
                                        }else{
                                            // During an event only a plain question is drawn,
                                            // lower at y 243, with no cost line.
                                            __setColor( app, 0xffffff );
                                            if( japan ){
                                                drawString_sub( app, "挑戦しますか？", SCREEN_WIDTH * 480 / 960, 243, 9 );
                                            }else{
                                                drawString_sub( app, "Do you want to try?", SCREEN_WIDTH * 480 / 960, 243, 9 );
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }else if( app.selGrp == 2 ){	// ＦＡＰをいれる
                // This is the FRP purchase explanation. Its yes and no buttons are placed lower,
                // from y 405, to clear the taller text window.
                window_draw( app, SCREEN_WIDTH * 6 / 960, 85, SCREEN_WIDTH * 948 / 960, 290, 4, 1, 100 );
                if( japan ){
                    __setColor( app, 0xffffff );
                    drawStringCenter( "ＦＡＰを購入するには､通信を行い", 480, 93 );
                    drawStringCenter( "購入画面で手続きを行う必要があります。", 480, 123 );
                    drawStringCenter( "｢は　い｣を選択すると､セーブ画面に移行し､", 480, 153 );
                    drawStringCenter( "セーブ完了後に通信を行います。", 480, 183 );
                    drawStringCenter( "ＦＡＰ購入後に､ＦＡＰの確認の為､", 480, 225 );
                    drawStringCenter( "再度通信を行います。", 480, 255 );
                    drawStringCenter( "通信後､ＦＡＰが確認できない場合は", 480, 285 );
                    drawStringCenter( "｢ＦＡＰ情報の更新｣を選択し､", 480, 315 );
                    drawStringCenter( "手動で行って下さい｡", 480, 345 );
                }else{
                    drawStringCenter( "To purchase FRP, your device will need to connect to a network" , 480,  93 );
                    drawStringCenter( "to complete the transaction on the purchase screen." , 480, 123 );
                    drawStringCenter( "If you select 'Yes', you will be taken to the save screen." , 480, 153 );
                    drawStringCenter( "After saving, your device will need to connect to a network." , 480, 183 );
			        drawStringCenter( "After purchasing FRP, your device will need to connect to a network" , 480, 225 );
                    drawStringCenter( "again, in order to confirm the FRP data." , 480, 255 );
			        drawStringCenter( "If it is not possible to confirm the FRP data, " , 480, 285 );
                    drawStringCenter( "please select 'Refresh FRP data', and " , 480, 315 );
                    drawStringCenter( "refresh the data manually." , 480, 345 );
			    }
                for( i = 0; i < 2; i++ ){
                    __setColor( app, 0xffffff );
                    setShadowColor( app, 0 );
                    si = KEY_DIR_2;
                    lp = 0;
                    if( app.selAsk == i ){
                        __setColor( app, 0xffff00 );
                        si |= 0x4000;
                        lp = 4;
                    }
                    draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 405+i*90, SCREEN_WIDTH * 684 / 960, 80, si, lp, 100, 14 + i );
                    if( japan ){
                        // As on the save confirmation, the answers come from ask_str[1 - i], so id
                        // 14 shows ask_str[1] and id 15 shows ask_str[0].
                        drawString_sub( app, ask_str[1-i], SCREEN_WIDTH * 480 / 960, 433+i*90, 9 );
                    }else{
                        drawString_sub( app, e_ask_str[1-i], SCREEN_WIDTH * 480 / 960, 433+i*90, 9 );
                    }
                }
            }else if( app.selGrp == 3 ){	// ＦＡＰ情報の更新
                window_draw( app, SCREEN_WIDTH * 6 / 960, 100, SCREEN_WIDTH * 948 / 960, 134, 4, 1, 100 );
                __setColor( app, 0xffffff );
                if( japan ){
                    drawStringCenter( "ＦＡＰ情報の確認をするには", 480, 108 );
                    drawStringCenter( "通信を行う必要があります｡", 480, 132 );
                    drawStringCenter( "｢は　い｣を選択すると､セーブ画面に移行し､", 480, 180 );
                    drawStringCenter( "セーブ完了後に通信を行います。", 480, 204 );
                }else{
                    drawStringCenter( "To check FRP data, your device will need to" , 480, 108 );
                    drawStringCenter( "connect to a network." , 480, 132 );
                    drawStringCenter( "If you select 'Yes', you will be taken to the save screen." , 480, 180 );
                    drawStringCenter( "After saving, your device will connect to a network." , 480, 204 );
                }
                // These are the same reversed yes and no buttons, placed from y 320 under the
                // shorter refresh text.
                for( i = 0; i < 2; i++ ){
                    __setColor( app, 0xffffff );
                    setShadowColor( app, 0 );
                    si = KEY_DIR_2;
                    lp = 0;
                    if( app.selAsk == i ){
                        __setColor( app, 0xffff00 );
                        si |= 0x4000;
                        lp = 4;
                    }
                    draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 320+i*90, SCREEN_WIDTH * 684 / 960, 80, si, lp, 100, 14 + i );
                    if( japan ){
                        drawString_sub( app, ask_str[1-i], SCREEN_WIDTH * 480 / 960, 348+i*90, 9 );
                    }else{
                        drawString_sub( app, e_ask_str[1-i], SCREEN_WIDTH * 480 / 960, 348+i*90, 9 );
                    }
                }
            }else if( app.selGrp == 4 ){	// ストア
                // Drawing of the store page is handed over completely to web_view_ctrl_draw.
                web_view_ctrl_draw( app );
            }else if( app.selGrp == 5 ){	// レビュー
                // With title_jump 0 the window is made taller (158 instead of 62) to hold the two
                // extra lines about saving drawn below.
                if( app.title_jump == 0 ){
				    window_draw( app, SCREEN_WIDTH * 6 / 960, 130, SCREEN_WIDTH * 948 / 960, 158, 4, 1, 100 );
				}else{
				    window_draw( app, SCREEN_WIDTH * 6 / 960, 130, SCREEN_WIDTH * 948 / 960, 62, 4, 1, 100 );
				}
                __setColor( app, 0xffffff );
                if( japan ){
                    drawStringCenter( "このアプリのレビューを書いてみませんか？", 480, 138 );
                    drawStringCenter( "あなたのご意見・ご感想はゲームの発展に役立てられます！", 480, 162 );
                }else{
                    drawStringCenter( "How about writing a review of this app?", 480, 138 );
                    drawStringCenter( "Your comments and opinions will help us to make even better games in the future!", 480, 162 );
                }
                if( japan ){
				    if( app.title_jump == 0 ){
                        drawStringCenter( "｢レビューを書く｣を選択すると､セーブ画面に移行し､", 480, 234 );
                        drawStringCenter( "セーブ完了後に通信を行います。", 480, 258 );
                    }
                }else{
				    if( app.title_jump == 0 ){
                        drawStringCenter( "If you select 'Write a review', you will be taken to the save screen." , 480, 234 );
                        drawStringCenter( "After saving, your device will need to connect to a network." , 480, 258 );
                    }
			    }

                // Unlike the yes and no pages, the review buttons are read in table order. Id 14
                // is "Write a review" and id 15 is "Return".
                for( i = 0; i < 2; i++ ){
                    __setColor( app, 0xffffff );
                    setShadowColor( app, 0 );
                    si = KEY_DIR_2;
                    lp = 0;
                    if( app.selAsk == i ){
                        __setColor( app, 0xffff00 );
                        si |= 0x4000;
                        lp = 4;
                    }
                    draw_win_cur_area( app, SCREEN_WIDTH * 138 / 960, 320+i*90, SCREEN_WIDTH * 684 / 960, 80, si, lp, 100, 14 + i );
                    if( japan ){
                        drawString_sub( app, recomend_menu_japan[i], SCREEN_WIDTH * 480 / 960, 348+i*90, 9 );
                    }else{
                        drawString_sub( app, recomend_menu_english[i], SCREEN_WIDTH * 480 / 960, 348+i*90, 9 );
                    }
                }
            }
        }
    }


}
