/*
 * Runs one step of the custom-equipment menu from app.joyCnt and app.joyTrg, as a state machine
 * keyed on app.selEqu, app.selGrp and app.selSys. selEqu 0 picks a group and a character, and
 * selEqu 1 picks an entry of have_item_list. Any other selEqu runs either the slot-based custom
 * flow for groups 0 and 1 or the weapon custom list for the other groups. Taps and button presses
 * both feed the local touch_sel_chr flag, so in most states a second tap on the selected entry
 * counts as a confirm press. Paged lists hold 8 entries in 2 columns and share one scheme:
 * menu_flick and page_window helpers, then a cursor fix-up after each scroll.
 */
using UnityEngine;
using System.Security.Cryptography;

public partial class gameSystem {
	//================================================================================
	/// カスタム装備メニュー操作
	//================================================================================
	gameSystem.CustomEquip nextIdxCustomEquip;
	/// <summary>
	/// Filter values cycled by the weapon list's filter button; app.selUse is one past the index
	/// read here, and selUse 0 means no filter (idx 0 is passed to wep_list_set2).
	/// </summary>
	int[] wep_para_use_tbl;

	/// <summary>
	/// Returns nothing; each state value written here decides which branch the next call takes.
	/// </summary>
	void menu_custom_ctrl(gameSystem.GameLib app) {
		// メニュー操作
		int s, idx;
		int ll;
		int equip_max;

		int touch_sel_chr = 0;

		// Recomputed every call because the character key count depends on the selected group; it
		// is refreshed again whenever selGrp changes below.
		keyCntMenuChrSel = getKeyCntMenuChrSel(app, app.selGrp);

		if (app.selEqu == 0) {
			// チームメンバー選択
			if ((app.joyCnt & 1225L) == 0) {
				// 決定タブタップ
				if ((app.joyTrg & tap_key_get(keyStaMenuGrpSel, keyCntMenuGrpSel)) != 0) {
					// Tapping a different group tab switches the group and rebuilds the character
					// key count; tapping any tab, same or new, reinitialises the character cursor
					// through sel_ctrl_init.
					idx = get_tap_key_idx(app.joyTrg, keyStaMenuGrpSel, keyCntMenuGrpSel);
					if (idx != app.selGrp) {
						snd_req_sub(app, KEY_DIR_8, 1);
						app.selGrp = idx;
						keyCntMenuChrSel = getKeyCntMenuChrSel(app, app.selGrp);
					}
					// 決定ボタン
					sel_ctrl_init(app, 1, app.show_chr, keyCntMenuChrSel);
				} else if ((app.joyTrg & tap_key_get(keyStaMenuChrSel, keyCntMenuChrSel)) != 0) {
					// A tap on a character selects it and moves focus to the character list
					// (selOptSta 1), and touch_sel_chr makes the branch below confirm it in this
					// same call.
					app.show_chr = (sbyte)get_tap_key_idx(app.joyTrg, keyStaMenuChrSel, keyCntMenuChrSel);
					app.selOptSta = 1;
					touch_sel_chr = 1;
				}
			}

			// selOptSta 0 means focus is on the group tabs; any bit of mask 9 moves focus to the
			// characters, and bits 128 and 64 step the group back and forward with wrap over
			// getMaxCustomMenu groups, e.g. with 4 groups stepping back from 0 gives 3.
			if (app.selOptSta == 0) {
				int grpMax = getMaxCustomMenu(app);

				if ((app.joyCnt & 9L) != 0) {
					// 決定メニューへスライド
					snd_req_sub(app, KEY_DIR_8, 1);
					app.selOptSta = 1;
				} else if ((app.joyCnt & 128L) != 0) {
					snd_req_sub(app, KEY_DIR_8, 1);
					app.selGrp--;
					if (app.selGrp < 0) {
						app.selGrp = grpMax-1;
					}
					keyCntMenuChrSel = getKeyCntMenuChrSel(app, app.selGrp);
					sel_ctrl_init(app, 1, app.show_chr, keyCntMenuChrSel);
				} else if ((app.joyCnt & 64L) != 0) {
					snd_req_sub(app, KEY_DIR_8, 1);
					app.selGrp++;
					if (app.selGrp >= grpMax) {
						app.selGrp = 0;
					}
					keyCntMenuChrSel = getKeyCntMenuChrSel(app, app.selGrp);
					sel_ctrl_init(app, 1, app.show_chr, keyCntMenuChrSel);
				}
			} else {
				// Confirming a character resets the item cursor and sub-states, then builds
				// have_item_list for the group: group 1 uses soubi_list_set, group 3 passes
				// show_chr directly, and the others pass the character's entry scr_hensu[269 +
				// show_chr].
				if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || touch_sel_chr != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					app.itemIdx = 0;
					app.itemIdxSta = 0;
					app.selEqu = 1;
					app.selSys = 0;
					app.genCnt = 0;
					app.selOpt = 0;
					app.lock_ani_wep_idx = -1;
					app.lock_ani_time = 0;
					if (app.selGrp == 1) {
						soubi_list_set(app, -1, 1);
					} else if (app.selGrp == 3) {
						wep_list_set(app, app.show_chr);
					} else {
						wep_list_set(app, app.scr_hensu[269 + app.show_chr]);
					}
				} else {
					// If sel_ctrl leaves the character unchanged while a bit of mask 9 is held,
					// focus returns to the group tabs.
					s = app.show_chr;
					app.show_chr = (sbyte)sel_ctrl(app);
					if ((s == app.show_chr) && ((app.joyCnt & 9L) != 0)) {
						snd_req_sub(app, KEY_DIR_8, 1);
						app.selOptSta = 0;
					}
				}
			}
		} else if (app.selEqu == 1) {
			// カスタム対象アイテム選択
			equip_max = app.have_item_list_max / 8 * 8;
			// equip_max is the start index of the last page: 20 items give 16, while an exact
			// multiple such as 16 gives 16 - 8 = 8, so no empty page is counted.
			if (equip_max == app.have_item_list_max) {
				equip_max-=8;
			}
			// menu_flick_chk returning 0 means no flick is running; only then are page taps read,
			// and page_window_touch_ctrl answers page number plus one, so s - 1 is compared with
			// the current page itemIdxSta / 8.
			s = menu_flick_chk(app, app.itemIdxSta, equip_max);
			if (s == 0) {
				s = page_window_touch_ctrl(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 8 - 1) / 8, (app.itemIdxSta / 8));
				if (s > 0) {
					if ((s - 1) != app.itemIdxSta / 8) {
						snd_req_sub(app, KEY_DIR_9, 1);
						menu_flick_set(app, s - 1, app.itemIdxSta, 8, 0);
					} else {
						page_window_touch_init(app);
					}
				}
			} else {
				// Flick results 2 and 3 jump to the first page and to the last page, which starts
				// at equip_max.
				if (s == 2) {
					menu_flick_set(app, 0, app.itemIdxSta, 8, 1);
				} else if (s == 3) {
					menu_flick_set(app, equip_max / 8, app.itemIdxSta, 8, 1);
				}
			}
			// Item input is read only when no flick is running and the list is not empty.
			if ((s == 0) && (app.have_item_list_max > 0)) {
				if ((app.joyCnt & 1225L) == 0) {
					if ((app.joyTrg & tap_key_get(14, 8)) != 0) {
						// Tap slots map to the 8 entries of the visible page; the first tap moves
						// the cursor and a second tap on the same entry confirms.
						idx = get_tap_key_idx(app.joyTrg, 14, 8) + app.itemIdxSta;
						if (app.itemIdx != idx) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.itemIdx = idx;
						} else {
							touch_sel_chr = 1;
						}
					}
				}
				if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || touch_sel_chr != 0) {
					// 選択
					snd_req_sub(app, KEY_DIR_9, 1);
					if ((app.selGrp == 0) || (app.selGrp == 1)) {
						// メインウェポン or サブウェポン
						bool okFlag = true;
						bool lockFlag = false;
						int selItm, now_item, wepPieces, itemNum;

						// Group 1 has no current item (now_item -1) and is never locked; group 0
						// uses the character's current entry and isLockCustomEquip, and in both
						// cases isThereTableCustomEquip must accept the item number before the
						// custom screen opens.
						selItm = app.have_item_list[app.itemIdx];

						if (app.selGrp == 1) {
							now_item = -1;
							lockFlag = false;
							itemNum = getItemNumHaveAmrList(app, selItm);
						} else {
							now_item = app.scr_hensu[269 + app.show_chr];
							lockFlag = isLockCustomEquip(app, selItm);
							itemNum = getItemNumHaveWepList(app, selItm);
						}
						okFlag = isThereTableCustomEquip(app, itemNum);

						if (okFlag && (! lockFlag)) {
							app.menu_csr = 0;
							app.menu_idx_start = 0;
							app.selEqu = 2;
							app.selOpt = 0;
							app.selUse = 0;
							app.shop_all_price = 0;
							app.custom_add_exp = 0;
							app.custom_sub_exp = 0;
							app.custom_base_exp = 0;
							app.custom_base_lv = 0;
							app.show_equ_sel = 0;
							// The item number passed to setupCustomEquip is recomputed: group 1
							// keeps the armour-list number, ids of 150 and above read scr_hensu at
							// offsets 1694 and 514, and lower ids unpack scr_hensu[1700 + id],
							// e.g. 0x0305 gives wepPieces 3 and itemNum 5 + 100 = 105.
							// show_equ_sel becomes 1 for every weapon and for armour ids of 9990
							// or more.
							if (app.selGrp == 1) {
								wepPieces = -1;
								itemNum = getItemNumHaveAmrList(app, selItm);
								if (selItm >= 9990) {
									app.show_equ_sel = 1;
								}
							} else if (selItm >= 150) {
								wepPieces = app.scr_hensu[1694 + selItm - 150];
								itemNum = app.scr_hensu[514 + selItm - 150];
								app.show_equ_sel = 1;
							} else {
								app.show_equ_sel = 1;
								wepPieces = (short)((app.scr_hensu[1700 + selItm] >> 8) & 0xFF);
								itemNum = (short)((app.scr_hensu[1700 + selItm]) & 0xFF) + 100;
							}
							setupCustomEquip(app, itemNum, selItm, now_item, true);
						}
					} else if (app.selGrp == 2) {
						//血晶石
						int selItm = app.have_item_list[app.itemIdx];
						// Group 2 checks only the lock, clears the four slot_param_lv entries and
						// builds the list with wep_list_set3 for the character and chosen item,
						// without calling setupCustomEquip.
						bool lockFlag = isLockCustomEquip(app, selItm);

						if (! lockFlag) {
							app.menu_csr = 0;
							app.menu_idx_start = 0;
							app.selEqu = 2;
							app.selOpt = 0;
							app.selUse = 0;
							app.shop_all_price = 0;
							app.custom_add_exp = 0;
							app.custom_sub_exp = 0;
							app.custom_base_exp = 0;
							app.custom_base_lv = 0;
							for (idx=0; idx<4; idx++) {
								app.slot_param_lv[idx] = 0;
							}
							app.menu_csr = 0;
							app.menu_idx_start = 0;
							wep_list_set3(app, app.scr_hensu[269 + app.show_chr], app.have_item_list[app.itemIdx]);
						}
					} else if (app.selGrp == 3) {
						//スキルブレイク
						int wep;
						// The weapon index comes from scr_hensu[1694 + id - 150] for ids of 150
						// and above, else from the high byte of scr_hensu[1700 + id]; weapon
						// parameter 14 is then flipped, since (x + 1) & 1 turns 0 into 1 and 1
						// into 0.
						if (app.have_item_list[app.itemIdx] >= 150) {
							wep = app.scr_hensu[1694 + app.have_item_list[app.itemIdx]-150];
						} else {
							wep = (short)((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 0xFF);
						}
						set_wep_param(app, wep, 14, ( get_wep_param(app, wep, 14) + 1 ) & 0x01);
						// Starts a lock animation on that weapon with lock_ani_time 4; confirming
						// a character resets these to -1 and 0.
						app.lock_ani_wep_idx = (short)wep;
						app.lock_ani_time = 4;
					}
				} else {
					idx = app.itemIdx;
					// item_csr_ctrl3 moves within the 2-column grid; only when it leaves the
					// cursor unchanged do bits 1 and 8 wrap vertically inside the page.
					item_csr_ctrl3(app, 4, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
					if (idx == app.itemIdx) {
						if ((app.joyCnt & 1L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							// Wraps from the top row to the bottom row of the same column: itemIdx
							// 17 on the page starting at 16 becomes 23, and with 20 items it steps
							// back by 2 to 21 and then 19.
							app.itemIdx = app.itemIdx + 8 - 2;
							while (app.itemIdx >= app.have_item_list_max ){
								app.itemIdx -= 2;
							}
						} else if ((app.joyCnt & 8L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							// Wraps to the top row of the page, keeping the column given by
							// itemIdx % 2.
							app.itemIdx = app.itemIdxSta + (app.itemIdx % 2);
						}
					}
				}
			}
			// After a flick scroll the cursor either jumps to the flick target, using
			// menu_flick_jump_csr when set and then clearing both jump fields, or shifts by as
			// much as the page start did; it is then clamped to the last item.
			idx = app.itemIdxSta;
			s = menu_flick_ctrl(app, ref app.itemIdxSta, 8);
			if (s != 0) {
				if (app.menu_flick_jump_idx >= 0) {
					app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
					if (app.menu_flick_jump_csr >= 0) {
						app.itemIdx = app.menu_flick_jump_csr;
					}
					app.menu_flick_jump_idx = -1;
					app.menu_flick_jump_csr = -1;
				} else {
					app.itemIdx += app.itemIdxSta - idx;
				}
				if (app.itemIdx >= app.have_item_list_max) {
					app.itemIdx = app.have_item_list_max - 1;
				}
			}
		} else if (app.selGrp == 0 || app.selGrp == 1) {
			// For groups 0 and 1 with an item chosen, selSys 0 picks a slot, 1 picks a material, 2
			// asks for confirmation, and 3 or above waits to close.
			if (app.selSys == 0) {
				// カスタム対象ちょいス選択
				bool cursorFlag = true;
				int customCnt;

				// nextCustomIdx and itemListIdx stay -1 unless a tap or key asks to re-run
				// setupCustomEquip on another item; cursorFlag blocks key movement in any call
				// where a tap was handled.
				int nextCustomIdx = -1;
				int itemListIdx = -1;
				int dragIdx;
				// タップ操作
				if ((app.joyCnt & 1225L) == 0) {
					if ((app.joyTrg & tap_key_get(keyStaCustomEquip, keyCntCustomEquip)) != 0) {
						idx = get_tap_key_idx(app.joyTrg, keyStaCustomEquip, keyCntCustomEquip);
						// A tap also leaves the base button (actSelBaseButtom); tapping the
						// already selected slot while not on the base button confirms it.
						if ((idx != selIdxCustomEquip) || (actSelBaseButtom)) {
							snd_req_sub(app, KEY_DIR_8, 1);
							selIdxCustomEquip = idx;
							actSelBaseButtom = false;
						} else {
							touch_sel_chr = 1;
						}
						cursorFlag = false;
					} else if ((app.joyTrg & tap_key_get(keyStaCustomEquip+4, keyCntCustomEquip)) != 0) {
						// 外し用
						nextCustomIdx = get_tap_key_idx(app.joyTrg, keyStaCustomEquip+4, keyCntCustomEquip);
						// These taps, on keys starting at keyStaCustomEquip + 4, give an index for
						// getNextItemNumCustomEquip instead of selecting a slot.
						cursorFlag = false;
					} else if ((app.joyTrg & tap_key_get(KEY_DIR_10, 1)) != 0) {
						// Tapping KEY_DIR_10 re-runs setup on selSourceItemNum.
						itemListIdx = selSourceItemNum;
						cursorFlag = false;
					}
				}
				if (cursorFlag && ((app.joyCnt & DEF_KEY_MOVE) != 0)) {
					// While the base button has focus, only a bit of mask 9 returns focus to the
					// slots.
					if (actSelBaseButtom) {
						if ((app.joyCnt & 9L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							actSelBaseButtom = false;
						}
					} else {
						// Slots form two columns: slot 0 alone in column 0, and slots 1 to
						// keyCntCustomEquip - 1 in column 1, with tmpIdx as the row. With 4 keys
						// and slot 3 selected: dragIdx 1, keyMax 3, tmpIdx 2, and bit 8 wraps
						// tmpIdx to 0, selecting slot 1.
						dragIdx = (selIdxCustomEquip <= 0)? 0 : 1;
						int tmpIdx;
						int keyMax = (selIdxCustomEquip <= 0)? 1 : (keyCntCustomEquip - 1);
						tmpIdx = selIdxCustomEquip - dragIdx;
						if ((app.joyCnt & 1L) != 0) {
							// On slot 0, bits 1 and 8 move focus to the base button instead of
							// moving within the column.
							if(selIdxCustomEquip == 0){
								snd_req_sub(app, KEY_DIR_8, 1);
								actSelBaseButtom = true;
							} else {
								tmpIdx--;
								if (tmpIdx < 0) {
									tmpIdx = keyMax-1;
								}
							}
						} else if ((app.joyCnt & 8L) != 0) {
							if(selIdxCustomEquip == 0){
								snd_req_sub(app, KEY_DIR_8, 1);
								actSelBaseButtom = true;
							} else {
								tmpIdx++;
								if (tmpIdx >= keyMax) {
									tmpIdx = 0;
								}
							}
						} else if ((app.joyCnt & 128L) != 0) {
							// Bit 128 moves from column 1 to slot 0, or on slot 0 requests the
							// next item when nextIdxCustomEquip.source is set; bit 64 moves from
							// slot 0 to slot 1 if there is more than one key, or in column 1
							// requests the slot's next item when isNextIdxCustomEquip allows it.
							if (dragIdx > 0) {
								dragIdx--;
								tmpIdx = 0;
							} else if (nextIdxCustomEquip.source != -1) {
								nextCustomIdx = 0;
							}
						} else if ((app.joyCnt & 64L) != 0) {
							if (dragIdx == 0) {
								if (keyCntCustomEquip>1) {
									dragIdx++;
									tmpIdx = 0;
								}
							} else if (isNextIdxCustomEquip(tmpIdx)) {
								nextCustomIdx = dragIdx + tmpIdx;
							}
						}
						// Converts the row back to a slot number; the move sound plays only if the
						// slot changed.
						tmpIdx += dragIdx;
						if (selIdxCustomEquip != tmpIdx) {
							snd_req_sub(app, KEY_DIR_8, 1);
							selIdxCustomEquip = tmpIdx;
						}
					}
				}
				// A requested next item replaces the screen through setupCustomEquip, and confirm
				// handling is skipped for this call.
				if (nextCustomIdx != -1) {
					dragIdx = getNextItemNumCustomEquip(nextCustomIdx);
					setupCustomEquip(app, dragIdx, -1, -1, false);
					snd_req_sub(app, KEY_DIR_9, 1);
				} else if (itemListIdx == -1) {
					if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || touch_sel_chr != 0) {
						// Confirming on the base button sets itemListIdx, so the block below
						// re-runs setup on selSourceItemNum; confirming a slot does nothing while
						// isPhaCustom holds or isAfterCustomEquip rejects it.
						if (actSelBaseButtom) {
							itemListIdx = selSourceItemNum;
						} else if (! isPhaCustom(app)) {
							customCnt = getNowCtrlItemNumCustomEquip(selIdxCustomEquip);
							if (isAfterCustomEquip(customCnt)) {
								// The item cursor is saved because setListMaterialCustomEquip
								// overwrites have_item_list, have_item_list_max and
								// shop_buy_num_list with materials; moving on to selSys 2 restores
								// the cursor and rebuilds the list.
								memoItemSta = app.itemIdxSta;
								memoItemIdx = app.itemIdx;
								snd_req_sub(app, KEY_DIR_9, 1);
								selDestItemNum = customCnt;
								setListMaterialCustomEquip(selDestItemNum, ref app.have_item_list_max, ref app.have_item_list, ref app.shop_buy_num_list);
								app.itemIdx = 0;
								app.itemIdxSta = 0;
								app.selSys = 1;
								app.selAsk = 1;
								app.selOptSta = 0;
							}
						}
					}
				}
				if (itemListIdx != -1) {
					setupCustomEquip(app, itemListIdx, -1, -1, false);
					snd_req_sub(app, KEY_DIR_9, 1);
				}
			} else if (app.selSys == 1) {
				// 強化材料選択
				equip_max = app.have_item_list_max / 8 * 8;
				// Same paging as the item list, except that a page tap also moves focus into the
				// grid (selOptSta 1).
				if (equip_max == app.have_item_list_max) {
					equip_max-=8;
				}
				s = menu_flick_chk(app, app.itemIdxSta, equip_max);
				if (s == 0) {
					s = page_window_touch_ctrl(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 8 - 1) / 8, (app.itemIdxSta / 8));
					if (s > 0) {
						if ((s - 1) != app.itemIdxSta / 8) {
							snd_req_sub(app, KEY_DIR_9, 1);
							menu_flick_set(app, s - 1, app.itemIdxSta, 8, 0);
							app.selOptSta = 1;
						} else {
							page_window_touch_init(app);
						}
					}
				} else {
					if (s == 2) {
						menu_flick_set(app, 0, app.itemIdxSta, 8, 1);
					} else if (s == 3) {
						menu_flick_set(app, equip_max / 8, app.itemIdxSta, 8, 1);
					}
				}
				if ((s == 0) && (app.have_item_list_max > 0)) {
					// Here selOptSta 0 means focus on the KEY_DIR_10 button and 1 means in the
					// material grid; a 12480 trigger on the button enters the grid, while tapping
					// the button or confirming on it sets touch_sel_chr.
					if ((app.selOptSta == 0) && ((app.joyTrg & 12480L) != 0)) {
						app.selOptSta = 1;
					} else if ((app.joyCnt & 1225L) == 0) {
						if ((app.joyTrg & tap_key_get(14, 8)) != 0) {
							app.selOptSta = 1;
							idx = get_tap_key_idx(app.joyTrg, 14, 8) + app.itemIdxSta;
							if (app.itemIdx != idx) {
								snd_req_sub(app, KEY_DIR_8, 1);
								app.itemIdx = idx;
							}
						} else if ((app.joyTrg & tap_key_get(KEY_DIR_10, 1)) != 0) {
							app.selOptSta = 0;
							touch_sel_chr = 1;
						}
					} else if ((app.selOptSta == 0) && ((app.joyTrg & _KEY_DIR_SELECT) != 0)) {
						touch_sel_chr = 1;
					}
					// isActCustomEquip must accept the chosen material; the saved cursor is
					// restored and have_item_list rebuilt for the group, because the material list
					// replaced it.
					if (touch_sel_chr != 0) {
						if (isActCustomEquip(app)) {
							snd_req_sub(app, KEY_DIR_9, 1);
							app.selSys = 2;
							app.selAsk = 1;
							app.itemIdxSta = memoItemSta;
							app.itemIdx = memoItemIdx;
							if (app.selGrp == 1) {
								soubi_list_set(app, -1, 1);
							} else {
								wep_list_set(app, app.scr_hensu[269 + app.show_chr]);
							}
						}
					} else if (app.selOptSta == 0) {
						// From the button, bits 1 and 8 enter the grid through moveItemCursor.
						long moveKey = 0;
						if ((app.joyCnt & 1L) != 0) {
							moveKey = 1L;
						} else if ((app.joyCnt & 8L) != 0) {
							moveKey = 8L;
						}
						if (moveKey != 0) {
							moveItemCursor(app, moveKey, 8, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 1;
						}
					} else {
						idx = app.itemIdx;
						item_csr_ctrl3(app, 4, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
						if (idx == app.itemIdx) {
							// posInPage is the cursor's place in the 8-entry page; bit 1 in the
							// top row (0 or 1), or bit 8 in the bottom row (6 or 7) or on the last
							// two items, moves focus to the button instead.
							int posInPage = app.itemIdx - app.itemIdxSta;
							if ((app.joyCnt & 1L) != 0) {
								snd_req_sub(app, KEY_DIR_8, 1);
								if (posInPage < 2) {
									app.selOptSta = 0;
								} else {
									moveItemCursor(app, 1L, 8, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
								}
							} else if ((app.joyCnt & 8L) != 0) {
								snd_req_sub(app, KEY_DIR_8, 1);
								if ((posInPage >= 6) || (app.itemIdx >= app.have_item_list_max - 2)) {
									app.selOptSta = 0;
								} else {
									moveItemCursor(app, 8L, 8, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
								}
							}
						}
					}
				}
				idx = app.itemIdxSta;
				s = menu_flick_ctrl(app, ref app.itemIdxSta, 8);
				if (s != 0) {
					if (app.menu_flick_jump_idx >= 0) {
						app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
						if (app.menu_flick_jump_csr >= 0) {
							app.itemIdx = app.menu_flick_jump_csr;
						}
						app.menu_flick_jump_idx = -1;
						app.menu_flick_jump_csr = -1;
					} else {
						app.itemIdx += app.itemIdxSta - idx;
					}
					if (app.itemIdx >= app.have_item_list_max) {
						app.itemIdx = app.have_item_list_max - 1;
					}
				}
			} else if (app.selSys < 3) {
				// カスタムするかの確認
				if (((app.joyCnt & 1225L) == 0) && ((app.joyTrg & 49152L) != 0)) {
					// Taps on the 49152 keys set the answer and confirm at once; answer 1 runs
					// calcCustomEquip on the source and destination items and goes to selSys 3,
					// any other answer returns to slot selection.
					app.selAsk = get_sc_key_idx(app.joyTrg & 49152L);
					touch_sel_chr = 1;
				}
				if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || touch_sel_chr != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					app.selSys = 0;
					if (app.selAsk == 1) {
						calcCustomEquip(app, selSourceItemNum, selDestItemNum);
						app.selSys = 3;
					}
				} else if ((app.joyCnt & 192L) != 0) {
					// Bits of mask 192 toggle the answer between 0 and 1.
					app.selAsk = (app.selAsk + 1) & 1;
					snd_req_sub(app, KEY_DIR_8, 1);
				}
			} else if ((app.joyTrg & 17408L) != 0) {
				// From selSys 3 or above, a 17408 trigger resets selSys and closes the screen with
				// custom_end(app, 2).
				app.selSys = 0;
				snd_req_sub(app, KEY_DIR_9, 1);
				custom_end(app, 2);
			}
		} else if (app.selSys == 0) {
			// 武器カスタム
			equip_max = app.mnuMax / 8 * 8;
			// Weapon custom list for the other groups, driven by menu_csr and menu_idx_start over
			// mnuMax entries, with the same paging and last-page rule as the item list.
			if (equip_max == app.mnuMax) {
				equip_max-=8;
			}
			s = menu_flick_chk(app, app.menu_idx_start, equip_max);
			if (s == 0) {
				s = page_window_touch_ctrl(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax + 8 - 1) / 8, (app.menu_idx_start / 8));
				if (s > 0) {
					if ((s - 1) != app.menu_idx_start / 8) {
						snd_req_sub(app, KEY_DIR_9, 1);
						menu_flick_set(app, s - 1, app.menu_idx_start, 8, 0);
					} else {
						page_window_touch_init(app);
					}
				}
			} else {
				if (s == 2) {
					menu_flick_set(app, 0, app.menu_idx_start, 8, 1);
				} else if (s == 3) {
					menu_flick_set(app, equip_max / 8, app.menu_idx_start, 8, 1);
				}
			}
			if (s == 0) {
				if ((app.joyCnt & 1225L) == 0) {
					if ((app.joyTrg & 1032192L) != 0) {
						// get_sc_key_idx on the masked trigger gives the row on the visible page,
						// which is added to menu_idx_start; focus returns to the list (selOpt 0).
						idx = get_sc_key_idx(app.joyTrg & 1032192L) + app.menu_idx_start;
						if (app.menu_csr != idx) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.menu_csr = idx;
						} else {
							touch_sel_chr = 1;
						}
						app.selOpt = 0;
					} else if (((app.selUse != 0) || (app.mnuMax > 0)) && ((app.joyTrg & _KEY_DIR_6) != 0)) {
						// The filter button takes taps only when a filter is active or the list is
						// not empty.
						app.selOpt = 1;
						touch_sel_chr = 1;
					}
				}
				if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || (touch_sel_chr != 0)) {
					if (app.selOpt == 0) {
						// カスタム メイン処理 ここから
						if (app.mnuMax > 0) {
							// Confirming an entry opens the dialog (selSys 2) with all four
							// slot_param_lv entries at -1; ll is the weapon index, resolved as in
							// the group 3 branch.
							snd_req_sub(app, KEY_DIR_9, 1);
							app.selSys = 2;
							app.selAsk = 1;
							for (idx=0; idx<4; idx++) {
								app.slot_param_lv[idx] = -1;
							}
							if (app.have_item_list[app.itemIdx] >= 150) {
								ll = app.scr_hensu[1694 + app.have_item_list[app.itemIdx]-150];
							} else {
								ll = (short)((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 0xFF);
							}
							// Entry 9999 is the slot-adding item: on a weapon whose
							// get_wep_slot_num is 0 it goes to selSys 5, which only the last
							// branch handles, returning to 0 on a 17408 trigger; any other case
							// starts the answer at 0.
							if (app.shop_item_list[app.menu_csr] == 9999) {
								if (get_wep_slot_num(app, ll) == 0) {
									app.selSys = 5;
								} else {
									app.selAsk = 0;
								}
							} else {
								app.selAsk = 0;
							}
						}
					} else {
						snd_req_sub(app, KEY_DIR_9, 1);
						// Cycles the filter over selUse 0 to wep_para_use_tbl.Length, skipping a
						// table entry equal to KEY_DIR_8; e.g. with 3 entries, selUse 3 steps to 4
						// and wraps to 0.
						app.selUse++;
						if (app.selUse >= wep_para_use_tbl.Length + 1) {
							app.selUse = 0;
						} else {
							if (wep_para_use_tbl[app.selUse-1] == KEY_DIR_8) {
								app.selUse++;
								if (app.selUse >= wep_para_use_tbl.Length + 1) {
									app.selUse = 0;
								}
							}
						}
						if (app.selUse == 0) {
							idx = 0;
						} else {
							idx = wep_para_use_tbl[app.selUse-1];
						}
						app.menu_csr = 0;
						app.menu_idx_start = 0;
						// The list is rebuilt with the new filter, so the cursor restarts at the
						// top.
						wep_list_set2(app, app.scr_hensu[269 + app.show_chr], app.have_item_list[app.itemIdx], idx);
					}
				} else if (app.selOpt == 0) {
					idx = app.menu_csr;
					item_csr_ctrl3(app, 4, app.mnuMax, 2, ref app.menu_csr, ref app.menu_idx_start);
					// A bit of mask 9 that item_csr_ctrl3 did not use moves focus from a non-empty
					// list to the filter button.
					if ((app.mnuMax > 0) && ((app.joyCnt & 9L) != 0) && (idx == app.menu_csr)) {
						snd_req_sub(app, KEY_DIR_8, 1);
						app.selOpt = 1;
					}
				} else {
					if (app.mnuMax > 0) {
						if ((app.joyCnt & 1L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							// From the filter button, bit 1 lands on the bottom row of the current
							// page in column menu_csr % 2, stepping up by 2 while past the end of
							// the list, and bit 8 lands on the top row.
							app.menu_csr = app.menu_idx_start + 8 - 2 + (app.menu_csr % 2);
							while (app.menu_csr >= app.mnuMax) {
								app.menu_csr -= 2;
							}
							app.selOpt = 0;
						} else if ((app.joyCnt & 8L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.menu_csr = app.menu_idx_start + (app.menu_csr % 2);
							app.selOpt = 0;
						}
					}
				}
			}
			// Same flick fix-up as the item list, applied to menu_csr and menu_idx_start.
			idx = app.menu_idx_start;
			s = menu_flick_ctrl(app, ref app.menu_idx_start, 8);
			if (s != 0) {
				if (app.menu_flick_jump_idx >= 0) {
					app.menu_csr = app.menu_idx_start = app.menu_flick_jump_idx;
					if (app.menu_flick_jump_csr >= 0) {
						app.menu_csr = app.menu_flick_jump_csr;
					}
					app.menu_flick_jump_idx = -1;
					app.menu_flick_jump_csr = -1;
				} else {
					app.menu_csr += app.menu_idx_start - idx;
				}
				if (app.menu_csr >= app.mnuMax) {
					app.menu_csr = app.mnuMax - 1;
				}
			}
		} else if (app.selSys<3 || app.selSys == 7) {
			// カスタムするかの確認
			int num = 2;				//確認用ウィンドウスロットの有無により違うため
			// selSys 2 offers three answers, selSys 7 offers two.
			if (app.selSys == 2) {
				num = 3;
			}
			if ((app.joyCnt & 1225L) == 0) {
				if ((app.joyTrg & tap_key_get(14, num)) != 0) {
					app.selAsk = get_tap_key_idx(app.joyTrg, 14, num);
					touch_sel_chr = 1;
				}
			}
			// Confirming from selSys 7 goes back to slot count selection (6) unless the answer is
			// 1, which goes to 3 below; from selSys 2 it starts at 0 and is then overwritten by
			// the three-answer handling.
			if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || touch_sel_chr != 0) {
				snd_req_sub(app, KEY_DIR_9, 1);
				if (app.selSys == 7) {
					app.selSys = 6;
				} else {
					app.selSys = 0;
				}
				if (num == 3) {
					//カスタムOKは0、ｽﾛｯﾄ追加の場合Noが0に来るため番号反対に
					int customed = 1+app.selAsk;
					// With three answers the chosen slot is 1 + selAsk (1 to 3), stored in
					// slot_param_lv[0] and shop_all_price; selSys 3 stands unless a check below
					// redirects it.
					app.slot_param_lv[0] = (short)customed;
					app.shop_all_price = customed;
					app.selSys = 3;
					int wepslot;
					int t = getParaNumHaveItem(app, app.have_item_list[app.itemIdx]);
					// For weapon t, parameter 10 + slot is compared with the item's slot type, and
					// parameter 2 + slot with 4.
					wepslot = get_wep_param(app, t, 10 + customed);
					int slotpos = get_wep_param(app, t, 2 + customed);
					if (app.shop_item_list[app.menu_csr] == 9999) {
						//スロット追加アイテム
						//スロットを開ける場所が武器にあるか
						//　→ ない場合
						if (wepslot == 0) {
							// The slot-adding item on a slot whose parameter is 0 goes to warning
							// state 8.
							app.selSys = 8;
						}
					} else {
						//アイテム ダイヤ1　プラチナ2
						//・・・など色により番号がつけられている
						//そのアイテムに適応しているスロットが武器にあるか
						//　→あるもの
						int wep_slot = getSlotTypeFromSlotTypeAddItem(app.shop_item_list[app.menu_csr]);
						// A matching slot type with a position parameter of 4 or more goes to
						// warning 9; every other case goes to state 11 with the second choice
						// preselected.
						if (wepslot == wep_slot && slotpos >= 4) {
							app.selSys = 9;
						} else if (slotpos < 4) {
							app.selSys = 11;
							app.selItm = 1;
						} else {//　→ないもの の場合
							app.selSys = 11;
							app.selItm = 1;
						}
					}
				} else if (app.selAsk == 1) {
					app.selSys = 3;
				}
			} else if ((app.joyCnt & 128L) != 0) {
				// Bits 128 and 64 step the answer with wrap over num choices, e.g. from 0 back to
				// num - 1.
				app.selAsk--;
				if (app.selAsk < 0) {
					app.selAsk = num-1;
				}
				snd_req_sub(app, KEY_DIR_8, 1);
			} else if ((app.joyCnt & 64L) != 0) {
				app.selAsk++;
				if (app.selAsk >= num) {
					app.selAsk = 0;
				}
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		} else if (app.selSys == 6) {
			// Slot count selection; oldSelItm detects both a repeated tap, which confirms, and a
			// change that must be copied to slot_param_lv[0] and shop_all_price.
			int oldSelItm = app.selItm;
			// スロット数選択
			if ((app.joyCnt & 1225L)    == 0) {
				if ((app.joyTrg & 245760L) != 0) {
					app.selItm = get_sc_key_idx(app.joyTrg & 245760L);
					if (oldSelItm == app.selItm) {
						touch_sel_chr = 1;
					} else {
						snd_req_sub(app, KEY_DIR_8, 1);
					}
				}
			}
			if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || touch_sel_chr != 0) {
				snd_req_sub(app, KEY_DIR_9, 1);
				// Confirm moves to the two-answer dialog (selSys 7) with answer 1 preselected.
				app.selSys = 7;
				app.selAsk = 1;
			} else {
				if ((app.joyCnt & 128L) != 0) {
					app.selItm--;
					if (app.selItm < 0) {
						// Steps wrap over app.selPos choices, a value this method reads but never
						// sets.
						app.selItm += app.selPos;
					}
					snd_req_sub(app, KEY_DIR_8, 1);
				} else if ((app.joyCnt & 64L) != 0) {
					app.selItm++;
					if (app.selItm >= app.selPos) {
						app.selItm = 0;
					}
					snd_req_sub(app, KEY_DIR_8, 1);
				}
			}
			if (oldSelItm != app.selItm) {
				app.slot_param_lv[0] = (short)app.selItm;
				app.shop_all_price = app.selItm;
			}
		} else if (app.selSys == 8 || app.selSys == 9 || app.selSys == 10) {
			// ワーニング
			if ((app.joyTrg & 17408L) != 0) {
				// Warnings 8, 9 and 10 return to the three-answer dialog on a 17408 trigger.
				snd_req_sub(app, KEY_DIR_9, 1);
				app.selSys = 2;
			}
		} else if (app.selSys == 11) {
			int num = 2; //スロット無い場合2選択肢
			int oldSelItm = app.selItm;
			if ((app.joyCnt & 1225L)    == 0) {
				if ((app.joyTrg & 49152L) != 0) {
					// State 11 takes taps on the 49152 keys; selItm 1 goes on to state 3, and 0
					// returns to the dialog (selSys 2).
					app.selItm = get_sc_key_idx(app.joyTrg & 49152L);
					if (oldSelItm == app.selItm) {
						touch_sel_chr = 1;
					} else {
						snd_req_sub(app, KEY_DIR_8, 1);
					}
				}
			}
			if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || touch_sel_chr != 0) {
				snd_req_sub(app, KEY_DIR_9, 1);
				if (app.selItm == 1) {
					//続けて作成
					app.selSys = 3;
				} else {
					app.selSys = 2;
				}
			} else {
				if ((app.joyCnt & 128L) != 0) {
					app.selItm--;
					if (app.selItm<0) {
						app.selItm += num;
					}
					snd_req_sub(app, KEY_DIR_8, 1);
				} else if ((app.joyCnt & 64L) != 0) {
					app.selItm++;
					if (app.selItm >= num) {
						app.selItm=0;
					}
					snd_req_sub(app, KEY_DIR_8, 1);
				}
			}
		} else {
			// Any other selSys (3, 4, 5 or above 11) waits for a 17408 trigger; only from 3 does
			// it return to item selection and call custom_end(app, 1), and every case resets
			// selSys to 0.
			if ((app.joyTrg & 17408L) != 0) {
				snd_req_sub(app, KEY_DIR_9, 1);
				if (app.selSys==3) {
					app.selEqu = 1;
					app.selOpt = 0;
					custom_end(app, 1);
				}
				app.selSys = 0;
			}
		}
	}
}
