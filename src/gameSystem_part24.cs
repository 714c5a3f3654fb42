public partial class gameSystem
{
	/// <summary>
	/// Draws one page of a grid menu list, or two side-by-side pages while the list is sliding
	/// sideways, for item, skill, equipment, shop and customisation screens chosen by draw_type.
	/// First it decides whether any key regions may be registered, shrinks the font outside the
	/// Japanese build, and, when menu_pos_add_x is nonzero, switches to an offset render request
	/// with clipping off. Each cell then shows list[page_idx + cell]. For each cell the code works
	/// out a grey state (alpha, win_flg) and a cursor highlight, draws the window, draws content
	/// for the draw_type, and registers a key region. At the end the render request, clipping and
	/// font size are restored, so calls made after this one see the original state.
	/// </summary>
	private void item_list_draw2(gameSystem.GameLib app, int sx, int sy, int wh, int ht, int xwh, int yht, short[] list, string[] draw_str_tbl, int draw_idx_sta, int draw_dip_max, int list_max, int x_line, int now_sel, int stop_sel, int draw_type, int option, int sys_key_st)
	{
		// When this is 1, no cell calls sys_key_req. It is set by the menu-state test for the
		// current draw_type, by an open dialog, or by a sideways slide.
		int key_req_off = 0;
		int wep_para = 0;
		// Pattern numbers indexed by slot_type in the draw_type 14/15/16/17/1111 branch, so
		// slot_type must be 0 to 4 when it is not -1.
		int[] slot_icon = new int[]
		{
			143,
			144,
			145,
			146,
			306
		};
		// Each draw_type group checks its own piece of app state. A match turns off key regions
		// for every cell, not just one.
		if (draw_type == 0 || draw_type == 9)
		{
			if ((app.mnuFlg & 403710080) != 0)
			{
				key_req_off = 1;
			}
		}
		else if (draw_type == 2 || draw_type == 1 || draw_type == 3 || draw_type == 11)
		{
			if ((app.mnuFlg & 8320) != 0)
			{
				key_req_off = 1;
			}
		}
		else if (draw_type == 6)
		{
			if (app.shop_sel_flg != 0)
			{
				key_req_off = 1;
			}
		}
		else if (draw_type == 10)
		{
			if (app.selOpt > 0)
			{
				key_req_off = 1;
			}
		}
		else if (draw_type == 15 || draw_type == 16)
		{
			if (app.selSys != 0)
			{
				key_req_off = 1;
			}
		}
		// An open dialog turns off key regions whatever the draw_type.
		if (app.dialogFlg != 0)
		{
			key_req_off = 1;
		}
		// The value returned here is what the final setFont call restores. The two-size reduction
		// outside Japan applies to every cell.
		int font_size = setFont(0, 999);
		if (!gameSystem.japan)
		{
			setFont(0, font_size - 2);
		}
		int base_x = sx;
		int base_y = sy;
		int page_max = 1;
		// During a sideways slide, queued draws are flushed and a new request is started at the
		// screen offset. Its height is rows times yht and its centre is half that. For example,
		// draw_dip_max 8, x_line 2 and yht 120 give 480 and 240. Coordinates are then shifted into
		// that request's space, two pages are drawn, and key regions are suppressed.
		if (app.menu_pos_add_x != 0)
		{
			req_flush(1);
			g2d_req_init(gameSystem.layer_zoom[gameSystem.cam_layer], (float)gameSystem.screen_ofx, (float)(base_y - gameSystem.screen_ofy), 960f, (float)(yht * (draw_dip_max / x_line)), 480f, (float)(yht * (draw_dip_max / x_line) / 2));
			clip_enable_flg = false;
			base_x -= gameSystem.screen_ofx;
			// base_y started equal to sy, so this leaves -screen_ofy, the first row sitting at the
			// request origin.
			base_y -= sy + gameSystem.screen_ofy;
			page_max = 2;
			key_req_off = 1;
		}
		// Page 0 is the current page. Page 1 is the neighbour. When the offset is positive the
		// neighbour is the previous page, placed 960 pixels to the left.
		int page_dir = 1;
		int draw_base_y = base_y;
		int page_idx = draw_idx_sta;
		for (int page = 0; page < page_max; page++)
		{
			int page_x = base_x + app.menu_pos_add_x;
			if (page != 0 && app.menu_pos_add_x > 0)
			{
				page_dir = -1;
			}
			// A pending flick jump replaces the computed start index of the neighbour page.
			if (app.menu_flick_jump_idx >= 0 && page > 0)
			{
				page_idx = app.menu_flick_jump_idx;
			}
			else
			{
				// On page 0 this adds nothing. On page 1 it adds plus or minus one page. For
				// example, draw_idx_sta 16 with draw_dip_max 8 and a positive offset gives 8.
				page_idx += draw_dip_max * page * page_dir;
			}
			// Pages are laid out 960 pixels apart. For example, page 1 with page_dir -1 is drawn
			// at page_x - 960.
			page_x += 960 * (page * page_dir);
			int idx = page_idx;
			int cell = 0;
			while (cell < draw_dip_max)
			{
				// Cells fill row by row. For example, cell 5 with x_line 2 is column 1 of row 2,
				// so ofs_x = xwh and ofs_y = 2 * yht.
				int ofs_x = cell % x_line * xwh;
				int ofs_y = cell / x_line * yht;
				// Key regions use the unshifted sx/sy screen position, while drawing uses the
				// possibly shifted page_x and draw_base_y.
				int key_x = sx + ofs_x;
				int key_y = sy + ofs_y;
				int x = page_x + ofs_x;
				int y = draw_base_y + ofs_y;
				// Cells past the end of the list get an empty window with background 5 and no key
				// region.
				if (idx >= list_max)
				{
					window_draw(app, x, y, wh, ht, 4096, 5, 100);
				}
				else
				{
					// 100 is full strength. Any other value later switches the text to the grey
					// colour and greys the icons.
					int alpha = 100;
					int item_no = (int)list[idx];
					// Bit 16384 marks the cursor window. The greying paths reset win_flg to 4096
					// but keep that bit, so a greyed row can still show the cursor.
					int win_flg = 4096;
					int bg_color_idx = 0;
					__setColor(app, 16777215);
					gameSystem.setShadowColor(app, 0);
					// The highlight applies only when stop_sel is 0 or 2 and the list is not
					// sliding. With stop_sel 2 the row keeps the yellow text and background 4 but
					// not the 16384 bit.
					if (idx == now_sel)
					{
						if (stop_sel == 0 || stop_sel == 2)
						{
							if (app.menu_pos_add_x == 0)
							{
								bg_color_idx = 4;
								if (stop_sel == 0)
								{
									win_flg |= 16384;
								}
								__setColor(app, 16776960);
							}
						}
					}
					if (draw_type == 0)
					{
						// Outside battle, in group 0, items without bit 4096 in their data entry
						// are greyed.
						if ((gameSystem.item_dat_tbl[item_no][0] & 4096) == 0 && app.selGrp == 0 && !app.battle_flg)
						{
							win_flg = (4096 | (win_flg & 16384));
							alpha = -3;
						}
						// In battle, item types other than 28 and 76 are checked. Types 16 and 17
						// are greyed when living plus excluded members equals btl_ply_max. The
						// others are greyed when exp_up_item_use_chk returns 0, or when the effect
						// table has bit 65536 and scr_hensu[317] is 999.
						if (app.battle_flg && gameSystem.item_dat_tbl[item_no][2] != 28 && gameSystem.item_dat_tbl[item_no][2] != 76)
						{
							if ((gameSystem.item_dat_tbl[item_no][2] == 16 || gameSystem.item_dat_tbl[item_no][2] == 17) && living_chr_get(app, 0) + jyogai_chk(app, 0) == (int)app.btl_ply_max)
							{
								alpha = -3;
							}
							else if (exp_up_item_use_chk(app, item_no) == 0)
							{
								alpha = -3;
							}
							else if ((gameSystem.item_effect_no_tbl[item_no][2] & 65536) != 0 && ((int)app.scr_hensu[317] == 999 || (int)app.scr_hensu[317] == 999 || (int)app.scr_hensu[317] == 999))
							{
								alpha = -3;
							}
						}
					}
					else if (draw_type == 2 || draw_type == 1)
					{
						// A nonzero use_ng greys the row. With option 0 it is skill_use_chk for
						// the shown member, using scr_hensu[410 + member]. With option 1 the row
						// starts unusable and is enabled by bcombo_ply_flg or a passing check
						// against the SP or BP of the first queued actor.
						int use_ng = 0;
						if (option == 0)
						{
							if (draw_type == 1)
							{
								use_ng = skill_use_chk(app, (int)app.scr_hensu[269 + (int)app.show_chr], item_no, (int)app.scr_hensu[410 + (int)app.scr_hensu[269 + (int)app.show_chr]], 0);
							}
							else
							{
								use_ng = skill_use_chk(app, (int)app.scr_hensu[269 + (int)app.show_chr], item_no, (int)app.scr_hensu[410 + (int)app.scr_hensu[269 + (int)app.show_chr]], 0);
							}
						}
						else if (option == 1)
						{
							use_ng = 1;
							if (app.bcombo_ply_flg || (draw_type == 2 && skill_use_chk(app, (int)app.scr_hensu[269 + (int)app.show_chr], item_no, (int)app.btl_chr_sp_write[(int)app.btl_act_que_tbl[0]], 1) == 0) || (draw_type == 1 && skill_use_chk(app, (int)app.scr_hensu[269 + (int)app.show_chr], item_no, (int)app.btl_chr_bp_write[(int)app.btl_act_que_tbl[0]], 1) == 0))
							{
								use_ng = 0;
							}
						}
						if (use_ng != 0)
						{
							alpha = -3;
							win_flg = (4096 | (win_flg & 16384));
						}
						// Skills whose data column 8 is 8 are greyed in battle under the same
						// party-count test used for item types 16 and 17.
						if (app.battle_flg && gameSystem.skill_data_tbl[item_no][8] == 8 && living_chr_get(app, 0) + jyogai_chk(app, 0) == (int)app.btl_ply_max)
						{
							alpha = -3;
							win_flg = (4096 | (win_flg & 16384));
						}
					}
					else if (draw_type == 6)
					{
						// A shop row is greyed when its price is negative. In mode 0 it is also
						// greyed when the money compare fails, or when owned plus pending
						// purchases reaches 99 (or the weapon cap for bit-1 items); for example 97
						// owned plus 2 pending gives 99 and greys it. Mode 4 uses sint_cmp2 and
						// the same 99 limit. Mode 8 checks kakin_hensu against the price and the
						// per-row limit in column 4, and also greys rows past kakin_item_para
						// while scr_hensu[90] is 0.
						if (app.shop_price_list[idx] < 0 || (app.shop_mode == 0 && (sint_cmp(app, app.scr_hensu, 308, (int)app.shop_price_list[idx]) < 0 || ((gameSystem.item_dat_tbl[(int)list[idx]][0] & 1) == 0 && get_have_item_num(app, (int)list[idx], 0) + (int)app.shop_buy_num_list[idx] >= 99) || ((gameSystem.item_dat_tbl[(int)list[idx]][0] & 1) != 0 && get_have_wep_num(app) + (int)app.shop_buy_num_list[idx] >= get_now_wep_have_max(app)))) || (app.shop_mode == 4 && sint_cmp2(app, app.scr_hensu, 255, 1233, (int)app.shop_price_list[idx]) < 0) || (app.shop_mode == 4 && get_have_item_num(app, item_no, 0) + (int)app.shop_buy_num_list[idx] >= 99) || (app.shop_mode == 8 && (sint_get(app, app.kakin_hensu, 0) - app.shop_price_list[idx] < 0 || get_have_item_num(app, item_no, 0) + (int)app.shop_buy_num_list[idx] >= gameSystem.kakin_item_para[idx, 4])) || (app.shop_mode == 8 && (int)app.scr_hensu[90] == 0 && idx >= gameSystem.kakin_item_para.GetLength(0)))
						{
							alpha = -3;
							win_flg = (4096 | (win_flg & 16384));
						}
						// In sell mode with sys_save[KEY_DIR_17] set, the selected highlight is removed
						// while selOdr is nonzero.
						if ((app.shop_mode == 1 || app.shop_mode == 7) && app.shop_sell_type == 0 && app.selOdr != 0 && app.sys_save[KEY_DIR_17] != 0)
						{
							// -16385 is ~16384, so only the cursor-window bit is cleared.
							win_flg &= -16385;
							bg_color_idx = 0;
							__setColor(app, 16777215);
						}
						if ((app.shop_mode == 1 || app.shop_mode == 7) && app.shop_sell_type == 0)
						{
							// Bits 8 to 15 of the packed word for this owned entry select the
							// weapon parameter set. A nonzero parameter 14 greys the row.
							wep_para = ((int)app.scr_hensu[1700 + (int)app.have_item_list[idx]] >> 8) & 255;
							if (get_wep_param(app, wep_para, 14) != 0)
							{
								alpha = -3;
								win_flg = (4096 | (win_flg & 16384));
							}
						}
					}
					else if (draw_type == 5)
					{
						// The 9999 entry is never greyed here, and the test runs only for selEqu 2
						// and above.
						if (item_no != 9999 && app.selEqu >= 2)
						{
							// Greyed when a type-0 item is flagged by chr_soubi_chk and is not the
							// item already in that slot, or when ring_soubi_ok_chk does not return
							// 1.
							if ((gameSystem.item_dat_tbl[item_no][2] == 0 && chr_soubi_chk(app, (int)app.show_chr, item_no) != 0 && (int)app.scr_hensu[gameSystem.soubi_idx_tbl[app.selEqu] + (int)app.scr_hensu[269 + (int)app.show_chr]] != item_no) || ring_soubi_ok_chk(app, (int)app.show_chr, app.selEqu - 2, item_no) != 1)
							{
								alpha = -3;
								win_flg = (4096 | (win_flg & 16384));
							}
						}
					}
					else if (draw_type == 10)
					{
						if (app.selOpt > 0)
						{
							win_flg &= -16385;
						}
					}
					else if (draw_type == 11)
					{
						// Each character spans three item numbers from 173. For example, item 179
						// gives (179 - 173) / 3 + 1 = 3, which is then mapped to a battle order
						// index.
						int btl_idx = btl_narabi_idx_get(app, (item_no - 173) / 3 + 1);
						// Greyed when scr_hensu[393] differs from scr_hensu[762], or when that
						// fighter has no HP or has any of the tested status or flag bits.
						if ((int)app.scr_hensu[393] != (int)app.scr_hensu[762] || app.btl_chr_hp[btl_idx] <= 0 || (app.btl_chr_stat[btl_idx] & 3072) != 0 || (app.btl_chr_flg[btl_idx] & 17301508) != 0)
						{
							alpha = -3;
						}
					}
					else if (draw_type == 12)
					{
						// With both selAsk and selEqu at 0, no row shows the cursor look.
						if (app.selAsk == 0 && app.selEqu == 0)
						{
							win_flg &= -16385;
							bg_color_idx = 0;
							__setColor(app, 16777215);
						}
					}
					else if (draw_type == 13)
					{
						// item_no packs the skill number plus 1 in its low 12 bits and a character
						// selector in bit 12. For example, 4101 is selector 1, skill 4. The test
						// is skipped unless skill_gousei[0] decodes below 108.
						if ((int)((short)((app.skill_gousei[0] & 4095) - 1)) < 108 && chr_zoku_chk(app, (short)((item_no >> 12) & 1), (short)((item_no & 4095) - 1)) == 0)
						{
							alpha = -3;
						}
					}
					else if (draw_type == 14)
					{
						// Type 14 does not lower alpha here. It sets bit 32768, which the content
						// branch below turns into the grey state.
						if (app.selGrp == 0 && item_no != 9999)
						{
							int itemNumHaveWepList = this.getItemNumHaveWepList(app, item_no);
							wep_para = this.getParaNumHaveItem(app, item_no);
							if (get_wep_param(app, wep_para, 14) != 0 || !this.isThereMaterialCustomEquip(app, itemNumHaveWepList))
							{
								win_flg |= 32768;
							}
						}
						else if (app.selGrp == 1)
						{
							int itemNumHaveAmrList = this.getItemNumHaveAmrList(app, item_no);
							if (!this.isThereMaterialCustomEquip(app, itemNumHaveAmrList))
							{
								win_flg |= 32768;
							}
						}
					}
					else if (draw_type == 15 || draw_type == 16)
					{
						if (app.selOpt != 0 && app.sys_save[KEY_DIR_17] != 0)
						{
							win_flg &= -16385;
							bg_color_idx = 0;
							__setColor(app, 16777215);
						}
					}
					else if (draw_type == 17)
					{
						// Owned entries of 150 or more read their parameter set directly from
						// scr_hensu[1694 + entry - 150], so entry 152 reads index 1696. Lower
						// entries unpack bits 8 to 15 of their packed word.
						if (app.have_item_list[idx] >= 150)
						{
							wep_para = (int)app.scr_hensu[1694 + (int)(app.have_item_list[idx] - 150)];
						}
						else
						{
							wep_para = ((int)app.scr_hensu[1700 + (int)app.have_item_list[idx]] >> 8) & 255;
						}
						if (get_wep_param(app, wep_para, 1) >= 999)
						{
							win_flg |= 32768;
						}
					}
					// The window is drawn before its contents so that the icons and text sit on
					// top of it.
					window_draw(app, x, y, wh, ht, win_flg, bg_color_idx, alpha);
					if (alpha != 100)
					{
						__setColor(app, 9737364);
					}
					// Types 0, 5 and 9 share the icon, name and count layout. Type 9 is the shop
					// weapon variant.
					if (draw_type == 0 || draw_type == 5 || draw_type == 9)
					{
						if (draw_type == 9)
						{
							int icon = get_item_icon(item_no);
							if (icon >= 0)
							{
								draw_ptn_sub2(app, icon, x + 23, y + 14, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
							}
							// Type 9 takes the weapon from shop_item_list and indexes the attack
							// table by item_no - 100.
							wep_name_draw(app, (int)app.shop_item_list[idx], x + 60, y + 10, 0, 8);
							wep_option_draw(app, x + 58, y + 24, (int)(((int)app.scr_hensu[1700 + (int)app.shop_item_list[idx]] >> 8) & 255), 0);
							if (gameSystem.japan)
							{
								drawString_sub(app, "ＡＴＫ", x + 189 - 2, y + 69, 8);
							}
							else
							{
								drawString_sub(app, "ATK", x + 189 - 2, y + 69, 8);
							}
							draw_kazu_str_sub(app, gameSystem.wep_str_tbl[item_no - 100], 1, x + 366 - 80, y + 69, 1, 8, 2);
							int add_atk = get_have_wep_atk(app, (int)app.shop_item_list[idx], 2);
							if (add_atk > 0)
							{
								if (gameSystem.japan)
								{
									drawString_sub(app, "＋", x + 366 + 6 - 53, y + 69, 8);
									draw_kazu_str_sub(app, add_atk, 1, x + 366, y + 69, 1, 8, 2);
								}
								else
								{
									drawString_sub(app, "+", x + 366 + 6 - 53, y + 69, 8);
									draw_kazu_str_sub(app, add_atk, 1, x + 366, y + 69, 1, 8, 2);
								}
							}
							// A nonzero price adds a small red dot just before pattern 187 is
							// drawn.
							if (app.shop_price_list[idx] != 0)
							{
								__setColor(app, 16713472);
								_fillRect(x + 390 + 6, y + 103 + 6, 2, 2);
							}
							draw_ptn(app, 187, x + 390, y + 103);
							// If any of the bits 53 are set in the item data, a translucent fill
							// is laid over the whole cell.
							if ((gameSystem.item_dat_tbl[item_no][0] & 53) != 0)
							{
								fillRectRGB(x, y, wh, ht, 2130706432, 0, 1);
							}
						}
						else if (draw_type == 0 || item_no != 9999)
						{
							if (draw_type == 5 && app.selEqu == 0)
							{
								// In the first equipment slot, list entries index packed words
								// whose low byte plus 100 is the item number. For example, a low
								// byte of 7 gives item 107.
								item_no = (int)(((int)app.scr_hensu[1700 + (int)list[idx]] & 255) + 100);
							}
							int icon = get_item_icon(item_no);
							if (icon >= 0)
							{
								draw_ptn_sub2(app, icon, x + 23, y + 3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
							}
							// Counts for items below 573 are at scr_flg[720 + item_no], and later
							// items from scr_flg[600] on. For example, item 573 reads
							// scr_flg[600].
							int have_num;
							if (item_no < 573)
							{
								have_num = (int)app.scr_flg[720 + item_no];
							}
							else
							{
								have_num = (int)app.scr_flg[600 + (item_no - 573)];
							}
							// Items 354 to 423 show their count, name and defence. The defence is
							// indexed by the raw list entry minus 354, not by item_no.
							if (item_no >= 354 && item_no < 424)
							{
								draw_kazu_str_sub(app, have_num, 1, x + 357 - 2, y + 10, 1, 8, 2);
								drawString_sub(app, draw_str_tbl[item_no], x + 60, y + 10, 8);
								if (gameSystem.japan)
								{
									drawString_sub(app, "ＤＥＦ", x + 260 - 18, y + 28, 8);
								}
								else
								{
									drawString_sub(app, "DEF", x + 260 - 18, y + 28, 8);
								}
								draw_kazu_str_sub(app, (int)gameSystem.amr_def_tbl[(int)list[idx] - 354], 1, x + 260 + 97 - 2, y + 28, 1, 8, 2);
							}
							else if (item_no >= 100 && item_no < 354)
							{
								wep_name_draw(app, (int)list[idx], x + 60, y + 10, 0, 8);
								wep_option_draw(app, x + 58, y + 24, (int)(((int)app.scr_hensu[1700 + (int)list[idx]] >> 8) & 255), 0);
							}
							else
							{
								draw_kazu_str_sub(app, have_num, 1, x + 360 - 2, y + 11, 1, 8, 2);
								// Only draw_type 5 reaches this with a nonzero type. A failed ring
								// check greys the text without greying the window.
								if (draw_type != 0 && ring_soubi_ok_chk(app, (int)app.show_chr, app.selEqu - 2, item_no) != 1)
								{
									__setColor(app, 9737364);
								}
								int name_ofs = 0;
								// Items 424 to 572 are prefixed with a level from
								// ace_use_skill_type_tbl, and the name moves 76 pixels right.
								if (item_no >= 424 && item_no < 573)
								{
									if (gameSystem.japan)
									{
										drawString_sub(app, "ＬＶ" + this.get_str_large_num(app, (int)gameSystem.ace_use_skill_type_tbl[item_no - 424][1], 1), x + 60, y + 11, 8);
									}
									else
									{
										drawString_sub(app, "Lv." + this.get_str_large_num(app, (int)gameSystem.ace_use_skill_type_tbl[item_no - 424][1], 1), x + 60, y + 11, 8);
									}
									name_ofs = 76;
								}
								if (gameSystem.japan)
								{
									drawString_sub(app, draw_str_tbl[item_no], x + 60 + name_ofs, y + 11, 8);
								}
								else
								{
									// Outside the Japanese build the name starts 6 pixels further
									// left.
									drawString_sub(app, draw_str_tbl[item_no], x + 60 + name_ofs - 6, y + 11, 8);
								}
							}
						}
						else if (gameSystem.japan)
						{
							drawString_sub(app, "装備を外す", x + 60, y + 11, 8);
						}
						else
						{
							drawString_sub(app, "Remove equipment", x + 60, y + 11, 8);
						}
					}
					else if (draw_type == 2 || draw_type == 1 || draw_type == 3 || draw_type == 5)
					{
						// Negative entries draw nothing inside the window.
						if (item_no > -1)
						{
							skill_data_draw(app, x, y, (int)app.show_chr, item_no, alpha);
						}
					}
					else if (draw_type == 11 || draw_type == 10)
					{
						// The portrait uses the same three-per-character mapping from 173 as the
						// type 11 check. The font is left at 10 afterwards, and only the final
						// setFont restores the original size.
						draw_ptn_sub2(app, this.menu_bup_start_tbl[(item_no - 173) / 3 + 1] + 1, x + 618, y + 6, 100, 100, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						setFont(0, 18);
						drawString_sub(app, draw_str_tbl[item_no], x + wh / 2, y + 10, 9);
						setFont(0, 10);
					}
					else if (draw_type == 12 || draw_type == 13)
					{
						// The low 12 bits minus 1 give the skill number, which is used for both
						// the icon and the name. Type 13 adds a portrait picked by bit 12, drawn
						// shadowed when the row is greyed.
						int skill_no = (int)((short)((item_no & 4095) - 1));
						draw_ptn_sub2(app, get_skill_icon(skill_no), x + 23, y + 3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						if (draw_type == 13)
						{
							int shadow_flg;
							if (alpha == 100)
							{
								shadow_flg = 0;
							}
							else
							{
								shadow_flg = 1;
							}
							menu_bup_draw_sub(app, x + 209, y + 8, (short)((item_no >> 12) & 1), 6, 0, shadow_flg, 0, -1);
						}
						drawString_sub(app, draw_str_tbl[skill_no], x + 60, y + 11, 8);
					}
					else if (draw_type == 14 || draw_type == 15 || draw_type == 16 || draw_type == 1111 || draw_type == 17)
					{
						// In these types bit 32768 greys both the row and the text colour passed
						// to drawItemListSlotIcon.
						int slot_type = -1;
						int mes_color = 100;
						if ((win_flg & 32768) != 0)
						{
							alpha = -3;
							mes_color = -3;
							__setColor(app, gameSystem.getColorPar(gameSystem.shared_data.now_col, alpha));
						}
						int wep_idx;
						// Types 14 and 17 read owned entries, the others read shop entries. Group
						// 1 always reads owned entries.
						if (draw_type == 14 || draw_type == 17)
						{
							wep_idx = (int)app.have_item_list[idx];
						}
						else
						{
							wep_idx = (int)app.shop_item_list[idx];
						}
						if (app.selGrp == 1)
						{
							wep_idx = (int)app.have_item_list[idx];
							item_no = this.getItemNumHaveAmrList(app, wep_idx);
							// Entries from 9990 up carry a slot type directly. For example, 9992
							// selects slot_icon[2].
							if (wep_idx >= 9990)
							{
								slot_type = wep_idx - 9990;
							}
						}
						else if (item_no == 9999)
						{
							item_no = -3;
						}
						else if (draw_type == 16 && gameSystem.getSlotTypeFromSlotTypeAddItem(item_no) != -1)
						{
							// Setting wep_idx to 9999 skips the weapon name, so these type 16 rows
							// fall through to the count and name drawing at the end.
							wep_idx = 9999;
						}
						else if (item_no >= 150)
						{
							// Entries of 150 or more take their item number from scr_hensu[514 +
							// item_no - 150] and their parameters from scr_hensu[1694 + wep_idx -
							// 150]. Types 17 and 1111 use the entry offset as the slot type. The
							// others use the shown character's scr_hensu[269 + show_chr].
							item_no = (int)app.scr_hensu[514 + (item_no - 150)];
							wep_para = (int)app.scr_hensu[1694 + (wep_idx - 150)];
							if (draw_type == 17 || draw_type == 1111)
							{
								slot_type = wep_idx - 150;
							}
							else
							{
								slot_type = (int)app.scr_hensu[269 + (int)app.show_chr];
							}
						}
						else
						{
							// Lower entries unpack a single word: the low byte plus 100 is the
							// item number and bits 8 to 15 are the parameter set.
							item_no = (int)(((int)app.scr_hensu[1700 + wep_idx] & 255) + 100);
							wep_para = ((int)app.scr_hensu[1700 + wep_idx] >> 8) & 255;
						}
						int icon = get_item_icon(item_no);
						if (icon >= 0)
						{
							draw_ptn_sub2(app, icon, x + 22, y + 2, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						}
						if (slot_type != -1)
						{
							draw_ptn_sub2(app, slot_icon[slot_type], x + 62, y + 22, 100, 100, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						}
						if (app.selGrp == 1)
						{
							if (gameSystem.japan)
							{
								drawString_sub(app, gameSystem.item_nam_tbl[item_no], x + 62, y + 8, 8);
							}
							else
							{
								drawString_sub(app, gameSystem.e_item_nam_tbl[item_no], x + 62, y + 8, 8);
							}
						}
						else if (wep_idx != 9999)
						{
							int lock_ofs_x = -6;
							int lock_ofs_y = -2;
							int gray = 0;
							if (alpha != 100)
							{
								gray = 1;
							}
							wep_name_draw(app, wep_idx, x + 62, y + 8, gray, 8);
							drawItemListSlotIcon(app, wep_para, x, y, mes_color);
							if (draw_type == 14 || draw_type == 17)
							{
								// A nonzero parameter 14 draws pattern 136. Types 15 and 16 draw
								// it at a different position.
								if (get_wep_param(app, wep_para, 14) != 0)
								{
									draw_ptn(app, 136, x + 350 + lock_ofs_x, y + 103 + lock_ofs_y);
								}
							}
							else if (draw_type == 15)
							{
								if (get_wep_param(app, wep_para, 14) != 0)
								{
									draw_ptn(app, 136, x + 390 + 3 + lock_ofs_x, y + 103 + lock_ofs_y);
								}
								else
								{
									// When there is no parameter 14, type 15 shows pattern 187,
									// with the red dot when this row has a pending count.
									if (app.shop_buy_num_list[idx] != 0)
									{
										__setColor(app, 16713472);
										_fillRect(x + 390 + 6, y + 103 + 6, 2, 2);
									}
									draw_ptn(app, 187, x + 390, y + 103);
								}
							}
							else if (draw_type == 16)
							{
								if (get_wep_param(app, wep_para, 14) != 0)
								{
									draw_ptn(app, 136, x + 390 + 3 + lock_ofs_x, y + 103 + lock_ofs_y);
								}
							}
							else if (draw_type == 1111)
							{
								int lock_x = x + 346 + lock_ofs_x;
								int lock_y = y + 19 + lock_ofs_y;
								// Type 1111 draws pattern 137 when parameter 14 is zero. Otherwise
								// it draws pattern 136, shaken while lock_ani_time runs for the
								// matching parameter set.
								if (get_wep_param(app, wep_para, 14) == 0)
								{
									draw_ptn(app, 137, lock_x - 2, lock_y - 2);
								}
								else if (app.lock_ani_time != 0 && (int)app.lock_ani_wep_idx == wep_para)
								{
									int[] array = new int[]
									{
										-1,
										1,
										-1,
										1
									};
									// The index is lock_ani_time - 1, so the timer must be 1 to 4.
									// Each draw decrements it; starting from 4, the x offsets go
									// 1, -1, 1, -1 and then settle.
									draw_ptn(app, 136, lock_x - 1 + array[(int)app.lock_ani_time - 1], lock_y + 2);
									app.lock_ani_time -= 1;
								}
								else
								{
									draw_ptn(app, 136, lock_x - 1, lock_y + 2);
								}
							}
						}
						else if (item_no < 0)
						{
							// 9999 (item_no -3 above): deleting a slot's effect, no item of its own
							drawString_sub(app, gameSystem.japan ? "効果を削除" : "Delete effect", x + 60, y + 24, 8);
						}
						else
						{
							// The same count layout is used as for the item rows above: 720 +
							// item_no below 573, and 600 + item_no - 573 otherwise.
							int flg_idx;
							if (item_no < 573)
							{
								flg_idx = 720 + item_no;
							}
							else
							{
								flg_idx = 600 + item_no - 573;
							}
							draw_kazu_str_sub(app, (int)app.scr_flg[flg_idx], 1, x + 350, y + 24, 1, 8, 2);
							drawString_sub(app, draw_str_tbl[item_no], x + 60, y + 24, 8);
						}
					}
					else if (draw_type == KEY_DIR_6)
					{
						// The custom button shows as selected only on the cursor row while
						// selOptSta is nonzero.
						bool selected = app.selOptSta != 0 && idx == now_sel;
						drawMenuCustomButton(app, item_no, x, y, 100, 4, selected, false, -1, (int)app.shop_buy_num_list[idx]);
					}
					else if (draw_type == 6)
					{
						int icon = get_item_icon(item_no);
						if (icon >= 0)
						{
							draw_ptn_sub2(app, icon, x + 23, y + 17, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						}
						if ((app.shop_mode == 1 || app.shop_mode == 7) && app.shop_sell_type == 0)
						{
							int gray = 0;
							if (alpha != 100)
							{
								gray = 1;
							}
							wep_name_draw(app, (int)app.have_item_list[idx], x + 60, y + 10, gray, 8);
						}
						else
						{
							// Apart from when selling weapons, the name comes from draw_str_tbl by
							// row position, not by item number.
							drawString_sub(app, draw_str_tbl[idx], x + 60, y + 9, 8);
						}
						// In mode 8, rows past kakin_item_para show a notice instead of stats
						// while scr_hensu[90] is 0, matching the greying test above.
						if (app.shop_mode == 8 && (int)app.scr_hensu[90] == 0 && idx >= gameSystem.kakin_item_para.GetLength(0))
						{
							if (gameSystem.japan)
							{
								drawString_sub(app, "■付きデータの物語終盤で利用可", x + 60, y + 60, 8);
							}
							else
							{
								drawString_sub(app, "Data with a ■ mark can be used at the end of the story.", x + 60, y + 60, 8);
							}
						}
						else if ((gameSystem.item_dat_tbl[item_no][0] & 3) != 0)
						{
							// When selling weapons, the row shows options, attack with any bonus,
							// the price (or a minus placeholder when negative), a currency suffix
							// that depends on mode 7, and then the parameter 14 marker or the
							// pending dot.
							if ((app.shop_mode == 1 || app.shop_mode == 7) && app.shop_sell_type == 0)
							{
								wep_option_draw(app, x + 58, y + 24, (int)(((int)app.scr_hensu[1700 + (int)app.have_item_list[idx]] >> 8) & 255), 0);
								if (gameSystem.japan)
								{
									drawString_sub(app, "ＡＴＫ", x + 189 - 2 - 126, y + 72, 8, 6);
								}
								else
								{
									drawString_sub(app, "ATK", x + 189 - 2 - 126, y + 72, 8, 6);
								}
								draw_kazu_str_sub(app, gameSystem.wep_str_tbl[item_no - 100], 1, x + 366 - 80 - 126, y + 72, 1, 8, 2);
								int add_atk = get_have_wep_atk(app, (int)app.have_item_list[idx], 2);
								if (add_atk > 0)
								{
									if (gameSystem.japan)
									{
										drawString_sub(app, "＋", x + 366 - 53 - 121, y + 72, 8);
									}
									else
									{
										drawString_sub(app, "+", x + 366 - 53 - 121, y + 72, 8);
									}
									draw_kazu_str_sub(app, add_atk, 1, x + 366 - 130, y + 72, 1, 8, 2);
								}
								if (app.shop_price_list[idx] >= 0)
								{
									draw_kazu_str_sub(app, (int)app.shop_price_list[idx], 1, x + 372, y + 71, 1, 8, 2);
								}
								else
								{
									minus_draw_str(app, x + 372, y + 71, 5, 1, 8, 2);
								}
								__setColor(app, 16759296);
								if (gameSystem.japan)
								{
									if (app.shop_mode == 7)
									{
										drawString_sub(app, "枚", x + 372 + 2 + 5, y + 71, 8);
									}
									else
									{
										drawString_sub(app, "Ｇ", x + 372 + 2 + 5, y + 71, 8);
									}
								}
								else if (app.shop_mode == 7)
								{
									drawString_sub(app, " ", x + 372 + 2 + 5, y + 71, 8);
								}
								else
								{
									drawString_sub(app, "G", x + 372 + 2 + 5, y + 71, 8);
								}
								wep_para = ((int)app.scr_hensu[1700 + (int)app.have_item_list[idx]] >> 8) & 255;
								if (get_wep_param(app, wep_para, 14) != 0)
								{
									draw_ptn(app, 136, x + 390 + 3, y + 103);
								}
								else
								{
									if (app.shop_buy_num_list[idx] != 0)
									{
										__setColor(app, 16713472);
										_fillRect(x + 390 + 6, y + 103 + 6, 2, 2);
									}
									draw_ptn(app, 187, x + 390, y + 103);
								}
							}
							else
							{
								int have_cnt;
								int equip_cnt;
								// Bit 1 items show attack and use weapon counts. The others show
								// defence from amr_def_tbl[item_no - 354] and use item counts.
								// Argument 0 gives have_cnt and argument 1 gives equip_cnt.
								if ((gameSystem.item_dat_tbl[item_no][0] & 1) != 0)
								{
									if (gameSystem.japan)
									{
										drawString_sub(app, "ＡＴＫ", x + 270, y + 60, 8, 6);
									}
									else
									{
										drawString_sub(app, "ATK", x + 270, y + 60, 8, 6);
									}
									draw_kazu_str_sub(app, gameSystem.wep_str_tbl[item_no - 100], 1, x + 372, y + 60, 1, 8, 2);
									have_cnt = get_have_wep_num(app, item_no, 0);
									equip_cnt = get_have_wep_num(app, item_no, 1);
								}
								else
								{
									if (gameSystem.japan)
									{
										drawString_sub(app, "ＤＥＦ", x + 270, y + 60, 8, 6);
									}
									else
									{
										drawString_sub(app, "DEF", x + 270, y + 60, 8, 6);
									}
									draw_kazu_str_sub(app, (int)gameSystem.amr_def_tbl[item_no - 354], 1, x + 372, y + 60, 1, 8, 2);
									have_cnt = get_have_item_num(app, item_no, 0);
									equip_cnt = get_have_item_num(app, item_no, 1);
								}
								// Mode 8 shows have_cnt - equip_cnt and the total. Other modes
								// show equip_cnt before a slash and have_cnt after it. Bit 1 rows
								// move the label 9 pixels left and the slash and second count 4
								// pixels left.
								if (app.shop_mode == 8)
								{
									if (gameSystem.japan)
									{
										drawString_sub(app, "装備中", x + 60, y + 60, 8);
										draw_kazu_str_sub(app, have_cnt - equip_cnt, 1, x + 60 + 90, y + 60, 1, 8, 2);
										drawString_sub(app, "総数", x + 178, y + 60, 8);
										draw_kazu_str_sub(app, have_cnt, 1, x + 178 + 70, y + 60, 1, 8, 2);
									}
									else
									{
										drawString_sub(app, "Equipped", x + 60, y + 60, 8);
										draw_kazu_str_sub(app, have_cnt - equip_cnt, 1, x + 60 + 90, y + 60, 1, 8, 2);
										drawString_sub(app, "Total", x + 178, y + 60, 8);
										draw_kazu_str_sub(app, have_cnt, 1, x + 178 + 70, y + 60, 1, 8, 2);
									}
								}
								else if (gameSystem.japan)
								{
									if ((gameSystem.item_dat_tbl[item_no][0] & 1) != 0)
									{
										drawString_sub(app, "所持数", x + 84 - 9, y + 60, 8);
										draw_kazu_str_sub(app, have_cnt, 1, x + 240, y + 60, 1, 8, 2);
										drawString_sub(app, "／", x + 240 - 18 - 4 - 4, y + 60, 8);
										draw_kazu_str_sub(app, equip_cnt, 1, x + 240 - 43 - 8 - 4, y + 60, 1, 8, 2);
									}
									else
									{
										drawString_sub(app, "所持数", x + 84, y + 60, 8);
										draw_kazu_str_sub(app, have_cnt, 1, x + 240, y + 60, 1, 8, 2);
										drawString_sub(app, "／", x + 240 - 18 - 4, y + 60, 8);
										draw_kazu_str_sub(app, equip_cnt, 1, x + 240 - 43 - 8, y + 60, 1, 8, 2);
									}
								}
								else if ((gameSystem.item_dat_tbl[item_no][0] & 1) != 0)
								{
									drawString_sub(app, "Owned", x + 84 - 9, y + 60, 8);
									draw_kazu_str_sub(app, have_cnt, 1, x + 240, y + 60, 1, 8, 2);
									drawString_sub(app, "/", x + 240 - 18 - 4 - 4, y + 60, 8);
									draw_kazu_str_sub(app, equip_cnt, 1, x + 240 - 43 - 8 - 4, y + 60, 1, 8, 2);
								}
								else
								{
									drawString_sub(app, "Owned", x + 84, y + 60, 8);
									draw_kazu_str_sub(app, have_cnt, 1, x + 240, y + 60, 1, 8, 2);
									drawString_sub(app, "/", x + 240 - 18 - 4, y + 60, 8);
									draw_kazu_str_sub(app, equip_cnt, 1, x + 240 - 43 - 8, y + 60, 1, 8, 2);
								}
							}
						}
						else if (gameSystem.japan)
						{
							// Items with any of the bits 260 add a second count. In mode 8,
							// entries whose column 3 is above 1 show that set size instead.
							if (app.shop_mode == 8 && (gameSystem.item_dat_tbl[item_no][0] & 260) != 0)
							{
								drawString_sub(app, "装備中", x + 84, y + 60, 8);
								draw_kazu_str_sub(app, get_have_item_num(app, item_no, 0) - get_have_item_num(app, item_no, 1), 1, x + 84 + 90, y + 60, 1, 8, 2);
								drawString_sub(app, "総数", x + 84 + 90 + 38, y + 60, 8);
								draw_kazu_str_sub(app, get_have_item_num(app, item_no, 0), 1, x + 84 + 90 + 38 + 70, y + 60, 1, 8, 2);
							}
							else
							{
								draw_kazu_str_sub(app, get_have_item_num(app, item_no, 0), 1, x + 240, y + 60, 1, 8, 2);
								if ((gameSystem.item_dat_tbl[item_no][0] & 260) != 0)
								{
									drawString_sub(app, "／", x + 240 - 18 - 4, y + 60, 8);
									draw_kazu_str_sub(app, get_have_item_num(app, item_no, 1), 1, x + 240 - 43 - 8, y + 60, 1, 8, 2);
								}
								else if (app.shop_mode == 8 && (int)gameSystem.kakin_item_para[idx, 3] > 1)
								{
									drawString_sub(app, gameSystem.kakin_item_para[idx, 3] + "個セット", x + 290, y + 60, 8);
								}
								drawString_sub(app, "所持数", x + 84, y + 60, 8);
							}
						}
						else if (app.shop_mode == 8 && (gameSystem.item_dat_tbl[item_no][0] & 260) != 0)
						{
							drawString_sub(app, "Equipped", x + 84, y + 60, 8);
							draw_kazu_str_sub(app, get_have_item_num(app, item_no, 0) - get_have_item_num(app, item_no, 1), 1, x + 84 + 90, y + 60, 1, 8, 2);
							drawString_sub(app, "Total", x + 84 + 90 + 38, y + 60, 8);
							draw_kazu_str_sub(app, get_have_item_num(app, item_no, 0), 1, x + 84 + 90 + 38 + 70, y + 60, 1, 8, 2);
						}
						else
						{
							draw_kazu_str_sub(app, get_have_item_num(app, item_no, 0), 1, x + 240, y + 60, 1, 8, 2);
							if ((gameSystem.item_dat_tbl[item_no][0] & 260) != 0)
							{
								drawString_sub(app, "/", x + 240 - 18 - 4, y + 60, 8);
								draw_kazu_str_sub(app, get_have_item_num(app, item_no, 1), 1, x + 240 - 43 - 8, y + 60, 1, 8, 2);
							}
							else if (app.shop_mode == 8 && (int)gameSystem.kakin_item_para[idx, 3] > 1)
							{
								drawString_sub(app, gameSystem.kakin_item_para[idx, 3] + " set", x + 290, y + 60, 8);
							}
							drawString_sub(app, "Owned", x + 84, y + 60, 8);
						}
						// The price block is skipped only when selling weapons, because that
						// branch already drew its own price.
						if ((app.shop_mode != 1 && app.shop_mode != 7) || app.shop_sell_type != 0)
						{
							if (app.shop_price_list[idx] >= 0)
							{
								if (app.shop_mode == 8)
								{
									// Mode 8 moves the price 2 pixels right and marks it with
									// pattern 277. Modes 4 and 7 share one suffix, and all other
									// modes use G.
									draw_kazu_str_sub(app, (int)app.shop_price_list[idx], 1, x + 372 + 2, y + 26, 1, 8, 2);
								}
								else
								{
									draw_kazu_str_sub(app, (int)app.shop_price_list[idx], 1, x + 372, y + 26, 1, 8, 2);
								}
							}
							else
							{
								minus_draw_str(app, x + 372, y + 26, 5, 1, 8, 2);
							}
							if (app.shop_mode == 8)
							{
								draw_ptn(app, 277, x + 372 - 29, y + 16);
							}
							else if (app.shop_mode == 4 || app.shop_mode == 7)
							{
								__setColor(app, 16759296);
								if (gameSystem.japan)
								{
									drawString_sub(app, "枚", x + 372 + 2 + 7, y + 26, 8);
								}
								else
								{
									drawString_sub(app, " ", x + 372 + 2 + 7, y + 26, 8);
								}
							}
							else
							{
								__setColor(app, 16759296);
								if (gameSystem.japan)
								{
									drawString_sub(app, "Ｇ", x + 372 + 2 + 5, y + 26, 8);
								}
								else
								{
									drawString_sub(app, "G", x + 372 + 2 + 5, y + 26, 8);
								}
							}
						}
					}
					else if (draw_type == 4)
					{
						// Type 4 draws a skill icon and name indexed directly by item_no.
						draw_ptn_sub2(app, get_skill_icon(item_no), x + 23, y + 3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						drawString_sub(app, draw_str_tbl[item_no], x + 60 + 5, y + 11, 8);
					}
					// Region ids run from sys_key_st by cell, so they repeat on each page. A
					// negative sys_key_st disables them for the whole call.
					if (sys_key_st >= 0 && key_req_off == 0)
					{
						sys_key_req(sys_key_st + cell, key_x, key_y, wh, ht, 1, 2);
					}
				}
				// idx advances together with cell, so cell c always shows list[page_idx + c].
				cell++;
				idx++;
			}
		}
		// This undoes the slide setup, restoring the plain zoomed request and clipping.
		if (app.menu_pos_add_x != 0)
		{
			req_flush(1);
			g2d_req_init(gameSystem.layer_zoom[gameSystem.cam_layer]);
			clip_enable_flg = true;
		}
		// This restores the caller's font, undoing both the two-size reduction outside Japan and
		// the sizes 18 and 10 set by types 10 and 11.
		setFont(0, font_size);
	}
}
