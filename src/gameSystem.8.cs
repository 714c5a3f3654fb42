/*
 * Draws one frame of the custom menu screen from state that is already set, registering touch
 * areas with sys_key_req and drag_area_set as it draws. app.selEqu, app.selGrp and app.selSys pick
 * the page. selEqu 0 draws the top page of four category tiles. For selGrp 0 and 1 with selEqu 2,
 * two blocks draw the list confirmation page or the fortify tree with its materials and dialogs.
 * selGrp 0, 1 and 3 otherwise get the base or favorite list page, and all other groups fall to the
 * slot-change page at the end. The japan flag picks the Japanese or English text and tables, and
 * the only app field assigned here is selEqu, which is restored at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class gameSystem {

	/// <summary>
	/// Each page branch ends in a return, so a later block runs only for the state combinations
	/// that earlier blocks let through; adding a page means placing its test before the first block
	/// that would catch that state.
	/// </summary>
	void menu_custom_draw(GameLib app) {
		// The single-letter locals are reused as geometry and scratch values, and their meaning
		// changes from block to block, so set them again before using them in a new block.
		int i, j, k, l, m, n, o, p, r, t, u;
		int idx, ctr;
		int is_n, is_a;
		
		/* カスタムメニューのトップページだった場合 */
		if (app.selEqu == 0) {
			// Both caption arrays and the two tables below are indexed by tile number, which is
			// also the value app.selGrp holds when that tile is selected.
			string[] msg_cap1 = {
				"武器の錬成",
				"防具の錬成",
				"スロットの変更",
				"お気に入り設定"
			};
			string[] msg_cap2 = {
				"Fortify weapons",
				"Fortify armor",
				"Change slots",
				"Favorites"
			};
			// msg_tbl_tbl maps the selected tile to a row of the menu_sel string tables for the
			// prompt window, and cur_tbl gives the last argument passed to sel_window_draw_sub for
			// that tile.
			int[] msg_tbl_tbl = {
				KEY_DIR_19,
				59,
				KEY_DIR_20,
				KEY_DIR_MOVE
			};
			int[] cur_tbl = {
				0,2,0,1
			};
			
			// Only tiles with an index below max are active; the rest are still drawn, but greyed,
			// and they register no touch area.
			int max = getMaxCustomMenu(app);
			
			// Tile layout: left edge m, horizontal step r, size o by p, all on the row at y = n.
			m = KEY_DIR_30;
			n = 102;
			o = 200;
			p = 70;
			r = 226;
			
			/* 4つではなく、可能な機能だけ表示する */
			for (i = 0; i < 4; ++i) {
				// The x of tile i is m + i * 226, so tile 3 starts at KEY_DIR_30 + 678.
				k = (m + i * r);
				l = n;
				
				/* タイトルウィンドウ描画 */
				if (i < max) {
					__setColor(app, 16777215);
					is_n = 0;
					is_a = KEY_DIR_2;
					u = 100;
					
					// The highlight needs three things at once: this tile is selected,
					// sys_save[KEY_DIR_17] is nonzero, and the focus is on the tiles (selOptSta
					// 0). It then sets window style 4, OR-s bit 16384 into the attribute and
					// switches the text color.
					if ((i == app.selGrp) && (app.sys_save[KEY_DIR_17] != 0) && (app.selOptSta == 0)) {
						is_n = 4;
						is_a |= 16384;
						__setColor(app, 16776960);
					}
				}
				else {
					// Inactive tiles get a separate color and pass KEY_DIR_ANA_ALL instead of 100
					// as the last window_draw argument.
					__setColor(app, 8421504);
					is_n = 0;
					is_a = KEY_DIR_2;
					u = KEY_DIR_ANA_ALL;
				}

				window_draw(app, k, l, o, p, is_a, is_n, u);

				if (japan){
					// The caption's x is the middle of the tile (k + 100); its y is lowered by
					// half the height left over after font_size, so with p = 70 the offset is (70
					// - font_size) / 2.
					drawString_sub(app, msg_cap1[i], k + (o / 2), l + ((p - font_size) / 2), 9);
				}else{
					drawString_sub(app, msg_cap2[i], k + (o / 2), l + ((p - font_size) / 2), 9);
				}
				/* 選択中の場合は、強調させる */
				if (i == app.selGrp) {
					// The selection frame is drawn 6 pixels outside the tile on every side, so its
					// size grows by KEY_DIR_SC_UP. It is drawn whenever selGrp points at this
					// tile, whether or not the tile is active.
					window_draw(app, k - 6, l - 6, o + KEY_DIR_SC_UP, p + KEY_DIR_SC_UP, SYS_KEY_BUTTON_ON, 11, 100);
				}
				
				if (i < max) {
					// Key ids run from keyStaMenuGrpSel, so the input side can get a tapped tile
					// back as key minus keyStaMenuGrpSel.
					sys_key_req((keyStaMenuGrpSel + i), k, l, o, p, 1, 2);
				}
			}
			
			if (japan){
				// The prompt text follows the selected tile. The character argument is
				// app.show_chr only while selOptSta is nonzero and -1 otherwise.
				sel_window_draw_sub(app, 8, 205, menu_sel_str_tbl[msg_tbl_tbl[app.selGrp]], menu_sel_ans_str_tbl[msg_tbl_tbl[app.selGrp]], null, keyCntMenuChrSel, (app.selOptSta!=0)?app.show_chr:-1, keyStaMenuChrSel, 0, 0, cur_tbl[app.selGrp]);
			}else{
				sel_window_draw_sub(app, 8, 205, e_menu_sel_str_tbl[msg_tbl_tbl[app.selGrp]], e_menu_sel_ans_str_tbl[msg_tbl_tbl[app.selGrp]], null, keyCntMenuChrSel, (app.selOptSta!=0)?app.show_chr:-1, keyStaMenuChrSel, 0, 0, cur_tbl[app.selGrp]);
			}
		}
		/* それ以外のページだった場合 */
		else {

			// This page is weapon or armor fortify (selGrp 0 or 1) in its list-confirmation state,
			// selSys 1; it returns before the generic selEqu 2 block below.
			if (((app.selGrp == 0) || (app.selGrp == 1))) {
				if ((app.selEqu == 2) && (app.selSys == 1)) {
					string buttonWord; 
					if (japan) {
						// Item numbers at or above 10000 switch the wording from fortify to
						// transmigrate; later blocks test the same threshold.
						buttonWord = (selDestItemNum >= 10000) ? "転生" : "錬成";
					} else {
						buttonWord = (selDestItemNum >= 10000) ? "Transmigrate" : "Fortify";
					}

					// isCur drives both the action button highlight and the list cursor mode: cur
					// is 2 when the focus is on the button side (selOptSta 0), and 0 otherwise.
					bool isGray = (!isActCustomEquip(app));
					bool isCur  = (app.selOptSta == 0);
					
					int  cur = (isCur) ? 2 : 0;

					// Registers a drag area the size of the screen, shifted by the negative screen
					// offsets so it starts at the screen's top-left corner.
					drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);

					// Action button
					if (japan) {
						drawMenuCustomButton(app, string.Format("{0}する", buttonWord), 324, KEY_DIR_4, 310, 70, 100, 5, isCur, isGray, KEY_DIR_10);
					} else {
						drawMenuCustomButton(app, string.Format("{0}", buttonWord), 324, KEY_DIR_4, 310, 70, 100, 5, isCur, isGray, KEY_DIR_10);
					}
					// Description window
					window_draw(app, 6, 96, 948, 74, 4, 1, 100);

					__setColor(app, 16777215);
					setShadowColor(app, 0);

					// The description is read only when the list has entries, because itemIdx
					// indexes have_item_list. For armor, the stored value is first converted with
					// getItemNumHaveAmrList to get the description index.
					if (app.have_item_list_max > 0) {
						if (app.selGrp == 1) {
							idx = getItemNumHaveAmrList(app, app.have_item_list[app.itemIdx]);
						}
						else {
							idx = app.have_item_list[app.itemIdx];
						}

						// Each item has two description rows in the table, at idx * 2 and idx * 2
						// + 1; item 7 uses rows 14 and 15.
						for (i = 0; i < 2; i++) {
							if (japan) {
								drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[((idx * 2) + i)]), 480, 111 + (i * KEY_DIR_18) - 6, 9);
							} else {
								drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[((idx * 2) + i)]), 480, 111 + (i * KEY_DIR_18) - 6, 9);
							}
						}
					}
					
					// Geometry passed to item_list_draw2; it matches the later list pages except
					// that n is 214 here instead of 215.
					m = 86;
					n = 214;
					o = 383;
					p = 74;
					r = 404;
					t = 80;

					if (app.menu_flick_jump_idx >= 0) {
						// Page count is the item count divided by 8 and rounded up: 17 items give
						// (17 + 7) / 8 = 3. While menu_flick_jump_idx is non-negative it sets the
						// page index and the offset is 0; otherwise the page comes from itemIdxSta
						// / 8 with menu_pos_add_x as the offset.
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + (4 * 2) - 1) / (4 * 2), app.menu_flick_jump_idx / (4 * 2), 0, 960);
					} else {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + (4 * 2) - 1) / (4 * 2), app.itemIdxSta / (4 * 2), app.menu_pos_add_x, 960);
					}
					
					if (japan) {
						item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, cur, KEY_DIR_6, 0, 14);
					}else{
						item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, cur, KEY_DIR_6, 0, 14);
					}
					
					
					// Scroll arrows and their touch areas appear only when there are more than 8
					// items. Each arrow moves 0 to 3 pixels, stepping every four ticks of sysTim.
					if (app.have_item_list_max > (4 * 2)) {
						draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						
						draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
					
					// The return keeps the generic selEqu 2 block below from drawing over this
					// page.
					return;
				}
			}
			
			if (((app.selGrp == 0) || (app.selGrp == 1))) {
				if (app.selEqu == 2) {
					// prgWep starts as a per-character value at scr_hensu[269 + show_chr]. For
					// armor, a selSourceListNum of 9990 or more overrides it with the difference,
					// so 9992 gives 2.
					int prgWep = app.scr_hensu[269 + app.show_chr];

					if (((app.selGrp == 1) && (selSourceListNum >= 9990))) {
						prgWep = selSourceListNum - 9990;
					}
					
					/* アイテム名ウィンドウ表示 */
					window_draw(app, 6, 8, 948, 74, 4, 1, 100);
					
					/* パラメータウィンドウ描画 */
					window_draw(app, 6, 88, 948, 110, 4, 4, 100);
					
					__setColor(app, 16777215);
					setShadowColor(app, 0);
					
					int cx;

					// cx is the item of the selected tree node. 10000 or more shows the fixed
					// transmigrate line; 0 to 699 shows two description rows; negative values and
					// 700 to 9999 show no text.
					cx = getNowCtrlItemNumCustomEquip(selIdxCustomEquip);
					if ((cx >= 10000)) {
						if (japan) {
							drawString_sub(app, "転生させます。", 480, KEY_DIR_17, 9);
						} else {
							drawString_sub(app, "Transmigration", 480, KEY_DIR_17, 9);
						}
					} else if (((cx >= 0) && (cx < 700))) {
						for (i = 0; i < 2; i++) {
							if (japan) {
								drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[((cx * 2) + i)]), 480, KEY_DIR_2 + (i * KEY_DIR_16), 9);
							} else {
								drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[((cx * 2) + i)]), 480, KEY_DIR_2 + (i * KEY_DIR_16), 9);
							}
						}
					}

					// selEqu is switched to 0 for weapons or 1 for armor only for the
					// soubi_param_draw call, then put back, so the page state stays at 2 for the
					// rest of this frame and the next.
					if (app.show_equ_sel == 1) {
						int buf_slt = app.selEqu;
						app.selEqu = (app.selGrp != 1) ? 0 : 1;
						soubi_param_draw(app, 6, 88, prgWep, cx);
						app.selEqu = buf_slt;
					} else {
						drawSoubiParam(app, 6, 88, selSourceItemNum, cx);
					}

					__setColor(app, 16777215);
					setShadowColor(app, 0);
					
					/* インフォメーションウィンドウ表示 */
					window_draw(app, 206, 569, 548, KEY_DIR_29, 4, 4, 100);
					
					if (japan) {
						if (app.selGrp == 1) {
							drawString_sub(app, "錬成する防具を選択してください。", 480, 578, 9);
						}
						else {
							drawString_sub(app, "錬成する武器を選択してください。", 480, 578, 9);
						}
					} else {
						if (app.selGrp == 1) {
							drawString_sub(app, "Please choose the armor to fortify.", 480, 578, 9);
						}
						else {
							drawString_sub(app, "Please choose the weapon to fortify.", 480, 578, 9);
						}
					}
					
					m = 524;
					n = 212;
					t = 92;
					
					bool isCur, isGray;
					
					// The derived nodes use key ids from keyStaCustomEquip + 1, and there are
					// keyCntCustomEquip - 1 of them. Node i + 1 sits at x 524, y 212 + i * 92, so
					// i = 2 gives y 396.
					ctr = keyStaCustomEquip + 1;
					int ctrEnd = (keyCntCustomEquip - 1);
					for (i = 0; i < ctrEnd; i++) {
						j = m;
						k = n + (i * t);
						
						cx = getNowCtrlItemNumCustomEquip((i + 1));
						
						// A node counts as current only when the focus is not on the base-button
						// row (actSelBaseButtom false) and selIdxCustomEquip equals its index.
						isCur  = (!actSelBaseButtom && (selIdxCustomEquip == (i + 1)));
						isGray = (isGrayButtomCustomEquip(cx, false));
						
						// The connector uses style 1 for the first node and style 3 for the rest.
						// An extra style 2 line, keyed ctr + 4, is added when isNextIdxCustomEquip
						// reports this node.
						r = (i != 0) ? 3 : 1;
						drawLineCustomButton(app, r, j, k, -1);
						if ((isNextIdxCustomEquip(i))) {
							drawLineCustomButton(app, 2, j, k, ctr + 4);
						}
						drawMenuCustomButton(app, cx, j, k, 100, 1, isCur, isGray, ctr, 0);
						
						ctr++;
					}
					
					m = 80;
					n = 212;
					
					// The base node, index 0, sits at (80, 212) with key keyStaCustomEquip. Its
					// outgoing connector is drawn only when nextIdxCustomEquip.source is not -1.
					ctr = keyStaCustomEquip;
					
					isCur  = (!actSelBaseButtom && (selIdxCustomEquip == 0));
					
					cx = getNowCtrlItemNumCustomEquip(0);
					isGray = (isGrayButtomCustomEquip(cx, false));
					if ((nextIdxCustomEquip.source != -1)) {
						drawLineCustomButton(app, 0, m, n, ctr + 4);
					}
					drawMenuCustomButton(app, cx, m, n, 100, 0, isCur, isGray, ctr, 0);
					
					m = 80;
					n = 328;
					o = 200 * 2;
					t = 82;
					
					__setColor(app, 16776192);
					setShadowColor(app, 0);
					
					if (japan) {
						drawString_sub(app, "消費素材一覧", m + (o / 2), n - 30, 9);
					} else {
						drawString_sub(app, "List of resources used", m + (o / 2), n - 30, 9);
					}
					
					// Materials are those of the selected node's recipe; a null recipe draws none.
					// Entries with num -1 are skipped, and j counts only drawn rows, so rows stay
					// packed at 328 + j * 82.
					cx = getNowCtrlItemNumCustomEquip(selIdxCustomEquip);
					CustomMaterial cm = getClassCustomMaterial(cx);
					
					if (cm != null) {
						isGray = (isGrayButtomCustomEquip(cx, true));
						
						j = 0;
						for (i = 0; i < cm.num.Length; i++) {
							if (cm.num[i] != -1) {
								bool itemGray = isGray;
								int cnt = get_have_item_num(app, cm.num[i], 0);
								int type = (!isGray) ? 100 : KEY_DIR_ANA_ALL;
								// A material is greyed when the whole recipe is greyed or when
								// fewer are held than cm.cnt[i] requires.
								if ((cnt < cm.cnt[i])) {
									type = KEY_DIR_ANA_ALL;
									itemGray = true;
								}
								o = m;
								p = n + (j * t);
								
								drawMenuCustomButton(app, cm.num[i], o, p, type, 3, false, itemGray, -1, cm.cnt[i]);
								j++;
							}
						}
					}
					
					// The return-to-base button is greyed and gets key -1, so it registers no key,
					// when selSourceItemNum already equals node 0's item.
					o = KEY_ALL_WORK_IDX;
					p = KEY_DIR_SHARP;
					m = KEY_DIR_2;
					n = (640 - m - p);
					
					isCur  = (actSelBaseButtom);
					isGray = false;
					ctr = KEY_DIR_10;
					
					cx = getNowCtrlItemNumCustomEquip(0);
					if ((selSourceItemNum == cx)) {
						isGray = true;
						ctr = -1;
					}
					
					if (japan) {
						drawMenuCustomButton(app, "選択元へ", m, n, o, p, 100, 5, isCur, isGray, ctr);
					} else {
						drawMenuCustomButton(app, "Original", m, n, o, p, 100, 5, isCur, isGray, ctr);
					}
					
					/* 錬成・合成時の処理 */
					if ((app.selSys != 0)) {
						int buttonIdx;
						string buttonWord = string.Empty;
						string eButtonEnPast = string.Empty;
						string eButtonWord = string.Empty;
						
						if (japan) {
							if ((selDestItemNum >= 10000)) {
								// buttonIdx picks the menu_sel row for the yes/no prompt. The
								// English branch also fills a verb for the warning sentence and a
								// noun for the completion line; in the Japanese branch those two
								// strings stay empty and are not used.
								buttonIdx = 65;
								buttonWord = "転生";
							} else {
								buttonIdx = USER_KEY_BUTTON_MAX;
								buttonWord = "錬成";
							}
						} else {
							if ((selDestItemNum >= 10000)) {
								buttonIdx = 65;
								buttonWord = "Transmigrate";
								eButtonEnPast = "transmigrate";
								eButtonWord = "Transmigration";
							} else {
								buttonIdx = USER_KEY_BUTTON_MAX;
								buttonWord = "Fortify";
								eButtonEnPast = "fortify";
								eButtonWord = "Fortification";
							}
						}
						
						/* 全画面を半透明状態にする */
						fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
						if (app.selSys < 3) {
							m = KEY_DIR_MENU;
							n = 106;
							
							// The source and destination items are shown side by side, with an
							// arrow between them that moves 0 to 3 pixels from x 462.
							drawMenuCustomButton(app, selSourceItemNum, m, n, 100, 0, false, false, -1, 0);
							m = 516;
							
							drawMenuCustomButton(app, selDestItemNum, m, n, 100, 2, false, false, -1, 0);
							
							draw_ptn(app, 255, 462 + app.sysTim / 4 % 4, 116);
							
							if (japan) {
								sel_window_draw_sub(app, 8, 205, menu_sel_str_tbl[buttonIdx], menu_sel_ans_str_tbl[buttonIdx], null, 2, app.selAsk, 14, 0, 1, 0);
								__setColor(app, 16728878);
								if ((app.selGrp == 1)) {
									drawString_sub(app, string.Format("（{0}するとベース防具・必要素材が消えてしまいます。）", buttonWord), 480, 267, 9);
								}
								else {
									drawString_sub(app, string.Format("（{0}するとベース武器・必要素材が消えてしまいます。）", buttonWord), 480, 267, 9);
								}
							} else {
								sel_window_draw_sub(app, 8, 205, e_menu_sel_str_tbl[buttonIdx], e_menu_sel_ans_str_tbl[buttonIdx], null, 2, app.selAsk, 14, 0, 1, 0);
								__setColor(app, 16728878);
								if ((app.selGrp == 1)) {
									drawString_sub(app, string.Format("(If you {0}, the base armor and the resources used will disappear.)", eButtonEnPast), 480, 267, 9);
								}
								else {
									drawString_sub(app, string.Format("(If you {0}, the base weapon and the resources used will disappear.)", eButtonEnPast), 480, 267, 9);
								}
							}
						} else {
							/* 錬成・合成完了後の項目 */
							window_draw(app, 8, 205, 944, 230, 8, 5, 100);
							__setColor(app, 16777215);
							setShadowColor(app, 0);
							if (japan) {
								drawString_sub(app, string.Format("{0}しました。", buttonWord), 480, 307, 9);
							} else {
								drawString_sub(app, string.Format("{0} complete.", eButtonWord), 480, 307, 9);
							}
							// The prompt icon bobs 0 to 4 pixels, and key 14 covers the whole
							// screen, so a tap anywhere closes the message.
							draw_ptn(app, 214, 902, 355 + app.sysTim / 4 % 5);
							sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
						}
					}
					
					// The return keeps the list pages below from drawing over the fortify tree.
					return;
				}
			}
			
			/* パラメータ表示部分 */
			m = 86;
			// Default list geometry shared by every remaining page: origin (86, 215), cell 383 by
			// 74, column step 404, row step 80.
			n = 215;
			o = 383;
			p = 74;
			r = 404;
			t = 80;
			
			/* アイテム名ウィンドウ表示 */
			window_draw(app, 6, 8, 948, KEY_DIR_27, 4, 1, 100);
			
			__setColor(app, 16777215);
			setShadowColor(app, 0);
			
			/* 武器を選択するページだった場合、ページにタイトルを付加 */
			if (japan) {
				// The title is favorites for selGrp 3 and base armor for selGrp 1. Otherwise it is
				// base weapon, except that selGrp 2 with selEqu 2 gets no title.
				if (app.selGrp == 3) {
					drawString_sub(app, "お気に入り武器", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
				else if (app.selGrp == 1) {
					drawString_sub(app, "ベース防具の選択", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
				else if (((app.selGrp != 2) || (app.selEqu != 2))) {
					drawString_sub(app, "ベース武器の選択", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
			} else {
				if (app.selGrp == 3) {
					drawString_sub(app, "Favorite weapons", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
				else if (app.selGrp == 1) {
					drawString_sub(app, "Base Armor Selection", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
				else if (((app.selGrp != 2) || (app.selEqu != 2))) {
					drawString_sub(app, "Base Weapon Selection", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
			}
			
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
			
			/* 武器表示の場合のリストウィンドウ描画 */
			if (((app.selGrp == 0) || (app.selGrp == 1) || (app.selGrp == 3))) {
				/* 武器名専用ウィンドウ描画 */
				window_draw(app, 6, 61, 948, 86, 4, 4, 100);
				if ((app.selEqu == 2)) {
					
					wep_name_draw(app, app.have_item_list[app.itemIdx], 480, KEY_DIR_2, 0, 9);
					
					// The icon and option id j come from one of three encodings. Armor goes
					// through getItemNumHaveAmrList with j = -1. Entries of 150 or more index
					// arrays at 514 and 1694 by entry - 150. Smaller entries pack into
					// scr_hensu[1700 + entry], where the low byte + 100 is the item and the next
					// byte is the option: a packed 0x0305 gives item 105 and option 3.
					if ((app.selGrp == 1)) {
						i = getItemNumHaveAmrList(app, app.have_item_list[app.itemIdx]);
						i = get_item_icon(i);
						j = -1;
					} else if ((app.have_item_list[app.itemIdx] >= 150)) {
						i = get_item_icon(app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)]);
						j = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
					}
					
					else {
						i = (short)((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] & 255) + 100);
						i = get_item_icon(i);
						j = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 255);
					}
					
					draw_ptn_sub2(app, i, KEY_DIR_13, 60 + 6, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
					
					// j = -1 means there is no option, so the attack, level and experience panel
					// is skipped.
					if ((j != -1)) {
						draw_ptn(app, 264, KEY_DIR_8, 118);
						
						if ((app.have_item_list[app.itemIdx] >= 150)) {
							// The attack bonus is drawn only when positive. u is the experience
							// needed for the next level, computed with custom_add_lv included.
							i = get_equ_wep_atk(app, (app.have_item_list[app.itemIdx] - 150), 2);
							if ((i > 0)) {
								if (japan) {
									drawString_sub(app, "＋", 61 + 10, 76, 8);
								} else {
									drawString_sub(app, "+", 61 + 10, 76, 8);
								}
								draw_kazu_str_sub(app, i, 1, 125 + 10, 76, 1, 8, KEY_DIR_2);
							}
								
							u = get_equ_wep_next_exp(app, app.have_item_list[app.itemIdx] - 150, (int)app.custom_add_lv);
						}
							
						else {
							i = get_have_wep_atk(app, app.have_item_list[app.itemIdx], 2);
							if ((i > 0)) {
								if (japan) {
									drawString_sub(app, "＋", 61 + 10, 76, 8);
								} else {
									drawString_sub(app, "+", 61 + 10, 76, 8);
								}

								draw_kazu_str_sub(app, i, 1, 125 + 10, 76, 1, 8, KEY_DIR_2);
							}
								
							u = get_have_wep_next_exp(app, app.have_item_list[app.itemIdx], (int)app.custom_add_lv);
						}
						k = (int)app.custom_add_lv;
						l = get_wep_param(app, j, 1);
						
						// When levels are being added, a second "+k" follows the first. i becomes
						// 5 whenever the attack bonus was nonzero, which shifts the second value
						// by KEY_DIR_2 * 5; with a zero bonus it sits just after the base x.
						if ((k > 0)) {
							if ((i != 0)) {
								i = 5;
							}
							
							__setColor(app, 65535);
							if (japan) {
								drawString_sub(app, "＋", 61 + 10 + (KEY_DIR_2 * i) + 4, 76, 8);
							} else {
								drawString_sub(app, "+", 61 + 10 + (KEY_DIR_2 * i) + 4, 76, 8);
							}
							draw_kazu_str_sub(app, k, 1, 61 + 10 + (KEY_DIR_2 * (i + 4)), 76, 1, 8, KEY_DIR_2);
						}
						
						__setColor(app, 16777215);
						// When option parameter l plus the added levels reaches 999, placeholders
						// replace both numbers. Otherwise current experience is base + added -
						// subtracted, shown over u.
						if ((l + k >= 999)) {
							minus_draw_str(app, 137, 113, 3, 1, 8, KEY_DIR_2);
							if (japan) {
								drawString_sub(app, "／", 157, 113, 8);
							} else {
								drawString_sub(app, "/", 157, 113, 8);
							}
							minus_draw_str(app, 209, 113, 3, 1, 8, KEY_DIR_2);
						} else {
							i = (int)(app.custom_base_exp + (app.custom_add_exp - app.custom_sub_exp));
							draw_kazu_str_sub(app, i, 1, 137, 113, 1, 8, KEY_DIR_2);
							if (japan) {
								drawString_sub(app, "／", 157, 113, 8);
							} else {
								drawString_sub(app, "/", 157, 113, 8);
							}
							draw_kazu_str_sub(app, u, 1, 209, 113, 1, 8, KEY_DIR_2);
						}
						
						wep_option_draw(app, 257, 61, j, 1);
					}
					
					// This list shows shop_item_list with mnuMax, menu_idx_start and menu_csr, a
					// separate list and cursor from have_item_list and itemIdx.
					if ((app.menu_flick_jump_idx >= 0)) {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax + (4 * 2) - 1) / (4 * 2), app.menu_flick_jump_idx / (4 * 2), 0, 960);
					} else {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax + (4 * 2) - 1) / (4 * 2), app.menu_idx_start / (4 * 2), app.menu_pos_add_x, 960);
					}

					if (japan) {
						item_list_draw2(app, m, n, o, p, r, t, app.shop_item_list, item_nam_tbl, app.menu_idx_start, (4 * 2), app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_1, 0, 14);
					} else {
						item_list_draw2(app, m, n, o, p, r, t, app.shop_item_list, e_item_nam_tbl, app.menu_idx_start, (4 * 2), app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_1, 0, 14);
					}
						
					if ((app.mnuMax > (4 * 2))) {
						draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						
						draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
					
				}
				
				
				else {
					
					/* アイテム表示 */
					if ((app.menu_flick_jump_idx >= 0)) {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + (4 * 2) - 1) / (4 * 2), app.menu_flick_jump_idx / (4 * 2), 0, 960);
					} else {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + (4 * 2) - 1) / (4 * 2), app.itemIdxSta / (4 * 2), app.menu_pos_add_x, 960);
					}
					
					if (((app.selGrp == 3))) {
						if (japan) {
							item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, 0, KEY_DIR_3, 0, 14);
						}else{
							item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, 0, KEY_DIR_3, 0, 14);
						}
					}
					else {	
						if (japan) {
							item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
						}else{
							item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
						}
					}
					
					if ((app.have_item_list_max > (4 * 2))) {
						draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						
						draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
				}
				
				__setColor(app, 16777215);
				if ((app.selEqu == 2)) {
					/* インフォメーションウィンドウ表示 */
					window_draw(app, 206, 569, 548, KEY_DIR_29, 4, 4, 100);
					
					if (japan) {
						drawString_sub(app, "素材となる武器を選択してください。（複数可）", 480, 578, 9);
					} else {
						drawString_sub(app, "Please select the Material Weapon(s).", 480, 578, 9);
					}
					
					// The confirm button's attribute gets bit 16384 and style 4 when selOpt is
					// nonzero and sys_save[KEY_DIR_17] is set. The bit is cleared again while a
					// dialog is open (selSys nonzero), but the style stays.
					i = KEY_DIR_2;
					j = 0;
					if (((app.selOpt != 0) && (app.sys_save[KEY_DIR_17] != 0))) {
						i |= 16384;
						j = 4;
						__setColor(app, 16776960);
						
						if (((app.selSys != 0))) {
							i &= ~16384;
						}
					}
					
					draw_win_cur_area(app, KEY_DIR_25, 555, 140, 70, i, j, 100, 20L);
					if (japan) {
						// The label is select-all while shop_all_price is 0 or below, and confirm
						// once it is positive.
						if ((app.shop_all_price <= 0)) {
							__setColor(app, 65535);
							drawString_sub(app, "全選択", 109, 577, 9);
						} else {
							drawString_sub(app, "決　定", 109, 577, 9);
						}
					} else {
						if ((app.shop_all_price <= 0)) {
							__setColor(app, 65535);
							drawString_sub(app, "Select all", 109, 577, 9);
						} else {
							drawString_sub(app, "Confirm", 109, 577, 9);
						}
					}

				} else {
					/* 決定時としての注意表示 */
					if (japan) {
						if ((app.selGrp == 3)) {
							window_draw(app, 206, 569, 548, KEY_DIR_29, 4, 1, 100);
							drawString_sub(app, "お気に入り登録する武器を選択してください。", 480, 578, 9);
						} else if ((app.selGrp == 1)) {
							window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);
							drawString_sub(app, "ベースとなる防具を選択してください。", 480, 578, 9);
						} else {
							window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);
							drawString_sub(app, "ベースとなる武器を選択してください。", 480, 578, 9);
						}
					} else {
						if ((app.selGrp == 3)) {
							window_draw(app, 206, 569, 548, KEY_DIR_29, 4, 1, 100);
							drawString_sub(app, "Please choose the weapon to set as a favorite.", 480, 578, 9);
						} else if ((app.selGrp == 1)) {
							window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);
							drawString_sub(app, "Please choose the base armor.", 480, 578, 9);
						} else {
							window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);
							drawString_sub(app, "Please choose the base weapon.", 480, 578, 9);
						}
					}
					
					// The description index uses the same three encodings as the icon above, but
					// without get_item_icon.
					if (((app.have_item_list_max > 0))) {
						if ((app.selGrp == 1)) {
							i = getItemNumHaveAmrList(app, app.have_item_list[app.itemIdx]);
						}

						else if ((app.have_item_list[app.itemIdx] >= 150)) {
							i = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)];
						}
						
						else {
							i = (short)((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] & 255) + 100);
						}
						
						
						for (j = 0; j < 2; j++) {
							if (japan) {
								drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[((i * 2) + j)]), 480, 76 + (j * KEY_DIR_18) - 6, 9);
							} else {
								drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[((i * 2) + j)]), 480, 76 + (j * KEY_DIR_18) - 6, 9);
							}
						}
					}
				}
				
				/* 選択ウィンドウ描画 */
				if ((app.selSys != 0)) {
					/* 全画面を半透明状態にする */
					fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
					
					// Below 3 is the amalgamation confirmation with its warning. Any other nonzero
					// value shows the completion message and a full-screen key 14 to close it.
					if (app.selSys < 3) {
						if (japan) {
							sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_21], menu_sel_ans_str_tbl[KEY_DIR_21], 2, app.selAsk, 14, 0);
							__setColor(app, 16728878);
							drawString_sub(app, "（素材武器は合成してしまうと消えてしまいます。）", 480, 267, 9);
						}else{
							sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_21], e_menu_sel_ans_str_tbl[KEY_DIR_21], 2, app.selAsk, 14, 0);
							__setColor(app, 16728878);
							drawString_sub(app, "(When Material Weapons are amalgamated, they disappear.)", 480, 267, 9);
						}
					} else {
						/* 合成完了後の項目 */
						window_draw(app, 8, 205, 944, 230, 8, 5, 100);
						__setColor(app, 16777215);
						setShadowColor(app, 0);
						if (japan) {
							drawString_sub(app, "合成しました。", 480, 307, 9);
						} else {
							drawString_sub(app, "Amalgamated.", 480, 307, 9);
						}
						draw_ptn(app, 214, 902, 355 + app.sysTim / 4 % 5);
						sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
					}
				}
				
				// The return keeps the slot-change page below from drawing over the list.
				return;
			}
			
			
			
			/* 防具表示 */
			if ((app.selEqu == 2)) {
				/* 素材ウィンドウ描画 */
				window_draw(app, 106, 61, 747, 86, 4, 4, 100);
					
				wep_name_draw(app, app.have_item_list[app.itemIdx], 480, KEY_DIR_2, 0, 9);
				
				// The option id uses the same split as the list page: entries of 150 or more read
				// scr_hensu[1694 + entry - 150], and smaller ones take bits 8 to 15 of
				// scr_hensu[1700 + entry].
				if ((app.have_item_list[app.itemIdx] >= 150)) {
					k = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
				} else {
					k = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 255);
				}
				
				wep_option_draw(app, 106, 61, k, 2);
				
				
				/* アイテム表示 */
				if ((app.menu_flick_jump_idx >= 0)) {
					// Material candidates come from shop_item_list, and held bases come from
					// have_item_list, each with its own count and cursor.
					page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax + (4 * 2) - 1) / (4 * 2), app.menu_flick_jump_idx / (4 * 2), 0, 960);
				} else {
					page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax + (4 * 2) - 1) / (4 * 2), app.menu_idx_start / (4 * 2), app.menu_pos_add_x, 960);
				}
				
				if (japan) {
					item_list_draw2(app, m, n, o, p, r, t, app.shop_item_list, item_nam_tbl, app.menu_idx_start, (4 * 2), app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_2, 0, 14);
				}else{
					item_list_draw2(app, m, n, o, p, r, t, app.shop_item_list, e_item_nam_tbl, app.menu_idx_start, (4 * 2), app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_2, 0, 14);
				}
					
				if ((app.mnuMax > (4 * 2))) {
					draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					
					draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
				}
			}
			
			else {
				window_draw(app, 6, 61, 948, 86, 4, 4, 100);
				
				/* アイテム表示 */
				if ((app.menu_flick_jump_idx >= 0)) {
					page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + (4 * 2) - 1) / (4 * 2), app.menu_flick_jump_idx / (4 * 2), 0, 960);
				} else {
					page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + (4 * 2) - 1) / (4 * 2), app.itemIdxSta / (4 * 2), app.menu_pos_add_x, 960);
				}
				
				if (japan) {
					item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
				}else{
					item_list_draw2(app, m, n, o, p, r, t, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, (4 * 2), app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
				}
				
				if ((app.have_item_list_max > (4 * 2))) {
					draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);

					draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
				}
			}
			
			__setColor(app, 16777215);
			if ((app.selEqu == 2)) {
				/* インフォメーションウィンドウ表示 */
				window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 4, 100);
				
				if (japan) {
					drawString_sub(app, "素材を選択してください。", 480, 578, 9);
				} else {
					drawString_sub(app, "Please choose the material.", 480, 578, 9);
				}
			}
			
			else {
				/* インフォメーションウィンドウ表示 */
				window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);
				if (japan) {
					drawString_sub(app, "ベースとなる武器を選択してください。", 480, 578, 9);
				}else{
					drawString_sub(app, "Please choose the base weapon.", 480, 578, 9);
				}
				
				// The description index is guarded by have_item_list_max for the same reason as
				// above: itemIdx has nothing to index in an empty list.
				if (((app.have_item_list_max > 0))) {
					__setColor(app, 16777215);
					if ((app.have_item_list[app.itemIdx] >= 150)) {
						i = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)];
					}else {
						i = (short)((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] & 255) + 100);
					}
					
					
					for (j = 0; j < 2; j++) {
						if (japan) {
							drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[((i * 2) + j)]), 480, 76 + (j * KEY_DIR_18) - 6, 9);
						} else {
							drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[((i * 2) + j)]), 480, 76 + (j * KEY_DIR_18) - 6, 9);
						}
					}
				}
			}
			
			
			/* 選択ウィンドウ描画 */
			if ((app.selSys != 0)) {
				/* 全画面を半透明状態にする */
				fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
				
				/* ここで対象となるアイテム */
				if (((app.selSys < 3) || (app.selSys == 6) || (app.selSys == 7) || (app.selSys == 11))) {
					window_draw(app, 6, 8, 948, KEY_DIR_27, 4, 1, 100);
					
					window_draw(app, 106, 61, 747, 86, 4, 4, 100);
					__setColor(app, 16777215);
					wep_name_draw(app, app.have_item_list[app.itemIdx], 480, KEY_DIR_2, 0, 9);
					
					if ((app.have_item_list[app.itemIdx] >= 150)) {
						k = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
					}
					
					else {
						k = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 255);
					}
					
					wep_option_draw(app, 106, 61, k, 2);
					
					/* 選択肢描画 */
					if ((app.shop_item_list[app.menu_csr] == 9999)) {
						if ((app.selSys == 6)) {
							if (japan) {
								sel_window_draw_sub(app, 8, 205, menu_sel_str_tbl[KEY_DIR_MENU], menu_sel_ans_str_tbl[KEY_DIR_MENU], null, app.selPos, app.selItm, 14, 0, 1, 0);
							} else {
								sel_window_draw_sub(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_MENU], e_menu_sel_ans_str_tbl[KEY_DIR_MENU], null, app.selPos, app.selItm, 14, 0, 1, 0);
							}
						} else {
							if (japan) {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_23], menu_sel_ans_str_tbl[61], 3, app.selAsk, 14, 0);
							} else {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_23], e_menu_sel_ans_str_tbl[61], 3, app.selAsk, 14, 0);
							}

						}
						__setColor(app, 16728878);
						if (japan) {
							drawString_sub(app, "（効果の削除を行うと、やり直す事はできません。）", 480, 267, 9);
						}else{
							drawString_sub(app, "(If you delete the effect, you cannot redo it.)", 480, 267, 9);
						}

						__setColor(app, 16777215);
						
					}
					else {
						
						// selSys 11 uses the two-choice prompt answered through selItm. Other add
						// states use the three-choice prompt answered through selAsk.
						if ((app.selSys == 11)) {
							if (japan) {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_22], menu_sel_ans_str_tbl[KEY_DIR_22], 2, app.selItm, 14, 0);
							} else {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_22], e_menu_sel_ans_str_tbl[KEY_DIR_22], 2, app.selItm, 14, 0);
							}
						}

						else {
							if (japan) {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[62], menu_sel_ans_str_tbl[61], 3, app.selAsk, 14, 0);
							} else {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[62], e_menu_sel_ans_str_tbl[61], 3, app.selAsk, 14, 0);
							}
						}
						
						__setColor(app, 16728878);
						if (japan) {
							drawString_sub(app, "（効果の追加を行うと、使用したアイテムが消えてしまいます。）", 480, 267, 9);
						}else{
							drawString_sub(app, "(If you add an effect, the used item will disappear.)", 480, 267, 9);
						}
						__setColor(app, 16777215);
					}
					
				}
				
				else {
					window_draw(app, 8, 205, 944, 230, 8, 5, 100);
					// Results by value: 4 is no free slot, 5 or 8 is nothing to delete, 9 is at
					// max level, 10 is an element mismatch, and anything else reports deleted or
					// set, depending on whether the 9999 entry is under the cursor.
					if ((app.selSys == 4)) {
						__setColor(app, 16777215);
						setShadowColor(app, 0);
						if (japan) {
							drawString_sub(app, "空きスロットがありません。", 480, 307, 9);
						} else {
							drawString_sub(app, "No free slots.", 480, 307, 9);
						}
					}
					
					else if (((app.selSys == 5) || (app.selSys == 8))) {
						__setColor(app, 16777215);
						setShadowColor(app, 0);
						if (japan) {
							drawString_sub(app, "削除するスロットがありません。", 480, 307, 9);
						}else{
							drawString_sub(app, "No slots to delete.", 480, 307, 9);
						}
					}

					else if ((app.selSys == 9)) {
						__setColor(app, 16777215);
						setShadowColor(app, 0);
						if (japan) {
							drawString_sub(app, "これ以上レベルアップできません。", 480, 307, 9);
						}else{
							drawString_sub(app, "Level cannot be raised any higher!", 480, 307, 9);
						}
					}
					
					else if ((app.selSys == 10)) {
						__setColor(app, 16777215);
						setShadowColor(app, 0);
						if (japan) {
							drawString_sub(app, "属性が違うので設定できません。", 480, 307, 9);
						}else{
							drawString_sub(app, "Cannot be set: elements do not match.", 480, 307, 9);
						}
					}
					
					else {
						__setColor(app, 16777215);
						setShadowColor(app, 0);
						if ((app.shop_item_list[app.menu_csr] == 9999)) {
							if (japan) {
								drawString_sub(app, "削除しました。", 480, 307, 9);
							}else{
								drawString_sub(app, "Deleted.", 480, 307, 9);
							}
						}
						
						else {
							if (japan) {
								drawString_sub(app, "設定しました。", 480, 307, 9);
							}else{
								drawString_sub(app, "Set.", 480, 307, 9);
							}
						}
					}
					
					// Every result message ends the same way: an icon bobbing 0 to 4 pixels and a
					// key 14 covering the screen to close it.
					draw_ptn(app, 214, 902, 355 + app.sysTim / 4 % 5);
					sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
				}
			}
		}
		
		return;
	}
}
