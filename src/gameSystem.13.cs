public partial class gameSystem {
	/// <summary>
	/// Computes the attack bonus that a customization adds to the destination item, for display and
	/// for calcCustomEquip. Without rebirth it is 2 per count from getCntCustomEquip: a count of 3
	/// with addLv 1 gives 2*3+1 = 7. With rebirth it starts from the attack gap between the two
	/// rebirth items. Gaps of 30 and 20 with a count of 3 give 10 + 2*2 = 14. The result is capped
	/// at 999.
	/// </summary>
	private int getAtkLvCustomEquip(gameSystem.GameLib app, int source, int dest, int addLv) {
		//	攻撃力強化の上昇値
		//	Strength increase of strengthening attack
		int	ret;
		int	cntEq, addAtkLv;
		int	cmpSrc, cmpDest;
		int	nmCus, dest2, src2;
		CustomEquip	c;
		CustomEquip	c2;

		
		// A missing source entry, or a missing destination entry when rebirthing, yields 0 rather
		// than an error, so callers can treat 0 as "no bonus".
		c = getClassSourceCustomEquip(dest);
		if(c == null) return 0;
		nmCus = nowCtrlCustomEquip.baseNum;
		dest2 = dest;
		src2 = source;
		// For a rebirth both item numbers are rebuilt from table offsets plus the base number, so
		// the attack lookup compares the rebirth pair rather than the raw arguments.
		if(c.rebirth != -1) {	//	転生ならば
			c2 = getClassDestCustomEquip(dest);
			if(c2 == null) return 0;
			dest2 = c.rebirth + nmCus;
			src2 = c2.source + nmCus;
		}
		
		// The 354 case returns 0 only after the lookups above, so a missing entry still returns 0
		// first.
		if(nmCus == 354) {	// 身代わりの札記
			return 0;
		}

		cntEq = getCntCustomEquip(source, dest);
		if(c.rebirth != -1) {
			//	転生
			//	Transmigration
			cmpSrc = getItemPara(app, src2, 0);
			cmpDest = getItemPara(app, dest2, 0);
			addAtkLv = cmpDest - cmpSrc;
			
			// The first count is already in the attack gap, so only the extra counts add 2 each.
			if(cntEq > 1) {
				addAtkLv += 2 * (cntEq - 1);
			}
		}
		else {
			addAtkLv = 2 * cntEq;
		}

		addAtkLv += addLv;
		if(addAtkLv > 999) addAtkLv = 999;
		ret = addAtkLv;

		return ret;
	}
	/// <summary>
	/// Applies a confirmed customization. It consumes the materials, writes the resulting item into
	/// the selected list entry, then adds slot levels and the attack level to that entry's
	/// parameter set. The counter that is bumped depends on whether the customization is a rebirth.
	/// </summary>
	private void calcCustomEquip(gameSystem.GameLib app, int source, int dest) {
		//	カスタムの攻撃力等の計算、消費アイテムの処理
		//	Custom attack power calculations, disposal of the consumable item
		CustomEquip	c;
		int	itemNumDest, nmCus, listNum;
		int	atkLvTbl, deleteItem;
		int	addAtkLv, src2;
		CustomEquip	c2;


		deleteItem = -1;
		c = getClassSourceCustomEquip(dest);
		if(c == null) return;

		nmCus = nowCtrlCustomEquip.baseNum;
		listNum = selSourceListNum;
		itemNumDest = dest;
		src2 = source;
		// For a rebirth the stored item becomes the rebirth item (c.rebirth + base), not the
		// destination number passed in.
		if(c.rebirth != -1) {	//	転生ならば
			c2 = getClassDestCustomEquip(dest);
			if(c2 == null) return;
			src2 = c2.source + nmCus;
			itemNumDest = c.rebirth + nmCus;
		}
		// Materials are deleted before the 354 branch and the 150 branch, so they are consumed on
		// every path past the null checks.
		deleteMaterialItem(app);

		if(nmCus == 354) {	// 身代わりの札記
			// In the 354 case, list numbers from 9990 up address a per-character value at 522 +
			// offset. Lower numbers swap items through item_chk: the source with flag 0, then the
			// destination with flag 1, with item_chk_cnt set to 1 first.
			if(listNum >= 9990) {
				app.scr_hensu[522 + (listNum - 9990)] = (short)itemNumDest;
			}
			else {
				app.item_chk_cnt = 1;
				item_chk(app, source, 0);
				item_chk(app, itemNumDest, 1);
			}
		}
		else {
			// List numbers from 150 up use two parallel arrays. The parameter index is read at
			// 1694 + offset before the new item is written at 514 + offset.
			if(listNum >= 150) {
				deleteItem = app.scr_hensu[1694 + (listNum - 150)];
				app.scr_hensu[514 + (listNum - 150)] = (short)itemNumDest;
			}
			else {
				// Lower list entries pack two bytes. The high byte is the parameter index and the
				// low byte is the item number minus 100 (drawMenuCustomButton adds 100 back),
				// hence itemNumDest - 100 here.
				deleteItem = (short)((app.scr_hensu[1700 + listNum] >> 8) & 0xff);
				setHaveWepList(app, listNum, itemNumDest - 100, deleteItem);
			}


			// Slot 0 is the basic slot and gets kind 0 additions. Only a positive amount is
			// applied, with 4 passed as the last argument, the same as for the sub slot.
			addAtkLv = getSlotAddCustomEquip(0, source, dest);
			if(addAtkLv > 0) {
				addParaCustomEquip(app, deleteItem, 2, addAtkLv, 4);
			}

			//	スロット加算欄
			addAtkLv = getSlotAddCustomEquip(1, source, dest);
			if(addAtkLv > 0) {
				int	sn;
				
				// The sub slot addition goes to the slot matching c.slotType. When no such slot is
				// found (-1) it is skipped, and parameter 3 + sn targets that slot's level.
				sn = getSubSlotNumCustomEquip(app, deleteItem, c.slotType, true);
				if(sn != -1) {
					addParaCustomEquip(app, deleteItem, 3 + sn, addAtkLv, 4);
				}
			}
			
			// addLv is 0 here, so the stored attack bonus excludes selSourceAtkLvAdd, which only
			// the button preview adds.
			atkLvTbl = getAtkLvCustomEquip(app, source, dest, 0);
			
			if(c.rebirth != -1) {
				Update_Counter(app, 1057, 1);
			}
			else {			
				Update_Counter(app, 1048, 1);
			}
			addParaCustomEquip(app, deleteItem, 1, atkLvTbl, 999);
		}
	}
	/// <summary>
	/// Moves a list cursor for two trigger bits. Bit 1 jumps ahead by dsp_max - retu and then steps
	/// back one row of retu until it is below max. For example, dsp_max 8, retu 2, max 5 and index
	/// 1 give 7, 5, 3. Bit 8 resets to csr_start while keeping the column (csr_idx % retu).
	/// </summary>
	private void moveItemCursor(gameSystem.GameLib app, long trg, int dsp_max, int max, int retu, ref int csr_idx, ref int csr_start)	{
		if(((trg & 1L) != 0)) {
			csr_idx += dsp_max - retu;
			while(csr_idx >= max) {
				csr_idx -= retu;
			}
		}
		else if(((trg & 8L) != 0)) {
			csr_idx = csr_start + (csr_idx % retu);
		}
	}
	/// <summary>
	/// Returns the character whose equipped marker is drawn on the selected item's button, or -1.
	/// drawMenuCustomButton indexes a five-entry image table with it.
	/// </summary>
	private int getCharNumEquipItem() {
		//	装備状態にするキャラ番号を設定
		//	Set the character number to the equipped state
		int	ret;
		
		ret = -1;
		if(nowCtrlCustomEquip.baseNum == 354) {	// 身代わりの札記
			if(selSourceListNum >= 9990) {
				ret = selSourceListNum - 9990;
			}
		}
		else if(selSourceListNum >= 150) {
			ret = selSourceCharNum;
		}
		
		return ret;
	}
	/// <summary>
	/// Draws one slot icon and its level at position dcnt in a row of icons spaced size_x apart. It
	/// shrinks the font by 4 and restores it at the end.
	/// </summary>
	private void drawItemListSlotIcon(gameSystem.GameLib app, int slot, int lv, int dcnt, int x, int y, int rgb_alpha) {
		//	スロットアイコン
		//	Slot Icon
		int	img_num, scale, size_x;
		int	a,b,c,p,ep;
		int	fsize;

		fsize = setFont(0, 999);
		setFont(0, fsize - 4);

		size_x = KEY_DIR_ANA_ALL3;

		//	alpha_blend
		a = 255;
		// The alpha percentage scales 255, e.g. rgb_alpha 50 gives 127. That byte is copied into
		// the lower colour channels with full opacity, so the level text fades with the icon.
		b = a * rgb_alpha / 100;
		p = b & 0xff;
		ep = p | ((p<<8) & 0xff00) | (p << KEY_DIR_2) | unchecked((int)0xff000000);


		// Empty slots (0) and zero levels draw nothing, and no column is left blank here because
		// the callers only advance dcnt for non-empty slots.
		if(slot != 0 && lv > 0) {
			img_num = getPtnNum_para_icon_tbl(slot - 1);
			scale = getPtnScale_para_icon_tbl(slot - 1, 75);
			
			b = x + 58 + KEY_DIR_ANA_ALL + size_x * dcnt;
			c = y + KEY_DIR_18 + 5;
			draw_ptn_sub2(app, img_num, b, c, scale, scale, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);

			__setColor(app, ep);
			
			b = x + 100 - KEY_DIR_2 + KEY_DIR_ANA_ALL + size_x * dcnt;
			c = y + KEY_DIR_24 + 2;
			draw_kazu_str_sub(app, lv, 1, b, c, 1, 8, font_size);
		}
		
		setFont(0, fsize);
	}
	/// <summary>
	/// Draws the four slots of a stored parameter set. Slot types come from parameters 10 to 13 and
	/// levels from 2 to 5, and only non-empty slots are packed to the left.
	/// </summary>
	private void drawItemListSlotIcon(gameSystem.GameLib app, int paraNum, int x, int y, int rgb_alpha)	{
		int	i,j, slot, lv;
		
		j = 0;
		for (i = 0;i < 4; i++) {
			slot = get_wep_param(app, paraNum, 10 + i);
			lv = get_wep_param(app, paraNum, 2 + i);
			if(slot != 0) {
				drawItemListSlotIcon(app, slot, lv, j, x, y, rgb_alpha);
				j++;
			}
		}
	}
	/// <summary>
	/// Previews slot levels after the pending customization, based on the owned item at listNum.
	/// Slot 0 gains slotAdd[0], and the first slot whose type equals c.slotType gains slotAdd[1].
	/// Every level is capped at 4.
	/// </summary>
	private void drawItemListSlotIconDest(gameSystem.GameLib app, int dest, int source, int listNum, int x, int y, int rgb_alpha) {
		CustomEquip	c;
		int	slot, lv, dcnt;
		int	slotSub, haveParaNum;
		int	i;
		int[]	slotAdd = new int[2];

		for (i = 0; i < 2; i++) {
			slotAdd[i] = 0;
		}
		dcnt = 0;
		slotSub = 0;
		// A list entry with no parameter set (-1) skips the existing slots, so only a new sub slot
		// can be shown.
		haveParaNum = getParaNumHaveItem(app, listNum);
		c = getClassSourceCustomEquip(dest);
		if(c != null) {
			slotSub = c.slotType;

			for (i = 0; i < 2; i++) {
				slotAdd[i] = getSlotAddCustomEquip(i, source, dest);
			}
		}

		if(haveParaNum != -1) {
			for (i = 0; i < 4; i++) {
				slot = get_wep_param(app, haveParaNum, 10 + i);
				lv = get_wep_param(app, haveParaNum, 2 + i);
				if(slot > 0) {
					if(i == 0) {
						//	基本スロット
						//	basic slot
						lv += slotAdd[0];
					}
					else if(slot == slotSub) {
						//	追加スロット
						//	append slot
						lv += slotAdd[1];
						// Clearing slotSub makes the sub slot bonus apply to a single matching
						// slot. It also tells the code below that no new slot is needed.
						slotSub = 0;
					}
					if(lv > 4) lv = 4;
					
					drawItemListSlotIcon(app, slot, lv, dcnt, x, y, rgb_alpha);
					dcnt++;
				}
			}
		}
		//	存在しなければ先頭に設置する
		//	If it does not exist set to the head
		if(slotSub != 0 && dcnt < 4) {
			lv = slotAdd[1];
			if(lv > 4) lv = 4;
			drawItemListSlotIcon(app, slotSub, lv, dcnt, x, y, rgb_alpha);
			dcnt++;
		}
	}
	/// <summary>
	/// Text-only button: item number 0 and item count 0, with the caption drawn centred.
	/// </summary>
	private void drawMenuCustomButton(gameSystem.GameLib app, string str, int x, int y, int w, int h, int rgb_alpha, int type, bool act, bool gray, int keyIdx) {
		drawMenuCustomButton(app, 0, str, x, y, w, h, rgb_alpha,
			type, act, gray, keyIdx, 0);
	}
	/// <summary>
	/// Item button at the fixed size 400x76 with no caption, so the item name branch is used.
	/// </summary>
	private void drawMenuCustomButton(gameSystem.GameLib app, int itemNum, int x, int y, int rgb_alpha, int type, bool act, bool gray, int keyIdx, int itemCnt) {
		//	カスタム系ボタン
		//	Custom-based button
		
		drawMenuCustomButton(app, itemNum, (string)null, x, y, 400, 76, rgb_alpha, type, act, gray, keyIdx, itemCnt);
	}
	/// <summary>
	/// Draws one customization menu button. The type selects the layout. Types 0 to 2 are item list
	/// rows with attack bonus, icon, equip marker and slots. Types 3 and 4 are material rows with
	/// owned and used counts. Type 5 is a framed caption. A negative item number draws nothing.
	/// </summary>
	private void drawMenuCustomButton(gameSystem.GameLib app, int itemNum, string str, int x, int y, int w, int h, int rgb_alpha, int type, bool act, bool gray, int keyIdx, int itemCnt) {
		//	カスタム系ボタン
		//	Custom-based button
		
		int	icon_num, para, sub_img, col;
		int	sw, bt, c_off;
		bool	isGra,isSel;

		string	nam;
		int	lv, dest, img_alpha;

		isGra = true;
		isSel = true;
		c_off = 0;
		bt = KEY_DIR_2;
		sw = 0;
		img_alpha = 100;
		if(itemNum < 0) return;

		// Type 1 narrows the window by KEY_DIR_MENU and shifts the text and icons by the same
		// amount. Types 3 and 5 use window style 4 and no selection frame. Type 4 draws no window
		// at all.
		if(type == 1) {
			c_off = KEY_DIR_MENU;
		}
		else if(type == 3) {
			sw = 4;
			isSel = false;
		}
		else if(type == 4) {
			isGra = false;
			isSel = false;
		}
		else if(type == 5) {
			bt = KEY_DIR_2;
			sw = 4;
			isSel = false;
		}
		
		col = 0xffffff;
		// Gray marks the window with bit 0x8000, keeps the active bit 0x4000 if act, and dims the
		// text and images. Active but not gray uses yellow text.
		if(gray) {
			bt |= 0x8000;
			if(act) {
				bt |= 0x4000;
			}
			col = 0x808080;
			img_alpha = KEY_DIR_ANA_ALL;
		}
		else if(act) {
			bt |= 0x4000;
			col = 0xffff00;
		}
		
		if(isGra) {
			window_draw(app, x, y, w - c_off, h, bt, sw, rgb_alpha);

			// The highlight frame is drawn only around the button for the currently selected
			// source item.
			if(isSel && (itemNum == selSourceItemNum)) {
				window_draw(app, x - 6, y - 6, w - c_off + KEY_DIR_SC_UP, h + KEY_DIR_SC_UP, SYS_KEY_BUTTON_ON, 11, 100);
			}

			// A key index of -1 means the button registers no input area.
			if(keyIdx != -1) {
				sys_key_req(keyIdx, x, y, w - c_off, h, 1, 2);
			}
		}



		__setColor(app, col);

		if(str != null) {
			drawString_sub(app, str, x + (w / 2), y + ((h - font_size) / 2), 9);
		}
		else if(itemNum >= 10000) {
			string	str2;
			int	rebirth, atkLv;

			if(japan) {
				str2 = "転生";
			}
			else {
				str2 = "Tmgn";
			}
			rebirth = getItemRebirth(itemNum, nowCtrlCustomEquip.baseNum);
			if(rebirth != -1) {
				if(japan) {
					str2 += string.Format("：{0}", item_nam_tbl[rebirth]);
				}
				else {
					str2 += string.Format(": {0}", e_item_nam_tbl[rebirth]);
				}
				atkLv = getAtkLvCustomEquip(app, selSourceItemNum, itemNum, selSourceAtkLvAdd);
				if(atkLv > 0) {
					if(japan) {
						str2 += string.Format("＋{0}", get_str_large_num(app, atkLv, 1));
					}
					else {
						str2 += string.Format("+{0}", get_str_large_num(app, atkLv, 1));
					}				
				}
			}
			
			drawString_sub(app, str2, x + (62) - c_off, y + 8, 8);
		}
		else {
			if(japan) {
				nam = item_nam_tbl[itemNum];
			}
			else {
				nam = e_item_nam_tbl[itemNum];
			}
			// Only list types 0 to 2 append the attack bonus, computed with selSourceAtkLvAdd
			// added so the preview includes the pending extra level.
			if(type == 0 || type == 1 || type == 2) {
				lv = getAtkLvCustomEquip(app, selSourceItemNum, itemNum, selSourceAtkLvAdd);
				if(lv > 0) {
					nam += string.Format("＋{0}", get_str_large_num(app, lv, 1));
				}
			}
			
			drawString_sub(app, nam, x + (62) - c_off, y + 8, 8);
		}

		//	icon
		icon_num = -1;
		para = -1;
		dest = selSourceListNum;
		int	A;

			
		if(type == 0 || type == 1 || type == 2) {
			icon_num = -1;
			// For the selected item the icon comes from the stored list entry, not the item
			// number. Entries from 150 up read the item at 514 + offset and the parameter set at
			// 1694 + offset. Lower entries unpack the low byte + 100 and the high byte.
			if(itemNum == selSourceItemNum) {
				if(nowCtrlCustomEquip.baseNum == 354) {
					icon_num = get_item_icon(itemNum);
				}
				else if(dest >= 150) {
					icon_num = get_item_icon(app.scr_hensu[514 + (dest - 150)]);
					para = app.scr_hensu[1694 + (dest - 150)];
				}
				else {
					icon_num = (short)(app.scr_hensu[1700 + dest] & 0xff) + 100;
					icon_num = get_item_icon(icon_num);
					para = (short)((app.scr_hensu[1700 + dest] >> 8) & 0xff);
				}
			}
			else {
				icon_num = get_item_icon(itemNum);
			}
			// Type 1 draws no item icon, though it still computes para for the slot icons.
			if(type != 1) {
				sub_img = icon_num;
			}
			else {
				sub_img = -1;
			}
		}
		else if(type == 3 || type == 4) {
			icon_num = get_item_icon(itemNum);
			sub_img = icon_num;
		}
		else {
			sub_img = -1;
		}

		if(sub_img != -1) {
			A = 60;
			draw_ptn_sub2(app, sub_img, x + KEY_DIR_SC_UP, y + KEY_DIR_2, A, A, 0, 100, img_alpha, 0, 0, 0, 0, 0, 0);
		}

		if(type == 0 || type == 1 || type == 2) {
			int	chr;

			chr = -1;
			// The equipped-character marker is shown on the selected row, or on any type 2 row.
			if(itemNum == selSourceItemNum) {
				chr = getCharNumEquipItem();
			}
			else if(type == 2) {
				chr = getCharNumEquipItem();
			}
			if(chr != -1) {
				int[] tbl = {143, 144, 145, 146, 306};
				
				sub_img = tbl[chr];
				draw_ptn_sub2(app, sub_img, x - c_off + 62, y + KEY_DIR_22, 100, 100, 0, 100, img_alpha, 0, 0, 0, 0, 0, 0);
			}

			// A known parameter set shows its actual slots. Otherwise the slots are previewed from
			// the item and the pending customization.
			if(para != -1) {
				drawItemListSlotIcon(app, para, x - c_off, y, img_alpha);
			}
			else {
				drawItemListSlotIconDest(app, itemNum, selSourceItemNum, selSourceListNum, x - c_off, y, img_alpha);
			}
		}
		else if(type == 3 || type == 4) {
			int	m, sx, sy, sx2,sx3;
			
			m = get_have_item_num(app, itemNum, 0);
			// Type 4 has no window and uses wider spacing than type 3. sx2 is the gap between the
			// "Owned" and "Used" columns.
			if(type == 4) {
				sx = 77 + 90;
				sy = KEY_DIR_24;
				sx2 = 106;
				sx3 = 238;
			}
			else {
				sx = 46 + 30;
				sy = KEY_DIR_26;
				sx2 = 174;
				sx3 = 148 + 40;
			}
			
			__setColor(app, col);
			if(japan) {
				drawString_sub(app, "所持", x + sx, y + sy, 8);
			}
			else {
				drawString_sub(app, "Owned", x + sx, y + sy, 8);
			}
			draw_kazu_str_sub(app, m, 1, x + sx3, y + sy, 1, 8, KEY_DIR_2);
			
			if(japan) {
				drawString_sub(app, "消費", x + sx + sx2, y + sy, 8);
			}
			else {
				drawString_sub(app, "Used", x + sx + sx2, y + sy, 8);
			}
			draw_kazu_str_sub(app, itemCnt, 1, x + sx3 + sx2, y + sy, 1, 8, KEY_DIR_2);
		}
	}
	/// <summary>
	/// Draws the connector lines between customization buttons in colour 0xffff71. Types 0 and 2
	/// are short bars left and right of the button. They carry arrow patterns 254 and 255 that
	/// drift 0 to 3 pixels outward every 4 ticks of sysTim and register a touch area when keyIdx is
	/// not -1.
	/// </summary>
	private void drawLineCustomButton(gameSystem.GameLib app, int type, int x, int y, int keyIdx) {
		__setColor(app, 0xffff71);
		if(type == 0) {
			int	x1,y1,w,h,i;
			x1 = x - 80 + 6;
			y1 = y + KEY_DIR_22;
			w = 74;
			h = 4;
			_fillRect(x1,y1,w,h);

			if(keyIdx != -1) {
				i = 254;
				int	lw,lh,dx,dy;
				lw = get_ptn_width(app, i);
				lh = get_ptn_height(app, i);
				// The arrow is centred on the bar before the animation offset is applied, so it
				// oscillates around the centre.
				dx = x1 + (w - lw) / 2;
				dy = y1 + (h - lh) / 2;
				
				dx -= (app.sysTim / 4) % 4;
				

				draw_ptn_sub2(app, i, dx, dy, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				// The input area follows the animated position, so it moves with the arrow.
				sys_key_req(keyIdx, dx, dy, lw, lh, 1, 2);
			}
		}
		else if(type == 1) {
			_fillRect(x - KEY_DIR_MENU, y + KEY_DIR_22, KEY_DIR_MENU, 4);
		}
		else if(type == 2) {
			int	x1,y1,w,h,i;
			x1 = x + 354;
			y1 = y + KEY_DIR_22;
			w = 76;
			h = 4;
			_fillRect(x1,y1,w,h);
			
			if(keyIdx != -1) {
				i = 255;
				int	lw,lh,dx,dy;
				lw = get_ptn_width(app, i);
				lh = get_ptn_height(app, i);
				dx = x1 + (w - lw) / 2;
				dy = y1 + (h - lh) / 2;
				
				dx += (app.sysTim / 4) % 4;
				
	
				draw_ptn_sub2(app, i, dx, dy, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req(keyIdx, dx, dy, lw, lh, 1, 2);
			}
		}
		else if(type == 3) {
			// Type 3 draws an L shape: a horizontal bar plus a vertical bar 92 pixels tall
			// reaching upward.
			_fillRect(x - KEY_DIR_10, y + KEY_DIR_22, KEY_DIR_10, 4);
			_fillRect(x - KEY_DIR_10, y + KEY_DIR_22 - 92, 4, 92);
		}
	}
	/// <summary>
	/// Draws the equipment stat panel: six stat labels in a 3 by 2 grid with columns 300 apart,
	/// then ATK and DEF for the source. For the destination it shows only the signed change next to
	/// each value.
	/// </summary>
	private void drawSoubiParam(gameSystem.GameLib app, int x, int y, int source, int dest) {
		int	[]param = new int[8];
		int	i,c;
		string[]	str1 = new string[]{"ＨＰ", "ＭＰ", "ＳＴＲ", "ＶＩＴ", "ＩＮＴ", "ＳＰＤ"};
		string[]	str2 = new string[]{"HP", "MP", "STR", "VIT", "INT", "SPD"};

		for (i = 0; i < 6; i++) {
			param[i] = 0;
		}
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		for(i = 0;i < 6;i++){
			if(japan) {
				drawString_sub(app, str1[i], x + 79+(i % 3) *300, y +  8 + (i / 3) * KEY_DIR_19, 9, KEY_DIR_6);
			}
			else {
				drawString_sub(app, str2[i], x + 79 + (i % 3) * 300, y +  8 + (i / 3) * KEY_DIR_19, 9, KEY_DIR_6);				
			}
			// Stat values start at 0 here, and a value of 0 or less shows "--" shifted 10 pixels
			// left.
			c = 0;
			param[i] = c;
			if(c > 0){
				draw_kazu_str_sub(app, c, 1, x + 298-4-112 + (i % 3) * 300, y +  8 + (i / 3) * KEY_DIR_19, 1, 8, KEY_DIR_2);
			}
			else {
				drawString_sub(app, "--", x + 298-4-112 + (i % 3) * 300-10, y +  8 + (i / 3) * KEY_DIR_19, 8, KEY_DIR_2);
			}
		}

		if(japan) {
			drawString_sub(app, "ＡＴＫ", x + 79, y + 80, 9, KEY_DIR_6);
			drawString_sub(app, "ＤＥＦ", x + 79 + 300, y + 80, 9, KEY_DIR_6);
		}
		else {
			drawString_sub(app, "ATK", x + 79, y + 80, 9, KEY_DIR_6);
			drawString_sub(app, "DEF", x + 79  + 300, y + 80, 9, KEY_DIR_6);
		}

		//source
		c = 0;
		// ATK comes from wep_str_tbl only for items 100 to 353, and DEF from amr_def_tbl only for
		// items 354 to 423. Outside those ranges the value is 0.
		if(source >= 100 && source < 354) c += wep_str_tbl[source - 100];
		param[6] = c;
		if(c > 0) {
			draw_kazu_str_sub(app, c, 1, x + 298-4-112, y + 80, 1, 8, KEY_DIR_2);
		}
		else {
			drawString_sub(app, "--", x + 298-4-112-10, y + 80, 8, KEY_DIR_2);
		}

		c = 0;
		if(source >= 354 && source < 424) c += amr_def_tbl[source - 354];
		param[7] = c;
		if(c > 0) {
			draw_kazu_str_sub(app, c, 1, x + 298-4-112 + 300, y + 80, 1, 8, KEY_DIR_2);
		}
		else {
			drawString_sub(app, "--", x + 298-4-112 + 300-10, y + 80, 8, KEY_DIR_2);
		}

		//	dest
		c = 0;
		if(dest >= 100 && dest < 354) c += wep_str_tbl[dest-100];
		// No difference draws nothing. For example, a source ATK of 20 and a destination ATK of 25
		// draw a cyan "+" and pass 25 and 20 to para_num_str_draw. A drop uses red and "-".
		if(c - param[6] != 0) {
			if(c - param[6] > 0) {
				__setColor(app, 0x00ffff);
				if(japan) {
					drawString_sub(app, "＋", x + 298 - KEY_DIR_SC_UP - 80, y + 80, 8);
				}
				else {
					drawString_sub(app, "+", x + 298 - KEY_DIR_SC_UP - 80, y + 80, 8);
				}
			}
			else {
				__setColor(app, 0xff432e);
				if(japan) {
					drawString_sub(app, "－", x + 298 - KEY_DIR_SC_UP - 80, y + 80, 8);
				}
				else {
					drawString_sub(app, "-", x + 298 - KEY_DIR_SC_UP - 80, y + 80, 8);
				}
			}
			para_num_str_draw(app, c, param[6], x + 298-8, y + 80, 1, 8, KEY_DIR_2);
		}

		c = 0;
		if(dest >= 354 && dest < 424) c += amr_def_tbl[dest-354];
		if(c - param[7] != 0) {
			if(c - param[7] > 0) {
				__setColor(app, 0x00ffff);
				if(japan) {
					drawString_sub(app, "＋", x + 298 - KEY_DIR_SC_UP - 80 + 300, y + 80, 8);
				}
				else {
					drawString_sub(app, "+", x + 298 - KEY_DIR_SC_UP - 80 + 300, y + 80, 8);
				}
			}
			else {
				__setColor(app, 0xff432e);
				if(japan) {
					drawString_sub(app, "－", x + 298 - KEY_DIR_SC_UP - 80 + 300, y + 80, 8);
				}
				else {
					drawString_sub(app, "-", x + 298 - KEY_DIR_SC_UP - 80 + 300, y + 80, 8);
				}
			}
			para_num_str_draw(app, c, param[7], x + 298-8 + 300, y + 80, 1, 8, KEY_DIR_2);
		}
	}
	
	/// <summary>
	/// Stores the shop menu arguments so returnPhaCustom can rebuild the same menu later.
	/// </summary>
	private void setupPhaCustom(gameSystem.GameLib app, int num, int shop_no) {
		memShopMenu_num = num;
		memShopMenu_shop_no = shop_no;
	}
	/// <summary>
	/// Saves the current menu flag and phase before switching to phase 200, so returnPhaCustom can
	/// restore both.
	/// </summary>
	private void changePhaCustom(gameSystem.GameLib app) {
		memShopMenu_mnuFlg = app.mnuFlg;
		memShopMenu_gamPha = app.gamPha;

		app.gamPha = 200;
		app.not_flip_cnt = 1;
	}
	/// <summary>
	/// Only requests the return. procPhaCustom performs it after menu_ctrl finishes the frame.
	/// </summary>
	private void setReturnPhaCustom(gameSystem.GameLib app) {
		isReturnPhaCustom = true;
	}
	/// <summary>
	/// Rebuilds the shop menu before restoring the saved menu flag and phase, then clears the
	/// request so it runs once.
	/// </summary>
	private void returnPhaCustom(gameSystem.GameLib app) {
		shop_menu_make(app, memShopMenu_num, memShopMenu_shop_no);
		app.mnuFlg = memShopMenu_mnuFlg;
		app.gamPha = memShopMenu_gamPha;
		isReturnPhaCustom = false;
	}
	private void initPhaCustom(gameSystem.GameLib app) {
		isReturnPhaCustom = false; 
		menu_custom_init(app);
	}
	/// <summary>
	/// The menu flag is forced each frame before menu_ctrl. A return requested inside menu_ctrl is
	/// handled right after it, in place of cock_disp for that frame.
	/// </summary>
	private void procPhaCustom(gameSystem.GameLib app) {
	
		app.mnuFlg = KEY_DIR_SHARP;
		menu_ctrl(app);
		
		if(isReturnPhaCustom) {
			returnPhaCustom(app);
			app.not_flip_cnt = 1;
		}
		else {
			cock_disp(app);
		}
	}
	private void drawIconChangePhaCustom(gameSystem.GameLib app) {
		// && binds tighter than ||, so this is shop mode 4, or shop mode 7 with sell type 1.
		if(app.shop_mode == 4 || app.shop_mode == 7 && app.shop_sell_type == 1) {
			//	錬成
			//	Fortify
			bool	act, gray;
			int	x,y;
			int	w,h;
	
			w = KEY_ALL_WORK_IDX;
			h = KEY_DIR_SHARP;
			x = KEY_DIR_2;
			y = 636 - x - h;
			act = false;
			gray = false;
			int	keyIdx;
			keyIdx = KEY_DIR_20;
			if(japan) {
				drawMenuCustomButton(app, "錬成確認", x, y, w, h, 100, 5, act, gray, keyIdx);
			}
			else {
				drawMenuCustomButton(app, "Fortify", x, y, w, h, 100, 5, act, gray, keyIdx);
			}
		}
	}

	/// <summary>
	/// Phase 201 counts as the customization phase here. changePhaCustom itself sets 200.
	/// </summary>
	private bool isPhaCustom(gameSystem.GameLib app) {
		return app.gamPha == 201;
	}
	
	private int getMaxCustomMenu(gameSystem.GameLib app) {
		if(!isPhaCustom(app)) {
			return 4;
		}
		return 2;
	}

	/// <summary>
	/// Returns the shared table entry for the current language, or null when num is out of range.
	/// Callers must not modify it, unlike the copy from cloneSetumeiTbl.
	/// </summary>
	private SetumeiWinTbl getSetumeiWinTbl(int num) {
	//	説明等ウインドウに渡すデータを取得する
		SetumeiWinTbl	c;
		SetumeiWinTbl[] tbl;
		
		c = null;
		if(japan) {
			tbl = JpnSetumeiWinTbl;
		}
		else {
			tbl = e_JpnSetumeiWinTbl;
		}
		if(num >= 0 && num < tbl.Length) {
			c = tbl[num];
		}
		
		return c;
	}
	/// <summary>
	/// Same lookup as getSetumeiWinTbl but returns a copy from CloneWinTbl, so changes stay out of
	/// the shared table.
	/// </summary>
	private SetumeiWinTbl cloneSetumeiTbl(int num) {
	//	説明等ウインドウに渡すデータを取得する
		SetumeiWinTbl	c;
		SetumeiWinTbl[] tbl;
		
		c = null;
		if(japan) {
			tbl = JpnSetumeiWinTbl;
		}
		else {
			tbl = e_JpnSetumeiWinTbl;
		}
		if(num >= 0 && num < tbl.Length) {
			c = tbl[num].CloneWinTbl();
		}
		
		return c;
	}
	
	
	/// <summary>
	/// Two window slots are created on first use and reset on every call.
	/// </summary>
	private void initSetumeiWinCtrl(gameSystem.GameLib app) {

		for (int i = 0;i < 2 ; i++) {
			if(workSetumeiWinCtrl[i] == null) {
				workSetumeiWinCtrl[i] = new SetumeiWinCtrl();
			}
			if(workSetumeiWinCtrl[i] != null) {
				workSetumeiWinCtrl[i].init();
			}
		}
	}
	/// <summary>
	/// Finds the slot showing window num. With make, it otherwise takes the first free slot (num
	/// -1), but a later exact match still wins. For example, slots [-1, 5]: asking for 5 gives slot
	/// 1, and asking for 7 gives slot 0. Without make only an exact match is returned, else null.
	/// </summary>
	private SetumeiWinCtrl getClassSetumeiWinCtrl(gameSystem.GameLib app, int num, bool make) {
		SetumeiWinCtrl c;
		int	idx;
		
		idx = -1;
		for (int j = 0;j < 2;j++) {
			c = workSetumeiWinCtrl[j];
			if(c != null) {
				if(make && (idx == -1) && (c.num == -1)) {
					idx = j;
				}
				else if(c.num == num) {
					idx = j;
					break;
				}
			}
		}
		c = null;
		if(idx != -1) {
			c = workSetumeiWinCtrl[idx];
		}
		
		return c;
	}

	/// <summary>
	/// para[0] is the window number. Fewer than two values, or no free slot, leaves the windows
	/// unchanged.
	/// </summary>
	private void setSetumeiWinCtrl(gameSystem.GameLib app, int[] para, int cnt, int ofx = 0) {
	//	パラメータを設定する
		if(cnt >= 2){
			SetumeiWinCtrl	c;
		
			c = getClassSetumeiWinCtrl(app, para[0], true);
			if(c != null) {
				c.set(para, cnt, ofx);
			}
		}
	}

	private void clearSetumeiWinCtrl(gameSystem.GameLib app, int num) {
		SetumeiWinCtrl	c;
		
		c = getClassSetumeiWinCtrl(app, num, false);
		if(c != null) {
			c.clear();
		}
	}
	/// <summary>
	/// Clears only windows of type 0. Other types stay until clearSetumeiWinCtrl names them.
	/// </summary>
	private void checkClearSetumeiWinCtrl(gameSystem.GameLib app) {
		
		for (int i = 0;i < 2 ; i++) {
			SetumeiWinCtrl	c;
			bool	isClear;

			c = workSetumeiWinCtrl[i];
			if(c != null) {
				isClear = false;
				switch(c.type){
					case 0:	isClear = true; break;
				}
				if(isClear) {
					c.clear();
				}
			}
		}
	}
	/// <summary>
	/// Every existing slot is passed on. A cleared slot still draws nothing if its number is
	/// outside the table, because drawSetumeiWinCtrl then gets null.
	/// </summary>
	private void procSetumeiWinCtrl(gameSystem.GameLib app) {
		for (int i = 0;i < 2 ; i++) {
			SetumeiWinCtrl	c;
			
			c = workSetumeiWinCtrl[i];
			if(c != null) {
				drawSetumeiWinCtrl(app, c);
			}
		}
	}
	
	/// <summary>
	/// Rolls the table's up to 8 item chances once. Each entry with chance rnd succeeds when srnd %
	/// 100 is below it, so 30 succeeds on 30 of the 100 remainders. Winners are packed to the front
	/// of result_battle_get_item with chance 100.
	/// </summary>
	private void getSetumeiWinItem(gameSystem.GameLib app, int item_tbl_no) {
		//	〓開始時にアイテムを取得する
		//	 * Retrieves an item at start 

		battle_get_item = null;
		battle_get_item = cloneSetumeiTbl(item_tbl_no);

		result_battle_get_item = null;
		result_battle_get_item = new SetumeiWinTbl();
		
		int	rnd;
		int	idx1;

		idx1 = 0;
		for (int i = 0;i < 8; i++) {
			rnd = battle_get_item.rnd[i];
			if(rnd > 0) {
				if((srnd(app) % 100) < rnd) {
					result_battle_get_item.rnd[idx1] = (1 * 100);
					result_battle_get_item.item[idx1] = battle_get_item.item[i];
					idx1++;
				}
			}
		}
		// Entries after the last winner are zeroed, so setResultSetumeiWinItem and the drawing
		// code skip them.
		for (; idx1 < 8 ; idx1++) {
			result_battle_get_item.rnd[idx1] = 0;
		}
	}
	/// <summary>
	/// Grants each rolled item through item_chk with flag 1. It must run after getSetumeiWinItem,
	/// which creates result_battle_get_item.
	/// </summary>
	private void setResultSetumeiWinItem(gameSystem.GameLib app) {
		//	〓戦闘結果にアイテムを入れる
		int	rnd;
		
		for (int i = 0;i < 8; i++) {
			rnd = result_battle_get_item.rnd[i];
			if(rnd > 0) {
				item_chk(app, result_battle_get_item.item[i], 1);
			}
		}
	}
	/// <summary>
	/// Draws one description window from its table. The title lines are centred with the title
	/// font, then each item with id 0 to 699 and a positive chance is drawn on a row: its name on
	/// the left, its chance right-aligned.
	/// </summary>
	private void drawSetumeiWinCtrl(gameSystem.GameLib app, SetumeiWinCtrl wCtrl) {
		SetumeiWinTbl	c;

		c = getSetumeiWinTbl(wCtrl.num);
		if(c != null){
			int	i, x, y, w, h, ofy, adjy;
			int	fsize, item;
			string[]	strs;

			fsize = setFont(0, 999);
			
			//	アイテム名称のリストを入れるものを指定しておく
			//	Specifies what to put a list of item names
			if(japan) {
				strs = item_nam_tbl;
			}
			else {
				strs = e_item_nam_tbl;
			}
			
			//	ウインドウを表示する
			//	Show the Window
			x = wCtrl.x;
			y = wCtrl.y;
			w = wCtrl.w;
			h = wCtrl.h;
			window_draw(app, x, y, w, h, 1, 5, 100);


			//	タイトル部分を描画する
			//	Draws the title portion
			setFont(0, wCtrl.fsize - (4));	//	タイトル部分のフォント設定を渡す
			__setColor(app, wCtrl.tcol);
			ofy = wCtrl.tofy;
			adjy = wCtrl.tady;
			for (i = 0;i < c.title.Length; i++) {
				drawString_sub(app, c.title[i], x + (w / 2), y + ofy, 1);
				ofy += adjy;
			}
			
			
			//	アイテムを描画する
			//	Draws the item
			setFont(0, wCtrl.fsize - 8);	//	アイテム部分のフォント設定を渡す
			__setColor(app, wCtrl.fcol);
			ofy = wCtrl.iofy;
			adjy = wCtrl.iady;
			for (i = 0;i < c.item.Length; i++) {
				item = c.item[i];
				if(item >= 0 && item < 700) {
					if(c.rnd[i] > 0) {
						string str;

						// "{0, 3}" pads the chance to three characters, e.g. " 30%", so the
						// percentages line up when right-aligned by measured width.
						str = string.Format("{0, 3}%", c.rnd[i]);
						int	wid;
						wid = get_str_width(str);
						drawString_sub(app, strs[item], x + KEY_DIR_12, y + ofy, 0);
						drawString_sub(app, str, x + w - (wid + KEY_DIR_12), y + ofy, 0);
						// Rows advance only for drawn items, so skipped entries leave no gaps.
						ofy += adjy;
					}
				}
			}

			setFont(0, fsize);
		}

	}

	/// <summary>
	/// Left edge of the free screen area: -screen_ofx, or the right edge of window 0 if it is
	/// showing and lies further right.
	/// </summary>
	private int getScrSelWakuX() {

		int	ret;
		
		ret = -screen_ofx;

		if(workSetumeiWinCtrl != null && workSetumeiWinCtrl.Length >= 2) {
			SetumeiWinCtrl	wCtrl;
			
			wCtrl = workSetumeiWinCtrl[0];
			if(wCtrl != null) {
				if(wCtrl.num != -1) {
					if(ret < wCtrl.x + wCtrl.w) {
						ret = wCtrl.x + wCtrl.w;
					}
				}
			}
		}

		return ret;
	}
	
	/// <summary>
	/// Width from getScrSelWakuX to the left edge of window 1 when it is showing, else the full
	/// screen width. For example, window 0 at 20 plus 200 and window 1 at 700 give 220 and 480.
	/// </summary>
	private int getScrSelWakuW() {
		
		int	ret;

		ret = (screen_width);

		if(workSetumeiWinCtrl != null && workSetumeiWinCtrl.Length >= 2) {
			SetumeiWinCtrl	wCtrl;
			
			wCtrl = workSetumeiWinCtrl[1];
			if(wCtrl != null) {
				if(wCtrl.num != -1) {
					int	x;
					x = getScrSelWakuX();
					ret = wCtrl.x - x;
				}
			}
		}
		
		return ret;
	}

	private void initBustupPosition(gameSystem.GameLib app) {
		clearUpdateBustupPosition();
	}
	private void clearCharBustupPosition(int chrNum) {
		charBusupPosion[chrNum] = -1;
	}
	/// <summary>
	/// charBusupPosion remembers each character's position (-1 for none). updateBustupPosion is the
	/// default for the next character (-1 for unset).
	/// </summary>
	private void clearUpdateBustupPosition() {
		for (int i = 0;i < charBusupPosion.Length ; i++) {
			clearCharBustupPosition(i);
		}
		updateBustupPosion = -1;
	}
	
	/// <summary>
	/// Records the position and makes the default alternate. 1 + (pos % 2) turns 1 into 2, and 2 or
	/// 4 into 1. Zero or negative positions leave the default unchanged.
	/// </summary>
	private void setUpdateBustupPosition(gameSystem.GameLib app, int chrNum, int pos) {
		charBusupPosion[chrNum] = pos;
		
		if(pos > 0) {
			int	pos2;
			pos2 = 1 + (((pos - 1) + 1) % 2); // 1 or 2
			updateBustupPosion = pos2;
		}
	}
	
	private int getUpdateBustupPosition(gameSystem.GameLib app, int chrNum) {
		int	r;
		if(charBusupPosion[chrNum] != -1) {
			r = charBusupPosion[chrNum];
		}
		else {
			// A character with no remembered position takes the alternating default, starting at
			// 2, and keeps it from then on.
			r = (updateBustupPosion <= 0) ? 2 : updateBustupPosion; // #1 or #2
			setUpdateBustupPosition(app, chrNum, r);
		}
		return r;
	}
	/// <summary>
	/// A position is usable when this character already holds it or no character has it remembered.
	/// </summary>
	private bool isUseCharBustupPosition(int chrNum, int pos) {
		bool	ret;
		
		ret = false;
		if(charBusupPosion[chrNum] == pos) {
			ret = true;
		}
		else {
			ret = true;
			for (int i = 0;i < charBusupPosion.Length; i++) {
				if(charBusupPosion[i] == pos) {
					ret = false;
					break;
				}
			}
		}
		return ret;
	}
	/// <summary>
	/// Finds the image slot (index 1 and up of bupImg) that already shows chrNum, scanning from the
	/// highest index down. With make, a missing character is placed using the choices below.
	/// </summary>
	private int getBustupPosition(gameSystem.GameLib app, int chrNum, bool make) {
		//	指定した番号の立ち絵表示位置を表示
		//	Indicates the position of a standing picture of the specified number
		int	ret;        
		int	idx;
		int	idx1;       
		int	idx2;
		
		ret = -1;
		idx2 = idx1 = -1;
		for (idx = app.bupImg.Length - 1; idx >= 1; idx --) { // 3 to 1
			// idx2 is the highest empty slot. idx1 is the highest empty slot not remembered by
			// another character.
			if((idx2 == -1) && (app.bupImg[idx] == 0)) {
				idx2 = idx;
			}
			if((idx1 == -1) && (app.bupImg[idx] == 0)) {
				if(isUseCharBustupPosition(chrNum, idx)) {
					idx1 = idx;
				}
			}
			else if(app.bupImg[idx] == chrNum) {
				ret = idx;
				break;
			}
		}
		if(make) {
			if(ret == -1) {
				// When a free unreserved slot exists, the character's remembered position is
				// preferred over it. With no free slot at all, the alternating default is used,
				// which may share an occupied slot.
				if(idx1 != -1) {
					//	先ほどもいた（はずな）ので
					//	Earlier (supposed to) I was also
					if(charBusupPosion[chrNum] != -1) {
						ret = charBusupPosion[chrNum];
					}
					else {
						ret = idx1;
						setUpdateBustupPosition(app, chrNum, ret);
					}
				}
				else if(idx2 != -1) {
					ret = idx2;
					setUpdateBustupPosition(app, chrNum, ret);
				}
				else {
					ret = getUpdateBustupPosition(app, chrNum);
				}
			}
		}
		return ret;
	}
	/// <summary>
	/// Parses a position code at str[idx] followed by a two-digit character number. int.Parse
	/// throws if those two characters are not digits. A digit code is used as the position
	/// directly.
	/// </summary>
	private void changeBustupPosition(gameSystem.GameLib app, string str, int idx, ref int pos, ref int chr) {
		int[]	adds = new int[3]{0,4,7};
		int	adds2;
		char	c;

		c = str[idx];
		chr = int.Parse(str.Substring(idx+1, 2));
		pos = -1;
		if(c >= '0' && c <= '9') {
			pos = c - '0';
			// Code '3' with character 00 resets all remembered positions.
			if(pos == 3 && chr == 0) {
				if(updateBustupPosion != -1) {
					clearUpdateBustupPosition();
				}
			}
		}
		else if(c == 'w') {
			// Code 'w' looks up the character without placing it and forgets its position. It
			// returns chr 0 when that slot really shows the character.
			pos = getBustupPosition(app, chr, false);
			if(pos != -1) {
				clearCharBustupPosition(chr);
				if(app.bupImg[pos] == chr) {
					chr = 0;
				}
			}
		}
		else {
			// Letter codes place the character, then add an offset by letter modulo 3: 'A' adds 0,
			// 'B' adds 4, 'C' adds 7, 'D' adds 0 again.
			adds2 = ((char)c - 'A') % adds.Length ;
			pos = getBustupPosition(app, chr, true);
			pos = pos + adds[adds2];
		}
	}
	
	/// <summary>
	/// Resets the counter and flag and sets the limit to 10.
	/// </summary>
	private void initHideScrWindow() {
		clearHideScrWindow();
		setMaxTimeHideScrWindow(10);
	}
	private void clearHideScrWindow() {
		cntTimeHideScrWindow = 0;
		isSetTimeHideScrWindow = false;
	}
	private void setMaxTimeHideScrWindow(int max) {
		maxTimeHideScrWindow = max;
	}
	/// <summary>
	/// Sets the flag once, and repeated calls keep it set. clearHideScrWindow is the only reset
	/// here.
	/// </summary>
	private void checkHideScrWindow() {
		if(!isSetTimeHideScrWindow) {
			isSetTimeHideScrWindow = true;
		}
	}
}
