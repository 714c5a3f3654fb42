public partial class gameSystem {
	/// <summary>
	/// Zoom factors indexed by cam_layer; menu_stat_draw passes the current one to g2d_req_init
	/// both when it sets up the offset drawing for a page slide and when it restores normal
	/// drawing.
	/// </summary>
	public static float[] layer_zoom;
	/// <summary>
	/// Headings for the three profile text blocks on page 1 of the status screen, used when japan
	/// is set; e_personal_data_idx is the counterpart used otherwise.
	/// </summary>
	private string[] personal_data_idx;
	private string[] e_personal_data_idx;
	/// <summary>
	/// Indexed [character id, column]: columns 0 to 2 hold the profile texts shown under the
	/// headings, column 3 the height (a unit is appended when drawn) and column 4 the weight;
	/// e_personal_data has the same layout.
	/// </summary>
	private string[,] personal_data;
	private string[,] e_personal_data;
	/// <summary>
	/// Extra defense added to DEF on the status page when scr_hensu[522 + character] is 354 or
	/// more, indexed by that value minus 354.
	/// </summary>
	private static short[] amr_def_tbl;
	/// <summary>
	/// Bit masks indexed by key number; menu_stat_draw tests them against app.joy to draw a held
	/// button shrunk.
	/// </summary>
	private static long[] key_idx_flg_tbl;

	/// <summary>
	/// カスタムメニューのキャンセル処理。状態に応じて前画面へ戻る等の分岐を行う。
	/// </summary>
	private void menu_custom_ret(gameSystem.GameLib app) {
		// With selSys 0 and selEqu 0 the custom menu closes and the main menu cursor is rebuilt
		// from selMnu; otherwise selEqu is nonzero, so either selGrp branch steps selEqu back one
		// level and clears selOpt.
		if(app.selSys == 0) {
			if(app.selEqu == 0) {
				app.sftKeyChg2 = 0;
				app.genCnt = 0;
				app.show_chr_sel = 0;
				sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1);
				if(japan) {
					app.menu_title = "MENU";
				} else {
					app.menu_title = "Menu";
				}
				app.sub_cock_draw_cancel_flg = 0;
				kill_menu();
			} else if(app.selGrp == 0) {
				if(app.selEqu != 0) {
					app.selEqu --;
					app.selOpt = 0;
				}
			} else if(app.selEqu != 0) {
				app.selEqu --;
				app.selOpt = 0;
			}
		} else if(app.selSys == 1) {
			// Leaving sub-state 1 restores the list scroll position saved in
			// memoItemSta/memoItemIdx, then rebuilds the list: group 1 uses soubi_list_set, other
			// groups the weapon list of the shown character.
			app.selSys = 0;
			app.itemIdxSta = memoItemSta;
			app.itemIdx = memoItemIdx;
			if(app.selGrp == 1) {
				soubi_list_set(app, -1, 1);
			} else {
				wep_list_set(app, app.scr_hensu[269 + app.show_chr]);
			}
		} else {
			// Sub-state 3 goes back to the list, through custom_end mode 2 for groups 0 and 1.
			// Sub-state 7 only steps back to 6 and returns early so the reset to 0 below is
			// skipped; any other value just falls to 0.
			if(app.selSys == 3) {
				if(app.selGrp == 0 || app.selGrp == 1) {
					custom_end(app, 2);
				} else {
					app.selEqu = 1;
					app.selOpt = 0;
				}
			}
			 else if(app.selSys == 7) {
				app.selSys = 6;
				return ;
			}
			app.selSys = 0;
		}
	}

	/// <summary>
	/// カスタムメニューのサブパネル初期化。
	/// </summary>
	private void menu_custom_sub_init(gameSystem.GameLib app) {
		// Pushes the three sub-panel handlers as a new menu layer.
		add_menu(new gameSystem.Delegate(this.menu_custom_sub_ctrl), new gameSystem.Delegate
		(this.menu_custom_sub_draw), new gameSystem.Delegate(this.menu_custom_sub_ret));
	}

	/// <summary>
	/// カスタムメニューのサブパネル入力処理。
	/// </summary>
	private void menu_custom_sub_ctrl(gameSystem.GameLib app) {
	}

	/// <summary>
	/// カスタムメニューのサブパネル描画処理。
	/// </summary>
	private void menu_custom_sub_draw(gameSystem.GameLib app) {
	}

	/// <summary>
	/// カスタムメニューのサブパネルキャンセル処理。
	/// </summary>
	private void menu_custom_sub_ret(gameSystem.GameLib app) {
	}

	/// <summary>
	/// Mode 2 only returns to the list. Any other mode edits the weapon shown at itemIdx: mode 0
	/// commits a level/exp result and slot level gains, and other modes apply the item under
	/// menu_csr, where 9999 clears one slot and a slot item adds to one. Afterwards HP, MP and the
	/// list cursor are clamped.
	/// </summary>
	private void custom_end(gameSystem.GameLib app, int mode) {
		if(mode == 2) {
			app.selEqu = 1;
			app.selOpt = 0;
			if(app.selGrp == 1) {
				soubi_list_set(app, -1, 1);
			} else {
				wep_list_set(app, app.scr_hensu[269 + app.show_chr]);
			}
		} else {
			int i;
			int il;
			int ip;
			int ir;
			int @is;
			int idIX = 0;
			int idIY = 0;
			// Entries of 150 or more in have_item_list are equipped items whose weapon id is read
			// directly; lower entries keep it in bits 8 to 15. For example, 0x1234 at
			// scr_hensu[1700 + n] gives @is 0x12.
			if(app.have_item_list[app.itemIdx] >= 150) {
				@is = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
			} else {
				@is = (short)(app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8 & 255);
			}
			if(mode == 0) {
				// An equipped weapon is saved in idIY/idIX and taken off with item_soubi_sub
				// before its parameters change. It is equipped again further down with the packed
				// value.
				if(app.have_item_list[app.itemIdx] >= 150) {
					idIY = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)]
					;
					idIX = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)
					];
					item_soubi_sub(app, 0, 9999, app.have_item_list[app.itemIdx]
					 - 150, -1, 1, 1, false);
				}
				// At a combined level of 999 or more, all three exp fields are zeroed, so the
				// stored experience becomes 0.
				if(app.custom_base_lv + app.custom_add_lv >= 999) {
					app.custom_base_exp = 0;
					app.custom_add_exp = 0;
					app.custom_sub_exp = 0;
				}
				// Parameter 1 receives the combined level and parameter 0 the net experience: base
				// plus added, minus spent.
				set_wep_param(app, @is, 1, app.custom_base_lv + app.custom_add_lv);
				set_wep_param(app, @is, 0, app.custom_base_exp + app.custom_add_exp
				 - app.custom_sub_exp);
				// scr_hensu[1078] keeps the highest custom level reached, and trophy_data_chk only
				// runs when that record rises.
				if(app.scr_hensu[1078] < app.custom_base_lv + app.custom_add_lv) {
					app.scr_hensu[1078] = (short)(app.custom_base_lv + app.custom_add_lv
					);
					trophy_data_chk(app, 1078);
				}
				i = 0;
				int ik;
				// For each of the four slots, parameter 2+i is the level and 10+i the type. The
				// cap is 100, or KEY_DIR_11 for type KEY_DIR_8, and the gain is clipped to it. For
				// example, level 95 plus 10 under cap 100 gives il 5 and level 100; a slot already
				// at its cap is left as is.
				for(; i < 4; i ++) {
					ip = get_wep_param(app, @is, 2 + i);
					ir = get_wep_param(app, @is, 10 + i);
					ik = 100;
					if(ir == KEY_DIR_8) {
						ik = KEY_DIR_11;
					}
					if(app.slot_param_lv[i] > 0 && ip < ik) {
						if(ip + app.slot_param_lv[i] > ik) {
							il = ik - ip;
						} else {
							il = app.slot_param_lv[i];
						}
						set_wep_param(app, @is, 2 + i, ip + il);
					}
				}
				if(app.have_item_list[app.itemIdx] >= 150) {
					// Rebuilds the equip value from the low byte of idIX shifted left by
					// KEY_DIR_2, ORed with the low 16 bits of idIY. The weapon is then equipped
					// back on the shown character.
					idIY = (idIX & 255) << KEY_DIR_2 | idIY & 65535;
					item_soubi_sub(app, 0, idIY, app.scr_hensu[269 + app.show_chr],
					 -1, 1, 1, false);
				}
				ip = 0;
				int it = 0;
				i = 0;
				// Every material row with a nonzero buy count is consumed. Ids below 150 are
				// deleted from the stock, while for equipped ones only the last id seen is kept in
				// ip and taken off after the loop.
				for(; i < app.mnuMax; i ++) {
					if(app.shop_buy_num_list[i] != 0) {
						if(app.shop_item_list[i] < 150) {
							del_have_wep_item_list(app, app.shop_item_list[i], 0);
						} else {
							ip = app.shop_item_list[i];
						}
						it ++;
					}
				}
				if(ip >= 150) {
					item_soubi_sub(app, 0, 9999, ip - 150, -1, 0, 2, false);
				}
				del_have_wep_item_list(app, -1, 1);
				app.selEqu = 1;
				app.selOpt = 0;
				wep_list_set(app, app.scr_hensu[269 + app.show_chr]);
			} else if(app.shop_item_list[app.menu_csr] == 9999) {
				if(app.have_item_list[app.itemIdx] >= 150) {
					idIY = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] -
					 150)];
					idIX = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx]
					 - 150)];
					item_soubi_sub(app, 0, 9999, app.have_item_list[app.itemIdx]
					 - 150, -1, 1, 1, false);
				}
				// Here slot_param_lv[0] holds a slot index, not a level gain as in mode 0.
				i = app.slot_param_lv[0];
				set_wep_param(app, @is, 10 + i, 0);
				set_wep_param(app, @is, 2 + i, 0);
				if(app.have_item_list[app.itemIdx] >= 150) {
					idIY = (idIX & 255) << KEY_DIR_2 | idIY & 65535;
					item_soubi_sub(app, 0, idIY, app.scr_hensu[269 + app.show_chr],
					 -1, 1, 1, false);
					// After re-equipping, the ace checks run for the shown character because its
					// weapon slots have changed.
					remove_ace_chk(app, app.scr_hensu[269 + app.show_chr]);
					ace_skill_reset(app, app.scr_hensu[269 + app.show_chr]);
				}
				item_chk(app, KEY_DIR_ANA_ALL, 0);
			} else {
				if(app.have_item_list[app.itemIdx] >= 150) {
					idIY = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] -
					 150)];
					idIX = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx]
					 - 150)];
					item_soubi_sub(app, 0, 9999, app.have_item_list[app.itemIdx]
					 - 150, -1, 1, 1, false);
				}
				// Items that don't map to a slot type give -1, and the weapon is then only
				// re-equipped unchanged.
				int iv = getSlotTypeFromSlotTypeAddItem(app.shop_item_list[app.menu_csr]);
				if(iv != -1) {
					int iw;
					int ix;
					int iy;
					iw = app.slot_param_lv[0];
					ix = get_wep_param(app, @is, 10 + iw);
					iy = get_wep_param(app, @is, 2 + iw);
					// Adding the same type raises the level by one, while a different type
					// replaces the slot at level 1; the level is capped at 4. For example, type 3
					// at level 4 plus type 3 stays at 4, and plus type 5 becomes type 5 at level
					// 1.
					if(iv != ix) {
						iy = 0;
					}
					iy ++;
					if(iy > 4) {
						iy = 4;
					}
					set_wep_param(app, @is, 10 + iw, iv);
					set_wep_param(app, @is, 2 + iw, iy);
				}
				// The weapon taken off above is equipped again whether or not a slot was applied.
				if(app.have_item_list[app.itemIdx] >= 150) {
					idIY = (idIX & 255) << KEY_DIR_2 | idIY & 65535;
					item_soubi_sub(app, 0, idIY, app.scr_hensu[269 + app.show_chr
					], -1, 1, 1, false);
					remove_ace_chk(app, app.scr_hensu[269 + app.show_chr]);
					ace_skill_reset(app, app.scr_hensu[269 + app.show_chr]);
				}
				// item_chk only runs when a slot item was actually applied.
				if(iv != -1) {
					item_chk(app, app.shop_item_list[app.menu_csr], 0);
				}
				del_have_wep_item_list(app, -1, 1);
				wep_list_set(app, app.scr_hensu[269 + app.show_chr]);
			}
			// Parameter 8 is drawn as the HP maximum and 6 as current HP in menu_stat_draw. If the
			// edit lowered the maximum below current HP, current HP is cut down to it through
			// sint_set2.
			i = app.scr_hensu[269 + app.show_chr];
			if(chr_para_get(app, i, 8) < chr_para_get(app, i, 6)) {
				sint_set2(app, app.scr_hensu, 394 + i, 1115 + i, chr_para_get(app
				, i, 8));
			}
			// Current MP at 410 is clamped the same way, to the sum of the three parts shown as
			// the MP maximum.
			if(app.scr_hensu[418 + i] + app.scr_hensu[554 + i] + app.scr_hensu[730
			 + i] < app.scr_hensu[410 + i]) {
				app.scr_hensu[410 + i] = (short)(app.scr_hensu[418 + i] + app.scr_hensu
				[554 + i] + app.scr_hensu[730 + i]);
			}
			// Keeps the 8-row list window inside the shrunken list. For example, with 13 entries
			// and a start of 8, the start stays 8; with 16 entries and a start of 16, 16/8*8
			// equals the count, so the start drops to 8 and itemIdx moves back one.
			if(app.have_item_list_max <= 8) {
				app.itemIdxSta = 0;
			} else if(app.itemIdxSta + 8 > app.have_item_list_max) {
				app.itemIdxSta = app.have_item_list_max / 8 * 8;
				if(app.itemIdxSta == app.have_item_list_max) {
					app.itemIdxSta -= 8;
					app.itemIdx --;
				}
			}
			// Then itemIdx is pulled down to the last entry, unless the list is empty.
			while(app.have_item_list_max > 0 && app.itemIdx >= app.have_item_list_max
			) {
				app.itemIdx --;
			}
		}
	}

	/// <summary>
	/// 「ステータス」メニューの初期化。キャラ選択状態を1人目に
	/// リセットし、メニューを登録する。
	/// </summary>
	private void menu_stat_init(gameSystem.GameLib app) {
		// Focus starts on the page panel (selOptSta 1) with the first party member shown.
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 1;
		app.show_chr = 0;
		int i = app.scr_hensu[269 + app.show_chr];
		app.selGrp = 0;
		app.selSys = 0;
		app.selOpt = 0;
		app.selOptSta = 1;
		// genCnt is the target value of second%10 at which menu_stat_draw advances genFlg. For
		// example, at second 40 it is -1, which wraps to 9.
		app.genCnt = System.DateTime.Now.Second % 10 - 1;
		if(app.genCnt < 0) {
			app.genCnt += 10;
		}
		app.genFlg = 0;
		sel_ctrl_init(app, 0, app.selSys, 1);
		// Set while this menu is open and cleared again in menu_stat_ret.
		app.sub_cock_draw_cancel_flg = 1;
		// Loads the images for character id i; menu_stat_draw shows a loading text until
		// menu_stat_img_set_flg is cleared.
		menu_stat_img_set(app, i);
		if(japan) {
			app.menu_title = "ステータス";
		} else {
			app.menu_title = "Statuses";
		}
		menu_flick_init(app);
		page_window_touch_init(app);
		add_menu(new gameSystem.Delegate(this.menu_stat_ctrl), new gameSystem.Delegate
		(this.menu_stat_draw), new gameSystem.Delegate(this.menu_stat_ret));
	}

	/// <summary>
	/// 「ステータス」メニューの入力処理。左右でキャラ切替、決定で
	/// スキル一覧への遷移を行う。
	/// </summary>
	private void menu_stat_ctrl(gameSystem.GameLib app) {
		int idB;
		int idKEY = 0;
		// No input at all is handled while scr_hensu[305] is 1.
		if(app.scr_hensu[305] != 1) {
			int iH;
			int iS = app.show_chr;
			// Touch triggers are only read while none of the held bits in 1225 are set. A touched
			// skill button sets idKEY 1, which opens the skill list further down. A touched
			// portrait switches show_chr and sets idKEY 2, so the character-row branch handles the
			// change this frame.
			if((app.joyCnt & 1225l) == 0l) {
				if((app.joyTrg & 29360128l) != 0l) {
					idB = get_sc_key_idx(app.joyTrg & 29360128l) - 8;
					app.selSys = idB;
					sel_ctrl_init(app, 0, app.selSys, 1);
					idKEY = 1;
					app.selOptSta = 1;
				} else if((app.joyTrg & 4063232l) != 0l) {
					idB = get_sc_key_idx(app.joyTrg & 4063232l) - 3;
					if(idB != app.show_chr) {
						app.show_chr = (sbyte)idB;
						idKEY = 2;
					}
					app.selOptSta = 1;
				}
			}
			// selOptSta 0 means focus is on the character row. Two triggers cycle show_chr with
			// wraparound; for example, from 0 backwards with three members gives 2. Two others
			// hand focus back to the panel.
			if(app.selOptSta == 0 || idKEY == 2) {
				if((app.joyTrg & 128l) != 0l) {
					app.show_chr --;
					if(app.show_chr < 0) {
						app.show_chr += app.player_max;
					}
				} else if((app.joyTrg & 64l) != 0l) {
					app.show_chr ++;
					if(app.show_chr >= app.player_max) {
						app.show_chr = 0;
					}
				} else if((app.joyTrg & 1l) != 0l) {
					snd_req_sub(app, KEY_DIR_8, 1);
					app.selOptSta = 1;
					app.selSys = 0;
					sel_ctrl_init(app, 0, app.selSys, 1);
				}
				 else if((app.joyTrg & 8l) != 0l) {
					snd_req_sub(app, KEY_DIR_8, 1);
					app.selOptSta = 1;
					app.selSys = 0;
					sel_ctrl_init(app, 0, app.selSys, 1);
				}
				// Any change of the shown character, by keys or by touch, reloads its images and
				// resets selOpt and the flick and touch state.
				if(iS != app.show_chr) {
					snd_req_sub(app, KEY_DIR_8, 1);
					idB = app.scr_hensu[269 + app.show_chr];
					app.selOpt = 0;
					menu_stat_img_set(app, idB);
					menu_flick_init(app);
					page_window_touch_init(app);
				}
			} else {
				// The panel has idNM pages. A result of 0 from menu_flick_chk means no flick, and
				// only then are the page tabs tested: a positive result is page iH-1, which starts
				// a flick if it differs from the current one. Results 2 and 3 flick to the first
				// and last page.
				int idNM = 2;
				iH = menu_flick_chk(app, app.selGrp, idNM - 1);
				if(iH == 0) {
					iH = page_window_touch_ctrl(app, 480, KEY_DIR_4, KEY_DIR_14, KEY_DIR_22, idNM
					, app.selGrp);
					if(iH > 0) {
						if(iH - 1 != app.selGrp) {
							snd_req_sub(app, KEY_DIR_9, 1);
							menu_flick_set(app, iH - 1, app.selGrp, 1, 0);
						} else {
							page_window_touch_init(app);
						}
					}
				} else if(iH == 2) {
					menu_flick_set(app, 0, app.selGrp, 1, 1);
				} else if(iH == 3) {
					menu_flick_set(app, idNM - 1, app.selGrp, 1, 1);
				}
				if(iH == 0) {
					// Either the select trigger or the touched button (idKEY 1) opens the skill
					// list.
					if((app.joyTrg & _KEY_DIR_SELECT) != 0l || idKEY == 1) {
						snd_req_sub(app, KEY_DIR_9, 1);
						menu_stat_skill_init(app);
					} else {
						idB = app.selSys;
						app.selSys = sel_ctrl(app);
						// These two triggers move focus down to the character row.
						if((app.joyTrg & 1l) != 0l) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 0;
						}
						 else if((app.joyTrg & 8l) != 0l) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 0;
						}
						 else if((app.joyCnt & 128l) != 0l || (app.joyTrg & _KEY_DIR_SC_UP) != 0l) {
							snd_req_sub(app, KEY_DIR_8, 1);
							if(app.selGrp > 0) {
								app.menu_pos_add_x = 0;
								app.menu_pos_spd_x = 1;
							} else {
								menu_flick_set(app, idNM - 1, app.selGrp, 1, 1);
							}
						}
						 else if((app.joyCnt & 64l) != 0l || (app.joyTrg & _KEY_DIR_SC_DN) != 0l) {
							snd_req_sub(app, KEY_DIR_8, 1);
							if(app.selGrp < idNM - 1) {
								app.menu_pos_add_x = 0;
								app.menu_pos_spd_x = -1;
							} else {
								menu_flick_set(app, 0, app.selGrp, 1, 1);
							}
						}
					}
				}
				// Advances the slide, updating selGrp by reference. When it reports completion and
				// a jump target is pending, that page becomes current and the target is cleared to
				// -1.
				iH = menu_flick_ctrl(app, ref app.selGrp, 1);
				if(iH != 0 && app.menu_flick_jump_idx >= 0) {
					app.selGrp = app.menu_flick_jump_idx;
					app.menu_flick_jump_idx = -1;
				}
			}
		}
	}

	/// <summary>
	/// 「ステータス」メニューの描画処理。選択キャラの
	/// ステータス・プロフィール等を2ページで表示する。
	/// </summary>
	private void menu_stat_draw(gameSystem.GameLib app) {
		int idC;
		int idR;
		int idJ;
		int idID;
		int idKY;
		int idTY;
		int idK;
		int idFIDX;
		int idKIDX = 1;
		int idSP = 60;
		int ii;
		int idF;
		int idPAGE = 1;
		int idST;
		int idDUR;
		int idMX = 100;
		int idTMP;
		int idIX = 0;
		int idIY = 0;
		// Each row lists three scr_hensu base offsets whose per-character values are summed for
		// one of STR, VIT, INT and SPD. Row 1 matches the DEF sum below.
		int[][] idUHINA_ANA = new int[][]{new int[]{474, 562, 936}, new int[]{490, 570
		, 944}, new int[]{498, 586, 960}, new int[]{506, 578, 952}};
		// Portrait offsets by character id; there are five rows, so ids 0 to 4 are expected.
		int[,] idUHINA_CHR_POS = new int[,]{{0, 0}, {-43, 0}, {-32, 0}, {0, 0}, {
		KEY_DIR_MENU, 0}};
		string[] sw_x3_t = new string[]{"ＳＴＲ", "ＶＩＴ", "ＩＮＴ", "ＳＰＤ"};
		string[] sw_x3_e = new string[]{"STR", "VIT", "INT", "SPD"};
		int[] sid_pat = new int[]{16776192, 16747695, 65520};
		int[] nimg_skill_cn = new int[]{59};
		int[] img_skill_cn = new int[]{-1};
		idTY = app.scr_hensu[269 + app.show_chr];
		idF = 2;
		// While a jump is pending, the target page is drawn without an offset; otherwise the
		// current page is drawn with the slide offset.
		if(app.menu_flick_jump_idx >= 0) {
			page_window_draw(app, 480, KEY_DIR_4, KEY_DIR_14, KEY_DIR_22, idF, app.menu_flick_jump_idx
			, 0, 960);
		} else {
			page_window_draw(app, 480, KEY_DIR_4, KEY_DIR_14, KEY_DIR_22, idF, app.selGrp, app.menu_pos_add_x
			, 960);
		}
		System.DateTime idNOW = System.DateTime.Now;
		// genFlg cycles 0 to 3 and is rearmed every 9 seconds. For example, genCnt 9 matches at
		// second 49, becomes 8, and next matches at 58.
		if(idNOW.Second % 10 == app.genCnt) {
			app.genFlg ++;
			if(app.genFlg > 3) {
				app.genFlg = 0;
			}
			app.genCnt = System.DateTime.Now.Second % 10 - 1;
			if(app.genCnt < 0) {
				app.genCnt += 10;
			}
		}
		idFIDX = idTY;
		if(menu_stat_img_set_flg != 0) {
			__setColor(app, 16777215);
			setHutiColor(app, 0);
			if(japan) {
				drawString_sub(app, "Ｎｏｗ Ｌｏａｄｉｎｇ", 664, 300, 9);
			} else {
				drawString_sub(app, "Now loading...", 664, 300, 9);
			}
		} else {
			idF = 0;
			menu_bup_draw(app, 432 + idUHINA_CHR_POS[idTY, 0], 8 + idUHINA_CHR_POS[idTY
			, 1], idFIDX, app.genFlg, idF, 100);
		}
		idKY = idST = 0;
		idTMP = idDUR = 0;
		drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0
		, 0, 0, 0, 0, 0, 0, 0);
		setFont(0, KEY_DIR_16);
		__setColor(app, 16777215);
		setShadowColor(app, 0);
		drawString_sub(app, get_chr_name(app, idTY), 199, 72 - idSP + 10, 9);
		idF = 0;
		// Only one button is drawn, for the skill list. It is highlighted when it is selected, the
		// panel has focus and sys_save[KEY_DIR_17] is set.
		for(; idF < 1; idF ++) {
			idC = 100;
			idMX = 100;
			idIX = 0;
			idIY = 0;
			if(idF == app.selSys && app.selOptSta != 0 && app.sys_save[KEY_DIR_17] != 0) {
				idC = icade_col_par_get();
			}
			// A held button is scaled to KEY_ALL_WORK_IDX percent and shifted by half the size
			// loss to stay centred. For example, a 100-wide pattern at 90 percent gets idIX 5.
			if((app.joy & key_idx_flg_tbl[KEY_DIR_8 + idF]) != 0l) {
				idMX = KEY_ALL_WORK_IDX;
				idR = get_ptn_width(app, nimg_skill_cn[idF]);
				idJ = get_ptn_height(app, nimg_skill_cn[idF]);
				idIX = (idR - idR * idMX / 100) / 2;
				idIY = (idJ - idJ * idMX / 100) / 2;
			}
			draw_ptn_sub2(app, nimg_skill_cn[idF], 868 + idIX, KEY_DIR_MENU + idF * 70 + idIY
			, idMX, idMX, 0, 100, idC, 0, 0, 0, 0, 0, 0);
			if(img_skill_cn[idF] != -1) {
				draw_ptn_sub2(app, img_skill_cn[idF], 868 + idIX + 6, KEY_DIR_MENU + idF * 70
				 + idIY + KEY_DIR_ANA_ALL, idMX, idMX, 0, 100, idC, 0, 0, 0, 0, 0, 0);
			}
			// Registers the touch area that menu_stat_ctrl reads back from joyTrg.
			sys_key_req(KEY_DIR_8 + idF, 868, KEY_DIR_MENU + idF * 70, get_ptn_width(app,
			 nimg_skill_cn[idF]), get_ptn_height(app, nimg_skill_cn[idF]), 1, 2);
		}
		idF = 0;
		for(; idF < app.player_max; idF ++) {
			// Portraits are spaced 90 apart and centred around x 190 according to player_max. Each
			// registers touch key KEY_DIR_3 plus its index, and the shown one gets a frame.
			idID = 190 - (app.player_max - 1) * KEY_DIR_31 + idF * 90;
			idC = 0;
			if(idF == app.show_chr && app.selOptSta == 0 && app.sys_save[KEY_DIR_17] != 0) {
				idC = 2;
			}
			menu_bup_draw_sub(app, idID, 564, app.scr_hensu[269 + idF], 0, 0, idC, 0
			, -1);
			sys_key_req(KEY_DIR_3 + idF, idID, 564, 90, 66, 1, 2);
			if(idF == app.show_chr) {
				window_draw(app, idID, 564, 90, 66, SYS_KEY_BUTTON_ON, 11, 100);
			}
		}
		// During a slide, pending draws are flushed and drawing restarts with a shifted origin and
		// clipping off. idST and idDUR compensate for the shift, and two pages are drawn.
		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer], (float)(KEY_DIR_12 + screen_ofx), (float)(
			idDUR - screen_ofy), 400f, 640f, 200f, 320f);
			clip_enable_flg = false;
			idST -= KEY_DIR_12 + screen_ofx;
			idDUR -= screen_ofy;
			idPAGE = 2;
		}
		ii = app.selGrp;
		// The second page sits 960 away, to the left when the offset is positive, and shows the
		// neighbouring page or the jump target. For example, with selGrp 0 and an offset of -200,
		// page 0 is at base-200 and page 1 at base+760.
		for(idJ = 0; idJ < idPAGE; idJ ++) {
			idKY = idST + KEY_DIR_MAX + app.menu_pos_add_x;
			if(idJ != 0 && app.menu_pos_add_x > 0) {
				idKIDX = -1;
			}
			if(app.menu_flick_jump_idx >= 0 && idJ > 0) {
				ii = app.menu_flick_jump_idx;
			} else {
				ii += idJ * idKIDX;
			}
			idKY += 960 * (idJ * idKIDX);
			idTMP = idDUR;
			if(ii == 0) {
				if(japan) {
					drawString_sub(app, "ＬＶ", idKY + 4, idTMP + 161 - idSP, 8);
					drawString_sub(app, "ＮＥＸＴ", idKY + 8, idTMP + 161 + KEY_DIR_26 - idSP, 8);
				} else {
					drawString_sub(app, "Lv.", idKY + 4, idTMP + 161 - idSP, 8);
					drawString_sub(app, "Next", idKY + 8, idTMP + 161 + KEY_DIR_26 - idSP, 8);
				}
				// The stored level is shown plus one, and the amount to the next level only when
				// the stored value is below 98.
				draw_kazu_str_sub(app, app.scr_hensu[738 + idFIDX] + 1, 1, idKY + 266
				, idTMP + 161 - idSP, 1, 8, KEY_DIR_8);
				if(app.scr_hensu[738 + idFIDX] < 98) {
					draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 746 + idFIDX
					 * 2), 1, idKY + 266, idTMP + 161 + KEY_DIR_26 - idSP, 1, 8, KEY_DIR_8);
				} else {
					minus_draw_str(app, idKY + 266, idTMP + 161 + KEY_DIR_26 - idSP,
					 7, 1, 8, KEY_DIR_8);
				}
				if(japan) {
					drawString_sub(app, "ＨＰ", idKY + 8, idTMP + 161 + 80 - idSP, 8);
				} else {
					drawString_sub(app, "HP", idKY + 8, idTMP + 161 + 80 - idSP, 8);
				}
				idR = chr_para_get(app, idFIDX, 8);
				idF = 16777215;
				// The HP colour changes when current HP is below a fifth of the maximum. For
				// example, with a maximum of 500 and current HP 99, 100 > 99.
				if(idR / 5 > chr_para_get(app, idFIDX, 6)) {
					idF = 16728878;
				}
				__setColor(app, idF);
				stat_gage_draw(app, chr_para_get(app, idFIDX, 6), idR, idKY + 177 + KEY_DIR_6, idTMP +
				 161 + 105 - idSP, 0);
				draw_kazu_str_sub(app, chr_para_get(app, idFIDX, 6), 1, idKY + 266,
				 idTMP + 161 + 80 - idSP, 1, 8, KEY_DIR_8);
				__setColor(app, 16777215);
				if(japan) {
					drawString_sub(app, "ＭＰ", idKY + 8, idTMP + 161 + KEY_ALL_WORK_IDX - idSP, 8
					);
				} else {
					drawString_sub(app, "MP", idKY + 8, idTMP + 161 + KEY_ALL_WORK_IDX - idSP, 8);
				}
				idR = app.scr_hensu[418 + idFIDX] + app.scr_hensu[554 + idFIDX] + app.
				scr_hensu[730 + idFIDX];
				idF = 16777215;
				__setColor(app, idF);
				stat_gage_draw(app, app.scr_hensu[410 + idFIDX], idR, idKY + 177 + KEY_DIR_6, idTMP
				 + 161 + 145 - idSP, 1);
				draw_kazu_str_sub(app, app.scr_hensu[410 + idFIDX], 1, idKY + 266,
				 idTMP + 161 + KEY_ALL_WORK_IDX - idSP, 1, 8, KEY_DIR_8);
				__setColor(app, 16777215);
				if(japan) {
					drawString_sub(app, "ＥＰ", idKY + 8, idTMP + 161 + 160 - idSP, 8);
				} else {
					drawString_sub(app, "EP", idKY + 8, idTMP + 161 + 160 - idSP, 8);
				}
				idR = app.scr_hensu[792 + idFIDX];
				idF = 16777215;
				__setColor(app, idF);
				stat_gage_draw(app, app.scr_hensu[800 + idFIDX], idR, idKY + 177
				 + KEY_DIR_6, idTMP + 161 + 185 - idSP, 3);
				// Shown as an integer percentage of the maximum. For example, 37 of 120 gives 30.
				draw_kazu_str_sub(app, app.scr_hensu[800 + idFIDX] * 100 / idR,
				 1, idKY + 266 - KEY_DIR_8, idTMP + 161 + 160 - idSP, 1, 8, KEY_DIR_8);
				if(japan) {
					drawString_sub(app, "％", idKY + 266, idTMP + 161 + 160 - idSP, 8);
				} else {
					drawString_sub(app, "%", idKY + 266, idTMP + 161 + 160 - idSP, 8);
				}
				__setColor(app, 16777215);
				idF = 0;
				for(; idF < 4; idF ++) {
					if(japan) {
						drawString_sub(app, sw_x3_t[idF], idKY + 8, idTMP + 161 + 200 + idF
						 * KEY_DIR_26 - idSP, 8);
					} else {
						drawString_sub(app, sw_x3_e[idF], idKY + 8, idTMP + 161 + 200 + idF
						 * KEY_DIR_26 - idSP, 8);
					}
					idR = app.scr_hensu[idUHINA_ANA[idF][0] + idFIDX] + app.
					scr_hensu[idUHINA_ANA[idF][1] + idFIDX] + app.scr_hensu[idUHINA_ANA[
					idF][2] + idFIDX];
					// Each summed stat is displayed capped at 999.
					if(idR > 999) {
						idR = 999;
					}
					draw_kazu_str_sub(app, idR, 1, idKY + 266, idTMP + 161 + 200 + idF
					 * KEY_DIR_26 - idSP, 1, 8, KEY_DIR_8);
				}
				if(japan) {
					drawString_sub(app, "ＡＴＫ", idKY + 8, idTMP + 161 + 360 - idSP, 8);
				} else {
					drawString_sub(app, "ATK", idKY + 8, idTMP + 161 + 360 - idSP, 8);
				}
				idK = get_equ_wep_atk(app, idFIDX, 0);
				draw_kazu_str_sub(app, idK, 1, idKY + 266, idTMP + 161 + 360 - idSP, 1
				, 8, KEY_DIR_8);
				if(japan) {
					drawString_sub(app, "ＤＥＦ", idKY + 8, idTMP + 161 + 400 - idSP, 8);
				} else {
					drawString_sub(app, "DEF", idKY + 8, idTMP + 161 + 400 - idSP, 8);
				}
				// DEF is the VIT-like sum of three parts plus amr_def_tbl when scr_hensu[522 +
				// character] reaches 354.
				idK = app.scr_hensu[490 + idFIDX] + app.scr_hensu[570 + idFIDX] +
				 app.scr_hensu[944 + idFIDX];
				if(app.scr_hensu[522 + idFIDX] >= 354) {
					idK += amr_def_tbl[app.scr_hensu[522 + idFIDX] - 354];
				}
				draw_kazu_str_sub(app, idK, 1, idKY + 266, idTMP + 161 + 400 - idSP, 1
				, 8, KEY_DIR_8);
			} else if(ii == 1) {
				if(japan) {
					drawString_sub(app, "身長", idKY + 8, idTMP + 161 + 50 - idSP + 10, 8);
					drawString_sub(app, personal_data[idFIDX, 3] + "ｃｍ", idKY +
					 8 + 81, idTMP + 161 + 50 - idSP + 10, 8);
					drawString_sub(app, "体重", idKY + 8, idTMP + 161 + 50 + KEY_DIR_26 -
					 idSP + 10, 8);
					drawString_sub(app, personal_data[idFIDX, 4], idKY + 8 + 81,
					 idTMP + 161 + 50 + KEY_DIR_26 - idSP + 10, 8);
				} else {
					drawString_sub(app, "Height: ", idKY + 8, idTMP + 161 + 50
					 - idSP + 10, 8);
					drawString_sub(app, e_personal_data[idFIDX, 3] + " cm", idKY +
					 8 + KEY_DIR_10 + 81, idTMP + 161 + 50 - idSP + 10, 8);
					drawString_sub(app, "Weight: ", idKY + 8, idTMP + 161 + 50 +
					 KEY_DIR_26 - idSP + 10, 8);
					drawString_sub(app, e_personal_data[idFIDX, 4], idKY + 8 +
					 KEY_DIR_10 + 81, idTMP + 161 + 50 + KEY_DIR_26 - idSP + 10, 8);
				}
				// Three profile blocks 88 apart, each a heading coloured from sid_pat, with its
				// text passed through get_quest_setumei_chg and drawn white.
				idF = 0;
				for(; idF < 3; idF ++) {
					__setColor(app, sid_pat[idF]);
					if(japan) {
						drawString_sub(app, personal_data_idx[idF], idKY + 8, idTMP +
						 161 + 182 + idF * 88 - idSP, 8);
						__setColor(app, 16777215);
						drawString_sub(app, get_quest_setumei_chg(app, personal_data[
						idFIDX, idF]), idKY + 8, idTMP + 161 + 182 + KEY_DIR_30 + idF
						 * 88 - idSP, 8);
					} else {
						drawString_sub(app, e_personal_data_idx[idF], idKY + 8, idTMP +
						 161 + 182 + idF * 88 - idSP, 8);
						__setColor(app, 16777215);
						drawString_sub(app, get_quest_setumei_chg(app, e_personal_data[
						idFIDX, idF]), idKY + 8, idTMP + 161 + 182 + KEY_DIR_30 + idF
						 * 88 - idSP, 8);
					}
				}
			}
		}
		setFont(0, KEY_DIR_10);
		// Undoes the slide setup: it flushes the offset draws, resets the origin and turns
		// clipping back on.
		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
			clip_enable_flg = true;
		}
		// The page arrows appear only while the panel has focus, bobbing by sysTim/4%4 pixels.
		// They register the SC_UP/SC_DN keys that menu_stat_ctrl treats as paging.
		if(app.selOptSta != 0) {
			draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70
			, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
			draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70
			, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
		}
	}

	/// <summary>
	/// 「ステータス」メニューのキャンセル処理。メニュー画面へ戻る。
	/// </summary>
	private void menu_stat_ret(gameSystem.GameLib app) {
		// Returns to the main menu cursor, deletes image slot 4 and clears the flags that
		// menu_stat_init set before kill_menu pops this layer.
		app.sftKeyChg2 = 0;
		app.selOpt = 0;
		app.show_chr_sel = 0;
		sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1);
		image_delete(app, 4);
		app.sub_cock_draw_cancel_flg = 0;
		app.genFlg = 0;
		if(japan) {
			app.menu_title = "MENU";
		} else {
			app.menu_title = "Menu";
		}
		kill_menu();
	}
}
