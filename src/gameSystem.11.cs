/*
 * Runs the in-menu screens for the story/quest log (a two-tab row over a one-entry-per-screen
 * quest viewer), a two-page statistics record screen, and the start of the magic screen. Each
 * screen is an init, ctrl, draw and ret set. The init method fills shared GameLib fields and
 * registers the ctrl/draw/ret trio with add_menu. ctrl reads input each frame and starts
 * horizontal slides through menu_pos_spd_x or a menu_flick_set target. draw renders from the same
 * fields, drawing the neighbouring page as well while menu_pos_add_x is nonzero. ret clears the
 * flags init set and calls kill_menu.
 */
using System;

#pragma warning disable CS0219
#pragma warning disable CS0168

partial class gameSystem {

	//-------------------------
	//メモ帳メニュー
	//-------------------------
	private void	menu_memo_ctrl(GameLib app) {
		// Set when a tab is picked directly this frame, so sel_ctrl is skipped and the tab switch
		// below still runs even though focus has moved into the list.
		int		opt_sta_chk_f;
		int		bak;

		opt_sta_chk_f = 0;
		// Tab index before input; a difference at the end of the tab branch means a new tab was
		// chosen and the quest list must be rebuilt.
		bak = app.selOpt;

		// A direct tab pick counts only when joyCnt has none of the 1225 bits held and joyTrg has
		// a bit in 98304.
		if(((app.joyCnt & 1225L) == 0) && ((app.joyTrg & 98304L) != 0)) {
			int		pos_chk;
			// The key index is treated as one-based, so a return of 1 selects tab 0 and a return
			// of 2 selects tab 1.
			pos_chk = get_sc_key_idx(app.joyTrg & 98304L) - 1;
			if(pos_chk != app.selOpt) {
				snd_req_sub(app, KEY_DIR_9, 1);
				app.selOpt = pos_chk;
				sel_ctrl_sub_init(app, 1, app.selOpt, 2, 1, 1);
				opt_sta_chk_f = 1;
				// Moves focus into the quest list at once, so the tab row is no longer highlighted
				// in menu_memo_draw.
				app.selOptSta = 1;
			}
		}

		// selOptSta 0 means the tab row has focus; otherwise input goes to menu_quest_ctrl.
		if((app.selOptSta == 0) || (opt_sta_chk_f != 0)) {
			// Holding any of the 9 bits moves focus down into the list without changing the tab.
			if((app.joyCnt & 9L) != 0) {
				app.selOptSta = 1;
			}else {
				if(opt_sta_chk_f == 0) app.selOpt = sel_ctrl(app);
			}

			if(bak != app.selOpt) {
				app.selSys = app.selOpt;
				// Both slots call menu_quest_init, which reads selSys to decide whether the main
				// or the sub quest list is built, so selSys must be 0 or 1 here.
				Delegate[] proc_tbl = new Delegate[] {menu_quest_init, menu_quest_init};
				app.sub_cock_draw_cancel_flg = 1;
				proc_tbl[app.selSys](app);
			}
		}else {
			menu_quest_ctrl(app);
		}
	}
	private void	menu_memo_draw(GameLib app) {
		int	i, x, y, w, h, flg, bit_flg, alp;
		int yp = 1;

		for(i = 0; i < 2; i++) {
			// Column i of row 1 in sel_btn_pos_tbl: x is its offset plus i times its step, and the
			// width comes from the same row.
			x = 8 + sel_btn_pos_tbl[yp, 0] + i * sel_btn_pos_tbl[yp, 2];
			y = 443 + 113;
			w = sel_btn_pos_tbl[yp, 1];
			h = 70;
			__setColor(app, 0xffffff);
			bit_flg = 0;
			flg = KEY_DIR_2;
			alp = 100;

			// Only the focused tab gets the highlight, and only while the tab row has focus and
			// the sys_save flag is set.
			if((i == app.selOpt) && (app.sys_save[KEY_DIR_17] != 0) && (app.selOptSta == 0)) {
				bit_flg = 4;
				flg |= 16384;
				__setColor(app, 0xffff00);
			}

			window_draw(app, x, y, w, h, flg, bit_flg, alp);

			if(japan) {
				drawString_sub(app,	menu_sel_ans_str_tbl[KEY_DIR_15][i], x + w / 2, y + KEY_DIR_10, 9);
			}else {
				drawString_sub(app,	e_menu_sel_ans_str_tbl[KEY_DIR_15][i], x + w / 2, y + KEY_DIR_10, 9);
			}

			// The tab currently shown gets an extra outer frame, whether or not the tab row has
			// focus.
			if(i == app.selSys) {
				window_draw(app, x - 6, y - 6, w + KEY_DIR_SC_UP, h + 12, SYS_KEY_BUTTON_ON, 11, 100);
			}

			// Registers the button rectangle as touch key KEY_DIR_1 + i, the key set
			// menu_memo_ctrl checks for a direct pick.
			sys_key_req(KEY_DIR_1 + i, x, y, w, h, 1, 2);

		}

		// The quest panel is drawn under the tabs every frame, whichever row has focus.
		menu_quest_draw(app);
	}
	private void	menu_memo_ret(GameLib app) {

		// Restores the top-level menu cursor to selMnu before the menu is closed.
		sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1);

		app.sub_cock_draw_cancel_flg = 0;

		app.genCnt = 0;

		kill_menu();
	}

	private void	menu_quest_init(GameLib app) {
		// 0 shows the main quest list and 1 shows the sub quest list; ctrl and draw branch on this
		// copy.
		app.show_quest = (sbyte)app.selSys;

		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;

		// Starts with no cursor position.
		app.selCurPos = -1;

		if(app.show_quest == 0) {
			app.itemIdx = 0;
			app.itemIdxSta = 0;
			app.have_item_list_max = 0;

			// Fills have_item_list and have_item_list_max for the chosen tab.
			set_quest_list(app, app.selSys);

			app.itemIdx = get_top_quest_no(app);

			// A negative start entry falls back to 0. Otherwise the view starts at that entry,
			// clamped to the last entry: with 5 entries and a start entry of 7, itemIdxSta becomes
			// 4 while itemIdx stays 7.
			if(app.itemIdx < 0) {
				app.itemIdx = 0;
			}else if((app.have_item_list_max > 1) && (app.itemIdx >= app.have_item_list_max - 1)) {
				app.itemIdxSta = app.have_item_list_max - 1;
			}else if(app.itemIdx >= 1) {
				app.itemIdxSta = app.itemIdx;
			}
		}else {
			set_quest_list(app, app.selSys);
			app.itemIdxSta = 0;

			app.itemIdx = get_top_quest_no(app);

			if(app.itemIdx < 0) {
				app.itemIdx = 0;
			}else if((app.have_item_list_max > 1) && (app.itemIdx >= app.have_item_list_max - 1)) {
				app.itemIdxSta = app.have_item_list_max - 1;
			}else if(app.itemIdx >= 1) {
				app.itemIdxSta = app.itemIdx;
			}
		}

		app.genCnt = 0;

		if(japan) {
			app.menu_title = "STORY";
		}else {
			app.menu_title = "Story";
		}

		// genCnt counts sub quests whose scr_flg value is 1. ctrl and draw use it to decide
		// whether a jump to another such quest exists.
		if(app.show_quest == 1) {
			for(int i = 0; i < app.have_item_list_max; i++) {
				if(app.scr_flg[400+app.have_item_list[i]] == 1) app.genCnt++;
			}

			if(japan) {
				app.menu_title = "クエスト";
			}else {
				app.menu_title = "Quest";
			}
		}

		// Flick and page-touch state is reset so no slide from a previous tab carries over.
		menu_flick_init(app);
		page_window_touch_init(app);

		app.sub_cock_draw_cancel_flg = 1;
	}
	private void	menu_quest_ctrl(GameLib app) {
		int		i, pos_chk, key_chk_f;
		int		show_quest_bak;

		show_quest_bak = app.show_quest;

		// A return of 0 lets page touches and keys run; 2 and 3 jump to the first and last entry.
		pos_chk = menu_flick_chk(app, app.itemIdxSta, app.have_item_list_max - 1);

		if(pos_chk == 0) {
			if(app.show_quest == 0) {
				// Main quests get one page dot per ten entries, so 23 entries give 3 dots, and
				// itemIdxSta 14 lies on dot 1. Sub quests get one dot per entry.
				pos_chk = page_window_touch_ctrl(app, 480, 94, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 10 - 1) / 10, app.itemIdxSta / 10);
			}else {
				pos_chk = page_window_touch_ctrl(app, 480, 94, KEY_DIR_14, KEY_DIR_22, app.have_item_list_max, app.itemIdxSta);
			}
			// pos_chk is the one-based dot touched. A different dot slides to the first entry it
			// covers, which is (pos_chk-1)*10 on the main tab. Touching the current dot only
			// resets the touch state.
			if(pos_chk > 0) {
				if(app.show_quest == 0) {
					if((pos_chk - 1) != app.itemIdxSta / 10) {
						snd_req_sub(app, KEY_DIR_9, 1);
						menu_flick_set(app, (pos_chk - 1) * 10, app.itemIdxSta, 1, 0);
					}else {
						page_window_touch_init(app);
					}
				}else {
					if((pos_chk - 1) != app.itemIdxSta) {
						snd_req_sub(app, KEY_DIR_9, 1);
						menu_flick_set(app, (pos_chk - 1), app.itemIdxSta, 1, 0);
					}else {
						page_window_touch_init(app);
					}
				}
			}
		}else if(pos_chk == 2) {
			menu_flick_set(app, 0, app.itemIdxSta, 1, 1);
		}else if(pos_chk == 3) {
			menu_flick_set(app, app.have_item_list_max - 1, app.itemIdxSta, 1, 1);
		}

		if(pos_chk == 0) {

			key_chk_f = 0;
			// A _KEY_DIR_0 trigger with none of the 1225 bits held acts like select.
			if(((app.joyCnt & 1225L) == 0) && ((app.joyTrg & _KEY_DIR_0) != 0)) {
				key_chk_f = 1;
			}

			if(((app.joyTrg & _KEY_DIR_SELECT) != 0) || (key_chk_f != 0)) {
				// && binds tighter than ||. On the main tab the jump works unless the last entry
				// is shown. On the sub tab it needs another quest with flag 1 besides the one
				// shown.
				if((show_quest_bak == 0) && (app.itemIdx != app.have_item_list_max - 1) || (show_quest_bak == 1) && ((app.genCnt >= 2) || (app.genCnt == 1) && (app.scr_flg[400 + app.have_item_list[app.itemIdx]] != 1))) {
					int		tsugi_mikanryo_no_chk;
					// A negative result means no target was found, and nothing happens.
					tsugi_mikanryo_no_chk = get_quest_no_end_num(app, 0, app.itemIdx, 1);

					if(tsugi_mikanryo_no_chk >= 0) {
						snd_req_sub(app, KEY_DIR_9, 1);

						// Only the slide target is computed here. itemIdx and itemIdxSta are
						// restored afterwards so the slide starts from the current entry, and
						// menu_flick_ctrl applies menu_flick_jump_idx when it reports a move.
						int		itemIdxSta_bak, itemIdx_bak;
						itemIdx_bak = app.itemIdx;
						itemIdxSta_bak = app.itemIdxSta;

						app.itemIdx = tsugi_mikanryo_no_chk;

						if(app.have_item_list_max > 1) {
							if(app.itemIdx > app.itemIdxSta) {
								app.itemIdxSta = app.itemIdx;
							}else if(app.itemIdx < app.itemIdxSta) {
								if(app.itemIdx < 1) {
									app.itemIdxSta = 0;
								}else {
									app.itemIdxSta = app.itemIdx;
								}
							}
						}

						app.menu_flick_jump_idx = app.itemIdxSta;
						app.menu_pos_add_x = 0;
						// A negative speed starts the slide toward higher entries, the same
						// direction as the down key.
						app.menu_pos_spd_x = -1;

						app.itemIdx = itemIdx_bak;
						app.itemIdxSta = itemIdxSta_bak;
					}
				}

			}else if((app.joyCnt & 9L) != 0) {
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selOptSta = 0;
				app.selOpt = app.selSys;
				sel_ctrl_sub_init(app, 1, app.selOpt, 2, 1, 1);
			}else if(app.have_item_list_max > 1) {
				if(((app.joyCnt & 128L) != 0) || ((app.joyTrg & _KEY_DIR_SC_UP) != 0)) {
					snd_req_sub(app, KEY_DIR_8, 1);

					if(app.itemIdx > 0) {
						app.menu_pos_add_x = 0;
						app.menu_pos_spd_x = 1;
					}else {
						menu_flick_set(app, app.have_item_list_max - 1, app.itemIdxSta, 1, 1);
					}

				}else if(((app.joyCnt & 64L) != 0) || ((app.joyTrg & _KEY_DIR_SC_DN) != 0)) {
					snd_req_sub(app, KEY_DIR_8, 1);

					if(app.itemIdx < app.have_item_list_max - 1) {
						app.menu_pos_add_x = 0;
						app.menu_pos_spd_x = -1;
					}else {
						menu_flick_set(app, 0, app.itemIdxSta, 1, 1);
					}
				}
			}
		}

		// Advances any slide and writes the new start entry back through ref.
		pos_chk = menu_flick_ctrl(app, ref app.itemIdxSta, 1);

		if(pos_chk != 0) {

			// A pending jump wins over the step result and is cleared to -1, so it applies only
			// once.
			if(app.menu_flick_jump_idx >= 0) {
				app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
				app.menu_flick_jump_idx = -1;
			}else {
				app.itemIdx = app.itemIdxSta;
			}
		}
	}
	private void	menu_quest_draw(GameLib app) {
		int		i, j, k, x, y, w, h, pos_sta;
		int	genba;
		int	bit_flg, alp;
		uint		mon_max, mon_got;

		int m_max = 1;
		int pos_add = 1;
		int enemy_cnt;
		string minus_str;
		int arr_u;

		x = KEY_DIR_10;
		y = 94 + 36;
		h = 410;

		// Local copy of the tab, so every branch below uses one value for the whole frame.
		genba = app.show_quest;

		window_draw(app, x, y, 916, h, 4, 1, 100);

		// While sliding off the edge of a ten-entry group, the dot row moves with the slide. For
		// example, itemIdxSta 9 with a negative offset passes the offset as pos_sta.
		if(app.show_quest == 0) {
			if(app.menu_flick_jump_idx >= 0) {
				page_window_draw(app, 480, 94, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 10 - 1) / 10, app.menu_flick_jump_idx / 10, 0, 960);
			}else {
				pos_sta = 0;
				if((app.menu_pos_add_x < 0) && ((app.itemIdxSta + 1) % 10 == 0))		pos_sta = app.menu_pos_add_x;
				if((app.menu_pos_add_x > 0) && ((app.itemIdxSta % 10) == 0))			pos_sta = app.menu_pos_add_x;
				page_window_draw(app, 480, 94, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 10 - 1) / 10, app.itemIdxSta / 10, pos_sta, 960);
			}

			__setColor(app, 0xffffff);
			// One-based position over the list length, for example "3 / 12" when itemIdxSta is 2.
			draw_kazu_str_sub(app, app.itemIdxSta + 1, 1, 776, 94, 1, 8, KEY_DIR_6);
			if(japan) drawString_sub(app, "／", 490 + 310, 94, 8);
			else drawString_sub(app,  "/", 490 + 310, 94, 8);
			draw_kazu_str_sub(app, app.have_item_list_max, 1, 864, 94, 1, 8, KEY_DIR_6);
		}else {
			if(app.menu_flick_jump_idx >= 0) {
				page_window_draw(app, 480, 94, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max), app.menu_flick_jump_idx, 0, 960);
			}else {
				page_window_draw(app, 480, 94, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max), app.itemIdxSta, app.menu_pos_add_x, 960);
			}
		}

		if(app.have_item_list_max > 0) {
			// During a slide, pending draws are flushed and the 2D layer is set up again with
			// clipping off, so two pages can be drawn side by side. After this, y ends as
			// -screen_ofy. The block at the end of the loop undoes this setup.
			if(app.menu_pos_add_x != 0) {
				req_flush(1);
				g2d_req_init(layer_zoom[cam_layer], (float)(screen_ofx), (float)(y - screen_ofy), 960, h, 480, 205);
				clip_enable_flg = false;
				x -= screen_ofx;
				y -= y + screen_ofy;

				m_max = 2;
			}

			j = app.itemIdxSta;
			int no = app.have_item_list[j];

			// k 0 is the shown entry. k 1 is its neighbour, placed 960 to the right as the next
			// entry, or, when the offset is positive, 960 to the left as the previous entry. For
			// example, itemIdxSta 3 with offset -200 draws entry 4 at x+760.
			for(k = 0; k < m_max; k++) {
				int x_dat_chk = x + app.menu_pos_add_x;
				if(k > 0) {
					if(app.menu_pos_add_x > 0)	pos_add = -1;
				}

				if((app.menu_flick_jump_idx >= 0) && k > 0) {
					j = app.menu_flick_jump_idx;
				}else {
					j += k * pos_add;
				}
				x_dat_chk += 960 * (k * pos_add);

				no = app.have_item_list[j];

				__setColor(app, 0xffb000);
				setShadowColor(app, 0);

				if(genba == 0) {
					// The title number is the quest's position in quest_narabi_tbl plus one. Sub
					// quests subtract 89 more, so position 89 is numbered 1.
					arr_u = Array.IndexOf<short>(quest_narabi_tbl, (short)no);
					if(japan) {
						minus_str = string.Format("メインクエスト{0}", get_str_large_num(app, arr_u + 1, 2));
					}else {
						minus_str = string.Format("Main quest {0}", get_str_large_num(app, arr_u + 1 ,2));
					}

					drawString_sub(app, minus_str, x_dat_chk + 456, y + KEY_DIR_4, 9);

				}else {
					arr_u = Array.IndexOf<short>(quest_narabi_tbl, (short)no);

					if(japan) {
						minus_str = string.Format("クエスト{0}", get_str_large_num(app, arr_u + 1 - 89, 2));
					}else {
						minus_str = string.Format("Sub-quest {0}", get_str_large_num(app, arr_u + 1 - 89, 2));
					}

					drawString_sub(app, minus_str, x_dat_chk + 456, y + KEY_DIR_4, 9);
				}

				if(app.scr_flg[400 + no] == 0) continue;//未受注時は下もスルー

				__setColor(app, 0xffffff);

				if(japan) {
					drawString_sub(app, get_pname_chg(app, quest_name_tbl[no]), x_dat_chk + 456, y + KEY_DIR_4 + KEY_DIR_16 + KEY_DIR_1, 9);
				}else {
					drawString_sub(app, get_pname_chg(app, e_quest_name_tbl[no]), x_dat_chk + 456, y + KEY_DIR_4 + KEY_DIR_16 + KEY_DIR_1, 9);
				}

				if(genba == 1) {
					// Flag 2 gets the "Completed" label and flag 3 the "Can be taken on again"
					// label; other values get no status text.
					if(app.scr_flg[400 + no] == 2) {//達成状況
						__setColor(app, 0xff432e);
						setShadowColor(app, 0);
						if(japan) {
							drawString_sub(app, "解決済み",  x_dat_chk + KEY_DIR_24 + KEY_DIR_SHARP, y + KEY_DIR_SC_DN, 9);
						}else {
							drawString_sub(app, "Completed",  x_dat_chk + KEY_DIR_24 + KEY_DIR_SHARP, y + KEY_DIR_SC_DN, 9);
						}
						__setColor(app, 0xffffff);
					}else if(app.scr_flg[400 + no] == 3) {
						__setColor(app, 0x00ff00);
						setShadowColor(app, 0);
						if(japan) {
							drawString_sub(app, "再受付可能",  x_dat_chk + KEY_DIR_24 + KEY_DIR_SHARP, y + KEY_DIR_SC_DN, 9);
						}else {
							drawString_sub(app, "Can be taken on again",  x_dat_chk + KEY_DIR_24 + KEY_DIR_SHARP, y + KEY_DIR_SC_DN, 9);
						}
						__setColor(app, 0xffffff);
					}
				}

				__setColor(app, 0xffffff);
				if(genba == 0) {
					if(japan)		enemy_cnt = quest_setumei_tbl[no].Length;
					else			enemy_cnt = e_quest_setumei_tbl[no].Length;

					for(i = 0; i < enemy_cnt; i++) {
						if(japan) {
							drawString_sub(app, get_quest_setumei_chg(app, quest_setumei_tbl[no][i]), x_dat_chk + 456, y + 79 + KEY_DIR_16 + i * KEY_DIR_16, 9);
						}else {
							drawString_sub(app, get_quest_setumei_chg(app, e_quest_setumei_tbl[no][i]), x_dat_chk + 456, y + 79 + KEY_DIR_16 + i * KEY_DIR_16, 9);
						}
					}
				}else {
					if(japan) {
						if(quest_setumei_tbl[no].Length >= 2) {
							__setColor(app, 0xffff00);
							drawString_sub(app, "■依頼主",  x_dat_chk + 456 - 100, y + 79 + KEY_DIR_16, 9);
							__setColor(app, 0x00ffff);
							drawString_sub(app, "■場所",  x_dat_chk + 456 + 100, y + 79 + KEY_DIR_16, 9);
							__setColor(app, 0xffffff);
							drawString_sub(app, get_pname_chg(app, quest_setumei_tbl[no][0]), x_dat_chk + 456 - 100, y + 79 + 60, 9);
							drawString_sub(app, quest_setumei_tbl[no][1], x_dat_chk + 456 + 100, y + 79 + 60, 9);
						}
						if(quest_setumei_tbl[no].Length >= 5) {
							for(i = 0; i < 3; i++) {
								drawString_sub(app, get_quest_setumei_chg(app, quest_setumei_tbl[no][2 + i]), x_dat_chk + 456, y + 96 + KEY_DIR_16 * (3 + i), 9);
							}
						}

					}else {
						if(e_quest_setumei_tbl[no].Length >= 2) {
							__setColor(app, 0xffff00);
							drawString_sub(app, "■ Requester",  x_dat_chk + 456 - 100, y + 79 + KEY_DIR_16, 9);
							__setColor(app, 0x00ffff);
							drawString_sub(app, "■ Location ",  x_dat_chk + 456 + 100, y + 79 + KEY_DIR_16, 9);
							__setColor(app, 0xffffff);
							drawString_sub(app, get_pname_chg(app, e_quest_setumei_tbl[no][0]), x_dat_chk + 456 - 100, y + 79 + 60, 9);
							drawString_sub(app, e_quest_setumei_tbl[no][1], x_dat_chk + 456 + 100, y + 79 + 60, 9);
						}
						if(e_quest_setumei_tbl[no].Length >= 5) {
							for(i = 0; i < 3; i++) {
								drawString_sub(app, get_quest_setumei_chg(app, e_quest_setumei_tbl[no][2 + i]), x_dat_chk + 456, y + 96 + KEY_DIR_16 * (3 + i), 9);
							}
						}
					}


					__setColor(app, 0xffb000);
					if(japan) {
						drawString_sub(app, "報酬",  x_dat_chk + 456, y + 322 - 60 + KEY_DIR_16 - 10, 9);
					}else {
						drawString_sub(app, "Reward",  x_dat_chk + 456, y + 322 - 60 + KEY_DIR_16 - 10, 9);
					}

					if(japan) {
						if(quest_setumei_tbl[no].Length >= 8) {
							__setColor(app, 0xffffff);
							for(i = 0; i < 2; i++) {
								drawString_sub(app, get_quest_setumei_chg(app, quest_setumei_tbl[no][5 + i]), x_dat_chk + 456, y + 322 - 10 + KEY_DIR_16 * i, 9);
							}
						}
					}else {
						if(e_quest_setumei_tbl[no].Length >= 8) {
							__setColor(app, 0xffffff);
							for(i = 0; i < 2; i++) {
								drawString_sub(app, get_quest_setumei_chg(app, e_quest_setumei_tbl[no][5 + i]), x_dat_chk + 456, y + 322 - 10 + KEY_DIR_16 * i, 9);
							}
						}
					}

				}

				__setColor(app, 0xffffff);

				// Each row holds a quest number, a flag index, a required count and a counter
				// index. The first row for this quest whose flag is above zero shows required
				// minus counter, and the loop then stops.
				for(i = 0; i < sub_quest_mon_cnt.GetLength(0); i++) {
					if(no == sub_quest_mon_cnt[i, 0] && app.scr_flg[sub_quest_mon_cnt[i, 1]] > 0) {
						mon_max = (uint)sub_quest_mon_cnt[i, 2];
						mon_got = (uint)app.scr_flg[sub_quest_mon_cnt[i, 3]];

						if(japan) {
							minus_str = string.Format("残り討伐数：{0}", get_str_large_num(app, (int)(mon_max - mon_got), 1));
						}else {
							minus_str = string.Format("Remaining to suppress: {0}", get_str_large_num(app, (int)(mon_max - mon_got), 1));
						}

						drawString_sub(app, minus_str, x_dat_chk + 456, y + 100 + 270, 1);
						break;
					}
				}
			}


			// Restores normal layer setup and clipping after a two-page slide.
			if(app.menu_pos_add_x != 0) {
				req_flush(1);
				g2d_req_init(layer_zoom[cam_layer]);
				clip_enable_flg = true;
			}


			if(app.have_item_list_max > 1) {
				drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);

				__setColor(app, 0xffffff);

				setShadowColor(app, 0);

				x = 640;
				y = KEY_DIR_1;
				w = 300;
				h = 60;

				bit_flg = KEY_DIR_2;
				alp = 0;
				if((app.sys_save[KEY_DIR_17] != 0) && (app.selOptSta != 0)) {
					bit_flg |= 16384;
					alp = 4;
					__setColor(app, 0xffff00);
				}

				// The button is drawn only when not sliding. Then the loop ran once, so no is the
				// shown entry, and the conditions match the select check in menu_quest_ctrl: the
				// button appears exactly when pressing it can jump.
				if(app.menu_pos_add_x == 0) {
					if((genba == 0) && (app.itemIdx != app.have_item_list_max - 1)) {
						window_draw(app, x, y, w, h, bit_flg, alp, 100);

						if(japan) {
							drawString_sub(app,	"進行中検索",  x + w / 2, KEY_DIR_19, 9);
						}else {
							drawString_sub(app,	"Current quest",  x + w / 2, KEY_DIR_19, 9);
						}

						// Touch key 14 is registered with the same rectangle as the button.
						sys_key_req(14, x, y, w, h, 1, 2);
					}else if((genba == 1) && ((app.genCnt >= 2) || (app.genCnt == 1) && (app.scr_flg[400 + no] != 1))) {
						window_draw(app, x, y, w, h, bit_flg, alp, 100);
						if(japan) {
							drawString_sub(app,	"進行中のサブクエスト",  x + w / 2, KEY_DIR_19, 9);
						}else {
							drawString_sub(app,	"Current sub-quest",  x + w / 2, KEY_DIR_19, 9);
						}

						sys_key_req(14, x, y, w, h, 1, 2);
					}

				}

			}

			if((app.have_item_list_max > 1) && (app.selOptSta != 0)) {
				// (sysTim/4)%4 moves each arrow 0 to 3 pixels, changing every 4 ticks. The arrows
				// appear only when the list has focus and holds two or more entries.
				draw_ptn_sub2(app, 254, 10 - ((app.sysTim / 4) % 4), 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);

				draw_ptn_sub2(app, 255, 900 +  ((app.sysTim / 4) % 4), 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
			}
		}else {
			__setColor(app, 0xffffff);
			if(japan) {
				drawStringCenter("受注しているクエストがありません。", 480, y + 79 + KEY_ALL_WORK_IDX);
			}else {
				drawStringCenter("No quests taken on.", 480, y + 79 + KEY_ALL_WORK_IDX);
			}
		}

	}
	private void	menu_quest_ret(GameLib app) {
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;

		app.sub_cock_draw_cancel_flg = 0;
		app.genCnt = 0;

		if(japan) {
			app.menu_title = "クエスト";
		}else {
			app.menu_title = "Quest";
		}

		kill_menu();
	}

	//------------------------
	//記録：キャラとかの記録
	//------------------------
	private void	menu_rireki_init(GameLib app) {
		if(japan) {
			app.menu_title = "レコード";
		}else {
			app.menu_title = "Record";
		}

		app.sub_cock_draw_cancel_flg = 1;
		int i,j;

		// The record screen always opens on page 0.
		app.selGrp = 0;
		app.genCnt = 0;

		// genCnt becomes the treasure total. It sums every positive entry of map_item_max_tbl,
		// then subtracts the second value of each pair in takara_sousuu_minus_chk whose scr_hensu
		// slot (the first value) is 0. It is the denominator of the 1105 row.
		for(i = 0; i < map_item_max_tbl.Length; i++) {
			for(j = 0; j < map_item_max_tbl[i].Length; j++) {
				if(map_item_max_tbl[i][j] > 0) app.genCnt += map_item_max_tbl[i][j];
			}
		}

		for(i = 0; i < takara_sousuu_minus_chk.Length / 2; i++) {
			if(app.scr_hensu[takara_sousuu_minus_chk[i * 2]] == 0) {
				app.genCnt -= takara_sousuu_minus_chk[i * 2 + 1];
			}
		}

		menu_flick_init(app);
		page_window_touch_init(app);

		add_menu(menu_rireki_ctrl, menu_rireki_draw, menu_rireki_ret);

		gpg_key_init(app);
	}
	private void	menu_rireki_ctrl(GameLib app) {
		int		i;

		// The record screen has exactly two pages, so flick results 2 and 3 go to page 0 and page
		// 1.
		i = menu_flick_chk(app, app.selGrp, 1);

		if(i == 0) {
			i = page_window_touch_ctrl(app, 480, KEY_DIR_29, KEY_DIR_14, KEY_DIR_22, 2, app.selGrp);
			if(i > 0) {
				if((i - 1) != app.selGrp) {
					snd_req_sub(app, KEY_DIR_9, 1);
					menu_flick_set(app, (i - 1), app.selGrp, 1, 0);
				}else {
					page_window_touch_init(app);
				}
			}
		}else if(i == 2) {
			menu_flick_set(app, 0, app.selGrp, 1, 1);
		}else if(i == 3) {
			menu_flick_set(app, 1, app.selGrp, 1, 1);
		}

		if(i == 0) {
			// Up on page 0 and down on page 1 wrap to the other page. When no arrow key is active,
			// input goes to gpg_key_ctrl.
			if(((app.joyCnt & 128L) != 0) || ((app.joyTrg & _KEY_DIR_SC_UP) != 0)) {
				snd_req_sub(app, KEY_DIR_8, 1);

				if(app.selGrp > 0) {
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = 1;
				}else {
					menu_flick_set(app, 1, app.selGrp, 1, 1);
				}

			}else if(((app.joyCnt & 64L) != 0) || ((app.joyTrg & _KEY_DIR_SC_DN) != 0)) {
				snd_req_sub(app, KEY_DIR_8, 1);

				if(app.selGrp < 1) {
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = -1;
				}else {
					menu_flick_set(app, 0, app.selGrp, 1, 1);
				}
			}else {
				gpg_key_ctrl(app);
			}
		}

		i = menu_flick_ctrl(app, ref app.selGrp, 1);

		// A pending jump overrides the page and is cleared so it applies once.
		if((i != 0) && (app.menu_flick_jump_idx >= 0)) {
			app.selGrp = app.menu_flick_jump_idx;
			app.menu_flick_jump_idx = -1;
		}
	}
	private void	menu_rireki_draw(GameLib app) {
		int		x, y, i, k;
		int		m_max = 1;
		int		pos_add = 1;
		int		rireki_max;
		int		rireki_sta;
		int		rireki_num;
		int		pos_x_dat = 0;
		int		pos_y_dat = 0;

		// Each row holds a scr_hensu index and a read mode. Mode 0 reads the slot directly, mode 1
		// uses sint_get, and any other mode uses sint_get2 over three consecutive slots. Rows line
		// up by position with the string tables, so those tables can hold at most these 16 rows.
		int[/*項目数*/][] arr_set_tbl = new int[][] {
			new int[] {1097, 1, 0},//収集　獲得魔石数
			new int[] {1099, 1, 0},//収集　獲得濡れ羽数
			new int[] {1085, 1, 0},//収集　獲得金貨数
			new int[] {1101, 1, 0},//収集　獲得宝箱数
			new int[] {1075, 1, 0},//収集　生産した回復薬数
			new int[] {1103, 1, 0},//収集　生産したレア薬数

			new int[] {1010, 1, 0},//戦闘　討伐したブーンゴの数
			new int[] {1012, 0, 0},//戦闘　最大所持たまご頭数
			new int[] {1009, 0, 0},//戦闘　全般　モンスター捕獲数(金)
			new int[] {1005, 1, 0},//戦闘　全般　レアモンスター討伐数
			new int[] {1007, 1, 0},//戦闘　全般　捕獲済みの全モンスター討伐数(レア含)
			new int[] {1049, 0, 0},//戦闘　全般　最高コンボ数(捕獲)
			new int[] {1048, 0, 0},//戦闘　全般　最高コンボ数(全体)
			new int[] {1057, 0, 0},//戦闘　全般　最大ダメージ
			new int[] {1037, 0, 0},//達成度　地図　情報入手
			new int[] {1105, 0, 0}//達成度　宝箱　取得数

		};

	   if(japan) {
            rireki_max = rireki_str_tbl.Length;
	    } else {
            rireki_max = e_rireki_str_tbl.Length;
        }

        if(app.menu_flick_jump_idx >= 0) {
			page_window_draw(app, 480, KEY_DIR_29, KEY_DIR_14, KEY_DIR_22, 2, app.menu_flick_jump_idx, 0, 960);
		}else {
			page_window_draw(app, 480, KEY_DIR_29, KEY_DIR_14, KEY_DIR_22, 2, app.selGrp, app.menu_pos_add_x, 960);
		}

		long	arr_no;

		window_draw(app, 6, 84, 948, 460, 4, 1, 100);

		x = y = 0;

		int wk_idx = 0;
		int wk_idx_2 = 0;

		drag_area_set(	0, -screen_ofx, -screen_ofy, screen_width,screen_height,
				0, 0, 0, 0, 0, 0, 0, 0);

		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			// Same two-page slide setup as the quest panel, except that x and y each only lose
			// their screen offset.
			g2d_req_init(layer_zoom[cam_layer], (float)(x + screen_ofx), (float)(y - screen_ofy), 960, 640, 480, 320);
			clip_enable_flg = false;
			x -= screen_ofx;
			y -= screen_ofy;

			m_max = 2;
		}

		wk_idx = app.selGrp;

		for(k = 0; k < m_max; k++) {
			int x_dat_chk = x + app.menu_pos_add_x;
			if(k > 0) {
				if(app.menu_pos_add_x > 0)	pos_add = -1;
			}

			if((app.menu_flick_jump_idx >= 0) && k > 0) {
				wk_idx = app.menu_flick_jump_idx;
			}else {
				wk_idx += k * pos_add;
			}

			x_dat_chk += 960 * (k * pos_add);

			wk_idx_2 = y;

			// Page 0 lists rows 0-10, and page 1 lists row 11 up to the end of the string table.
			if(wk_idx == 0) {
				rireki_sta = 0;
				rireki_num = 11;
			}else {
				rireki_sta = 11;
				rireki_num = rireki_max - 11;
			}

			__setColor(app, 0xffffff);

			for(i = 0; i < rireki_num; i++) {
				if(japan) {
					_drawString(get_quest_setumei_chg(app, rireki_str_tbl[rireki_sta + i]), x_dat_chk + pos_x_dat + 156, wk_idx_2 + pos_y_dat + 110 + (i * KEY_DIR_24));
				}else {
					_drawString(get_quest_setumei_chg(app, e_rireki_str_tbl[rireki_sta + i]), x_dat_chk + pos_x_dat + 156, wk_idx_2 + pos_y_dat + 110 + (i * KEY_DIR_24));
				}


				if(arr_set_tbl[rireki_sta + i][1] == 0) {
					arr_no = app.scr_hensu[arr_set_tbl[rireki_sta + i][0]];
				}else if(arr_set_tbl[rireki_sta + i][1] == 1) {
					arr_no = sint_get(app, app.scr_hensu, arr_set_tbl[rireki_sta + i][0]);
				}else {
					arr_no = sint_get2(app, app.scr_hensu, arr_set_tbl[rireki_sta + i][0], arr_set_tbl[rireki_sta + i][0] + 1, arr_set_tbl[rireki_sta + i][0] + 2);
				}

				// The 1105 row shows the count over the treasure total computed in
				// menu_rireki_init.
				if(arr_set_tbl[rireki_sta + i][0] == 1105) {
					draw_kazu_str_sub(app, arr_no, 1, x_dat_chk + pos_x_dat + 783 + 4 - USER_KEY_BUTTON_MAX - 8, wk_idx_2 + pos_y_dat + 113 + (i * KEY_DIR_24), 1, 8, KEY_DIR_2);
					if(japan) drawString_sub(app, "／", x_dat_chk + pos_x_dat + 783 + 4 - KEY_DIR_SHARP - 4, wk_idx_2 + pos_y_dat + 113 + (i * KEY_DIR_24), 8);
					else drawString_sub(app, "/", x_dat_chk + pos_x_dat + 783 + 4 - KEY_DIR_SHARP - 4, wk_idx_2 + pos_y_dat + 113 + (i * KEY_DIR_24), 8);
					draw_kazu_str_sub(app, app.genCnt, 1, x_dat_chk + pos_x_dat + 783 + 4, wk_idx_2 + pos_y_dat + 113 + (i * KEY_DIR_24), 1, 8, KEY_DIR_2);
				}else {
					draw_kazu_str_sub(app, arr_no, 1, x_dat_chk + pos_x_dat + 783 + 4, wk_idx_2 + pos_y_dat + 113 + (i * KEY_DIR_24), 1, 8, KEY_DIR_2);
				}
			}
		}

		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
			clip_enable_flg = true;
		}

		// Both page arrows are always drawn and registered as touch keys, because up and down wrap
		// between the two pages.
		draw_ptn_sub2(app, 254, 10 - ((app.sysTim / 4) % 4), 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
		sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);

		draw_ptn_sub2(app, 255, 900 +  ((app.sysTim / 4) % 4), 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
		sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);

		// The extra keys from gpg_key_draw are hidden during a slide.
		if(app.menu_pos_add_x == 0) {
			gpg_key_draw(app);
		}
	}
	private void	menu_rireki_ret(GameLib app) {
		app.sub_cock_draw_cancel_flg = 0;
		app.genCnt = 0;

		if(japan) {
			app.menu_title = "SYSTEM";
		}else {
			app.menu_title = "System";
		}

		app.selMnu = 8;//SYSTEM選択状態に戻す

		kill_menu();
	}

	//--------------------------
	//キャラ属性毎の装備魔法
	//--------------------------
	private void	menu_skill_init(GameLib app) {
		int		i;

		// Sets up the shared selection fields for the magic screen before the list is built.
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;

		app.show_chr_sel = 1;//capo用

		app.show_chr = 0;//主人公固定

		i = app.scr_hensu[269 + app.show_chr];//attri

		app.selPos = 0;
		app.selGrp = 0;
		app.selSys = 0;
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.selSubMnu = 0;
		app.sftKeyChg2 = 0;

		app.use_zoku_max = 1;//魔法属性全部表示したら全部使える属性として扱う

		use_skill_list_set(app, 0, i, 0);//【魔法使用状態リストセット処理】

		if(japan) {
			app.menu_title = "魔法";
		}else {
			app.menu_title = "Magic";
		}

		menu_flick_init(app);
		page_window_touch_init(app);

		// More than one attribute selects 0, otherwise 2. A non-empty list then overrides either
		// value with 1.
		if(app.use_zoku_max > 1) {
			app.selSys = 0;
		}else {
			app.selSys = 2;
		}

		if(app.have_item_list_max > 0) app.selSys = 1;

		// The selector gets one slot per usable attribute.
		sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);

		add_menu(menu_skill_ctrl, menu_skill_draw, menu_skill_ret);
	}
}

/////////////
// EOF
/////////////
