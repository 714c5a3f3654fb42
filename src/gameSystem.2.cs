/*
 * Composes one frame of game UI. cock_wrt takes a bit mask of CON2_ layer requests, draws the
 * requested layers back to front and returns the mask of layers it handled. The order is
 * background and battle status strip, screen tint and blackout, menus, party row and item-use
 * dialogs, battle result, shop, character busts, message window and text. Several steps rewrite
 * flg along the way, so an earlier layer can suppress or enable a later one. Timers kept in app
 * (draw_stat_str_chg_tim, data_FlgHalfDrawAlphaWait, mini_map_wait) step down here, so each call
 * counts as one frame for them.
 */
using System;

public partial class gameSystem {

	/// <summary>
	/// Returns the OR of every CON2_ bit whose section ran, plus any bits callees left in
	/// app.clrDrw. A bit can appear in the result even when that layer was hidden, as with CON2_MW
	/// after a game-over background.
	/// </summary>
	private int cock_wrt(GameLib app, int flg) {
		int ret;
		int hue;
		int px;
		int py;

		int pyb;
		int pyc;

		int qIn;
		int qOut;
		int qL;
		int qO;
		int sub;
		int th;
		int ty;
		int wp1;
		int wp2;
		int ply_no;
		int and_pt;

		// Cleared on entry so that only bits set during this call are merged into the return value
		// at the end.
		app.clrDrw = 0;
		app.draw_name_flg = false;
		ret = 0;

		//背景および画面クリアの描画
		if ((flg & CON2_BG) != 0) {
			// Nothing is drawn for this bit here; it is only reported back as handled.
			ret |= CON2_BG;
		}
		if ((flg & CON2_BG2) != 0) {
			if (app.gamPha == (int)GAME_PHASE.GAME_PHASE_MAIN || app.gamPha == (int)GAME_PHASE.GAME_PHASE_DEM || app.gamPha == (int)GAME_PHASE.GAME_PHASE_BTL) {
				if (!app.btl_result_flg && app.btl_jump != 1 && !app.btl_end_flg) {
					// A full-screen white window appears only during these two intro phases. Its
					// height is widened by 2*screen_ofy and its top raised by 5+screen_ofy, so it
					// still covers the screen when the view is offset.
					if (app.btl_pha == (int)BTL_PHA.BTL_AC_IN || app.btl_pha == (int)BTL_PHA.BTL_SLP_IN) {
						window_draw(app, 0, -5 - screen_ofy, 960, 650 + screen_ofy * 2, (int)WINDOW_PARTS.WP_WHITE, 11, 100);
					}
					// The battle status strip is centred on the party size. With btl_ply_max = 3
					// its left edge is 384 - 192 + KEY_DIR_SC_DN and its width is 561. Each unit
					// of command_ini_wait_time lifts it 70 px, so it slides in as that count
					// drops. The status is drawn between two window_draw calls with different part
					// flags, so one layer sits under it and one over it.
					window_draw(app, 384 - (app.btl_ply_max - 1) * 96 + KEY_DIR_SC_DN, -screen_ofy - app.command_ini_wait_time * 70, 187 * app.btl_ply_max, 90, (int)WINDOW_PARTS.WP_WHITE_I, 1, 100);
					ply_stat_one_draw_sub(app, 384 - (app.btl_ply_max - 1) * 96 - 3, -screen_ofy - app.command_ini_wait_time * 70, 1);
					window_draw(app, 384 - (app.btl_ply_max - 1) * 96 + KEY_DIR_SC_DN, -screen_ofy - app.command_ini_wait_time * 70, 187 * app.btl_ply_max, 90, 4096, 1, 100);
					// This timer only runs down while the status strip is actually drawn, and it
					// stops at zero.
					if (app.draw_stat_str_chg_tim != 0) {
						app.draw_stat_str_chg_tim--;
					}
				}
			}

			// With a game-over background the message window is removed from flg, so the window
			// block near the end is skipped, but CON2_MW is still reported as handled.
			if ((flg & CON2_GAMEOVER_BG) != 0) {
				flg &= ~CON2_MW;
				ret |= CON2_MW;
			}
			ret |= CON2_BG2;
		}

		//メッセージコードの設定
		if ((flg & CON2_MS) != 0) {
			scr_msg_code_set(app);
			// Only the low 7 bits pick the effect number; bit 128 is tested separately near the
			// end. For the listed effect numbers the message window is suppressed unless
			// mov_next_flg is set.
			int efe_no = app.efe_draw_flg & 127;
			if (efe_no == 2 || efe_no == 3 || efe_no == 1 || efe_no == 14 || efe_no == KEY_DIR_SC_DN || efe_no == KEY_DIR_2 || efe_no == KEY_DIR_1) {
				if (!app.mov_next_flg) {
					flg &= ~CON2_MW;
				}
			}
			ret |= CON2_MS;
		}

		// scr_flg[255] enables a full-screen tint and doubles as the blend mode: its value minus 1
		// goes into shared_data.alpha_mode for this fill only.
		if ((app.scr_flg[255] != 0)) {//画面のエフェクト
			if (app.gamPha ==(int)GAME_PHASE.GAME_PHASE_MAIN || app.gamPha ==(int)GAME_PHASE.GAME_PHASE_DEM) {
				if ((app.cptDrw & CON2_NODRAW_HALF_ALPHA) == 0) {
					int alpha;
					shared_data.alpha_mode = (sbyte)(app.scr_flg[255] - 1);
					// The tint colour is read as a 24-bit RGB value from scr_hensu slot 262. The
					// alpha percentage in scr_flg[310] is scaled to 0..255 and packed into the top
					// byte. For example, 50 gives 50*255/100 = 127.
					hue = sint_get(app, app.scr_hensu, 262);
					alpha = app.scr_flg[310] * 255 / 100; //半透明度
					fillRectRGB(0, 0, 960, 640, ((hue) & 255) | ((hue >> 8) & 255) << 8 | ((hue >> 16) & 255) << 16 | ((alpha)& 255)<<24 , 0, 1);
					// Fade over data_FlgHalfDrawAlphaWait frames. While more than one frame
					// remains, Work grows by Add and the percentage is Work / 4096, so Work holds
					// 12 fraction bits; an Add of 4096*5 raises the alpha 5 percent per frame. On
					// the last frame the value snaps to Obj, and a target of 0 turns the tint off.
					if (app.data_FlgHalfDrawAlphaWait > 0) {
						if (app.data_FlgHalfDrawAlphaWait == 1) {
							app.scr_flg[310] = (sbyte)app.data_FlgHalfDrawAlphaObj;
							if (app.scr_flg[310] == 0) {
								app.scr_flg[255] = (sbyte)0;
							}
						} else {
							app.data_FlgHalfDrawAlphaWork += app.data_FlgHalfDrawAlphaAdd;
							// The result is stored as sbyte, so the percentage has to stay within
							// -128..127; the 0..100 range used above fits.
							app.scr_flg[310] = (sbyte)(app.data_FlgHalfDrawAlphaWork / (float)(1 << 12));
						}
						app.data_FlgHalfDrawAlphaWait--;
					}
					// The blend mode is reset before flushing so that later draws in this frame
					// are not blended.
					shared_data.alpha_mode = 0;
					i3d_flush(app);
					// The mini map is only drawn after a tint pass, and only when no menu, screen
					// lock, message wait or scr_hensu[301] flag is active.
					if (app.mnuFlg == 0 && !Scr_lock_chk(app) && app.scr_msg_wait == 0 && app.scr_hensu[301] == 0 ) {
						mini_map_draw(app);
					}
				}
			}
		}
		// Value 2 blacks out the screen and value 4 whites it out. Either one only applies in the
		// main and demo phases with no menu open.
		if (app.scr_flg[59] == 2 ||app.scr_flg[59] == 4) { //画面全体のブラックアウト制御
			if (app.gamPha ==(int)GAME_PHASE.GAME_PHASE_MAIN || app.gamPha ==(int)GAME_PHASE.GAME_PHASE_DEM) {
				if (app.mnuFlg == 0) {
					if (app.scr_flg[59] == 2) {
						__setColor(app, 0);
					}else{
						__setColor(app, 0xffffff); //RCOL
					}
					_fillRect(0, 0, 960, 640);
				}
			}
		}

		/********************/
		/*kakinshop menu*/
		/********************/
		if ((flg & CON2_KKN) !=0) {
			// Clears the bits of mask 1064 from flg before the shop menu is drawn. kakin_menu_draw
			// gets the reduced mask, and later sections in this call that test those bits are
			// skipped.
			flg &= ~1064;
			kakin_menu_draw(app, flg);
			ret |=CON2_KKN;
		}

		//メインメニューの描画
		if ((flg & CON2_MN) !=0 && app.kakin_shop_flg == 0) {
			// The main menu is skipped while the kakin shop is open. When CON2_KAKINSHOP_FLG is
			// requested, CON2_MN is drawn but left out of the result.
			menu_main_draw(app, 0, flg);

			if ((flg & CON2_KAKINSHOP_FLG) == 0) {
				ret |= CON2_MN;
			}
		}

		//装備等メニュー終了
		if ((flg & CON2_MX) != 0) {
			menu_exec(app, 1);
			ret |= CON2_MX;
		}

		/*//↓↓↓装備画面パーティステータス部分ここから↓↓↓*/
		if ((flg & (CON2_EM_P | CON2_IM_P)) != 0) {
			//各キャラクター情報
			int[] table_ptn_flick = {396, 318, 238, 160, 80};
			// x positions come from the member count returned by player_num_get, which must be
			// 1..5 to index the five-entry table. With 3 the members sit at 238, 396 and 554, 158
			// px apart.
			for (int i = 0; i < app.player_max; i++) {
				px = table_ptn_flick[player_num_get(app) - 1] + i * 158;
				py = 538;
				qOut = 4096;
				qIn = 0;
				// The highlight is shown only when sys_save[KEY_DIR_17] is nonzero. Modes IZM4 and IZM5
				// highlight every member.
				if (app.selUse == i || app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM4 ||app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM5) {
					if (app.sys_save[KEY_DIR_17] != 0) {
						qIn = 1;
					}
				}
				// In IZM4 and IZM5 the highlight argument is a literal 1, so every member is drawn
				// highlighted whatever sys_save[KEY_DIR_17] holds. Other modes pass qIn from the
				// check above.
				if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM4 || app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM5) {
					ply_stat_one_draw(app, px, py, i, 6, 1);
				} else {
					ply_stat_one_draw(app, px, py, i, 6, qIn);
				}

				//外枠
				if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM3 || app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM4) {
					// In IZM3 and IZM4 an extra frame marks the member in app.show_chr.
					if (i ==  app.show_chr) {
						window_draw(app, px, py, 60, 92, (int)WINDOW_PARTS.SYS_BTL_SKILL_WP_R, 11, 100);
					}
				}
			}

			/*//アイテム使用表示*/
			if (app.use_item_wait_cnt != 0) {
				//使い切りの表示
				fillRectRGB(0, 0, 960, 544, 0x7f000000, 0, 1);
				window_draw(app, 8, 205, 944, 230, 8, 5, 100);
				setFont(0, (int)WINDOW_PARTS.WP_WHITE); //字サイズ変更
				__setColor(app, 0xff432e); //RCOL
				setShadowColor(app, 0);
				string str;
				// IZM1 and IZM2 are item uses and report the named item as used up; every other
				// mode is a skill and reports that MP ran out.
				if (app.item_use_mode == (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM1 || app.item_use_mode == (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM2) {
					if (japan) {
						str = string.Format("{0}を使い切りました｡", item_nam_tbl[app.use_item_num]);
					} else {
						str = string.Format("{0} used up.", e_item_nam_tbl[app.use_item_num]);
					}
					drawString_sub(app, str, 480, 307, 9);
				} else {
					if (japan) {
						drawString_sub(app, "ＭＰが足りなくなりました。", 480, 307, 9);
					} else {
						drawString_sub(app, "No longer enough MP.", 480, 307, 9);
					}
				}
				// The next-page marker bobs: sysTim/4%5 moves it through y 355..359, one step
				// every 4 ticks. The NEXT key area covers the whole screen, so a tap anywhere
				// advances.
				draw_ptn(app, 214, 860, 355 + app.sysTim / 4 % 5);
				sys_key_req((int)SYS_KEY.SYS_KEY_NEXT, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
				setFont(0, (int)FONT_SIZE.FONT_SIZE_18);    //字サイズ変更
			} else {
				// The target-selection panel is only drawn while no dialog is up.
				if (app.dialogFlg == 0) {
					fillRectRGB(0, 0, 960, 534, 0x7f000000, 0, 1);
					// スキル使用時の確認表示
					if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM4 || app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM5) {
						int u = app.selUse;
						// When max_use_flg is 2, -1 is passed as the cursor index in place of
						// selUse.
						if (app.max_use_flg == 2) {
							u = -1;
						}
						if (japan) {
							// IZM5 uses message row MENU_SEL_STR_63 when the item's column 2
							// equals ITEM_EX_WORK_4_1; every other case uses row 11. The English
							// branch below makes the same choice.
							if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM5 && item_dat_tbl[app.use_item_num][2] == (int)Item_EX_Work4.ITEM_EX_WORK_4_1) {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_63], menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_63], 2, u, 14, 0);
							} else {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[11], menu_sel_ans_str_tbl[11], 2, u, 14, 0);
							}
						} else {
							if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM5 && item_dat_tbl[app.use_item_num][2] == (int)Item_EX_Work4.ITEM_EX_WORK_4_1) {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_63], e_menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_63], 2, u, 14, 0);
							} else {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[11], e_menu_sel_ans_str_tbl[11], 2, u, 14, 0);
							}
						}
					} else if ((flg & CON2_EM) != 0) {
						//装備等共通
						if (app.genFlg != 0) {
							//特性（自動回復）専用
							window_draw(app, 8, 205, 944, 230, 8, 5, 100);
							// Maps the sign of selOpt to the variant passed to menu_bup_draw_sub:
							// positive gives 3, negative gives 1, and zero gives 0.
							sub = 0;
							if (app.selOpt > 0) {
								sub = 3;
							} else if (app.selOpt < 0) {
								sub = 1;
							}
							menu_bup_draw_sub(app, 14, 211, app.genFlg, 5, sub, 0, 0, -1);
							__setColor(app, 0xffffff); //RCOL
							setShadowColor(app, 0);
							drawString_sub(app, get_chr_name(app, app.genFlg), 281, 250, 8);
							for (px = 0; px < 2; px++) {
								// genFlg is 1-based, so its row is genFlg-1. Each option state
								// owns two adjacent columns starting at selOptSta*2; for selOptSta
								// 2 the lines come from columns 4 and 5.
								drawString_sub(app, get_pname_chg(app, pre_response_tbl[app.genFlg - 1][(app.selOptSta << 1) + px]), 281, 284 + px * 32, 8);
							}
							draw_ptn(app, 212, 282, 356);
							draw_ptn(app, 213, 468, 356);
							// The gauge shows the stored regen value for this character (slot
							// AUT_REGEN03 + genFlg - 1) plus the pending change genCnt. It is
							// clamped to 0..VALUE_MAX_100 before both the gauge and the number use
							// it.
							sub = app.scr_hensu[(int)GAME_HENSU_2_E.AUT_REGEN03 + app.genFlg - 1] + app.genCnt;

							if (sub < 0) {
								sub = 0;
							}else if (sub > (int)VALUE_MAX.VALUE_MAX_100) {
								sub = (int)VALUE_MAX.VALUE_MAX_100;
							}

							stat_gage_draw(app, sub, (int)VALUE_MAX.VALUE_MAX_100, 326, 363, (int)STAT_GAGE.STAT_GAGE_4);

							draw_kazu_str_sub(app, sub, 1, 548, 362, 1, 8, 13);

							if (app.selEqu == (int)V_ARRANGE_CHR.V_ARRANGE_CHR_NON && app.genCnt == app.selOpt) {/*//自動回復設定中は[決]ボタン非表示*/
								draw_ptn(app, 214, 860, 355 + app.sysTim / 4 % 5);
								sys_key_req((int)SYS_KEY.SYS_KEY_NEXT, -screen_ofx, 0, screen_width, 640, 1, 2);
							}
						} else {
							if (japan) {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_36], menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_36], app.player_max, app.selUse, 14, 0);
							} else {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_36], e_menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_36], app.player_max, app.selUse, 14, 0);
							}
						}

					} else {//付加能力説明＆所持数
						//所持数の表示
						int u = app.selUse;
						if (app.max_use_flg == 2) {
							u = -1;
						}
						if (japan) {
							sel_window_draw(app, 8, 205, menu_sel_str_tbl[10], menu_sel_ans_str_tbl[10], app.player_max, u, 14, 0);
						} else {
							sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[10], e_menu_sel_ans_str_tbl[10], app.player_max, u, 14, 0);
						}
					}
					//全品モードボタン
					if (app.max_use_flg != 0) {
						if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM1 || app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM2) {
							// In mode 0, pattern 66 at x 833 is the clickable
							// SYS_KEY_SELECT_FINISH button, and pattern 65 at x 733 is framed with
							// a single-item label. The else branch swaps the roles and uses
							// SYS_KEY_SELECT_USER1.
							if (app.max_use_mode == 0) {
								draw_ptn_sub(app, 66, 833, 217, 100, 100, 0);
								sys_key_req((int)SYS_KEY.SYS_KEY_SELECT_FINISH, 833, 217, get_ptn_width(app, 66), get_ptn_height(app, 66), 1, 2);
								__setColor(app, 0xffffff); //RCOL
								setShadowColor(app, 0);
								if (japan) {
									drawString_sub(app, "単品使用モード", 733, 293, 8);
								} else {
									drawString_sub(app, "Single item mode", 733, 293, 8);
								}
								hue = 100;
								// The colour pulse is used only in full-use mode when sys_save[KEY_DIR_17]
								// is nonzero; otherwise the intensity stays at 100.
								if (app.max_use_flg == 2 && app.sys_save[KEY_DIR_17] != 0) {
									hue = icade_col_par_get();
								}
								draw_ptn_sub2(app, 65, 733, 217, 100, 100, 0,  100, hue, 0, 0, 0, 0, 0, 0);
								window_draw(app, 727, 211, 80, 80, (int)WINDOW_PARTS.SYS_BTL_SKILL_WP_R, 11, 100);
							} else {
								draw_ptn_sub(app, 65, 733, 217, 100, 100, 0);
								sys_key_req((int)SYS_KEY.SYS_KEY_SELECT_USER1, 733, 217, get_ptn_width(app, 65), get_ptn_height(app, 65), 1, 2);
								__setColor(app, 0xffffff); //RCOL
								setShadowColor(app, 0);
								if (japan) {
									drawString_sub(app, "全品使用モード", 733, 293, 8);
								} else {
									drawString_sub(app, "All item use mode", 733, 293, 8);
								}
								hue = 100;
								if (app.max_use_flg == 2 && app.sys_save[KEY_DIR_17] != 0) {
									hue = icade_col_par_get();
								}
								draw_ptn_sub2(app, 66, 833, 217, 100, 100, 0, 100, hue, 0, 0, 0, 0, 0, 0);
								window_draw(app, 827, 211, 80, 80, (int)WINDOW_PARTS.SYS_BTL_SKILL_WP_R, 11, 100);
							}
						}
					}
				}
				// hue and pyb are reused here as the x and y of the info box for the used item or
				// skill.
				hue = 299;
				pyb = 437;
				window_draw(app, hue, pyb, 389, 74, 8, 0, 100);
				__setColor(app, 0xffffff); //RCOL
				setShadowColor(app, 0);
				if (app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM1 || app.item_use_mode == (int) ITEM_USE_MODE.ITEM_USE_MODE_IZM2) {/*//アイテムの場合*/
					draw_ptn_sub2(app, get_item_icon(app.use_item_num), hue +  7, pyb + 7, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
					// Stock counts live in two scr_flg ranges. Ids below ITEM_NO_STOCK_MAX read
					// scr_flg[720 + id]. Higher ids are rebased to scr_flg[600 + id -
					// ITEM_NO_STOCK_MAX], so ITEM_NO_STOCK_MAX + 3 reads scr_flg[603].
					if (app.use_item_num <  (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX) {
						pyc = app.scr_flg[720 + app.use_item_num];
					} else {
						pyc = app.scr_flg[600 + app.use_item_num - (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX];
					}
					draw_kazu_str_sub(app, pyc, 1, hue + 358, pyb + 11, 1, 8, 7);
					if (japan) {
						drawString_sub(app, item_nam_tbl[app.use_item_num], hue + 68, pyb + 11, 8);
					} else {
						drawString_sub(app, e_item_nam_tbl[app.use_item_num], hue + 68, pyb + 11, 8);
					}
				} else {
					// For skills the box shows the skill data of app.show_chr in place of an icon
					// and count.
					skill_data_draw(app, hue +  8, pyb, app.show_chr, app.use_item_num, 100);
				}
			}
			ret |= (CON2_EM_P | CON2_IM_P);
		}

		//効果演出の描画
		if ((flg & CON2_RSLT) != 0) {
			btl_draw_result(app);    //バトル結果
			// While the battle result is shown, CON2_BTN3 is removed from flg for the rest of this
			// call.
			flg = flg & ~CON2_BTN3;
			ret |= CON2_RSLT;
		}

		//バトル用 スキル＆アイテムメニューの描画
		if ((flg & CON2_MB) != 0) {
			btl_skill_item_menu(app);
			ret |= CON2_MB;
		}

		if ((flg & CON2_NAMEINPUT) != 0) {
			// Name input drops GEN_CON2_CLRMSG from flg before the name screen is drawn.
			flg &= ~GEN_CON2_CLRMSG;
			name_input_draw(app, 0);
			ret |= CON2_NAMEINPUT;
		}


		// The shop screen covers list paging, item descriptions, buy/sell/exchange confirmation
		// steps driven by shop_sel_flg, completion messages and the party equipment preview.
		if ((flg & CON2_SH) != 0) {
			//shopメニューの描画
			String[] tbl_btn_str = {"購入", "売却", "強化", "生成", "交換", "", "", "交換"};
			String[,] tbl_btn_str_2 = { { "全選択", "売却" }, { "全選択", "交換" } };

			String[] e_tbl_btn_str = { "Purchase", "Sell", "Strengthen", "Create", "Exchange", "", "", "Exchange"};
			String[,] e_tbl_btn_str_2 = { { "Select all", "Sell" }, { "Select all", "Exchange" } };
			// Six items per page; page counts and page indexes below are both derived from this
			// value.
			int scr_pitch = 6;
			string wkStr = string.Empty;
			int nom_pay;

			int wkListLenPage;

			int hensyu_p;

			int arw_hdl = 14;
			int arw_hdr = 22;
			qO = 0;
			// Sell modes with a nonzero shop_sell_type pass smaller arrow values to
			// page_window_draw.
			if ((app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) && app.shop_sell_type != 0){
				arw_hdl = 7;
				arw_hdr = 12;
			}
			draw_menu_back(app);
			window_draw(app, 6, 102, 948, 74, 4, 1, 100);
			__setColor(app, 0xffffff); //RCOL
			setShadowColor(app, 0);
			// The currency line depends on the mode. Gold is read from scr_hensu slot 308, special
			// bazaar coins from scr_hensu 255 with EXCH_ITEM_CNT, and stones from kakin_hensu slot
			// 0 next to pattern 277.
			if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL) {
				/*//通常所持金ウィンドウ表示*/
				__setColor(app, 0xffba00); //RCOL

				if (japan) {
					drawString_sub(app, "所持金", 582, 577, 8);
				} else {
					drawString_sub(app, "Owned: ", 582, 577, 8);
				}
				__setColor(app, 0xffffff); //RCOL
				draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 786, 577, 1, 8, 2);
				__setColor(app, 0xffba00); //RCOL
				if (japan) {
					drawString_sub(app, "Ｇ", 807, 577, 8);
				} else {
					drawString_sub(app, "G", 807, 577, 8);
				}
			} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL){
				/*//スペシャルバザール所持コイン表示*/
				__setColor(app, 0xffba00); //RCOL
				if (japan) {
					drawString_sub(app, "所持コイン", 552, 577, 8);
				} else {
					drawString_sub(app, "Coins: ", 552, 577, 8);
				}
				__setColor(app, 0xffffff); //RCOL
				draw_kazu_str_sub(app, sint_get2(app, app.scr_hensu, 255, (int)GAME_HENSU_2_E.EXCH_ITEM_CNT), 1, 786, 577, 1, 8, 2);
				__setColor(app, 0xffba00); //RCOL
				if (japan) {
					drawString_sub(app, "枚", 809, 577, 8);
				} else {
					drawString_sub(app, " ", 809, 577, 8);
				}
			} else if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
				/*//神の石ウィンドウ表示*/
				__setColor(app, 0xffba00); //RCOL
				window_draw(app, 627, 581, 194, 60, 1, 4, 100);
				draw_ptn(app, 277, 655, 593);
				__setColor(app, 0xffffff); //RCOL
				draw_kazu_str_sub(app, sint_get(app, app.kakin_hensu, 0), 1, 770, 597, 1, 8, 5);
			}

			__setColor(app, 0xffffff); //RCOL
			setShadowColor(app, 0);
			if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
				if (app.shop_sell_type == 0) {
					// Sell type 0 shows two buttons: index 0 is select-all in white and index 1 is
					// sell or exchange in red. The cursor turns a button yellow only when selOdr
					// is set, selGrp matches and sys_save[KEY_DIR_17] is nonzero. While a
					// confirmation is open the SYS_BAT_ZKN_WP bit is taken off again.
					for (int btnIndex = 0; btnIndex < 2; btnIndex++) {
						if (btnIndex == 0) {
							__setColor(app, 0xffffff); //RCOL
						} else {
							__setColor(app, 0xff432e); //RCOL
						}
						qOut = (int)WINDOW_PARTS.WP_SYS1;
						qIn = 0;
						qL = 100;
						if (app.selOdr != 0 && btnIndex == app.selGrp && app.sys_save[KEY_DIR_17] != 0) {
							qOut |= (int)WINDOW_PARTS.SYS_BAT_ZKN_WP;
							qIn = 4;
							__setColor(app, 0xffff00); //RCOL
							if (app.shop_sel_flg != 0) {
								qOut &= ~(int)WINDOW_PARTS.SYS_BAT_ZKN_WP;
							}
						}
						// With no total price the second button is dimmed to 80 and dark red. This
						// is set after the highlight, so it wins over the yellow.
						if (btnIndex == 1 && app.shop_all_price <= 0) {
							qL = 80;
							__setColor(app, 0x7f0000); //RCOL
						}

						// Key codes 10 and 11 are passed only while no confirmation and no dialog
						// are open; otherwise 0 is passed.
						nom_pay = 0;
						if (app.shop_sel_flg == 0 && app.dialogFlg == 0) {
							nom_pay = 10 + btnIndex;
						}
						draw_win_cur_area(app, 25 + btnIndex * 230, 555, 200, 70, qOut, qIn, qL, nom_pay);

						if (japan) {
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL) {
								drawString_sub(app, tbl_btn_str_2[0, btnIndex], 139 + btnIndex * 230, 577, 9);
							} else {
								drawString_sub(app, tbl_btn_str_2[1, btnIndex], 139 + btnIndex * 230, 577, 9);
							}
						} else {
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL) {
								drawString_sub(app, e_tbl_btn_str_2[0, btnIndex], 139 + btnIndex * 230, 577, 9);
							} else {
								drawString_sub(app,e_tbl_btn_str_2[1, btnIndex], 139 + btnIndex * 230, 577, 9);
							}
						}
					}
				}
			}

			
			// Rounds the page count up: 13 items give (13 + 5) / 6 = 3 pages. During a flick jump
			// the page comes from menu_flick_jump_idx with no x offset; otherwise it comes from
			// menu_idx_start with the current scroll offset menu_pos_add_x.
			wkListLenPage = (app.mnuMax + scr_pitch - 1) / scr_pitch;//wkListLenByPage
			if (app.menu_flick_jump_idx >= 0) {
				page_window_draw(app, 480, 184, arw_hdl, arw_hdr, wkListLenPage, app.menu_flick_jump_idx / scr_pitch, 0, 960);
			} else {
				page_window_draw(app, 480, 184, arw_hdl, arw_hdr, wkListLenPage, app.menu_idx_start / scr_pitch, app.menu_pos_add_x, 960);
			}


			if (app.mnuMax > 0) {
				// The drag area is only registered when the list has entries.
				drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);//setDragged
			}

			hensyu_p = 0;
			//アイテム一覧
			if (app.shop_sel_flg != 0) {
				// hensyu_p 2 is passed to the list while a confirmation step is open.
				hensyu_p = 2;
			}
			item_list_draw2(app, (int)WINDOW_PARTS.WP_SYS2, 221, 430, 102, 451, 111, app.shop_item_list, app.menu_one_page_data, app.menu_idx_start, scr_pitch, app.mnuMax, 2, app.menu_csr, hensyu_p, 6, 0, 14);

			// Side arrows appear only when the list spans more than one page and no confirmation
			// is open. Their x sways by sysTim/4%4 px, moving outward.
			if (app.mnuMax > scr_pitch && app.shop_sel_flg == 0) {
				draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0); 
				sys_key_req((int)SYS_KEY.SYS_KEY_UP1, 10, 290, 80, 60, 1, 2);
				draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0); 
				sys_key_req((int)SYS_KEY.SYS_KEY_DOWN1, 895, 290, 80, 60, 1, 2);
			}

			//説明ウィンドウ
			if (app.mnuMax > 0 && app.menu_pos_spd_x == 0) {
				// The description is only drawn when the list is non-empty and not scrolling
				// sideways. In the stone shop, owning at least PARA_4 of the item replaces it with
				// a limit warning. The second warning line needs a non-negative item_price_tbl
				// entry.
				if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) >= kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_4]) {
					__setColor(app, 0xff432e); //RCOL
					if (app.shop_item_list[app.menu_csr] < 693) {
						if (japan) {
							drawString_sub(app, "所持限界数を超えるため購入する事が出来ません。", 480, 110, 9);
							if (item_price_tbl[app.shop_item_list[app.menu_csr]] >= 0) {
								drawString_sub(app, "再度購入するには一定個数を売却または消費する必要があります。", 480, 140, 9);
							}
						} else {
							drawString_sub(app, "You cannot make this purchase: you would go over the limit for owned items.", 480, 110, 9);
							if (item_price_tbl[app.shop_item_list[app.menu_csr]] >= 0) {
								drawString_sub(app, "To make purchases again, you need to sell or use items.",480,140,9);
							}						
						}
					}
				} else {
					__setColor(app, 0xffffff); //RCOL
					if (app.shop_item_list[app.menu_csr] < 693 && app.menu_pos_spd_x == 0) {
						// qIn is reused as the line counter. Each item has two description lines
						// at id*2 and id*2+1, so item 5 uses entries 10 and 11.
						for (qIn = 0; qIn < 2; qIn++) {
							if (japan) {
								drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(app.shop_item_list[app.menu_csr] << 1) + qIn]), 480, 110 + qIn * 32, 9);
							} else {
								drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[(app.shop_item_list[app.menu_csr] << 1) + qIn]), 480, 110 + qIn * 32, 9);
							}
						}
					}
				}
			}

			if (app.shop_sel_flg != 0) {
				// shop_sel_flg values below 7, and 11 (the last yes/no, drawn at its end), are
				// question screens. The other branch shows the completion message: 7 or 14 for
				// bought, 10 or 13 for exchanged, and 8 for sold.
				if (app.shop_sel_flg < 7 || app.shop_sel_flg == 11) {
					// Sell type 0 (sell everything selected) gets a single yes/no screen with the
					// total. The button x is column 0 of sel_btn_pos_tbl row 1 plus k times column
					// 2, its width is column 1, and its label is centred at x + width/2.
					if ((app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) && app.shop_sell_type == 0) {
						fillRectRGB(0, 176, 960, 464, 0x7f000000, 0, 1);
						window_draw(app, 8, 205, 940, 230, 1, 5, 100);
						__setColor(app, 0xffffff); //RCOL
						if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
							if (japan) {
								drawString_sub(app, "本当に交換しますか？", 480, 227, 9);
							} else {
								drawString_sub(app, "Really exchange?", 480, 227, 9);
							}
							__setColor(app, 0xffff00); //RCOL
							if (japan) {
								drawString_sub(app, "合計枚数", 480, 257, 9);
							} else {
								drawString_sub(app, "Total", 480, 257, 9);
							}
						} else {
							if (japan) {
								drawString_sub(app, "本当に売却しますか？", 480, 227, 9);
								__setColor(app, 0xffff00); //RCOL
								drawString_sub(app, "合計金額", 480, 257, 9);
							} else {
								drawString_sub(app, "Really sell?", 480, 227, 9);
								__setColor(app, 0xffff00); //RCOL
								drawString_sub(app, "Total", 480, 257, 9);
							}
						}
						__setColor(app, 0xffffff); //RCOL
						draw_kazu_str_sub(app, app.shop_all_price, 1, 520, 289, 1, 8, 2);
						__setColor(app, 0xffba00); //RCOL
						if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL) {
							if (japan) {
								drawString_sub(app, "Ｇ", 541, 289, 8);
							} else {
								drawString_sub(app, "G", 541, 289, 8);
							}
						} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
							if (japan) {
								drawString_sub(app, "枚", 541, 289, 8);
							} else {
								drawString_sub(app, " ", 541, 289, 8);
							}
						}
						for (int k = 0; k < 2; k++) {
							__setColor(app, 0xffffff); //RCOL
							qOut = 2;
							qIn = 0;
							if (k == app.selAsk && app.sys_save[KEY_DIR_17] != 0) {
								qOut |= (int)WINDOW_PARTS.SYS_BAT_ZKN_WP;
								qIn = 4;
								__setColor(app, 0xffff00); //RCOL
							}
							draw_win_cur_area(app,  sel_btn_pos_tbl[1,0] +  k *  sel_btn_pos_tbl[1,2], 335, (int)sel_btn_pos_tbl[1,1], 70, qOut, qIn, 100, 14 + k);

							if (japan) {
								if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL){
									drawString_sub(app, menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_56][k], sel_btn_pos_tbl[1,0] + k * sel_btn_pos_tbl[1,2] + sel_btn_pos_tbl[1,1]/2, 359, 9);
								} else {
									drawString_sub(app, menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_57][k], sel_btn_pos_tbl[1,0] + k * sel_btn_pos_tbl[1,2] + sel_btn_pos_tbl[1,1]/2, 359, 9);
								}							
							} else {
								if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL){
									drawString_sub(app, e_menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_56][k], sel_btn_pos_tbl[1,0] + k * sel_btn_pos_tbl[1,2] + sel_btn_pos_tbl[1,1]/2, 359, 9);
								} else {
									drawString_sub(app, e_menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_57][k], sel_btn_pos_tbl[1,0] + k * sel_btn_pos_tbl[1,2] + sel_btn_pos_tbl[1,1]/2, 359, 9);
								}
							}
						}
					} else {

						/*//質問画面*/
						if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
							// The stone shop dims a shorter area (368 px tall) than the other
							// modes (464).
							fillRectRGB(0, 176, 960, 368, 0x7f000000, 0, 1);
						} else {
							fillRectRGB(0, 176, 960, 464, 0x7f000000, 0, 1);
						}

						window_draw(app, 10, 176, 940, 350, 1, 5, 100);
						__setColor(app, 0xffbb00); //RCOL
						setShadowColor(app, 0);
						if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
							if (japan) {
								drawString_sub(app, "所持コイン", 641, 484, 8);
								drawString_sub(app, "枚", 898, 484, 8, 0x07);
							} else {
								drawString_sub(app, "Coins: ", 641, 484, 8);
								drawString_sub(app, " ", 898, 484, 8, 0x07);
							}
							__setColor(app, 0xffffff); //RCOL
							/*//スペシャルバザール所持コイン表示*/
							draw_kazu_str_sub(app, sint_get2(app, app.scr_hensu, 255, (int)GAME_HENSU_2_E.EXCH_ITEM_CNT), 1, 875, 484, 1, 8, 2);
						} else if (app.shop_mode != (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
							if (japan) {
								drawString_sub(app, "所持金", 682, 494, 9);
								drawString_sub(app, "Ｇ", 896, 494, 8);
							} else {
								drawString_sub(app, "Owned: ", 682, 494, 9);
								drawString_sub(app, "G", 896, 494, 8);
							}
							__setColor(app, 0xffffff); //RCOL
							draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 875, 494, 1, 8, 2);
						}

						__setColor(app, 0xffff00); //RCOL
						setShadowColor(app, 0);
						if (japan) {
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								drawString_sub(app, "合計個数", 780, 294, 9);
							} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
								drawString_sub(app, "合計枚数", 780, 294, 9);
							} else {
								drawString_sub(app, "合計金額", 780, 294, 9);
							}
						} else {
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								drawString_sub(app, "Total", 780, 294, 9);
							} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
								drawString_sub(app, "Total", 780, 294, 9);
							} else {
								drawString_sub(app, "Total", 780, 294, 9);
							}
						}

						if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY){
							// In the stone shop the number and the stone icon are centred as a
							// pair around x 780, with the pair taken as digits*12 + 32 px wide. A
							// total of 150 gives 3 digits and 68 px, so the icon goes at 780 - 34
							// - 3 = 743 and the number at 780 + 22 - 3 = 799.
							if (drag_button_stat_chk(2) == 0) {//step=2は確認ウィンドウ
								draw_ptn(app, 277, 780 - (kazu_keta_get(app, app.shop_all_price) * 12 + 32) / 2 - 3, 324);
							}
						} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
							__setColor(app, 0xffba00); //RCOL
							if (japan) {
								drawString_sub(app, "枚", 827, 326, 8);
							} else {
								drawString_sub(app, " ", 827, 326, 8);
							}
						} else {
							__setColor(app, 0xffba00); //RCOL
							if (japan) {
								drawString_sub(app, "Ｇ", 825, 326, 8);
							} else {
								drawString_sub(app, "G", 825, 326, 8);
							}
						}

						__setColor(app, 0xffffff); //RCOL
						// The total is drawn on the final yes/no steps (11 and up) and, before
						// that, only while the confirmation drag button reports 0.
						if (app.shop_sel_flg >= 11 || drag_button_stat_chk(2) == 0) {//step=2は確認ウィンドウ
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								draw_kazu_str_sub(app, app.shop_all_price, 1, 780 + ((kazu_keta_get(app, app.shop_all_price) * 12 + 32) / 2 - 12) - 3, 326, 1, 8, 2);
							} else {
								draw_kazu_str_sub(app, app.shop_all_price, 1, 804, 326, 1, 8, 2);
							}
						}
						// The quantity picker is shown on steps below 7. qL is the amount one step
						// adds, and ply_no is the owned cap for the stone shop. With PARA_3 = 5
						// and PARA_4 = 10 each step adds 5 and the cap is 5 + 10 - 1 = 14. Other
						// modes use 1, and their caps come from the checks below.
						if (app.shop_sel_flg < 7) {
							qL = 1;
							ply_no = 99;

							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								//神の石
								qL = kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_3];
								ply_no = qL + kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_4] - 1;
							}
							int wkFlgBuyMono = 0;
							/*//購入可能か確認*/
							if(app.shop_mode == (int)SHOP_MODE.SHOP_MODE_BUY){
								if (sint_cmp(app, app.scr_hensu, 308, app.shop_all_price +  app.shop_price_list[app.menu_csr] * qL) >= 0) {
									if((((item_dat_tbl[ app.shop_item_list[app.menu_csr]][0] & (int)ITEM_STATUS.ITEM_STATUS_WP) == 0) && (get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + (app.shop_buy_num_list[app.menu_csr] + qL) <=(int)ITM_HAVE_MAX.ITM_HAVE_MAX_NUM3)) ||
										(((item_dat_tbl[ app.shop_item_list[app.menu_csr]][0] & (int)ITEM_STATUS.ITEM_STATUS_WP) != 0) && (get_have_wep_num(app) + (app.shop_buy_num_list[app.menu_csr] + qL) <= get_now_wep_have_max(app)))){
										wkFlgBuyMono = 1;
									}
								}
							}else if(app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL){
								if (get_have_item_num(app,app.shop_item_list[app.menu_csr], 1) - (app.shop_buy_num_list[app.menu_csr] + qL) >= 0){
									wkFlgBuyMono = 1;
								}
							} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY){
								if (sint_cmp2(app, app.scr_hensu, 255, (int)GAME_HENSU_2_E.EXCH_ITEM_CNT, app.shop_all_price +  app.shop_price_list[app.menu_csr] * qL) >= 0) {
									if((get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + (app.shop_buy_num_list[app.menu_csr] + qL) <=(int)ITM_HAVE_MAX.ITM_HAVE_MAX_NUM3)){
										wkFlgBuyMono = 1;
									}
								}
							}else if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								// The stone shop compares the stones against total + price
								// (without the qL factor) and the count against ply_no. It also
								// needs scr_hensu[90] to be nonzero or the cursor to be inside the
								// rows of kakin_item_para.
								if (sint_get(app, app.kakin_hensu, 0) >= app.shop_all_price + app.shop_price_list[app.menu_csr]) {
									if ((get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + (app.shop_buy_num_list[app.menu_csr] + qL) <= ply_no)) {
										if (app.scr_hensu[90] != 0 || app.menu_csr < kakin_item_para.GetLength(0)) {
											wkFlgBuyMono = 1;
										}
									}
								}
							}
							// qO selects the prompt: 0 gives "how many", otherwise the single or
							// pack prompt. It becomes qL when no further step fits, and is forced
							// back to 0 once more than qL is already queued. With qL 1, an empty
							// queue and too little gold, the prompt is "one?".
							if (wkFlgBuyMono == 0) {
								qO = qL;
							}

							if (app.shop_buy_num_list[app.menu_csr] > qL) {
								qO = 0;
							}


							// Sets up the drum-roll number picker for step 2. itemIdxSta is passed
							// by ref so that the roller can update it.
							dram_area_set(2, 321, 235, 271, 185, 400, 362);
							dram_roll_item_draw(app, 2, 321, 235, ref app.itemIdxSta, 1, 4);
							__setColor(app, 0xffffff); //RCOL
							if (qO == 0) {
								if (japan) {
									if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
										wkStr = "いくつ購入しますか？";
									} else {
										wkStr = string.Format("いくつ{0}しますか？", tbl_btn_str[app.shop_mode]);
									}
								} else {
									if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
										wkStr = "Purchase how many?";
									} else {
										wkStr = string.Format("{0} how many?", e_tbl_btn_str[app.shop_mode]);
									}
								}
							} else if (qL == 1) {
								if (japan) {
									if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
										wkStr = "１つ購入しますか？";
									} else {
										wkStr = string.Format("１つ{0}しますか？", tbl_btn_str[app.shop_mode]);
									}
								} else {
									if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
										wkStr = "Purchase one?";
									} else {
										wkStr = string.Format("{0} one?", e_tbl_btn_str[app.shop_mode]);
									}
								}
							} else {
								if (japan) {
									if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
										wkStr = string.Format("{0}個購入しますか？",get_str_large_num(app, qL, 1));
									} else {
										wkStr = string.Format("１つ{0}しますか？", tbl_btn_str[app.shop_mode]);
									}
								} else {
									if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
										wkStr = string.Format("Purchase {0}?",get_str_large_num(app, qL, 1));
									} else {
										wkStr = string.Format("{0} one?", e_tbl_btn_str[app.shop_mode]);
									}
								}
							}
							drawString_sub(app, wkStr, 480, 188, 9);
							// px only takes 0 here, so one Cancel button is drawn at x 73 with key
							// code 14.
							for (px = 0; px < 1; px++) {
								qOut = 2;
								qIn = 0;
								__setColor(app, 0xffffff); //RCOL
								if (px == app.selMnu && app.sys_save[KEY_DIR_17] != 0) {
									qOut |= (int)WINDOW_PARTS.SYS_BAT_ZKN_WP;
									qIn = 4;
									__setColor(app, 0xffff00); //RCOL
								}
								window_draw(app, 73 + px * 600, 330, 200, 70, qOut, qIn, 100);
								sys_key_req(14 + px, 73 + px * 600, 330, 200, 70, 1, 2);
								if (japan) {
									wkStr = "キャンセル";
								} else {
									wkStr = "Cancel";
								}
								drawString_sub(app, wkStr, 173 + px * 600, 354, 9);
							}
							//商品情報
							__setColor(app, 0xffffff); //RCOL

							// The item info panel sits at the bottom (y 528), except in the stone
							// shop where it moves to the top (y 0).
							th = 265;
							ty = 528;
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								ty = 0;
							}

							/*//商品情報ウィンドウ、アイコン、名前*/
							py = app.shop_item_list[app.menu_csr];

							window_draw(app, th - 10, ty, 450, 102, 128, 0, 100);
							draw_ptn_sub2(app, get_item_icon(py), th +  5, ty + 17, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);

							// For multi-piece stone packs the name is raised 5 px, leaving room
							// for the "N set" line drawn at ty + 41.
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY && kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_3] > 1) {
								drawString_sub(app, app.menu_one_page_data[app.menu_csr], th + 60, ty + 14, 8);
							} else {
								drawString_sub(app, app.menu_one_page_data[app.menu_csr], th + 60, ty + 9, 8);
							}


							/*//武器・防具*/
							if ((item_dat_tbl[py][0] & ((int)ITEM_STATUS.ITEM_STATUS_WP | (int)ITEM_STATUS.ITEM_STATUS_EQ_ANY)) != 0) {
								if ((item_dat_tbl[py][0] & (int)ITEM_STATUS.ITEM_STATUS_WP) != 0) {/*//武器*/
									wp1 = get_have_wep_num(app, py, 0);/*//装備中の数*/
									wp2 = get_have_wep_num(app, py, 1);/*//未装備の数*/

									if (japan) {
										drawString_sub(app, "ＡＴＫ", th + 265, ty + 60, 8, 6);
									} else {
										drawString_sub(app, "ATK", th + 265, ty + 60, 8, 6);
									}
									draw_kazu_str_sub(app, wep_str_tbl[py - (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON], 1, th + 367, ty + 60, 1, 8, 2);
								} else {/*//防具*/

									if (japan) {
										drawString_sub(app, "ＤＥＦ", th + 265, ty + 60, 8, 6);
									} else {
										drawString_sub(app, "DEF", th + 265, ty + 60, 8, 6);
									}
									draw_kazu_str_sub(app, amr_def_tbl[py - (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR], 1, th + 367, ty + 60, 1, 8, 2);
									wp1 = get_have_item_num(app, py, 0);/*//装備中の数*/
									wp2 = get_have_item_num(app, py, 1);/*//未装備の数*/
								}
								draw_kazu_str_sub(app, wp1, 1, th + 240, ty + 60, 1, 8, 2);

								if (japan) {
									drawString_sub(app, "／", th + 240 - 18 - 4, ty + 60, 8);
								} else {
									drawString_sub(app, "/", th + 240 - 18 - 4, ty + 60, 8);
								}
								draw_kazu_str_sub(app, wp2, 1, th + 240 - 22 - 8, ty + 60, 1, 8, 2);

								if (japan) {
									drawString_sub(app, "所持数", th + 84, ty + 60, 8);
								} else {
									drawString_sub(app, "Owned", th + 84, ty + 60, 8);
								}
							} else {
								wp1 = get_have_item_num(app, py, 0);/*//在庫*/
								draw_kazu_str_sub(app, wp1, 1, th + 240, ty + 60, 1, 8, 2);

								// Items with an AMFP or AMFPHP limit show owned / maximum. Stone
								// packs of more than one piece show a set size in its place.
								if ((item_dat_tbl[py][0] & ((int)ITEM_STATUS.ITEM_STATUS_AMFP_LIMIT | (int)ITEM_STATUS.ITEM_STATUS_AMFPHP_LIMIT)) != 0) {
									if (japan) {
										drawString_sub(app, "／", th + 240 - 18 - 4, ty + 60, 8);
									} else {
										drawString_sub(app, "/", th + 240 - 18 - 4, ty + 60, 8);
									}
									draw_kazu_str_sub(app, get_have_item_num(app, py, 1), 1, th + 240 - 22 - 8, ty + 60, 1, 8, 2);/*//最大数*/
								} else if ((app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) && kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_3] > 1) {
									if (japan) {
										drawString_sub(app, string.Concat(kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_3], "個セット"), th + 84, ty + 18 * 2 +  5, 8);
									} else {
										drawString_sub(app, string.Concat(kakin_item_para[app.menu_csr,(int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_3], " set"), th + 84, ty + 18 * 2 +  5, 8);
									}
								}

								if (japan) {
									drawString_sub(app, "所持数", th + 84, ty + 60, 8);
								} else {
									drawString_sub(app, "Owned", th + 84, ty + 60, 8);
								}
							}

							/*//商品金額*/
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								draw_kazu_str_sub(app, app.shop_price_list[app.menu_csr], 1, th + 367 + 2, ty + 18 * 3 +  5, 1, 8, 2);
							} else {
								draw_kazu_str_sub(app, app.shop_price_list[app.menu_csr], 1, th + 367, ty + 18 * 3 +  5, 1, 8, 2);
							}

							// The currency marker after the unit price follows the mode: stone
							// pattern 277, a coin unit, or G.
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {/*//GKKN_BUY*/
								__setColor(app, 0xffba00); //RCOL
								draw_ptn(app, 277, th + 367 - 26, ty + 55);
							} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL){
								__setColor(app, 0xffba00); //RCOL
								if (japan) {
									drawString_sub(app, "枚", th + 367 + 2 + 7, ty + 55, 8);
								} else {
									drawString_sub(app, " ", th + 367 + 2 + 7, ty + 55, 8);
								}
							} else {
								__setColor(app, 0xffba00); //RCOL
								if (japan) {
									drawString_sub(app, "Ｇ", th + 367 + 2 + 5, ty + 55, 8);
								} else {
									drawString_sub(app, "G", th + 367 + 2 + 5, ty + 55, 8);
								}
							}
						}

						// The final yes/no (step 11 and up) dims the screen again over the picker.
						// Its message is row 56 for sell, row 57 for either special bazaar mode
						// and row KEY_DIR_4 otherwise.
						if (app.shop_sel_flg >= 11) {
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								fillRectRGB(0, 176, 960, 368, 0x7f000000, 0, 1);
							} else {
								fillRectRGB(0, 176, 960, 464, 0x7f000000, 0, 1);
							}

							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL) {
								if (japan) {
									sel_window_draw(app, 8, 205, menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_56], menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_56], 2, app.selAsk, 14, 0);
								} else {
									sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_56], e_menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_56], 2, app.selAsk, 14, 0);
								}
							} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY) {
								if (japan) {
									sel_window_draw(app, 8, 205, menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_57], menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_57], 2, app.selAsk, 14, 0);
								} else {
									sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_57], e_menu_sel_ans_str_tbl[(int) MENU_SEL_STR.MENU_SEL_STR_57], 2, app.selAsk, 14, 0);
								}
							} else {
								if (japan) {
									sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_4], menu_sel_ans_str_tbl[KEY_DIR_4], 2, app.selAsk, 14, 0);
								} else {
									sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_4], e_menu_sel_ans_str_tbl[KEY_DIR_4], 2, app.selAsk, 14, 0);
								}
							}
							__setColor(app, 0xffff00); //RCOL
							setShadowColor(app, 0);
							if (japan) {
								if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
									drawString_sub(app, "合計個数", 480, 259, 9);
								} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
									drawString_sub(app, "合計枚数", 480, 259, 9);
								} else {
									drawString_sub(app, "合計金額", 480, 259, 9);
								}
							} else {
								if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
									drawString_sub(app, "Total", 480, 259, 9);
								} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
									drawString_sub(app, "Total", 480, 259, 9);
								} else {
									drawString_sub(app, "Total", 480, 259, 9);
								}
							}
							__setColor(app, 0xffffff); //RCOL
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								// Same pair centring as in the picker, here around x 480.
								draw_kazu_str_sub(app, app.shop_all_price, 1, 480 + ((kazu_keta_get(app, app.shop_all_price) * 12 + 32) / 2 - 12) - 3, 291, 1, 8, 2);
							} else {
								draw_kazu_str_sub(app, app.shop_all_price, 1, 520, 291, 1, 8, 2);
							}


							__setColor(app, 0xffba00); //RCOL
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
								//神の石
								draw_ptn(app, 277, 480 - (kazu_keta_get(app, app.shop_all_price) * 12 + 32) / 2 - 3, 290);
							} else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
								//スペシャルバザール
								if (japan) {
									drawString_sub(app, "枚", 543, 291, 8, 4);
								} else {
									drawString_sub(app, " ", 543, 291, 8, 4);
								}
							} else {
								if (japan) {
									drawString_sub(app, "Ｇ", 541, 291, 8);
								} else {
									drawString_sub(app, "G", 541, 291, 8);
								}
							}
						}
					}
				} else {
					/*//購入完了表示*/
					fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);

					// The completion text depends on the step. Values in this branch other than 7,
					// 8, 10, 13 and 14 get the window and NEXT marker with no text.
					window_draw(app, 8, 205, 944, 230, 1, 5, 100);
					__setColor(app, 0xffffff); //RCOL
					if (japan) {
						if (app.shop_sel_flg ==  7 || app.shop_sel_flg == 14) {
							drawString_sub(app, "購入しました。", 480, 307, 9);
						} else if (app.shop_sel_flg ==  10 || app.shop_sel_flg == 13) {
							drawString_sub(app, "交換しました。", 480, 307, 9);
						} else if (app.shop_sel_flg ==  8) {
							drawString_sub(app, "売却しました。", 480, 307, 9);
						}
					} else {
						if (app.shop_sel_flg ==  7 || app.shop_sel_flg == 14) {
							drawString_sub(app, "Purchased.", 480, 307, 9);
						} else if (app.shop_sel_flg ==  10 || app.shop_sel_flg == 13) {
							drawString_sub(app, "Exchanged.", 480, 307, 9);
						} else if (app.shop_sel_flg ==  8) {
							drawString_sub(app, "Sold.", 480, 307, 9);
						}
					}
					draw_ptn(app, 214, 860, 355 + app.sysTim / 4 % 5);
					sys_key_req((int)SYS_KEY.SYS_KEY_NEXT, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
				}
			}

			//所持数 & 個人売却ウィンドウ
			if (app.shop_sel_flg == 0 || app.shop_mode != (int)SHOP_MODE.SHOP_MODE_GKKN_BUY) {
				// The party window is hidden only while a stone-shop confirmation is open. Its x
				// is centred on party size: 3 members give 386 - 188 = 198.
				th = 386 - (player_num_get(app) - 1) * 94;

				ply_stat_one_draw_sub(app,th, 7, 7);

				//付加能力情報
				if (app.mnuMax > 0 && app.shop_item_list[app.menu_csr] < 573 && app.menu_pos_spd_x == 0 && (item_dat_tbl[app.shop_item_list[app.menu_csr]][0] & ((int)ITEM_STATUS.ITEM_STATUS_WP | (int)ITEM_STATUS.ITEM_STATUS_EQ_ANY | (int)ITEM_STATUS.ITEM_STATUS_VARIETY_EQ1_2)) != 0) {
					for (int j = 0; j < app.player_max; j++) {
						/*//重さ表示判定*/
						qO = 0;
						// qO picks the preview kind from the id range: 2 from ITEM_NO_V_EQUIP1_2
						// up, 1 from ITEM_NO_B_PROTECTOR up. For weapons it is 150 +
						// have_item_list[menu_csr] in sell type 0 and 0 otherwise. Each member's
						// column is 188 px apart, starting at th + 16.
						if (app.shop_item_list[app.menu_csr] >= (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2) {
							qO = 2;
						} else if (app.shop_item_list[app.menu_csr] >= (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR) {
							qO = 1;
						} else {
							if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL) {
								if (app.shop_sell_type == 0) {
									qO = 150 + app.have_item_list[app.menu_csr];
								}
							}
						}
						soubi_para_draw(app, app.scr_hensu[269 + j], app.shop_item_list[app.menu_csr], th + 7 + 1 * 9 + j * 47 * 4, 7, qO);
					}
				}
			}
			drawIconChangePhaCustom(app);
			ret |= CON2_SH;
		}



		//パーティの描画
		if ((flg & CON2_P) != 0) {
			// Slots are drawn from 2 down to 0, so slot 0 ends up on top. A slot with bupNum 0 is
			// skipped.
			for (int j = 2; j >= 0; j--) {
				qO = 0; 
				hue = 0;
				qIn = 0;
				and_pt = 100;
				if (app.bupNum[j] != 0) {
					qL = 0;
					pyb = app.bupPosX[j];
					pyc = app.bupPosY[j];
					// Image numbers at or above MBC_IDX_PT_END draw the speed-line image 4 at the
					// slot position in place of a character.
					if (app.bupImg[j] >= (int)MBC_IDX.MBC_IDX_PT_END) {/*//集中線（演出用）*/
						_drawImageNum(app, 4, pyb, pyc);
					} else {
						// Slot 2 moves with the screen offset and slot 1 against it. Slot 1 is
						// also mirrored, and the mirror flag is reset after the draw so that later
						// sprites are not flipped.
						if (j == 2) {
							pyb += screen_ofx;
						} else if (j == 1) {
							pyb -= screen_ofx;
						}

						if (j == 1) {//左
							shared_data.sprite_hanten_flg = 1;
						}
						// The active speaker's bust is drawn at 100 and the others at 80.
						if (app.bup_active_pos == j) {
							and_pt = 100;
						} else {
							and_pt = 80;
						}
						msg_bup_draw(app, pyb, pyc, app.bupChr[j], app.bupNum[j] + qL, app.face_type[j], app.mouth_type[j], app.tere_type[j], app.bupCnt[j], and_pt);

						qO = 0;

						shared_data.sprite_hanten_flg = 0;
					}
				}
			}
		}
		//メッセージ送り
		if ((flg & CON2_MW) != 0 || app.scr_msg_win_put_flg != 0) {
			if (!isHideMessageWindow(app)) {
				if (app.scr_tbox_msg_flg != 0) {
					if (app.scr_msg_wait != 2) {
						window_draw(app, 80, 160, 800, 242, 8, 5, 100); //宝箱メッセージ
					}
				} else {
					msg_window_draw(app, -screen_ofx, 480 + screen_ofy, 0);
				}
			}
			ret |= CON2_MW;
		}
		//文字の描画
		if ((flg & CON2_MS) != 0) {
			// Text is drawn after the window so that it sits on top. Merging app.cptDrw into flg
			// afterwards lets it switch on the name and CON2_FUT blocks below in the same call.
			scr_msg_draw(app);
			flg =  flg| app.cptDrw;
			ret |= CON2_MS;
		}
		//名前入力
		if ((flg & CON2_NI) != 0) {
			scr_name_draw(app);
			ret |= CON2_NI;

		}
		if ((flg & CON2_FUT) != 0) {
			// Four lines from any_str are drawn one font height apart, starting at y 186.
			for (int i = 0; i < 4; i++) {
				_code_drawString(app, app.any_str[i], 0, 0xffff, 28, 186 + i * app.fontHeight, 0, 0xffff);
			}
	
			// The next marker is shown when no effect is running or when bit 128 of efe_draw_flg
			// is set.
			if (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0) {
				draw_ptn(app, 214, 894 + screen_ofx, 480 + screen_ofy + 104 + app.sysTim / 4 % 5);
			}
			ret |= CON2_FUT;
		}
		// Counts down once per call and stops at zero.
		if(app.mini_map_wait > 0){
			app.mini_map_wait--;
		}
		// A share offer (twitter_req) is drawn over the whole frame while it is up.
		if (twitter_req_stat != 0) {
			twitter_draw(app);
		}
		// Callee-set bits in clrDrw are returned with the handled layers, then cleared so that
		// they do not carry into the next call.
		ret |=  app.clrDrw;
		app.clrDrw = 0;
		return ret;
	}

}
