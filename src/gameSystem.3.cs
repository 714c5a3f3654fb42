/*
 * Runs one frame of the in-game menu, choosing a single branch from the menu bits in app.mnuFlg
 * and the key bits in app.joyTrg (edge presses) and app.joyCnt (held or repeat keys). The branches
 * are: a battle-start effect, a menu-closing countdown, choosing a target for an item, choosing a
 * target for a skill, driving an open submenu, and moving through the top-level menu. Items and
 * skills write their results straight into the character values in app.scr_hensu and report back
 * through snd_req_sub and dialog, with app.japan-style selection between Japanese and English
 * text. After the branch, every path except the skill that returns early clears finished entries
 * in scr_hensu[3594..3596] and ORs mnuFlg into cptDrw.
 */
using UnityEngine;
using System;

public partial class gameSystem
{
		/// <summary>
		/// Returns nothing; every result is a side effect on app, on fields of this partial class
		/// such as menu_stat_img_set_flg, twitter_button_flg and menu_ret_req_flg, or on
		/// shared_data.
		/// </summary>
		private void menu_ctrl( GameLib app )
		{
			// ws1 to ws6 are scratch values whose meaning changes from branch to branch. ws1 in
			// particular is a packed counter, a key index, a party slot, a character id or a loop
			// index depending on where it is read, so check which assignment reaches a given use
			// before changing it.
			int		ws1;
			int		ws2;
			int		ws3;
			int		ws4;
			int		ws5;
			int		ws6;

			int		stat_up;
			
			stat_up = 0;
			
			// Soft-key mode 3 applies only when mnuFlg bit 0x100000 is clear and the shop flag is
			// in one of its two listed states. It drops back to 0 in two cases: while menu 8 has
			// an effect drawing, or while the menu still has horizontal slide speed.
			if(  (app.mnuFlg & 0x100000) == 0  )
			{
				if(  app.kakin_shop_flg == 0/*KAKIN_S_NON*/ || app.kakin_shop_flg == 2/*KAKIN_S_BUNEKI_MENU_OPEN*/  )
				{
					app.sftKeyChg = 3;
					if(  (app.selMnu == 8 && app.efe_draw_flg                != 0) 
					||   app.menu_pos_spd_x                                                  != 0 
					){
						app.sftKeyChg = 0;
					}
				}
			}

			// menu_stat_img_set_flg packs a frame countdown in its upper nibble and an image slot
			// in its low bits, and both are masked with KEY_DIR_1. Each frame the countdown is
			// decremented. When it reaches zero, the slot's image set is loaded and the flag is
			// cleared; otherwise the decremented counter is packed back. For example, a counter of
			// 2 is stored as 1 this frame and loads on the next frame, while a counter of 1 loads
			// at once.
			if(  menu_stat_img_set_flg != 0  ){
				ws1	= ((menu_stat_img_set_flg >> 4) & KEY_DIR_1);
				ws2	= (menu_stat_img_set_flg & KEY_DIR_1);
				ws1--;
				if(  ws1 == 0  ){
					if(  ws2 == 0  ){
						// Slots 0 to 4 each pass their own bup pattern table and a value that
						// rises by 54 per slot (704, 758 and so on up to 920). Any other slot
						// loads nothing, but the flag is still cleared.
						image_ptn_set_name_png( app, "set1", 4, bup00_ptn, 704, 0, KEY_ALL_WORK_IDX );
						} else if(  ws2 == 1  ){
						image_ptn_set_name_png( app, "set1", 4, bup01_ptn, 758, 1, KEY_ALL_WORK_IDX );
						} else if(  ws2 == 2  ){
						image_ptn_set_name_png( app, "set1", 4, bup02_ptn, 812, 2, KEY_ALL_WORK_IDX );
						} else if(  ws2 == 3  ){
						image_ptn_set_name_png( app, "set1", 4, bup03_ptn, 866, 3, KEY_ALL_WORK_IDX );
						} else if(  ws2 == 4  ){
						image_ptn_set_name_png( app, "set1", 4, bup04_ptn, 920, 4, KEY_ALL_WORK_IDX );
					}
					menu_stat_img_set_flg = 0;
					} else {
					menu_stat_img_set_flg = (sbyte)(((ws1 & KEY_DIR_1) << 4) | (ws2 & KEY_DIR_1));
				}
			}
			
			// This is the battle-start path, entered after the top menu's battle prompt starts
			// effect 14 (see the selAsk handling further down). disp_efe_ctrl advances the effect
			// every frame, and nothing else in the menu runs until effect bit 128 is set.
			if(  app.efe_draw_flg != 0  &&  app.menu_btl_flg != 0  )
			{
				disp_efe_ctrl( app );
				if(  (app.efe_draw_flg & 128) != 0  )
				{
					app.efe_draw_flg = 0;
					kill_menu_ret_all( app );
					// Copies the player position, scr_hensu 299, 1114 and 260, and
					// scr_flg[KEY_DIR_23] into scr_hensu 1227 to 1232 before the lines below
					// overwrite those same values.
					app.scr_hensu[1227] = app.gchr_x[app.plyIdx];
					app.scr_hensu[1228] = app.gchr_y[app.plyIdx];
					app.scr_hensu[1229] = app.scr_hensu[299];
					app.scr_hensu[1230] = app.scr_hensu[1114];
					app.scr_hensu[1231] = app.scr_hensu[260];
					app.scr_hensu[1232] = app.scr_flg[KEY_DIR_23];
					// Sets up a warp: phase 11, no current field, target position 540,960, facing
					// 1, map KEY_DIR_2, warp mode 2. A KEY_DIR_SC_DN effect is then started and
					// the battle flag is dropped so that this branch is not entered again.
					app.gamPha = 11;
					app.fldNum = -1;
					app.worpPosX = 540;
					app.worpPosY = 960;
					app.worpMuki = 1;
					app.scr_hensu[299] = KEY_DIR_15;
					app.scr_hensu[260] = KEY_DIR_15;
					// scr_hensu[1114] only takes the value just written to scr_hensu[260] when
					// that value is between 1 and 9.
					if(  app.scr_hensu[260] <= 9  &&  app.scr_hensu[260] > 0  ){
						app.scr_hensu[1114] = app.scr_hensu[260];
					}
					app.worpMap = KEY_DIR_2;
					app.worpFlg = 2;
					efe_set( app, KEY_DIR_SC_DN, 10, 0, 0, 0 );
					app.map_effect_mode = 2;
					app.scr_flg[KEY_DIR_23] = 0;
					shared_data.key_spr_not_draw = 0;
					app.menu_btl_flg = 0;
				}
				
				} else if(  app.menu_act_time != 0  ) {
				app.sftKeyChg = 0;
				if(  app.menu_act_time < 0  ) {
					app.menu_act_time++;
					} else if(  app.menu_act_time > 0  ) {
					app.menu_act_time--;
					// Only the positive countdown closes the menu on reaching zero. It clears
					// every mnuFlg bit, asks for a map redraw, clears sprite hiding and cptDrw bit
					// 0x20, and returns soft keys to mode 2.
					if(  app.menu_act_time == 0  ){
						app.map_rewrite_flg = 1;
						app.mnuFlg         = 0;
						shared_data.key_spr_not_draw = 0;
						app.cptDrw &= ~0x20;
						app.scr_hensu[7] = 0;
						// Clearing 0x100 from joyTrg stops the press that ended the menu from
						// being read as a new press by anything that checks joyTrg later in this
						// frame.
						app.joyTrg &= ~0x100L;
						app.sftKeyChg  = 2;
						// When the menu closes, two cases need extra steps. In phase
						// KEY_DIR_SC_DN, lingering menu sprites are removed, the sound choice
						// depends on world_flg_ride_map_get, and the player's next move waits 5
						// frames. When btl_jump is set, the battle command cursor is rebuilt, the
						// status display is set up with sync_time 80, and the menu's sub image is
						// freed.
						if(  app.gamPha == KEY_DIR_SC_DN  ) {
							kill_menu_ret_all( app );

							app.sftKeyChg2 = 0;	//BGMを有効にする
							if(  world_flg_ride_map_get( app, 0 ) != 0  ) {
								app.sftKeyChg2 = 5;	//バードフライトの音を有効にする
							}
							app.ply_next_pos_wait = 5;
							} else if(  app.btl_jump != 0  ){
							kill_menu_ret_all( app );
							app.btl_jump   = 0;
							app.sftKeyChg  = 0;
							app.sftKeyChg2 = 0;
							sel_ctrl_sub_init( app, 0, app.selBtlBk, 5, 1, 1 );
							app.ply_stat_draw_flg = 1;
							app.sync_time         = 80;
							app.ply_stat_draw_flg = 2;
							shared_data.key_spr_not_draw = 1;
							shared_data.sys_window_flg |= KEY_DIR_18;
							menu_bup_sub_img_del( app );
						}
					}
				}
				
				} else if(  ( app.mnuFlg & 0x10000080 ) != 0  ) {
				
				// use_item_wait_cnt is set to KEY_DIR_6 when the last unit of the item in use runs
				// out. It counts down to KEY_DIR_1 and then waits for any of the 0x8500 keys,
				// which leaves item-use mode and returns the cursor to the item list.
				if(  app.use_item_wait_cnt != 0  ) {
					if(  app.use_item_wait_cnt > KEY_DIR_1  ) {
						app.use_item_wait_cnt--;
					}
					if(  app.use_item_wait_cnt <= KEY_DIR_1  )
					{
						if( ( app.joyTrg & 0x8500L ) != 0  ) {
							if(  ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0  ) {
								snd_req_sub( app, KEY_DIR_9, 1 );
								} else {
								snd_req_sub( app, KEY_DIR_9, 1 );
							}
							app.use_item_wait_cnt = 0;
							app.use_item_num = -1;
							app.use_item_chr = -1;
							app.item_use_mode   = 0;
							app.mnuFlg         &= ~0x80;
							efe_all_reset( 0, 0 );
							// Once the item list is empty, the list cursor selSys is reset to 0 so
							// that it does not point past the end.
							if(  app.have_item_list_max <= 0  ) {
								app.selSys = 0;
							}
							sel_ctrl_init( app, 1, app.selGrp, 5 );
							app.sub_cock_draw_cancel_flg = 0;
							app.sftKeyChg2 = 0;
						}						
					}
					} else if(  ( app.mnuFlg & 0x10000000 ) != 0  &&  app.genFlg != 0  ) {
					if(  app.selEqu != 9999  &&  app.selEqu > 0  ) {
						app.selEqu--;
					}
					
					if(  app.selEqu == 0  ) {
						if(  app.genCnt != app.selOpt  ) {
							if(  app.selOpt < 0  ) {
								app.genCnt--;
								} else if(  app.selOpt > 0  ) {
								app.genCnt++;
							}
							} else {
							app.selEqu = 9999;
						}
						} else if(  app.selEqu == 9999  &&  app.genCnt == app.selOpt  &&  ( app.joyTrg & 0x8500L ) != 0  ) {
						snd_req_sub( app, KEY_DIR_9, 1 );
						// The confirmed genCnt is added to scr_hensu[KEY_DIR_25 + genFlg - 1] and
						// the result is clamped to 0..100. For example, 95 plus 10 gives 105,
						// which is stored as 100; 3 minus 5 gives -2, which is stored as 0.
						app.scr_hensu[KEY_DIR_25 + app.genFlg -1] += (short)app.genCnt;
						if(  app.scr_hensu[KEY_DIR_25 + app.genFlg -1] < 0  ) {
							app.scr_hensu[KEY_DIR_25 + app.genFlg -1] = 0;
							} else if(  app.scr_hensu[KEY_DIR_25 + app.genFlg -1] > 100  ) {
							app.scr_hensu[KEY_DIR_25 + app.genFlg -1] = 100;
						}
						app.genFlg          = 0;
						// Item-use mode ends only when the item's held count has reached zero;
						// otherwise the screen stays open so the item can be used again.
						if(  get_have_item_num( app, app.use_item_num, 0 ) == 0  ) {
							app.use_item_num    = -1;
							app.use_item_chr    = -1;
							app.item_use_mode   = 0;
							app.mnuFlg         &= ~0x10000000;
							efe_all_reset( 0, 0 );
							app.sub_cock_draw_cancel_flg = 0;
							if(  app.have_item_list_max <= 0  ) {
								app.selSys = 0;
							}
						}
					}
					} else {
					// Touch input, taken only when none of the 0x500 confirm keys are pressed.
					// Keys in 0x300000 give ws1 = 2 + (index - 6), which are the two buttons that
					// set max_use_mode further down. Keys in 0xFC000 pick a party slot. In every
					// case ws1 = 1 makes the tap count as a confirm on that slot, so a single tap
					// both selects and uses.
					ws1 = 0;
					
					if(  ( app.joyTrg & 0x500L ) == 0  &&  ( app.joyTrg & 0x3FC000L ) != 0  )
					{
						if(  ( app.joyTrg & 0x300000L ) != 0  ) {
							ws1 = 2 + (get_sc_key_idx( app.joyTrg & 0x300000L ) - 6);
							} else {
							ws2 = get_sc_key_idx( app.joyTrg & 0xFC000L );
							if(  app.selUse != ws2  ) {
								app.selUse = ws2;
								if(  app.item_use_mode == 2  ) {
									ws1 = 1;
									} else {
									sel_ctrl_init( app, 1, app.selUse, app.player_max );
									ws1 = 1;
								}
								} else {
								ws1 = 1;
							}
						}
					}
					
					// ws9 is how many times to apply the item (1, or a stored count in max-use
					// mode). ws8 counts the passes that had an effect, and later becomes the
					// number of units consumed. tg counts the targets affected in the current
					// pass. ok decides whether the item is consumed. ti records that a success
					// sound was played, so the failure sound is skipped. tw makes the heal sound
					// play once per confirm.
					if(  ( app.joyTrg & 0x500L ) != 0  ||  ws1 != 0  ) {
						string	fd_str_work;
						
						int		ws7 = 0;
						int ws8 = 0;
						int ws9 = 1;
						
						// A use happens on a SELECT press, unless max_use_flg is 2 (then that
						// press only toggles mode), or on a tapped slot. It also needs
						// item_use_mode 1, or mode 2 with a slot other than 0 selected.
						if(  (  ( ( app.joyTrg & _KEY_DIR_SELECT ) != 0  &&  app.max_use_flg != 2 )  ||  ws1 == 1  )
						&&   (  app.item_use_mode == 1  ||  ( app.selUse != 0  &&  app.item_use_mode == 2 )  )
						){
							if(  app.max_use_flg != 0  ){
								app.max_use_flg = 1;
							}
							if(  app.max_use_mode != 0  ){
								// In max-use mode, the repeat count comes from scr_flg[720 + item
								// id]. Each repeat pass below ends early as soon as one pass
								// affects no target.
								ws9 = (int)app.scr_flg[720 + app.have_item_list[app.itemIdx]];
							}
							int ok		= 1;
							int tg		= 0;
							int ti		= 0;
							int tw		= 0;
							
							app.joy_wait = 3;						
							// The item's row in item_dat_tbl is read as follows: column 0 holds
							// type bits, where KEY_DIR_2 must be set for use and KEY_DIR_18 and
							// USER_KEY_BUTTON_MAX control consumption; column 1 picks between two
							// strengths; column 2 is the effect code work1. Mode 4 skips every
							// effect and goes straight to the consumption step.
							sbyte	data_type	= (sbyte)item_dat_tbl[app.have_item_list[app.itemIdx]][0];
							if(  app.item_use_mode != 4  ) {
								if(  ( data_type & KEY_DIR_2 ) != 0  ){
									int work1	= item_dat_tbl[app.have_item_list[app.itemIdx]][2];
									int tp;
									short	su;
									int tv	= 100;
									int tb	= 0;
									int ty;
									short	ws_cnt = 1;
									// scr_hensu[269 + slot] maps a party slot to a character id,
									// and a negative id is an empty slot. Current HP is one value
									// held across scr_hensu[394+id] and scr_hensu[1115+id], read
									// and written through sint_get2, sint_add2 and sint_set2. Its
									// cap is chr_para_get parameter 8.
									ws1	= app.scr_hensu[269 + app.selUse];

									// Codes up to 10 heal HP by item_heal_hp_add_tbl[work1-1], and
									// codes 7 and up reach the whole party. Targets at 0 HP or
									// already full are skipped. For example, HP 80 of 100 plus 50
									// gives 130, which is clamped to 100.
									if(  work1 <= 10  ){
										if(  work1 >= 7  ) {
											ws_cnt = app.player_max;
										}
										
										for(  ws3 = 0; ws3 < ws9; ws3++  ){
											tg = 0;
											for(  ws2 = 0; ws2 < ws_cnt; ws2++  )
											{
												if(  ws_cnt > 1  ){
													ws7		= ws2;
													} else {
													ws7		= app.selUse;
												}
												ws1	= app.scr_hensu[269 + ws7];
												if(  ws1 < 0  ) {
													continue;
												}
												tp	= chr_para_get( app, ws1, 8 );
												
												if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) < tp  ) {
													if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) >0  ) {
														su		= item_heal_hp_add_tbl[work1-1];
														sint_add2( app, app.scr_hensu, 394+ws1, 1115+ws1, su );
														if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > tp  ) {
															sint_set2( app, app.scr_hensu, 394+ws1, 1115+ws1, tp );
														}
														app.cptDrw |= 2;
														if(  tw == 0  ) {
															snd_req_sub( app, KEY_DIR_3, 1 );
															tw = 1;
														}
														ti = 1;
														tg++;
														} else {
														ok = 0;
													}
													} else {
													ok = 0;
												}
											}
											// A pass that affected nobody ends the repeat loop, so
											// ws8 counts only the passes that did something. If
											// the first pass fails, ws8 stays 0 and the
											// already-at-max dialog is shown.
											if(  tg != 0  ) {
												ws8++;
												} else if(  ws9 > 1  ) {
												break;
											}
										}
										if(  ws8 == 0  ){
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "すでに最大値なので使用できません！" );
												} else {
												dialog( app, "Can't be used: already at max value!" );
											}
										}
										
										} else if(  work1 <= KEY_DIR_2  ){
										if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > 0  ){
											for(  ws3 = 0; ws3 < ws9; ws3++  ){
												tg = 0;
												tp	= (short)(app.scr_hensu[418+ws1] + app.scr_hensu[554+ws1] + app.scr_hensu[730+ws1]);
												if(  app.scr_hensu[410+ws1] < tp ) {
													su = item_heal_mp_add_tbl[work1-11];
													app.scr_hensu[410+ws1] += su;
													if(  app.scr_hensu[410+ws1] > tp  ) {
														app.scr_hensu[410+ws1]	= (short)tp;
													}
													app.cptDrw |= 2;
													if(  tw == 0  ) {
														snd_req_sub( app, KEY_DIR_3, 1 );
														tw = 1;
													}
													ti = 1;
													tg++;
													} else {
													ok = 0;
												}
												if(  tg != 0  ) {
													ws8++;
													} else if(  ws9 > 1  ) {
													break;
												}
											}
											if(  ws8 == 0  ) {
												app.dialogFlg = 2;
												if(  japan  )
												{
													dialog( app, "すでに最大値なので使用できません！" );
													} else {
													dialog( app, "Can't be used: already at max value!" );
												}
											}
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 <= KEY_DIR_8  ){
										if(  work1 >= KEY_DIR_7  ) {
											ws_cnt = app.player_max;
										}
										for(  ws3 = 0; ws3 < ws9; ws3++  ){
											tg = 0;
											for(  ws2 = 0; ws2 < ws_cnt; ws2++  )
											{
												if(  ws_cnt > 1  ){
													ws7		= ws2;
													} else {
													ws7		= app.selUse;
												}
												ws1	= app.scr_hensu[269 + ws7];
												if(  ws1 < 0  ) {
													continue;
												}
												if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > 0  ) {
													ok = 2;
													tp	= chr_para_get( app, ws1, 8 );
													if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) < tp  ) {
														ty = item_heal_hmp_add_tbl[0][(work1-KEY_DIR_3)];
														sint_add2( app, app.scr_hensu, 394+ws1, 1115+ws1, ty );
														if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > tp  ) {
															sint_set2( app, app.scr_hensu, 394+ws1, 1115+ws1, tp );
														}
														} else {
														ok--;
													}
													
													tp	= (short)(app.scr_hensu[418+ws1] + app.scr_hensu[554+ws1] + app.scr_hensu[730+ws1]);
													if(  app.scr_hensu[410+ws1] < tp ) {
														su = (short)item_heal_hmp_add_tbl[1][(work1-KEY_DIR_3)];
														app.scr_hensu[410+ws1] += su;
														if(  app.scr_hensu[410+ws1] > tp  ) {
															app.scr_hensu[410+ws1]	= (short)tp;
														}
														} else {
														ok--;
													}
													if(  ok != 0  ) {
														ok = 1;
														app.cptDrw |= 2;
														if(  tw == 0  ) {
															snd_req_sub( app, KEY_DIR_3, 1 );
															tw = 1;
														}
														ti = 1;
														tg++;
													}
												}
											}
											if(  tg != 0  ) {
												ws8++;
												} else if(  ws9 > 1  ) {
												break;
											}
										}
										if(  ws8 == 0  ) {
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "すでに最大値なので使用できません！" );
												} else {
												dialog( app, "Can't be used: already at max value!" );
											}
										}
										} else if(  work1 == KEY_DIR_10  ){
										if(  ( app.scr_hensu[1040 + ws1] & SYS_KEY_BUTTON_OFF ) != 0  ){
											app.scr_hensu[1040 + ws1] &= ~0x200;
											app.cptDrw |= 2;
											snd_req_sub( app, KEY_DIR_17, 1 );
											ti = 1;
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == KEY_DIR_11  ){
										if(  ( app.scr_hensu[1040 + ws1] & SYS_KEY_BUTTON_MOVE_END ) != 0  ){
											app.scr_hensu[1040 + ws1] &= ~0x400;
											app.cptDrw |= 2;
											snd_req_sub( app, KEY_DIR_17, 1 );
											ti = 1;
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == 80  ){
										if(  ( app.scr_hensu[1040 + ws1] & 32768 ) != 0  ){
											app.scr_hensu[1040 + ws1] &= 32767;
											app.cptDrw |= 2;
											snd_req_sub( app, KEY_DIR_17, 1 );
											ti = 1;
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == KEY_DIR_9  ){
										if(  ( app.scr_hensu[1040 + ws1] & 0xBE00 ) != 0  ){
											app.scr_hensu[1040 + ws1] &= 0x4000;
											app.cptDrw |= 2;
											snd_req_sub( app, KEY_DIR_17, 1 );
											ti = 1;
											app.dialogFlg = 2;
											if(  japan  )
											{
												if(  get_have_item_num( app, app.use_item_num, 0 ) <= 1  ){
													app.diaSubStr = string.Format( "{0}を使い切りました｡", item_nam_tbl[app.use_item_num] );
												}
												dialog( app, "状態異常が回復しました。" );
												} else {
												if(  get_have_item_num( app, app.use_item_num, 0 ) <= 1  ){
													app.diaSubStr = string.Format( "{0} used up completely.", e_item_nam_tbl[app.use_item_num] );
												}
												dialog( app, "Abnormal states cleared." );
											}
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == 59  ){
										if(  ( app.scr_hensu[1040 + ws1] & 0xBE00 ) != 0  ){
											app.scr_hensu[1040 + ws1] &= 0x4000;
											app.cptDrw |= 2;
											snd_req_sub( app, KEY_DIR_17, 1 );
											ti = 1;
											app.dialogFlg = 2;
											if(  japan  )
											{
												if(  get_have_item_num( app, app.use_item_num, 0 ) <= 1  ){
													app.diaSubStr = string.Format( "{0}を使い切りました｡", item_nam_tbl[app.use_item_num] );
												}
												dialog( app, "状態異常が回復しました。" );
												} else {
												if(  get_have_item_num( app, app.use_item_num, 0 ) <= 1  ){
													app.diaSubStr = string.Format( "{0} used up completely.", e_item_nam_tbl[app.use_item_num] );
												}
												dialog( app, "Abnormal states cleared." );
											}
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == USER_KEY_BUTTON_MAX  ){
										if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > 0  ){
											if(  ( app.scr_hensu[1040 + ws1] & 0x4000 ) == 0  ){
												app.scr_hensu[1040 + ws1] |= 0x4000;
												app.scr_hensu[1029 + ws1] = 0;
												app.cptDrw |= 2;
												snd_req_sub( app, KEY_DIR_17, 1 );
												} else if(  fly_down_chk( app, btl_narabi_idx_get( app, ws1 ) ) != 0  ){
												app.scr_hensu[1040 + ws1] &= ~0x4000;
												app.scr_hensu[1029 + ws1] = 0;
												app.cptDrw |= 2;
												snd_req_sub( app, KEY_DIR_17, 1 );
												} else {
												ok = 0;
												app.dialogFlg = 2;
												if(  japan  )
												{
													dialog( app, "効果がありませんでした!" );
													} else {
													dialog( app, "No effect!" );
												}
											}
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません!" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == KEY_DIR_27  ){
										app.scr_hensu[1095] = 0;
										app.scr_hensu[1094] = 200;
										app.scr_hensu[1094] *= cel_move_cnt;
										snd_req_sub( app, KEY_DIR_17, 1 );
										ti = 1;
										app.scr_hensu[3] = KEY_DIR_23;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										app.encount_off_mode = 0;
										kill_menu_ret_all( app );
										menu_bup_img_delete( app );
										shared_data.key_spr_not_draw = 0;
										} else if(  ( work1 >= KEY_DIR_20 && work1 < KEY_DIR_27 ) 
										||  work1 == 74 
										||  work1 == 77 
										||  work1 == 78 
										){
										if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > 0  ) {
											ws5 = 999;
											if(  work1 == KEY_DIR_20  ){
												ws5 = 9999;
												} else if(  work1 == KEY_DIR_21  ){
												ws5 = 999;
											}
											tv = 0;
											
											// Code 77 raises up to two random stats among STR..SPD
											// by KEY_DIR_ANA_ALL or by 100, depending on strength.
											// Code 78 raises max HP by 1000 or 2000, or else max
											// MP by a fifth of that (200 or 400). work_stat_idx
											// adds up the total per stat over all repeat passes
											// for the message.
											if(  work1 == 77 
											||  work1 == 78  ){
												int[]		work_stat_idx = new int[6];
												bool[]		statok = new bool[4];
												int		total_up = 0;
												int		up_flg = 0;
												int		up_cnt = 0;
												if(  item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0  ){
													ws4 = KEY_DIR_ANA_ALL;
													} else {
													ws4 = 100;
												}
												for(  ws3 = 0; ws3 < ws9; ws3++  ){
													tg = 0;
													if(  work1 == 77 
													){
														up_flg = 0;
														up_cnt = 0;
														// up_cnt counts the eligible stats and is capped at
														// 2. The random pick below retries (ws2--) until it
														// finds an eligible stat that has not been chosen
														// yet. It always ends, because up_cnt never exceeds
														// the number of eligible stats.
														for(  ws2 = 0; ws2 < 4; ws2++  ){
															if(  (get_stat( app, ws1, 2+ws2, 0 ) < ws5  &&  get_stat( app, ws1, 2+ws2, 2 ) < ws5 )  ){
																up_flg = 1;
																up_cnt++;
																} else if(  get_stat( app, ws1, 2+ws2, 2 ) >= ws5  ){
																tv++;
															}
															statok[ws2]	= false;
														}
														if(  up_flg != 0  ){
															if(  up_cnt > 2  ){
																up_cnt = 2;
															}
															for(  ws2 = 0; ws2 < up_cnt; ws2++  ){
																int		what_idx = srnd( app ) % 4;
																if(  (get_stat( app, ws1, 2+what_idx, 0 ) < ws5  &&  get_stat( app, ws1, 2+what_idx, 2 ) < ws5 ) && !statok[what_idx] ){
																	statok[what_idx] = true;
																	} else {
																	ws2--;
																}
															}
															for(  ws2 = 0; ws2 < 4; ws2++  ){
																if(  statok[ws2]  ){
																	tb	= get_stat( app, ws1, 2+ws2, 2 );
																	if(  tb < ws5  ){
																		stat_add_set( app, ws1, 2+ws2, ws4, 1 );
																		tg++;
																		work_stat_idx[2+ws2]	+= ws4;
																	}
																}
															}
														}
														} else {
														if(  item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0  ){
															ws4 = 1000;
															} else {
															ws4 = 2000;
														}
														up_flg = 0;
														
														statok[0] = statok[1] = false;
														// For code 78, HP is tried first with a
														// KEY_DIR_ANA_ALL percent chance; otherwise MP is
														// tried. If MP's base value is already at 999, it
														// falls back to HP, so at most one of the two rises
														// per pass.
														if(  (srnd( app ) % 100) < KEY_DIR_ANA_ALL  ){
															if(  (get_stat( app, ws1, 0, 0 ) < 9999  &&  get_stat( app, ws1, 0, 2 ) < 9999 ) )
															{
																up_flg = 1;
																statok[0]	= true;
																} else if(  get_stat( app, ws1, 0, 2 ) >= 9999  ){
																tv++;
															}
														}
														if(  !statok[0]  )
														{
															if(  (get_stat( app, ws1, 1, 0 ) < 999 && get_stat( app, ws1, 1, 2 ) < 999) ) {
																up_flg = 1;
																statok[1]	= true;
																} else if(  get_stat( app, ws1, 1, 2 ) >= 999  ){
																if(  (get_stat( app, ws1, 0, 0 ) < 9999 && get_stat( app, ws1, 0, 2 ) < 9999) ) {
																	up_flg = 1;
																	statok[0]	= true;
																	} else if(  get_stat( app, ws1, 0, 2 ) >= 9999  ){
																	tv++;
																}
															}
														}
														if(  up_flg != 0  ){
															if(  get_stat( app, ws1, 0, 2 ) < 9999 && statok[0] ) {
																stat_add_set( app, ws1, 0, ws4, 1 );
																tg++;
																work_stat_idx[0]	+= ws4;
															}
															if(  get_stat( app, ws1, 1, 2 ) < 999 && statok[1] ) {
																stat_add_set( app, ws1, 1, ws4 / 5, 1 );
																tg++;
																work_stat_idx[1]	+= ws4 / 5;
															}
														}
													}
													if(  tg != 0  ) {
														ws8++;
														total_up	+= ws4;
														} else if(  ws9 > 1  ) {
														break;
													}
												}
												
												app.dialogFlg = 2;
												// On failure, the generic at-max text is shown when
												// fewer stats are at their base cap than the item
												// covers (4 for code 77, 2 for code 78). Otherwise a
												// two-line message explains that the base values are
												// full.
												if(  ws8 == 0  ){
													ok = 0;
													if(  japan  )
													{
														if(  (work1 == 77 && tv < 4) || (work1 == 78 && tv < 2)  ) {
															dialog( app, "すでに最大値なので使用できません！" );
															} else {
															app.diaSubStr = "使用できません！";
															if(  work1 == 77  ){
																dialog( app, "全パラメータの基本値が最大値なので" );
																} else {
																dialog( app, "ＨＰ、ＭＰの基本値が最大値なので" );
															}
														}
														} else {
														if(  (work1 == 77 && tv < 4) || (work1 == 78 && tv < 2)  ) {
															dialog( app, "Can't be used: already at max value!" );
															} else {
															app.diaSubStr = "Can't be used!";
															if(  work1 == 77  ){
																dialog( app, "Basic values for all parameters are at max value." );
																} else {
																dialog( app, "Basic values for HP and MP are at max value." );
															}
														}
													}
													} else {
													// The first two raised stats go on the main line and
													// any further ones go on the second line
													// (diaSubStr), with "increased" appended to
													// whichever line comes last. For example, STR and
													// INT raised by 100 give "STR 100 INT 100
													// increased.".
													string	str2_work = string.Empty;
													snd_req_sub( app, KEY_DIR_17, 1 );
													ti = 1;
													app.cptDrw     |= 2;
													fd_str_work     = string.Empty;
													if(  work1 == 77  ){
														string[] tmp_str_tbl1 = {"ＳＴＲ","ＶＩＴ","ＩＮＴ","ＳＰＤ"};
														string[] tmp_str_tbl2 = {"STR","VIT","INT","SPD"};
														int	ws_comcnt = 0;
														for(  ws2 = 0; ws2 < 4; ws2++  ){
															if(  work_stat_idx[2+ws2] != 0  ){
																if(  japan  ){
																	if(  ws_comcnt < 2  ){
																		if(  fd_str_work != string.Empty  ) {
																			fd_str_work += "、";
																		}
																		fd_str_work	+= tmp_str_tbl1[ws2] + "が"+work_stat_idx[2+ws2];
																		} else {
																		if(  str2_work != string.Empty  ) {
																			str2_work += "、";
																		}
																		str2_work	+= tmp_str_tbl1[ws2] + "が"+work_stat_idx[2+ws2];
																	}
																	} else {
																	if(  ws_comcnt < 2  ){
																		if(  fd_str_work != string.Empty  ) {
																			fd_str_work += " ";
																		}
																		fd_str_work	+= tmp_str_tbl2[ws2] + " " + work_stat_idx[2+ws2];
																		} else {
																		if(  str2_work != string.Empty  ) {
																			str2_work += " ";
																		}
																		str2_work	+= tmp_str_tbl2[ws2] + " " + work_stat_idx[2+ws2];
																	}
																}
																ws_comcnt++;
															}
														}
														if(  japan  )
														{
															if(  ws_comcnt < 3  ) {
																fd_str_work	+= "増加しました。";
																} else {
																str2_work	+= "増加しました。";
															}
															} else {
															if(  ws_comcnt < 3  ) {
																fd_str_work	+= " increased.";
																} else {
																str2_work	+= " increased.";
															}
														}
														} else {
														string[] tmp_str_tbl3 = {"最大ＨＰ","最大ＭＰ"};
														string[] tmp_str_tbl4 = {"Max HP","Max MP"};
														if(  japan  )
														{
															for(  ws2 = 0; ws2 < 2; ws2++  ){
																if(  work_stat_idx[ws2] != 0  ){
																	if(  fd_str_work != string.Empty  ) {
																		fd_str_work += "、";
																	}
																	fd_str_work	+= tmp_str_tbl3[ws2] + "が"+work_stat_idx[ws2];
																}
															}
															fd_str_work	+= "増加しました。";
															} else {
															for(  ws2 = 0; ws2 < 2; ws2++  ){
																if(  work_stat_idx[ws2] != 0  ){
																	if(  fd_str_work != string.Empty  ) {
																		fd_str_work	+= " ";
																	}
																	fd_str_work	+= tmp_str_tbl4[ws2] + " " + work_stat_idx[ws2];
																}
															}
															fd_str_work	+= " increased.";
														}
													}
													app.diaSubStr = str2_work;													
													// The used-up note compares the held count minus the
													// ws8 units about to be consumed. It goes into
													// dia_sub_str[0] when the second line is already
													// taken by stat text, and into diaSubStr otherwise.
													if(  get_have_item_num( app, app.use_item_num, 0 )-ws8 <= 0  ){
														if(  japan  )
														{
															if(  str2_work != string.Empty  ){
																app.dia_sub_str[0] = string.Format( "{0}を使い切りました｡", item_nam_tbl[app.use_item_num] );
																} else {
																app.diaSubStr = string.Format( "{0}を使い切りました｡", item_nam_tbl[app.use_item_num] );
															}
															} else {
															if(  str2_work != string.Empty  ){
																app.dia_sub_str[0] = string.Format( "{0} used up completely.", e_item_nam_tbl[app.use_item_num] );
																} else {
																app.diaSubStr = string.Format( "{0} used up completely.", e_item_nam_tbl[app.use_item_num] );
															}
														}
													}
													dialog( app, fd_str_work );
												}
												} else if(  work1 == KEY_DIR_26 
												||  work1 == 74  ){
												int	shinshoku_sei_plus = 0;
												int	tk = 0;
												int	shinshoku_sei_maxmp = 0;
												int	shinshoku_sei_lv = 0;
												if(  item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0  ){
													ws4 = 5;
													} else {
													ws4 = 10;
												}
												for(  ws3 = 0; ws3 < ws9; ws3++  ){
													tg = 0;
													if(  work1 == KEY_DIR_26  ){
														tk	= 0;
														for(  ws2 = 0; ws2 < 4; ws2++  ){
															if(  (get_stat( app, ws1, 2+ws2, 0 ) < ws5  &&  get_stat( app, ws1, 2+ws2, 2 ) < ws5 )  ){
																tk	= 1;
																} else {
																if(  get_stat( app, ws1, 2+ws2, 2 ) >= ws5  ){
																	tv++;
																}
															}
														}
														if(  tk != 0  ){
															for(  ws2 = 0; ws2 < 4; ws2++  ){
																tb	= get_stat( app, ws1, 2+ws2, 2 );
																if(  tb < ws5  ){
																	stat_add_set( app, ws1, 2+ws2, ws4, 1 );
																	tg++;
																}
															}
														}
														} else {
														if(  item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0  ){
															ws4 = 10;
															shinshoku_sei_lv = 5;
															} else {
															ws4 = KEY_DIR_6;
															shinshoku_sei_lv = 10;
														}
														
														tk	= 0;
														if(  get_stat( app, ws1, 0, 0 ) < 9999 && get_stat( app, ws1, 0, 2 ) < 9999  ){
															tk	= 1;
															} else {
															if(  get_stat( app, ws1, 0, 2 ) >= 9999  ){
																tv++;
															}
														}
														if(  get_stat( app, ws1, 1, 0 ) < 999 && get_stat( app, ws1, 1, 2 ) < 999  ){
															tk	= 1;
															} else {
															if(  get_stat( app, ws1, 1, 2 ) >= 999  ){
																tv++;
															}
														}
														if(  tk != 0  ){
															if(  get_stat( app, ws1, 0, 2 ) < 9999  ){
																stat_add_set( app, ws1, 0, ws4, 1 );
																tg++;
															}
															if(  get_stat( app, ws1, 1, 2 ) < 999  ){
																stat_add_set( app, ws1, 1, shinshoku_sei_lv, 1 );
																tg+=10;
															}
														}
													}
													if(  tg != 0  ) {
														ws8++;
														if(  (tg%10) != 0  ){
															shinshoku_sei_plus	+= ws4;
														}
														if(  (tg/10) != 0  ){
															shinshoku_sei_maxmp	+= shinshoku_sei_lv;
														}
														} else if(  ws9 > 1  ) {
														break;
													}
												}
												
												app.dialogFlg = 2;
												if(  ws8 == 0  ){
													ok = 0;
													if(  japan  )
													{
														if(  (work1 == KEY_DIR_26 && tv < 4) || (work1 == 74 && tv < 2)  ) {
															dialog( app, "すでに最大値なので使用できません！" );
															} else {
															app.diaSubStr = "使用できません！";
															if(  work1 == KEY_DIR_26  ){
																dialog( app, "全ステータスの基本値が最大値なので" );
																} else {
																dialog( app, "ＨＰ、ＭＰの基本値が最大値なので" );
															}
														}
														} else {
														if(  (work1 == KEY_DIR_26 && tv < 4) || (work1 == 74 && tv < 2)  ) {
															dialog( app, "Can't be used: already at max value!" );
															} else {
															app.diaSubStr = "Can't be used!";
															if(  work1 == KEY_DIR_26  ){
																dialog( app, "Basic values for all statuses are at max values." );
																} else {
																dialog( app, "Basic values for HP and MP are at max value." );
															}
														}
													}
													} else {
													snd_req_sub( app, KEY_DIR_17, 1 );
													ti = 1;
													app.cptDrw     |= 2;
													if(  japan  )
													{
														if(  work1 == KEY_DIR_26  ){
															fd_str_work = string.Format( "ＳＴＲ、ＶＩＴ、ＩＮＴ、ＳＰＤが{0}増加しました。", get_str_large_num( app, shinshoku_sei_plus, 1 ) );
															} else {
															fd_str_work = string.Format( "最大ＨＰが{0}、ＭＰが{1}増加しました。", get_str_large_num( app, shinshoku_sei_plus, 1 ), get_str_large_num( app, shinshoku_sei_maxmp, 1 ) );
														}
														if(  get_have_item_num( app, app.use_item_num, 0 )-ws8 <= 0  ){
															app.diaSubStr = string.Format( "{0}を使い切りました｡", item_nam_tbl[app.use_item_num] );
														}
														} else {
														if(  work1 == KEY_DIR_26  ){
															fd_str_work = string.Format( "STR, VIT, INT & SPD increased by {0}.", get_str_large_num( app, shinshoku_sei_plus, 1 ) );
															} else {
															fd_str_work = string.Format( "Max HP increased by {0} and max MP by {1}.", get_str_large_num( app, shinshoku_sei_plus, 1 ), get_str_large_num( app, shinshoku_sei_maxmp, 1 ) );
														}
														if(  get_have_item_num( app, app.use_item_num, 0 )-ws8 <= 0  ){
															app.diaSubStr = string.Format( "{0} used up completely.", e_item_nam_tbl[app.use_item_num] );
														}
													}
													dialog( app, fd_str_work );
												}
												} else {
												// Single-stat items use work1 - KEY_DIR_20 as the
												// stat index. The weaker strength adds 3, or 10 for
												// KEY_DIR_20 and 5 for KEY_DIR_21. The stronger
												// strength draws from srnd: 2..6, KEY_DIR_20 from
												// KEY_DIR_SC_UP upward over 4 values, and KEY_DIR_21
												// 7..10. ws_statadd adds up the gains over all
												// passes.
												string[] tmp_str_tbl5 = {"最大ＨＰ","最大ＭＰ","ＳＴＲ","ＶＩＴ","ＩＮＴ","ＳＰＤ"};
												string[] tmp_str_tbl6 = {"Max HP","Max MP","STR","VIT","INT","SPD"};
												int		ws_statadd = 0;
												for(  ws3 = 0; ws3 < ws9; ws3++  ){
													tg = 0;
													ws2 = get_stat( app, ws1, work1-KEY_DIR_20, 0 );
													tb	= get_stat( app, ws1, work1-KEY_DIR_20, 2 );
													if(  ws2 < ws5 && tb < ws5 )
													{
														if(  item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0  ){
															ws4 = 3;
															if(  work1 == KEY_DIR_20  ){
																ws4 = 10;
																} else if(  work1 == KEY_DIR_21  ){
																ws4 = 5;
															}
															} else {
															ws4 = (srnd( app ) % 5)+2;
															if(  work1 == KEY_DIR_20  ){
																ws4 = (srnd( app ) % 4)+KEY_DIR_SC_UP;
																} else if(  work1 == KEY_DIR_21  ){
																ws4 = (srnd( app ) % 4)+7;
															}
														}
														stat_add_set( app, ws1, work1-KEY_DIR_20, ws4, 1 );
														app.cptDrw |= 2;
														if(  tw == 0  ) {
															snd_req_sub( app, KEY_DIR_17, 1 );
															tw = 1;
														}
														ti = 1;
														tg++;
														ws_statadd	+= ws4;
														} else {
														ok = 0;
														// tv becomes 1 only when the current value is under
														// the cap but the base value is at it, which
														// switches the failure text to the named "basic
														// value" message.
														if(  ws2 < ws5 && tb >= ws5  ){
															tv = 1;
														}
													}
													if(  tg != 0  ) {
														ws8++;
														} else if(  ws9 > 1  ) {
														break;
													}
												}
												app.dialogFlg = 2;
												if(  ws8 == 0  ) {
													if(  japan  )
													{
														if(  tv == 0  ) {
															dialog( app, "すでに最大値なので使用できません！" );
															} else {
															app.diaSubStr = "使用できません！";
															dialog( app, string.Format( "{0}の基本値が最大値なので", tmp_str_tbl5[work1-KEY_DIR_20] ) );
														}
														} else {
														if(  tv == 0  ) {
															dialog( app, "Can't be used: already at max value!" );
															} else {
															app.diaSubStr = "Can't be used!";
															dialog( app, string.Format( "Basic value of {0} is at max value.", tmp_str_tbl6[work1-KEY_DIR_20] ) );
														}
													}
													} else {
													if(  japan  )
													{
														fd_str_work = string.Format( "{0}が{1}増加しました。", tmp_str_tbl5[work1-KEY_DIR_20], get_str_large_num( app, ws_statadd, 1 ) );
														if(  get_have_item_num( app, app.use_item_num, 0 )-ws8 <= 0  ){
															app.diaSubStr = string.Format( "{0}を使い切りました｡", item_nam_tbl[app.use_item_num] );
														}
														} else {
														fd_str_work = string.Format( "{0} increased by {1}.", tmp_str_tbl6[work1-KEY_DIR_20], get_str_large_num( app, ws_statadd, 1 ) );
														if(  get_have_item_num( app, app.use_item_num, 0 )-ws8 <= 0  ){
															app.diaSubStr = string.Format( "{0} used up completely.", e_item_nam_tbl[app.use_item_num] );
														}
													}
													dialog( app, fd_str_work );
												}
											}
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == KEY_DIR_29  ){
										app.scr_hensu[3] = KEY_DIR_19;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										if(  map_escape_tbl[app.scr_hensu[260]][0] < 0  ){
											if(  app.scr_hensu[264] == 0  ){
												app.scr_hensu[264]	= 2;
											}
											ok = 0;
										}
										app.item_use_mode = 0;
										if(  app.scr_hensu[264] == 0  ){
											app.ply_atr_now_eve = -1;
											app.bk_talk_id = -1;
											} else {
											ok = 0;
										}
										kill_menu_ret_all( app );
										menu_bup_img_delete( app );
										shared_data.key_spr_not_draw = 0;
										} else if(  work1 == 68  ){
										if(  app.scr_hensu[800 + ws1] > 0  ){
											app.cptDrw |= 2;
											snd_req_sub( app, KEY_DIR_17, 1 );
											ti = 1;
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "これ以上下げられません！" );
												} else {
												dialog( app, "Can't be reduced any more!" );
											}
										}
										} else if(  work1 == KEY_DIR_28 
										||  work1 == 76  ){
										tg = 0;
										for(  ws3 = 0; ws3 < app.player_max; ws3++  ){
											ws1	= app.scr_hensu[269 + ws3];
											if(  ws1 < 0  ) {
												continue;
											}
											if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > 0  ) {
												ok = 3;
												tp	= chr_para_get( app, ws1, 8 );
												if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) < tp  ) {
													if(  work1 == KEY_DIR_28  ){
														ty = tp * KEY_DIR_16 / 100;
														} else {
														ty = tp;
													}
													sint_add2( app, app.scr_hensu, 394+ws1, 1115+ws1, ty );
													if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > tp  ) {
														sint_set2( app, app.scr_hensu, 394+ws1, 1115+ws1, tp );
													}
													} else {
													ok--;
												}
												tp	= (short)(app.scr_hensu[418+ws1] + app.scr_hensu[554+ws1] + app.scr_hensu[730+ws1]);
												if(  app.scr_hensu[410+ws1] < tp ) {
													if(  work1 == KEY_DIR_28  ){
														su = (short)(tp * KEY_DIR_16 / 100);
														} else {
														su = (short)tp;
													}
													app.scr_hensu[410+ws1] += su;
													if(  app.scr_hensu[410+ws1] > tp  ) {
														app.scr_hensu[410+ws1]	= (short)tp;
													}
													} else {
													ok--;
												}
												if(  (app.scr_hensu[1040 + ws1] & 0xBE00) != 0  ) {
													app.scr_hensu[1040 + ws1] &= 0x4000;
													} else {
													ok--;
												}
												if(  ok != 0  ) {
													ok = 1;
													app.cptDrw |= 2;
													if(  tw == 0  ) {
														snd_req_sub( app, KEY_DIR_3, 1 );
														tw = 1;
													}
													ti = 1;
													tg++;
												}
											}
										}
										if(  tg != 0  )
										{
											ws8++;
										}
										if(  ws8 == 0  ){
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用する必要がありません！" );
												} else {
												dialog( app, "There's no need to use this!" );
											}
										}
										} else if(  work1 >= 69 
										&&  work1 <= 72 
										){
										if(  sint_get2( app, app.scr_hensu, 394+ws1, 1115+ws1 ) > 0  ) {
											for(  ws3 = 0; ws3 < ws9; ws3++  ){
												tg = 0;
												tp	= app.scr_hensu[792+ws1];
												if(  app.scr_hensu[800+ws1] < tp ) {
													su = item_skill_gage_add_tbl[work1-69];
													app.scr_hensu[800+ws1] += su;
													if(  app.scr_hensu[800+ws1] > tp  ) {
														app.scr_hensu[800+ws1]	= (short)tp;
													}
													app.cptDrw |= 2;
													if(  tw == 0  ) {
														snd_req_sub( app, KEY_DIR_3, 1 );
														tw = 1;
													}
													ti = 1;
													tg++;
													} else {
													ok = 0;
												}
												if(  tg != 0  ) {
													ws8++;
													} else if(  ws9 > 1  ) {
													break;
												}
											}
											if(  ws8 == 0  ) {
												app.dialogFlg = 2;
												if(  japan  )
												{
													dialog( app, "すでに最大値なので使用できません！" );
													} else {
													dialog( app, "Can't be used: already at max value!" );
												}
											}
											} else {
											ok = 0;
											app.dialogFlg = 2;
											if(  japan  )
											{
												dialog( app, "使用できません！" );
												} else {
												dialog( app, "Can't be used!" );
											}
										}
										} else if(  work1 == KEY_DIR_30  ){
										ws6 = 0;
										ws3 = map_item_max_get( app, app.scr_hensu[260] );
										if(  ws3 == 0  ) {
											app.scr_hensu[1093]	= 10;
											} else {
											ws6 = tbx_open_num_get( app, app.scr_hensu[299] );
											if(  ws3-ws6 > 0  ) {
												app.code_put_work[0]	= ws3-ws6;
												app.scr_hensu[1093]	= KEY_DIR_16;
												} else {
												app.scr_hensu[1093]	= KEY_DIR_6;
											}
										}
										app.dialogFlg = 2;
										ws6		= 0;
										int ws4_ = 0;
										if(  app.scr_hensu[1093] == KEY_DIR_26  ){
											ok = 0;
											if(  japan  )
											{
												dialog( app, "ここでは使用できません！" );
												} else {
												dialog( app, "Can't be used here!" );
											}
											} else {
											// Maps the scr_hensu[1093] result to a message choice.
											// Any value other than the two tested leaves ws4_ at
											// 0, which shows the no-chest text.
											if(  app.scr_hensu[1093] == KEY_DIR_6  ) {
												ws4_ = 3;
												} else if(  app.scr_hensu[1093] == KEY_DIR_16  ) {
												ws4_ = 4;
											}
											if(  japan  )
											{
												if(  ws4_ == 0  ) {
													dialog( app, "ここには､宝箱はありません･･" );
													} else if(  ws4_ == 3  ) {
													dialog( app, "ここの宝箱は全て収集済みです！" );
													} else if(  ws4_ == 4  ) {
													dialog( app,   "ここには､開けていない宝箱が" 
													          + app.code_put_work[0] 
													          + "個あります！" 
													);
												}
												} else {
												if(  ws4_ == 0  ) {
													dialog( app, "There are no treasure chests here..." );
													} else if(  ws4_ == 3  ) {
													dialog( app, "The treasure chests here have all been opened!" );
													} else if(  ws4_ == 4  ) {
													dialog( app,   "There are " 
													          + app.code_put_work[0] 
													          + " unopened treasure chest(s) here!" 
													);
												}
											}
										}
										} else if(  work1 == 65  ){
										app.scr_hensu[1095] = 0;
										app.scr_hensu[1096] = 200;
										app.scr_hensu[1096] *= cel_move_cnt;
										snd_req_sub( app, KEY_DIR_17, 1 );
										ti = 1;
										app.scr_hensu[3] = KEY_DIR_28;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										kill_menu_ret_all( app );
										menu_bup_img_delete( app );
										shared_data.key_spr_not_draw = 0;
									}
									} else {
									ok = 0;
									app.dialogFlg = 2;
									if(  japan  )
									{
										dialog( app, "使用できません！" );
										} else {
										dialog( app, "Can't be used!" );
									}
								}
								} else if(  app.selUse != 0  ) {
								ok = 0;
							}
							if(  ti == 0  ) {
								snd_req_sub( app, KEY_DIR_9, 1 );
							}
							// The item is consumed only when its type bits allow it. item_chk_cnt
							// carries ws8 so that repeated uses remove that many units. When the
							// held count reaches zero and no dialog is open, the wait counter is
							// started so the next confirm leaves item-use mode.
							if(  ok != 0   ||  tg > 0  ||  ws8 > 0  ) {
								if(  ( data_type & KEY_DIR_18 ) == 0  ||  ( data_type & USER_KEY_BUTTON_MAX ) != 0  ) {
									if(  ws8 > 0  ){
										app.item_chk_cnt = ws8;
									}
									item_chk( app, app.have_item_list[app.itemIdx], 0 );
									item_reset( app, 4, 2, 1 );
									if(  get_have_item_num( app, app.use_item_num, 0 ) == 0  ){
										if(  app.mnuFlg != 0  && app.dialogFlg == 0  ){
											app.use_item_wait_cnt = KEY_DIR_6;
										}
										app.sftKeyChg2 = 0;
									}
									} else {
									app.dialogFlg = 2;
									if(  japan  )
									{
										dialog( app, "捨てられません！" );
										} else {
										dialog( app, "Can't be discarded!" );
									}
								}
							}
							if(  app.dialogFlg != 0  ) {
								app.not_flip_cnt = 1;
							}
							} else if(  ws1 >= 2  || ( app.max_use_flg == 2  &&  ( app.joyTrg & _KEY_DIR_SOFT1 ) == 0 ) ) {
							if( ws1 == 2 ) {
								snd_req_sub( app, KEY_DIR_9, 1 );
								app.max_use_mode = 0;
								} else if(  ws1 == 3  ) {
								snd_req_sub( app, KEY_DIR_9, 1 );
								app.max_use_mode = 1;
							}
							} else {
							snd_req_sub( app, KEY_DIR_9, 1 );
							app.use_item_num    = -1;
							app.use_item_chr    = -1;
							app.item_use_mode   = 0;
							if(  ( app.mnuFlg & 0x10000000 ) == 0  ) {
								app.mnuFlg         &= ~0x80;
								app.sftKeyChg2       = 0;
								} else {
								app.mnuFlg         &= ~0x10000000;
							}
							efe_all_reset( 0, 0 );
							sel_ctrl_init( app, 1, app.selGrp, 5 );
							app.sub_cock_draw_cancel_flg = 0;
						}
						app.cptDrw |= 2;
						} else if(  app.max_use_flg == 2  &&  ( app.joyTrg & 0xC0L ) != 0  ) {
						snd_req_sub( app, KEY_DIR_8, 1 );
						app.max_use_mode = (sbyte)((app.max_use_mode + 1) & 1);
						} else {
						// The cursor stays frozen while max_use_flg is 2. When the cursor did not
						// move and a 9-bit key is pressed, (~max_use_flg) & 3 swaps 1 and 2; for
						// example, ~1 & 3 is 2 and ~2 & 3 is 1.
						ws1						= app.selUse;
						if(  app.max_use_flg != 2  ) {
							app.selUse	= sel_ctrl( app );
						}
						if(  ws1 == app.selUse  &&  app.max_use_flg >= 1  &&  ( app.joyTrg & 9L ) != 0  ) {
							snd_req_sub( app, KEY_DIR_8, 1 );
							app.max_use_flg = (sbyte)((~app.max_use_flg) & 3);
						}
					}
				}
			} else if(  ( app.mnuFlg & 0x2000 ) != 0  ) {
			if(  app.use_item_wait_cnt != 0  ) {
				if(  app.use_item_wait_cnt > KEY_DIR_1  ) {
					app.use_item_wait_cnt--;
				}
				if(  app.use_item_wait_cnt <= KEY_DIR_1  ) {
					if( ( app.joyTrg & 0x8500L ) != 0  ) {
						if(  ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0  ) {
							snd_req_sub( app, KEY_DIR_9, 1 );
							} else {
							snd_req_sub( app, KEY_DIR_9, 1 );
						}
						app.use_item_wait_cnt = 0;
						app.use_item_chr    = -1;
						app.use_item_num    = -1;
						app.item_use_mode   = 0;
						app.mnuFlg         &= ~0x2000;
						efe_all_reset( 0, 0 );
						sel_ctrl_init( app, 1, app.selGrp, app.use_zoku_max );
						if(  app.selMnu != 2  ) {
							app.show_chr_sel = 1;
							app.sub_cock_draw_cancel_flg = 0;
						}
					}					
				}
				} else {
				ws1 = 0;
				// A tap on a party slot selects it and also counts as a confirm. In mode 5 the
				// cursor is rebuilt for the new slot.
				if(  ( app.joyTrg & 0x500L ) == 0  &&  ( app.joyTrg & 0xFC000L ) != 0  )
				{
					ws2 = get_sc_key_idx( app.joyTrg & 0xFC000L );
					if(  app.selUse != ws2  ) {
						app.selUse = ws2;
						if( app.item_use_mode == 5  ) {
							sel_ctrl_sub_init( app, 1, app.selUse, app.player_max, 1, 1 );
							ws1 = 1;
							} else {
							ws1 = 1;
						}
						} else {
						ws1 = 1;
					}
				}
				
				if(  ( app.joyTrg & 0x500L ) != 0  ||  ws1 != 0  ) {
					if(  ( app.joyTrg & _KEY_DIR_SELECT ) != 0  ||  ws1 != 0  )
					{
						// og is the skill id. on, op and orr are columns 2, 8 and 9 of
						// skill_data_tbl, and op and orr are two effect codes that are both
						// checked. nc is the cost from ace_shouhi_sp_get. ox is the base heal from
						// heel_hp_damage_get, using the sum of scr_hensu 498, 586 and 960 for the
						// user.
						if(  app.item_use_mode == 5  || ( app.selUse != 0  && app.item_use_mode == 6  ) ) 
						{
							int		nc			= 0, og, on, op, orr, ox, oy, ops, opx = 0;
							int		opy = 0;
							int		ws7;
							app.joy_wait = 3;						
							og = app.have_item_list[app.itemIdx];
							
							on	= skill_data_tbl[og][2];
							op	= skill_data_tbl[og][8];
							orr	= skill_data_tbl[og][9];
							
							nc	= ace_shouhi_sp_get( app, btl_narabi_idx_get( app, app.use_item_chr ), skill_data_tbl[og][0], og );
							
							ox	= heel_hp_damage_get( app, app.scr_hensu[498+app.use_item_chr] + app.scr_hensu[586+app.use_item_chr] + app.scr_hensu[960+app.use_item_chr], og, btl_narabi_idx_get( app, app.use_item_chr ) );
							// Heal, KEY_DIR_6 and 133 skills target the selected slot when column
							// 3 is 0, or every slot when it is not. All other skills loop over
							// slot 0 only.
							if(  on == 10 
							||  op == KEY_DIR_6  || orr == KEY_DIR_6 
							|| op == 133 || orr == 133 
							){
								if(  skill_data_tbl[og][3] == 0  ){
									ws7	= app.selUse;
									oy = ws7+1;
									} else {
									ws7	= 0;
									oy = app.player_max;
								}
								} else {
								ws7		= 0;
								oy = 1;
							}
							opx		= 0;
							int oe		= 0;
							for(  ws2 = ws7; ws2 < oy; ws2++  )
							{
								oe	= app.scr_hensu[269 + ws2];
								if(  oe < 0  ) {
									continue;
								}
								// A KEY_DIR_6 skill clears the MOVE_END bit if it is set, and
								// otherwise the OFF bit, so it cures at most one of the two per
								// target. opx counts the targets that changed.
								if(  op == KEY_DIR_6  || orr == KEY_DIR_6  ) {
									if(  ( app.scr_hensu[1040 + oe] & SYS_KEY_BUTTON_MOVE_END ) != 0  ){
										app.scr_hensu[1040 + oe] &= ~0x400;
										opx++;
										opy = 0;
										} else if(  ( app.scr_hensu[1040 + oe] & SYS_KEY_BUTTON_OFF ) != 0 ) {
										app.scr_hensu[1040 + oe] &= ~0x200;
										opx++;
										opy = 1;
									}
									} else if(  op == KEY_DIR_5  || orr == KEY_DIR_5  ) {
									if(  ( app.scr_hensu[1040 + oe] & 0xBE00 ) != 0  ){
										app.scr_hensu[1040 + oe] &= 0x4000;
										opx++;
									}
									} else if(  op == KEY_DIR_3  || orr == KEY_DIR_3  ) {
									if(  ( app.scr_hensu[1040 + oe] & SYS_KEY_BUTTON_OFF ) != 0  ){
										app.scr_hensu[1040 + oe] &= ~0x200;
										opx++;
									}
									} else if(  op == KEY_DIR_4  || orr == KEY_DIR_4  ) {
									if(  ( app.scr_hensu[1040 + oe] & SYS_KEY_BUTTON_MOVE_END ) != 0  ){
										app.scr_hensu[1040 + oe] &= ~0x400;
										opx++;
									}
									} else if(  op == 259 || orr == 259  ) {
									if(  ( app.scr_hensu[1040 + oe] & (32768) ) != 0  ){
										app.scr_hensu[1040 + oe] &= 32767;
										opx++;
									}
									} else if(  op == 133  ) {
									if(  ( app.scr_hensu[1040 + oe] & 0x4000 ) == 0  ){
										app.scr_hensu[1040 + oe] |= 0x4000;
										app.scr_hensu[1029 + oe] = 0;
										opx++;
										app.dialogFlg = 2;
										if(  japan  )
										{
											dialog( app, "浮遊状態が切り替わりました！" );
											} else {
											dialog( app, "The Floating state has changed!" );
										}
										} else if(  fly_down_chk( app, btl_narabi_idx_get( app, oe ) ) != 0  ){
										app.scr_hensu[1040 + oe] &= ~0x4000;
										app.scr_hensu[1029 + oe] = 0;
										opx++;
										app.dialogFlg = 2;
										if(  japan  )
										{
											dialog( app, "浮遊状態が切り替わりました！" );
											} else {
											dialog( app, "The Floating state has changed!" );
										}
									}
									} else if(  op == 250 || orr == 250  ) {
									app.scr_hensu[1095] = 0;
									app.scr_hensu[1094] = 200;
									app.scr_hensu[1094] *= cel_move_cnt;
									snd_req_sub( app, KEY_DIR_17, 1 );
									app.scr_hensu[3] = KEY_DIR_23;
									app.scr_hensu[0] = 1;
									app.map_rewrite_flg = 1;
									app.mnuFlg		= 0;
									app.scr_hensu[7]	= 0;
									app.sftKeyChg		= 0;
									app.sftKeyChg2		= 0;
									app.not_flip_cnt	= 2;
									app.encount_off_mode = 1;
									app.scr_hensu[410+app.scr_hensu[269+app.show_chr]] -= (short)nc;
									bskill_exp_add( app, btl_narabi_idx_get( app, app.use_item_chr ), og );
									Update_Counter( app, 1101, 1 );
									kill_menu_ret_all( app );
									menu_bup_img_delete( app );
									shared_data.key_spr_not_draw = 0;
									return;
								}
								
								// Healing applies only when on is 10, ox is positive, no
								// status-only code is present and the target is alive. The cap is
								// parameter 8 clamped to 9999. When column 8 is 59, the heal is a
								// percentage of the cap, for example 3000 × 30 / 100 = 900.
								if(  on == 10 
									&&  ox > 0 
									&&  op != KEY_DIR_5  && orr != KEY_DIR_5  
									&&  op != KEY_DIR_3  && orr != KEY_DIR_3  
									&&  op != KEY_DIR_4  && orr != KEY_DIR_4  
									&&  op != 259 && orr != 259 
									&&  sint_get2( app, app.scr_hensu, 394+oe, 1115+oe ) > 0  
								) 
								{
									ops	= chr_para_get( app, oe, 8 );
									if(  ops > 9999  ){
										ops = 9999;
									}
									if(  skill_data_tbl[og][8] == 59 ){
										ox	= ops * skill_data_tbl[og][7] / 100;
									}
									if(  sint_get2( app, app.scr_hensu, 394+oe, 1115+oe ) < ops  ) {
										sint_add2( app, app.scr_hensu, 394+oe, 1115+oe, ox );
										if(  sint_get2( app, app.scr_hensu, 394+oe, 1115+oe ) > ops  ) {
											sint_set2( app, app.scr_hensu, 394+oe, 1115+oe, ops );
										}
										opx++;
									}
								}
								
							}
							app.cptDrw |= 2;
							// With no target changed, status skills say "Can't be used" when ox is
							// 0, and every other case shows the at-max text. On success, the cost
							// is paid and experience is added. When the remaining value drops
							// below nc, the wait counter is started so the next confirm leaves the
							// screen.
							if(  opx == 0  ) {
								if(  op == 133 || op == KEY_DIR_5 || op == KEY_DIR_6 || op == KEY_DIR_3 || op == KEY_DIR_4 || 259 == op) {
									if(  ox == 0  ){
										app.dialogFlg = 2;
										if(  japan  )
										{
											dialog( app, "使用できません！" );
											} else {
											dialog( app, "Can't be used!" );
										}
									} else {
										app.dialogFlg = 2;
										if(  japan  )
										{
											dialog( app, "すでに最大値なので使用できません！" );
											} else {
											dialog( app, "Can't be used: already at max value!" );
										}
									}
									} else {
									app.dialogFlg = 2;
									if(  japan  )
									{
										dialog( app, "すでに最大値なので使用できません！" );
										} else {
										dialog( app, "Can't be used: already at max value!" );
									}
								}
								snd_req_sub( app, KEY_DIR_9, 1 );
								} else {
								snd_req_sub( app, KEY_DIR_3, 1 );
								Update_Counter( app, 1101, 1 );
								app.use_item_wait_cnt = 0;
								app.scr_hensu[410+app.scr_hensu[269+app.show_chr]] -= (short)nc;
								bskill_exp_add( app, btl_narabi_idx_get( app, app.use_item_chr ), og );
								if(  app.scr_hensu[410+app.scr_hensu[269+app.show_chr]] < nc )
								{
									if(  app.mnuFlg != 0  && app.dialogFlg == 0  )
									{
										app.use_item_wait_cnt = KEY_DIR_6;
									}
								}
							}
							if(  app.dialogFlg != 0  ) {
								app.not_flip_cnt = 1;
							}
						}
					}
					// && binds tighter than || here, so this reads as a cancel press, or slot 0 in
					// mode 6.
					if(  ( app.joyTrg & ( _KEY_DIR_SOFT1 ) ) != 0  || app.selUse == 0  &&  app.item_use_mode == 6 ) {
						snd_req_sub( app, KEY_DIR_9, 1 );
						app.mnuFlg         &= ~0x2000;
						app.item_use_mode   = 0;
						efe_all_reset( 0, 0 );
						sel_ctrl_init( app, 1, app.selGrp, app.use_zoku_max );
						if(  app.selMnu != 2  ) {
							app.show_chr_sel = 1;
							app.sub_cock_draw_cancel_flg = 0;
						}
					}
					app.cptDrw |= 2;


					} else {
					app.selUse	= sel_ctrl( app );
				}
			}
			} else if(  ( app.mnuFlg & KEY_DIR_2 ) != 0  ) {
				app.cptDrw     |= 2;
				if(  (  ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0  ||  menu_ret_req_flg != 0  )
				&&   menu_ret_cancel_flg == 0  &&  app.menu_pos_spd_x == 0  ) {
					menu_ret_req_flg = 0;
					if(  ( app.mnuFlg & USER_KEY_BUTTON_MAX ) != 0  ) {
						snd_req_sub( app, KEY_DIR_9, 1 );
						app.mnuFlg         &= ~0x40;
						if(  app.gamPha == KEY_DIR_20  ) {
							app.battle_flg = true;
						}
						} else {
						if(  app.gamPha == 10  )
						{
							app.cptDrw |= 8;
						}
						
						menu_exec( app, 2 );
						if(  menu_ret_snd_cancel_flg == 0  )
						{
							snd_req_sub( app, KEY_DIR_9, 1 );
							} else {
							menu_ret_snd_cancel_flg = 0;
						}
						
						if(  delegate_idx == 0  ) 
						{
							if(  app.gamPha == 201  ) { 
								setReturnPhaCustom( app );
								} else if(  app.gamPha == KEY_DIR_20  ) {
								app.mnuFlg         = 0;
								app.map_rewrite_flg = 1;
								app.scr_hensu[7] = 0;
								app.joyTrg &= ~0x100L;
								app.not_flip_cnt  = 2;
								app.btl_jump   = 0;
								app.sftKeyChg  = 0;
								app.sftKeyChg2 = 0;
								sel_ctrl_sub_init( app, 0, app.selBtlBk, 5, 1, 1 );
								app.ply_stat_draw_flg = 1;
								app.sync_time         = 80;
								app.ply_stat_draw_flg = 2;
								menu_bup_sub_img_del( app );
								} else if(  app.kakin_jump_flg != 0  ||  app.review_flg != 0  ) {
								app.sftKeyChg  = 3;
								app.sftKeyChg2 = 0;
								app.review_flg = 0;
								app.kakin_jump_flg = 0;
								app.map_rewrite_flg = 1;
								app.mnuFlg         = 0;
								app.cptDrw &= ~0x20;
								app.scr_hensu[7] = 0;
								app.joyTrg &= ~0x100L;
								// On returning to the shop, the list positions kept in selEqu,
								// selUse and selSubMnu are copied back into selSys, selGrp and
								// selAsk before kakin_sel_ctrl_init rebuilds the cursor.
								app.selSys		= app.selEqu;
								app.selGrp		= app.selUse;
								app.selAsk		= app.selSubMnu;
								kakin_sel_ctrl_init( app, app.selGrp );
								} else if(  app.scut_save_flg != 0  ) {
								app.scut_save_flg = 0;
								// Setting menu_act_time to 1 makes the countdown branch close the
								// whole menu on the next frame.
								app.menu_act_time = 1;
								app.not_flip_cnt	= 1;
								} else {
								app.mnuFlg &= ~0x10;
								app.map_rewrite_flg = 1;
								app.sftKeyChg2 = 0;
							}
						}
					}
					} else {
					// No return request, so menu_exec(app, 0) runs the open submenu for this
					// frame.
					menu_exec( app, 0 );
				}
				} else if(  ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0  ) {
				snd_req_sub( app, KEY_DIR_9, 1 );
				if(  app.show_chr_sel != 0  ) {
					app.show_chr_sel   = 0;
					sel_ctrl_sub_init( app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1 );
					app.sftKeyChg2       = 0;
					} else if(  app.menu_btl_flg != 0  ) {
					app.menu_btl_flg = 0;
					} else {
					app.menu_act_time = 10;
					// Staggers the 12 menu_move_time entries. The four loops give 1,3,5, then
					// 7,5,3 for entries 3 to 5, then 5,3,1 for entries 6 to 8, then 1,3,5 for
					// entries 9 to 11.
					for(  ws1 = 0; ws1 <= 2; ws1++  )
					{
						app.menu_move_time[ws1]	= 5 - (2 - ws1) * 2;
					}
					for(  ws1 = 5; ws1 > 2; ws1-- )
					{
						app.menu_move_time[ws1]	= 5 - (ws1-(3+1)) * 2;
					}
					for(  ws1 = 8; ws1 > 5; ws1-- )
					{
						app.menu_move_time[ws1]	= 5 - (ws1-(5+1)) * 2;
					}
					for(  ws1 = 9; ws1 <= 11; ws1++  )
					{
						app.menu_move_time[ws1]	= 5 - (11 - ws1) * 2;
					}
				}
				} else if(  ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || ( ( app.joyTrg & 0xC3FFFC000L ) != 0  &&  app.menu_act_time == 0 )  ) {
				int		ws_rs2 = 0;
				int re = 0;
				if(  app.show_chr_sel == 0  &&  app.menu_btl_flg == 0  &&  ( app.joyTrg & _KEY_DIR_SELECT ) == 0  ) {
					if(  ( app.joyTrg & _KEY_DIR_20 ) != 0  ) {
						re = 2;
					} else {
						ws2		= get_sc_key_idx( app.joyTrg & _KEY_DIR_NUM );
						twitter_button_flg = 0;
						app.top_change_menu_flg	= 0;
						if(  app.selMnu != ws2  )
						{
							app.selMnu = ws2;
							sel_ctrl_sub_init( app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1 );
						}
					}
				} else if(  app.show_chr_sel != 0  &&  ( app.joyTrg & _KEY_DIR_SELECT ) == 0 )
				{
					if(  ( app.joyTrg & 0xFC000L ) != 0  ){
						ws2		= get_sc_key_idx( app.joyTrg & 0xFC000L );
						if(  app.show_chr != ws2  ){
							app.show_chr	= (sbyte)ws2;
							if( touch_mode == 0 )
							{
								snd_req_sub( app, KEY_DIR_8, 1 );
								re = 1;
							}
						}
						} else if(  ( app.joyTrg & 0x3FF00000L ) != 0  ){
						ws2		= get_sc_key_idx( app.joyTrg & 0x3FF00000L ) - 6;
						if(  app.selMnu != ws2  ){
							app.selMnu = ws2;
							sel_ctrl_sub_init( app, 2, app.selMnu, KEY_DIR_SC_UP, 5, 1 );
							app.show_chr_sel = 0;
							if( touch_mode == 0 )
							{
								re = 1;
								snd_req_sub( app, KEY_DIR_8, 1 );
							}
						} else {
							re = 1;
						}
					}
				} else if(  app.menu_btl_flg != 0 && ( app.joyTrg & 0xC000L ) != 0  ) {
					ws2		= get_sc_key_idx( app.joyTrg & 0xC000L );
					if(  app.selAsk != ws2  ) {
						app.selAsk = ws2;
						if( touch_mode == 0 )
						{
							snd_req_sub( app, KEY_DIR_8, 1 );
							re = 1;
						}
					}
				}
				switch(re)
				{
					case 0:
					case 2:
					case 3:
						// res is indexed by selMnu. Entry 4 is null because menu 4 opens the
						// battle prompt instead of a submenu.
						Delegate[]	res	= new Delegate[]{menu_item_init
							,menu_soubi_init
							,menu_stat_init
							,menu_memo_init
							,null
							,menu_custom_init
							,menu_skill_init
							,menu_senryaku_init
							,menu_sys_init
							,menu_help_init
							,menu_farm_init
							,menu_kakin_init
						};
						if(  app.show_chr_sel == 0  &&  app.menu_act_time == 0  ) {
							if(  ( twitter_button_flg != 0  &&  re == 0 )  ||  re == 2  ) {
								snd_req_sub( app, KEY_DIR_9, 1 );
								
								twitter_req( app, 0 );
								analytics_send_idx( app, KEY_DIR_28, 1 );
								} else if(  app.menu_btl_flg != 0  ) {
								snd_req_sub( app, KEY_DIR_9, 1 );
								// In the battle prompt, choice 0 backs out. Any other choice
								// starts effect 14, which the branch at the top of this method
								// follows until it finishes.
								if(  app.selAsk == 0  ) {
									app.menu_btl_flg = 0;
									} else {
									efe_set( app, 14, 10, 0, 0, 0 );
									app.sftKeyChg = 0;
								}
								} else {
								
								// Opening is blocked (ws_rs2 1) for menu 11 when
								// shared_data.crack_flg is set, or whenever main_menu_lock_chk
								// returns 0.
								if(  ( ( app.selMnu == 11 && shared_data.crack_flg != 0 ) )  ||  main_menu_lock_chk( app, app.selMnu ) == 0 ) {
									
									ws_rs2	= 1;
									
								}
								
								if(  ws_rs2 == 0  ) {
									snd_req_sub( app, KEY_DIR_9, 1 );
									if(  app.selMnu == 4 ) {
										app.menu_btl_flg = 1;
										app.selAsk       = 0;
										} else {
										// Every selection and cursor field is reset before the
										// menu's init delegate runs, so each submenu starts from
										// index 0 with no item or character chosen.
										app.cptDrw &= ~0x08;
										app.mnuFlg |= KEY_DIR_2;
										app.itemIdxSta      = 0;
										app.itemIdx         = 0;
										app.show_stat_sel   = 0;
										app.show_chr        = 0;
										app.selGrp          = 0;
										app.selSys          = 0;
										app.selCurPos       = -1;
										app.selCurSubPos    = -1;
										app.item_use_mode   = 0;
										app.use_item_num    = -1;
										app.use_item_chr    = -1;
										app.selEqu          = 0;
										app.selUse          = 0;
										app.selSubMnu       = 0;
										app.sftKeyChg2       = 0;
										if(  app.gamPha == 10  ){
											app.cptDrw |= 2;
										}
										res[app.selMnu]( app );
									}
								}
							}
							} else if(  app.show_chr_sel != 0  ) {
							snd_req_sub( app, KEY_DIR_9, 1 );
							app.mnuFlg         |= KEY_DIR_2;
							res[app.selMnu]( app );
						}
						break;
					default:
						break;
				}
				} else if(  app.show_chr_sel == 0  &&  app.menu_act_time == 0  ) {
				if(  twitter_button_flg != 0  ) {
					if(  ( app.joyCnt & 1L ) != 0  ) {
						snd_req_sub( app, KEY_DIR_8, 1 );
						app.selMnu = 8;
						sel_ctrl_sub_init( app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1 );
						twitter_button_flg = 0;
						} else if(  ( app.joyCnt & 8L ) != 0  ) {
						snd_req_sub( app, KEY_DIR_8, 1 );
						app.selMnu = 2;
						sel_ctrl_sub_init( app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1 );
						twitter_button_flg = 0;
					}
					} else if(  app.menu_btl_flg != 0  ) {
					if(  ( app.joyCnt & 0xC0L ) != 0  ) {
						snd_req_sub( app, KEY_DIR_8, 1 );
						app.selAsk = (app.selAsk+1)&1;
					}
					} else {
					ws1			= app.selMnu;
					app.selMnu		= sel_ctrl( app );
					if(  app.sys_save[72] != 0  ) {
						if(    ( (ws1 / 6) == 0 && ( app.joyCnt & 1L ) != 0 )
						||     ( (ws1 / 6) == 1 && ( app.joyCnt & 8L ) != 0 )
						) {
							twitter_button_flg = 1;
						}
					}
				}
				} else if(  app.show_chr_sel != 0  && ( app.joyCnt & 0xC0L ) != 0  ) {
				app.show_chr	=(sbyte)sel_ctrl( app );
			}
			// cptDrw bit 1 is set only in phase 10 while mnuFlg is exactly KEY_DIR_18.
			if(  app.gamPha == 10  && app.mnuFlg == KEY_DIR_18  )
			{
				app.cptDrw |= 1;
			}
			// For each of the three entries whose sys_save[130+n] is 0, a nonzero
			// scr_hensu[3594+n] is reset to 0 once all three ueki_time_get readings for it are 0.
			for(  ws1 = 0; ws1 < 3; ws1++  ) {
				if(  app.sys_save[130+ws1] == 0  &&  app.scr_hensu[3594+ws1] != 0  ) {
					ws4	= ueki_time_get( app, ws1, app.scr_hensu[3594+ws1]-1, 0 );
					ws5	= ueki_time_get( app, ws1, app.scr_hensu[3594+ws1]-1, 1 );
					ws6	= ueki_time_get( app, ws1, app.scr_hensu[3594+ws1]-1, 2 );
					if(  ws4 == 0  &&  ws5 == 0  &&  ws6 == 0 ) {
						app.scr_hensu[3594+ws1] = 0;
					}
				}
			}
			
			// Every menu bit that is set also sets the same bit in cptDrw.
			app.cptDrw		|= app.mnuFlg;
		}
}
