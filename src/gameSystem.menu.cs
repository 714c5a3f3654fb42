using System;
using UnityEngine;

// The main menu (menu_ctrl, 3.cs, runs it): the stack of open pages, the top screen with its
// twelve page buttons and the party, the helpers the pages share (cursor, page flick, page
// tabs, question window), the item/equipment/skill rules with their tables, and the pages
// menu_ctrl opens (items, magic, equipment, system, skill list).
public partial class gameSystem
{
	// the page buttons of the top screen as key bits: pages 0-11 are keys 14-25
	private int _KEY_DIR_NUM = 0xFFF << 14;
	// the share button, and the page arrows at the screen's sides
	private long _KEY_DIR_20 = 1L << 34;
	private int _KEY_DIR_SC_UP = 1 << 12;
	private int _KEY_DIR_SC_DN = 1 << 13;

	// the stack of open pages: control, draw and back of each, delegate_idx of them
	private const int MENU_STACK_MAX = 8;
	private static Delegate[] menu_ctrl_stack = new Delegate[MENU_STACK_MAX];
	private static Delegate[] menu_draw_stack = new Delegate[MENU_STACK_MAX];
	private static Delegate[] menu_ret_stack = new Delegate[MENU_STACK_MAX];
	private static int delegate_idx;

	// the top screen: page buttons 6 a row, the party below
	private const int MENU_BTN_X = 24;
	private const int MENU_BTN_Y = 96;
	private const int MENU_BTN_W = 148;
	private const int MENU_BTN_H = 88;
	private const int MENU_BTN_PITCH_X = 154;
	private const int MENU_BTN_PITCH_Y = 100;
	private const int MENU_PARTY_Y = 316;
	private const int MENU_PARTY_PITCH = 186;
	// the page 4 question (arena), in menu_sel_str_tbl
	private const int MENU_SEL_ARENA = 4;
	// page tabs answer as keys 40 and up
	private const int PAGE_KEY_STA = 40;
	private const int PAGE_KEY_MAX = 20;
	// a frame of a portrait in its picture
	private const int BUP_W = 400;
	private const int BUP_H = 540;
	// a page slides this far a frame
	private const int MENU_FLICK_SPD = 240;

	private string[] menu_page_str_tbl = { "アイテム", "装備", "ステータス", "メモ", "闘技場", "カスタム", "魔法", "作戦", "システム", "ヘルプ", "農園", "ショップ" };
	private string[] e_menu_page_str_tbl = { "Items", "Equip", "Status", "Memo", "Arena", "Custom", "Magic", "Strategy", "System", "Help", "Farm", "Shop" };
	// the system page: save, load, records, help, options (the title jumps in with selSys 1, 3, 4)
	private string[] menu_sys_str_tbl = { "セーブ", "ロード", "レコード", "ヘルプ", "オプション" };
	private string[] e_menu_sys_str_tbl = { "Save", "Load", "Records", "Help", "Options" };
	private string[] soubi_slot_str_tbl = { "武器", "防具", "結晶石１", "結晶石２", "結晶石３", "結晶石４", "スキル" };
	private string[] e_soubi_slot_str_tbl = { "Weapon", "Armour", "Crystal 1", "Crystal 2", "Crystal 3", "Crystal 4", "Skills" };

	// the tab last tapped on a page indicator, -1 none
	private int page_window_touch_idx = -1;
	// the skill list page keeps its own list, so the page under it keeps have_item_list
	private short[] stat_skill_list = new short[64];
	private int stat_skill_max;
	private int stat_skill_idx;
	private int stat_skill_sta;

	public static void add_menu(Delegate ctrl, Delegate draw, Delegate ret)
	{
		menu_ctrl_stack[delegate_idx] = ctrl;
		menu_draw_stack[delegate_idx] = draw;
		menu_ret_stack[delegate_idx] = ret;
		delegate_idx++;
	}

	public static void kill_menu()
	{
		if (delegate_idx > 0)
		{
			delegate_idx--;
			menu_ctrl_stack[delegate_idx] = null;
			menu_draw_stack[delegate_idx] = null;
			menu_ret_stack[delegate_idx] = null;
		}
	}

	// the menu goes away at once (a warp, the repellent, back to battle): every page with it
	private void kill_menu_ret_all(GameLib app)
	{
		while (delegate_idx > 0)
		{
			kill_menu();
		}
		app.show_chr_sel = 0;
		app.sub_cock_draw_cancel_flg = 0;
	}

	// the page on top: mode 0 control, 1 draw, 2 back
	private void menu_exec(GameLib app, int mode)
	{
		Delegate[] stack;

		if (delegate_idx == 0)
		{
			return;
		}
		stack = menu_ctrl_stack;
		if (mode == 1)
		{
			stack = menu_draw_stack;
		}
		else if (mode == 2)
		{
			stack = menu_ret_stack;
		}
		stack[delegate_idx - 1](app);
	}

	// back to the title: no page is open
	private void menu_work_init()
	{
		while (delegate_idx > 0)
		{
			kill_menu();
		}
		menu_ret_req_flg = 0;
		menu_ret_cancel_flg = 0;
		menu_ret_snd_cancel_flg = 0;
		menu_stat_img_set_flg = 0;
		twitter_button_flg = 0;
	}

	// Nonzero: the page can be opened. No page of the game is locked; the paid shop's
	// own refusal (crack_flg) is menu_ctrl's.
	private int main_menu_lock_chk(GameLib app, int page)
	{
		return 1;
	}

	// sel_ctrl's cursor: mode 0 up/down, 1 left/right, 2 both, up/down by a row of cols. Every
	// caller passes 1 for wrap: the cursor wraps, as sel_ctrl's always does.
	private void sel_ctrl_sub_init(GameLib app, int mode, int sel, int max, int cols, int wrap)
	{
		sel_ctrl_mode = mode;
		sel_ctrl_idx = sel;
		sel_ctrl_cols = cols;
		app.selMax = max;
	}

	private void draw_menu_back(GameLib app)
	{
		fillRectRGB(0, 0, 960, 640, unchecked((int)0xff10183a), 0, 1);
	}

	// The top screen: the title, the twelve page buttons (keys 14-25) and the party. While a page
	// is open the page draws over the back and no top key is live; while the menu slides shut
	// (menu_act_time) each button moves out by its menu_move_time.
	private void menu_main_draw(GameLib app, int mode, int flg)
	{
		int i;
		int x;
		int y;
		int key;
		int gray;
		int slot;
		int chr;

		draw_menu_back(app);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		if ((app.mnuFlg & KEY_DIR_2) != 0)
		{
			drawString_sub(app, app.menu_title, 24, 24, 0);
			return;
		}
		drawString_sub(app, japan ? "MENU" : "Menu", 24, 24, 0);
		for (i = 0; i < 12; i++)
		{
			x = MENU_BTN_X + i % 6 * MENU_BTN_PITCH_X;
			y = MENU_BTN_Y + i / 6 * MENU_BTN_PITCH_Y;
			if (app.menu_act_time > 0)
			{
				x += (i % 6 < 3 ? -1 : 1) * app.menu_move_time[i] * (10 - app.menu_act_time) * 12;
			}
			key = 0;
			if (app.menu_act_time == 0 && app.menu_btl_flg == 0 && app.show_chr_sel == 0)
			{
				key = 14 + i;
			}
			gray = 0;
			if (main_menu_lock_chk(app, i) == 0 || (i == 11 && shared_data.crack_flg != 0))
			{
				gray = 1;
			}
			draw_ptn_key_sub(app, japan ? menu_page_str_tbl[i] : e_menu_page_str_tbl[i], x, y, MENU_BTN_W, MENU_BTN_H, key, i, twitter_button_flg == 0 ? app.selMnu : -1, gray);
		}
		if (app.sys_save[72] != 0)
		{
			draw_ptn_key_sub(app, japan ? "シェア" : "Share", 780, 16, 156, 60, app.menu_act_time == 0 ? 34 : 0, 12, twitter_button_flg != 0 ? 12 : -1, 0);
		}
		for (slot = 0; slot < app.player_max; slot++)
		{
			chr = app.scr_hensu[269 + slot];
			if (chr < 0)
			{
				continue;
			}
			x = 24 + slot * MENU_PARTY_PITCH;
			window_draw(app, x, MENU_PARTY_Y, MENU_PARTY_PITCH - 6, 160, 4, 1, 100);
			__setColor(app, 0xffffff);
			drawString_sub(app, get_chr_name(app, chr), x + 12, MENU_PARTY_Y + 10, 0);
			drawString_sub(app, japan ? "ＬＶ" : "Lv.", x + 12, MENU_PARTY_Y + 44, 0);
			draw_kazu_str_sub(app, app.scr_hensu[738 + chr] + 1, 1, x + 150, MENU_PARTY_Y + 44, 1, 8, 0);
			drawString_sub(app, "HP", x + 12, MENU_PARTY_Y + 78, 0);
			draw_kazu_str_sub(app, chr_para_get(app, chr, 6), 1, x + 150, MENU_PARTY_Y + 78, 1, 8, 0);
			stat_gage_draw(app, chr_para_get(app, chr, 6), chr_para_get(app, chr, 8), x + 12, MENU_PARTY_Y + 106, 0);
			drawString_sub(app, "MP", x + 12, MENU_PARTY_Y + 118, 0);
			draw_kazu_str_sub(app, app.scr_hensu[410 + chr], 1, x + 150, MENU_PARTY_Y + 118, 1, 8, 0);
			stat_gage_draw(app, app.scr_hensu[410 + chr], get_stat(app, chr, 1, 0), x + 12, MENU_PARTY_Y + 146, 1);
		}
		__setColor(app, 0xffba00);
		drawString_sub(app, japan ? "所持金" : "Gold", 600, 500, 0);
		draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 900, 500, 1, 8, 0);
		if (app.menu_btl_flg != 0)
		{
			fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
			if (japan)
			{
				sel_window_draw(app, 8, 205, menu_sel_str_tbl[MENU_SEL_ARENA], menu_sel_ans_str_tbl[MENU_SEL_ARENA], 2, app.selAsk, 14, 0);
			}
			else
			{
				sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[MENU_SEL_ARENA], e_menu_sel_ans_str_tbl[MENU_SEL_ARENA], 2, app.selAsk, 14, 0);
			}
		}
	}

	// A question: its lines, and ans_cnt answers in a row as keys key_sta and up, sel lit. The
	// party row answers the questions that come without answers (who gets the item).
	public static void sel_window_draw(GameLib app, int x, int y, string[] msg, string[] ans, int ans_cnt, int sel, int key_sta, int extra)
	{
		sel_window_draw_sub(app, x, y, msg, ans, null, ans_cnt, sel, key_sta, extra, 0, 0);
	}

	// the same, an answer with off[i] != 0 greyed (it still answers a tap: the caller refuses it)
	public static void sel_window_draw_sub(GameLib app, int x, int y, string[] msg, string[] ans, int[] off, int ans_cnt, int sel, int key_sta, int extra1, int extra2, int extra3)
	{
		int i;
		int w;
		int bx;
		int parts;
		int bg;
		int alpha;

		window_req(x, y, 944, 230, 8, 5, 100);
		draw_color = 0xffffff;
		setShadowColor(app, 0);
		for (i = 0; msg != null && i < msg.Length; i++)
		{
			drawString_sub(app, msg[i], 480, y + 24 + i * 36, STR_CENTER);
		}
		if (ans == null)
		{
			return;
		}
		w = 260;
		for (i = 0; i < ans_cnt && i < ans.Length; i++)
		{
			bx = 480 - ans_cnt * (w + 20) / 2 + i * (w + 20) + 10;
			parts = KEY_DIR_2;
			bg = 0;
			alpha = 100;
			draw_color = 0xffffff;
			if (i == sel)
			{
				parts |= 0x4000;
				bg = 4;
				draw_color = 0xffff00;
			}
			if (off != null && off[i] != 0)
			{
				alpha = -3;
				draw_color = 0x808080;
			}
			window_req(bx, y + 140, w, 70, parts, bg, alpha);
			drawString_sub(app, ans[i], bx + w / 2, y + 160, STR_CENTER);
			sys_key_req(key_sta + i, bx, y + 140, w, 70, 1, 2);
		}
	}

	private void menu_flick_init(GameLib app)
	{
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		app.menu_flick_jump_idx = -1;
		app.menu_flick_jump_csr = -1;
	}

	// A slide to entry target * step (a page number with step 8, an entry with 1) from now.
	// wrap 1: the jump goes round the end, so the page slides the other way.
	private void menu_flick_set(GameLib app, int target, int now, int step, int wrap)
	{
		int dir;

		app.menu_flick_jump_idx = target * step;
		app.menu_flick_jump_csr = -1;
		app.menu_pos_add_x = 0;
		dir = target * step > now ? -1 : 1;
		if (wrap != 0)
		{
			dir = -dir;
		}
		app.menu_pos_spd_x = dir;
	}

	// A sideways drag over the page: 0 none (keys go on), 1 a slide started or under way,
	// 2 past the last entry (wrap to the first), 3 before the first (wrap to the last).
	private int menu_flick_chk(GameLib app, int now, int max)
	{
		int dx;

		if (app.menu_pos_spd_x != 0)
		{
			return 1;
		}
		if (drag_id != 0 || drag_step != 2)
		{
			return 0;
		}
		dx = drag_x - drag_sx;
		if (Math.Abs(dx) <= Math.Abs(drag_y - drag_sy))
		{
			return 0;
		}
		drag_ctrl_wait_set(0, 5);
		snd_req_sub(app, KEY_DIR_8, 1);
		if (dx < 0)
		{
			if (now >= max)
			{
				return 2;
			}
			app.menu_pos_spd_x = -1;
		}
		else
		{
			if (now <= 0)
			{
				return 3;
			}
			app.menu_pos_spd_x = 1;
		}
		app.menu_pos_add_x = 0;
		return 1;
	}

	// Moves the slide on; nonzero on the frame it ends. Without a jump idx moves by step the way
	// the page went (the caller takes the jump itself).
	private int menu_flick_ctrl(GameLib app, ref int idx, int step)
	{
		if (app.menu_pos_spd_x == 0)
		{
			return 0;
		}
		app.menu_pos_add_x += app.menu_pos_spd_x * MENU_FLICK_SPD;
		if (Math.Abs(app.menu_pos_add_x) < 960)
		{
			return 0;
		}
		if (app.menu_flick_jump_idx < 0)
		{
			idx -= app.menu_pos_spd_x * step;
		}
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		return 1;
	}

	private void page_window_touch_init(GameLib app)
	{
		page_window_touch_idx = -1;
	}

	// The page indicator: page_cnt tabs w x h in a row centred on x, page now lit (the tab
	// tapped, while its slide runs); each tab is key PAGE_KEY_STA + its page.
	private void page_window_draw(GameLib app, int x, int y, int w, int h, int page_cnt, int now, int slide_x, int screen_w)
	{
		int i;
		int tx;
		int lit;

		if (page_cnt <= 1)
		{
			return;
		}
		lit = page_window_touch_idx >= 0 ? page_window_touch_idx : now;
		for (i = 0; i < page_cnt && i < PAGE_KEY_MAX; i++)
		{
			tx = x - page_cnt * (w + 4) / 2 + i * (w + 4);
			draw_win_cur_area(app, tx, y, w, h, i == lit ? 0x4010 : KEY_DIR_2, i == lit ? 4 : 0, 100, slide_x == 0 ? PAGE_KEY_STA + i : 0);
		}
	}

	// the tab tapped this frame as its page + 1, 0 none
	private int page_window_touch_ctrl(GameLib app, int x, int y, int w, int h, int page_cnt, int now)
	{
		int idx;

		idx = get_tap_key_idx(app.joyTrg, PAGE_KEY_STA, Math.Min(page_cnt, PAGE_KEY_MAX));
		if (idx < 0)
		{
			return 0;
		}
		page_window_touch_idx = idx;
		return idx + 1;
	}

	// The cursor of a list shown rows x cols a page from sta: up/down by a row and left/right by
	// one within the page; left/right at its edge and the side arrows turn the page (going round).
	private void item_csr_ctrl3(GameLib app, int rows, int max, int cols, ref int idx, ref int sta)
	{
		int page;
		int last;

		if (max <= 0)
		{
			return;
		}
		page = rows * cols;
		last = (max - 1) / page * page;
		if ((app.joyCnt & 1L) != 0)
		{
			if (idx - cols >= sta)
			{
				idx -= cols;
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		}
		else if ((app.joyCnt & 8L) != 0)
		{
			if (idx + cols < sta + page && idx + cols < max)
			{
				idx += cols;
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		}
		else if ((app.joyCnt & 0x80L) != 0 || (app.joyTrg & _KEY_DIR_SC_UP) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			if ((app.joyCnt & 0x80L) != 0 && idx % cols > 0)
			{
				idx--;
			}
			else if (sta > 0)
			{
				app.menu_pos_add_x = 0;
				app.menu_pos_spd_x = 1;
			}
			else if (last > 0)
			{
				menu_flick_set(app, last / page, sta, page, 1);
			}
		}
		else if ((app.joyCnt & 0x40L) != 0 || (app.joyTrg & _KEY_DIR_SC_DN) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			if ((app.joyCnt & 0x40L) != 0 && idx % cols < cols - 1 && idx + 1 < max)
			{
				idx++;
			}
			else if (sta < last)
			{
				app.menu_pos_add_x = 0;
				app.menu_pos_spd_x = -1;
			}
			else if (last > 0)
			{
				menu_flick_set(app, 0, sta, page, 1);
			}
		}
	}

	// Equipment of character c (0-7): scr_hensu[soubi_idx_tbl[slot] + c] for the weapon, the
	// armour and four crystals, an item number, a value below 100 none. The weapon's record is
	// scr_hensu[1694 + c]; a weapon in stock is scr_hensu[1700 + e] = (record << 8) | kind, the
	// weapon being item kind + 100. Records start at 1: an entry with record 0 is free.
	private const int CHR_MAX = 8;
	private const int SOUBI_SLOT_MAX = 6;
	private const int WEP_STOCK_MAX = 150;
	// a weapon record r's parameters (0 exp, 1 +level, 2-5 slot levels, 10-13 slot types,
	// 14 lock) are scr_hensu[WEP_PARAM_STA + r * WEP_PARAM_NUM + parameter]
	private const int WEP_PARAM_STA = 4000;
	private const int WEP_PARAM_NUM = 16;
	private const int WEP_REC_MAX = 125;
	// a weapon slot of type 26 takes any crystal, type element + 27 one of that element
	private const int SLOT_TYPE_ANY = 26;
	private const int SLOT_TYPE_ZOKU = 27;
	// element ranks: scr_hensu[ZOKU_RANK_STA + c + 8 * element], the best crystal level of it
	private const int ZOKU_RANK_STA = 896;
	private const int ZOKU_MAX = 5;
	// skill_data_tbl columns
	private const int SKL_COST = 0;
	private const int SKL_ZOKU = 1;
	private const int SKL_KIND = 2;
	private const int SKL_ALL = 3;
	private const int SKL_RANK = 4;
	private const int SKL_POWER = 5;
	private const int SKL_FIELD = 6;
	private const int SKL_KIND_HEAL = 10;
	// item effects (item_dat_tbl column 2) that act on the whole party or on no one: the use
	// asks yes or no instead of a member
	private static int[] item_party_effect_tbl = { 7, 8, 9, 10, KEY_DIR_7, KEY_DIR_8, KEY_DIR_27, KEY_DIR_28, KEY_DIR_29, KEY_DIR_30, 65, 76 };
	// icons: items, weapons, armour, crystals; slot types from PARA_ICON_PTN on
	private const int ITEM_ICON_PTN = 150;
	private const int PARA_ICON_PTN = 300;

	// a stat of character c (0 max HP, 1 max MP, 2 STR, 3 VIT, 4 INT, 5 SPD) is the sum of its
	// three parts; the first is the base the level and the seeds raise, max HP's base a pair
	// (402 + c, 1123 + c) as HP is
	private static int[][] stat_part_tbl = {
		new int[] { 402, 546, 928 },
		new int[] { 418, 554, 730 },
		new int[] { 474, 562, 936 },
		new int[] { 490, 570, 944 },
		new int[] { 498, 586, 960 },
		new int[] { 506, 578, 952 },
	};
	// the slots as last kept (chr_soubi_keep), by character and slot
	private int[] soubi_keep_tbl = new int[CHR_MAX * SOUBI_SLOT_MAX];

	// a parameter of character c: 6 HP, 8 max HP
	private int chr_para_get(GameLib app, int chr, int para)
	{
		if (para == 6)
		{
			return sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr);
		}
		return get_stat(app, chr, 0, 0);
	}

	// stat of character c: mode 2 its base, otherwise all its parts
	private int get_stat(GameLib app, int chr, int stat, int mode)
	{
		int[] part;
		int val;

		part = stat_part_tbl[stat];
		val = app.scr_hensu[part[0] + chr];
		if (stat == 0)
		{
			val = sint_get2(app, app.scr_hensu, 402 + chr, 1123 + chr);
		}
		if (mode == 2)
		{
			return val;
		}
		return val + app.scr_hensu[part[1] + chr] + app.scr_hensu[part[2] + chr];
	}

	// raises the base of a stat (every caller passes mode 1)
	private void stat_add_set(GameLib app, int chr, int stat, int add, int mode)
	{
		if (stat == 0)
		{
			sint_add2(app, app.scr_hensu, 402 + chr, 1123 + chr, add);
			return;
		}
		app.scr_hensu[stat_part_tbl[stat][0] + chr] += add;
	}

	// where the count of an item is kept
	private int item_cnt_idx(int item)
	{
		if (item < (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX)
		{
			return 720 + item;
		}
		return 600 + item - (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX;
	}

	// how many of an item: mode 0 all, mode 1 those not equipped
	private int get_have_item_num(GameLib app, int item, int mode)
	{
		int num;
		int chr;
		int slot;

		num = app.scr_flg[item_cnt_idx(item)];
		if (mode != 0 || item < (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR)
		{
			return num;
		}
		for (chr = 0; chr < CHR_MAX; chr++)
		{
			for (slot = 1; slot < SOUBI_SLOT_MAX; slot++)
			{
				if (app.scr_hensu[soubi_idx_tbl[slot] + chr] == item)
				{
					num++;
				}
			}
		}
		return num;
	}

	// Mode 0 uses up item_chk_cnt of an item (1 when not set), mode 1 gets one; a weapon got
	// goes to the stock with a record of its own.
	private void item_chk(GameLib app, int item, int mode)
	{
		int cnt;
		int idx;

		cnt = app.item_chk_cnt > 0 ? app.item_chk_cnt : 1;
		app.item_chk_cnt = 0;
		if (mode != 0 && (item_dat_tbl[item][0] & (int)ITEM_STATUS.ITEM_STATUS_WP) != 0)
		{
			wep_stock_add(app, wep_rec_new(app), item);
			return;
		}
		idx = item_cnt_idx(item);
		if (mode == 0)
		{
			app.scr_flg[idx] = (sbyte)Math.Max(app.scr_flg[idx] - cnt, 0);
		}
		else
		{
			app.scr_flg[idx] = (sbyte)Math.Min(app.scr_flg[idx] + 1, (int)ITM_HAVE_MAX.ITM_HAVE_MAX_NUM3);
		}
	}

	// the item page's list: the items held, rows x cols a page; keep_csr keeps the cursor on
	// the list, otherwise it goes to the top
	private void item_reset(GameLib app, int rows, int cols, int keep_csr)
	{
		int i;
		int page;

		app.have_item_list_max = 0;
		for (i = 0; i < (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON; i++)
		{
			if (app.scr_flg[720 + i] > 0)
			{
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
		page = rows * cols;
		if (keep_csr == 0)
		{
			app.itemIdx = 0;
			app.itemIdxSta = 0;
		}
		if (app.itemIdx >= app.have_item_list_max)
		{
			app.itemIdx = Math.Max(app.have_item_list_max - 1, 0);
		}
		if (app.itemIdxSta > app.itemIdx)
		{
			app.itemIdxSta = app.itemIdx / page * page;
		}
	}

	// the first free stock entry, -1 none
	private int wep_stock_free(GameLib app)
	{
		int e;

		for (e = 0; e < WEP_STOCK_MAX; e++)
		{
			if (getParaNumHaveWepList(app, e) == 0)
			{
				return e;
			}
		}
		return -1;
	}

	private void wep_stock_add(GameLib app, int rec, int item)
	{
		int e;

		e = wep_stock_free(app);
		if (e >= 0)
		{
			setHaveWepList(app, e, item - (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON, rec);
		}
	}

	// a record no weapon uses, its parameters cleared
	private int wep_rec_new(GameLib app)
	{
		int rec;
		int i;
		bool used;

		for (rec = 1; rec < WEP_REC_MAX; rec++)
		{
			used = false;
			for (i = 0; i < WEP_STOCK_MAX && !used; i++)
			{
				used = getParaNumHaveWepList(app, i) == rec;
			}
			for (i = 0; i < CHR_MAX && !used; i++)
			{
				used = app.scr_hensu[1694 + i] == rec && app.scr_hensu[514 + i] >= 100;
			}
			if (!used)
			{
				Array.Clear(app.scr_hensu, WEP_PARAM_STA + rec * WEP_PARAM_NUM, WEP_PARAM_NUM);
				return rec;
			}
		}
		return 0;
	}

	private int get_wep_param(GameLib app, int rec, int para)
	{
		return app.scr_hensu[WEP_PARAM_STA + rec * WEP_PARAM_NUM + para];
	}

	private void set_wep_param(GameLib app, int rec, int para, int val)
	{
		app.scr_hensu[WEP_PARAM_STA + rec * WEP_PARAM_NUM + para] = val;
	}

	// the slots a weapon has
	private int get_wep_slot_num(GameLib app, int rec)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < 4; i++)
		{
			if (get_wep_param(app, rec, 10 + i) != 0)
			{
				num++;
			}
		}
		return num;
	}

	// ATK of character c's weapon: mode 2 only what its +level adds
	private int get_equ_wep_atk(GameLib app, int chr, int mode)
	{
		int wep;
		int add;

		wep = app.scr_hensu[514 + chr];
		if (wep < (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
		{
			return 0;
		}
		add = get_wep_param(app, app.scr_hensu[1694 + chr], 1);
		if (mode == 2)
		{
			return add;
		}
		return wep_str_tbl[wep - (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON] + add;
	}

	// Puts item into slot of character c; 9999 empties it. The weapon comes as
	// (record << 16) | item (raw: the item alone, its record left as it is). keep 0 moves the
	// items between the bag (or the stock) and the slot, keep 1 only sets the slot (a preview,
	// or a weapon off for a moment); mode 2 throws the old item away. stock_idx: every caller
	// passes -1, the weapon is found in the stock by its record.
	private void item_soubi_sub(GameLib app, int slot, int item, int chr, int stock_idx, int keep, int mode, bool raw)
	{
		int idx;
		int old;
		int rec;
		int e;

		idx = soubi_idx_tbl[slot] + chr;
		old = app.scr_hensu[idx];
		rec = item == 9999 ? 0 : item >> 16;
		item = item == 9999 ? -1 : item & 0xFFFF;
		if (keep == 0)
		{
			if (old >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON && mode != 2)
			{
				if (slot == 0)
				{
					wep_stock_add(app, app.scr_hensu[1694 + chr], old);
				}
				else
				{
					item_chk(app, old, 1);
				}
			}
			if (item >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
			{
				if (slot == 0)
				{
					for (e = 0; e < WEP_STOCK_MAX; e++)
					{
						if (app.scr_hensu[1700 + e] == (rec << 8 | (item - (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)))
						{
							del_have_wep_item_list(app, e, 0);
							break;
						}
					}
				}
				else
				{
					item_chk(app, item, 0);
				}
			}
		}
		app.scr_hensu[idx] = item;
		if (slot == 0 && !raw)
		{
			app.scr_hensu[1694 + chr] = rec;
		}
	}

	private void item_soubi(GameLib app, int slot, int item, int chr, int stock_idx, int keep)
	{
		item_soubi_sub(app, slot, item, chr, stock_idx, keep, 1, false);
	}

	// The list of what a slot can take: the weapons in stock (their stock entries), the armour
	// or the crystals held, then 9999 "remove" when character c (-1: no one) wears something.
	private void soubi_list_set(GameLib app, int chr, int slot)
	{
		int i;
		int sta;
		int end;

		app.have_item_list_max = 0;
		if (slot == 0)
		{
			for (i = 0; i < WEP_STOCK_MAX; i++)
			{
				if (getParaNumHaveWepList(app, i) != 0)
				{
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
		else
		{
			sta = (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR;
			end = (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2;
			if (slot >= 2)
			{
				sta = end;
				end = (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX;
			}
			for (i = sta; i < end; i++)
			{
				if (app.scr_flg[720 + i] > 0)
				{
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
		if (chr >= 0 && app.scr_hensu[soubi_idx_tbl[slot] + chr] >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
		{
			app.have_item_list[app.have_item_list_max++] = 9999;
		}
	}

	// nonzero: the member of party slot can't take the crystal, being already fitted with it
	private int chr_soubi_chk(GameLib app, int party_slot, int item)
	{
		int chr;
		int i;

		chr = app.scr_hensu[269 + party_slot];
		for (i = 2; i < SOUBI_SLOT_MAX; i++)
		{
			if (app.scr_hensu[soubi_idx_tbl[i] + chr] == item)
			{
				return 1;
			}
		}
		return 0;
	}

	// whether crystal slot ring of character c's weapon takes item: 1 yes, 0 not its element,
	// -1 the slot's level is too low
	private int ace_fit_chk(GameLib app, int chr, int ring, int item)
	{
		int rec;
		int type;

		if (item < (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2 || item >= (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX)
		{
			return 1;
		}
		if (app.scr_hensu[514 + chr] < (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
		{
			return 0;
		}
		rec = app.scr_hensu[1694 + chr];
		type = get_wep_param(app, rec, 10 + ring);
		if (type != SLOT_TYPE_ANY && item_dat_tbl[item][1] != type - SLOT_TYPE_ZOKU)
		{
			return 0;
		}
		if (ace_use_skill_type_tbl[item - (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2][1] > get_wep_param(app, rec, 2 + ring))
		{
			return -1;
		}
		return 1;
	}

	private int ring_soubi_ok_chk(GameLib app, int party_slot, int ring, int item)
	{
		return ace_fit_chk(app, app.scr_hensu[269 + party_slot], ring, item);
	}

	// the crystals character c's weapon no longer takes go back to the bag
	private void remove_ace_chk(GameLib app, int chr)
	{
		int i;

		for (i = 0; i < 4; i++)
		{
			if (app.scr_hensu[soubi_idx_tbl[2 + i] + chr] >= (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2 && ace_fit_chk(app, chr, i, app.scr_hensu[soubi_idx_tbl[2 + i] + chr]) != 1)
			{
				item_soubi_sub(app, 2 + i, 9999, chr, -1, 0, 1, false);
			}
		}
	}

	// character c's element ranks anew from the crystals fitted
	private void ace_skill_reset(GameLib app, int chr)
	{
		int i;
		int item;
		int zoku;
		int lv;

		for (i = 0; i < ZOKU_MAX; i++)
		{
			app.scr_hensu[ZOKU_RANK_STA + chr + 8 * i] = 0;
		}
		for (i = 2; i < SOUBI_SLOT_MAX; i++)
		{
			item = app.scr_hensu[soubi_idx_tbl[i] + chr];
			if (item < (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2)
			{
				continue;
			}
			zoku = item_dat_tbl[item][1];
			lv = ace_use_skill_type_tbl[item - (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2][1];
			if (lv > app.scr_hensu[ZOKU_RANK_STA + chr + 8 * zoku])
			{
				app.scr_hensu[ZOKU_RANK_STA + chr + 8 * zoku] = lv;
			}
		}
	}

	// whether character c's element ranks give the skill: 1 yes
	private int chr_zoku_chk(GameLib app, short chr, short skill)
	{
		int rank;

		rank = app.scr_hensu[ZOKU_RANK_STA + chr + 8 * skill_data_tbl[skill][SKL_ZOKU]];
		return rank > 0 && rank >= skill_data_tbl[skill][SKL_RANK] ? 1 : 0;
	}

	// the skills character c's crystals give, into have_item_list (of element zoku, 0 all);
	// mode 0 is the menu's, the only one
	private void use_skill_list_set(GameLib app, int mode, int chr, int zoku)
	{
		int i;

		app.have_item_list_max = 0;
		for (i = 0; i < skill_data_tbl.Length; i++)
		{
			if (chr_zoku_chk(app, (short)chr, (short)i) != 0 && (zoku == 0 || skill_data_tbl[i][SKL_ZOKU] == zoku))
			{
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	}

	// item effects (item_dat_tbl column 2): 1-10 heal HP (7-10 the whole party), 11-16 heal MP,
	// 17-22 heal both (21-22 the whole party), 69-72 fill the skill gauge
	private short[] item_heal_hp_add_tbl = { 30, 120, 400, 1000, 3000, 9999, 30, 120, 400, 9999 };
	private short[] item_heal_mp_add_tbl = { 15, 50, 150, 999, 300, 999 };
	private int[][] item_heal_hmp_add_tbl = {
		new int[] { 100, 300, 9999, 100, 300, 9999 },
		new int[] { 30, 100, 999, 30, 100, 999 },
	};
	private short[] item_skill_gage_add_tbl = { 10, 25, 50, 100 };

	private string[] skill_name_tbl = { "ファイア", "アイス", "ヒール", "ヒールオール", "キュア" };
	private string[] e_skill_name_tbl = { "Fire", "Ice", "Heal", "Heal All", "Cure" };

	// quests 0-2 the story, 3-5 asked for in the towns; scr_flg[400 + quest] 0 not taken,
	// 1 under way, 2 done, 3 to be taken again
	private string[] quest_name_tbl = { "旅立ち", "苔むした洞窟", "精霊の神殿", "井戸の水", "迷子の猫", "スライム退治" };
	private string[] e_quest_name_tbl = { "Setting Out", "The Mossy Cave", "The Spirit Shrine", "Water from the Well", "The Lost Cat", "Slime Hunt" };
	// a story quest: its lines; a town quest: who asks, where, three lines, the reward in two
	private string[][] quest_setumei_tbl = {
		new string[] { "精霊の声が途絶えた。", "町長が%Nを呼んでいる。" },
		new string[] { "洞窟の奥に精霊の手がかりがあるという。", "苔むした洞窟へ向かおう。" },
		new string[] { "精霊の神殿を目指そう。" },
		new string[] { "宿屋の主人", "アルデンの町", "井戸の水がにごっている。", "井戸の底を調べてほしい。", "", "５０Ｇ", "", "" },
		new string[] { "少女", "ブライトウォーター", "飼い猫がいなくなった。", "町のどこかにいるはず。", "", "やくそう", "", "" },
		new string[] { "衛兵", "エルドマーク", "スライムが増えて困っている。", "５匹退治してほしい。", "", "１００Ｇ", "", "" },
	};
	private string[][] e_quest_setumei_tbl = {
		new string[] { "The spirits have fallen silent.", "The mayor wants to see %N." },
		new string[] { "A clue to the spirits lies deep in the cave.", "Head for the Mossy Cave." },
		new string[] { "Make for the Spirit Shrine." },
		new string[] { "Innkeeper", "Alden", "The well water is murky.", "Look at the bottom of the well.", "", "50G", "", "" },
		new string[] { "Girl", "Brightwater", "Her cat has gone missing.", "It must be somewhere in town.", "", "Herb", "", "" },
		new string[] { "Guard", "Eldmark", "The slimes are multiplying.", "Please defeat five of them.", "", "100G", "", "" },
	};
	// in a quest's text, the hero's name
	private const string PNAME_MARK = "%N";
	// the order quests are listed in: the story's from 0, the towns' from QUEST_SUB_STA
	private const int QUEST_SUB_STA = 89;
	private short[] quest_narabi_tbl;
	// a quest with a count: {quest, flag set while counting, how many, flag counting them}
	private int[,] sub_quest_mon_cnt = { { 5, 450, 5, 451 } };
	// the monster each row counts (mon_name_tbl): the slime
	private int[] sub_quest_mon_no = { 0 };

	private string[] rireki_str_tbl = {
		"獲得した魔石", "獲得した濡れ羽", "獲得した金貨", "開けた宝箱", "作った回復薬", "作ったレア薬",
		"倒したブーンゴ", "たまごの最大所持数", "捕獲したモンスター", "倒したレアモンスター", "倒した捕獲済みモンスター",
		"最高コンボ数（捕獲）", "最高コンボ数", "最大ダメージ", "手に入れた地図情報", "宝箱",
	};
	private string[] e_rireki_str_tbl = {
		"Magic stones found", "Wet feathers found", "Gold coins found", "Chests opened", "Potions made", "Rare potions made",
		"Boongos defeated", "Most eggs held", "Monsters caught", "Rare monsters defeated", "Caught monsters defeated",
		"Best combo (catching)", "Best combo", "Highest damage", "Map information found", "Treasure chests",
	};

	// {x, width, pitch} of a row of 1, 2 or 3 answer buttons
	private int[,] sel_btn_pos_tbl = { { 325, 310, 0 }, { 162, 310, 320 }, { 12, 300, 310 } };
	// each character's first face pattern
	private int[] menu_bup_start_tbl = { 400, 410, 420, 430, 440, 450 };

	partial void menu_tables_init()
	{
		int i;

		soubi_idx_tbl = new int[] { 514, 522, 530, 466, 594, 1219 };
		zoku_icon_tbl = new int[] { 130, 131, 132, 133, 134 };
		key_idx_flg_tbl = new long[64];
		for (i = 0; i < key_idx_flg_tbl.Length; i++)
		{
			key_idx_flg_tbl[i] = 1L << i;
		}
		// cost, element, kind (2 attack, 10 heal, 11 cure), all, rank, power, on the field,
		// percent, effects (3.cs: 19 cures all ailments), three unused
		skill_data_tbl = new short[][] {
			new short[] { 3, 1, 2, 0, 1, 20, 0, 0, 0, 0, 0, 0, 0 },
			new short[] { 3, 2, 2, 0, 1, 20, 0, 0, 0, 0, 0, 0, 0 },
			new short[] { 4, 3, 10, 0, 1, 30, 1, 0, 0, 0, 0, 0, 0 },
			new short[] { 10, 3, 10, 1, 2, 30, 1, 0, 0, 0, 0, 0, 0 },
			new short[] { 3, 3, 11, 0, 1, 0, 1, 0, KEY_DIR_5, 0, 0, 0, 0 },
		};
		quest_narabi_tbl = new short[QUEST_SUB_STA + 3];
		for (i = 0; i < quest_narabi_tbl.Length; i++)
		{
			quest_narabi_tbl[i] = -1;
		}
		for (i = 0; i < 3; i++)
		{
			quest_narabi_tbl[i] = (short)i;
			quest_narabi_tbl[QUEST_SUB_STA + i] = (short)(3 + i);
		}
		// rows up to the custom page's last question
		menu_sel_str_tbl = new string[CUSTOM_SEL_REBIRTH + 1][];
		e_menu_sel_str_tbl = new string[CUSTOM_SEL_REBIRTH + 1][];
		menu_sel_ans_str_tbl = new string[CUSTOM_SEL_REBIRTH + 1][];
		e_menu_sel_ans_str_tbl = new string[CUSTOM_SEL_REBIRTH + 1][];
		menu_sel_str_tbl[MENU_SEL_ARENA] = new string[] { "闘技場へ移動しますか？" };
		e_menu_sel_str_tbl[MENU_SEL_ARENA] = new string[] { "Go to the arena?" };
		menu_sel_ans_str_tbl[MENU_SEL_ARENA] = new string[] { "いいえ", "はい" };
		e_menu_sel_ans_str_tbl[MENU_SEL_ARENA] = new string[] { "No", "Yes" };
		menu_sel_str_tbl[10] = new string[] { "誰に使いますか？" };
		e_menu_sel_str_tbl[10] = new string[] { "Use it on whom?" };
		menu_sel_str_tbl[11] = new string[] { "全員に使いますか？" };
		e_menu_sel_str_tbl[11] = new string[] { "Use it on the whole party?" };
		menu_sel_ans_str_tbl[11] = menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		e_menu_sel_ans_str_tbl[11] = e_menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		menu_sel_ans_str_tbl[KEY_DIR_15] = new string[] { "メイン", "サブ" };
		e_menu_sel_ans_str_tbl[KEY_DIR_15] = new string[] { "Main", "Sub" };
		// rows 36 and 56 are each read by two questions: a plain confirmation
		menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_36] = new string[] { "よろしいですか？" };
		e_menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_36] = new string[] { "Is this all right?" };
		menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_36] = menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		e_menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_36] = e_menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_56] = menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_36];
		e_menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_56] = e_menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_36];
		menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_56] = menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		e_menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_56] = e_menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_57] = new string[] { "を", "どうしますか？" };
		e_menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_57] = new string[] { ":", "What will you do with it?" };
		menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_57] = new string[] { "キャンセル", "装備する", "スキル" };
		e_menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_57] = new string[] { "Cancel", "Equip", "Skills" };
		menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_63] = new string[] { "使いますか？" };
		e_menu_sel_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_63] = new string[] { "Use it?" };
		menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_63] = menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		e_menu_sel_ans_str_tbl[(int)MENU_SEL_STR.MENU_SEL_STR_63] = e_menu_sel_ans_str_tbl[MENU_SEL_ARENA];
		// by character: three lines under the headings, height, weight
		personal_data_idx = new string[] { "出身", "好きなもの", "ひとこと" };
		e_personal_data_idx = new string[] { "From", "Likes", "In a word" };
		personal_data = new string[,] {
			{ "アルデンの町", "朝の散歩", "夢の続きが気になる。", "172", "64kg" },
			{ "アルデンの町", "古い本", "魔法なら任せて。", "158", "46kg" },
			{ "北の山里", "大盛りの食事", "力仕事なら任せろ。", "190", "98kg" },
			{ "ブライトウォーター", "花", "みんなを癒やしたい。", "161", "49kg" },
			{ "エルドマーク", "速い馬", "一番乗りは譲らない。", "176", "62kg" },
			{ "不明", "星空", "……。", "155", "44kg" },
		};
		e_personal_data = new string[,] {
			{ "Alden", "Morning walks", "Wonders how the dream goes on.", "172", "64kg" },
			{ "Alden", "Old books", "Leave the magic to her.", "158", "46kg" },
			{ "A northern mountain village", "Big meals", "Leave the heavy work to him.", "190", "98kg" },
			{ "Brightwater", "Flowers", "Wants to heal everyone.", "161", "49kg" },
			{ "Eldmark", "Fast horses", "Never lets anyone get there first.", "176", "62kg" },
			{ "Unknown", "Starry skies", "...", "155", "44kg" },
		};
	}

	// the party slot of character c, -1 out of the party
	private int btl_narabi_idx_get(GameLib app, int chr)
	{
		int i;

		for (i = 0; i < app.player_max; i++)
		{
			if (app.scr_hensu[269 + i] == chr)
			{
				return i;
			}
		}
		return -1;
	}

	// the MP a skill costs its caster: what the skill says, nothing of the game lowers it
	private int ace_shouhi_sp_get(GameLib app, int btl_idx, short cost, int skill)
	{
		return cost;
	}

	// what a healing skill restores, from the caster's INT; 0 for a skill that doesn't heal
	private int heel_hp_damage_get(GameLib app, int int_val, int skill, int btl_idx)
	{
		if (skill_data_tbl[skill][SKL_KIND] != SKL_KIND_HEAL)
		{
			return 0;
		}
		return skill_data_tbl[skill][SKL_POWER] + int_val / 2;
	}

	// a skill used fills its caster's skill gauge (EP) by one
	private void bskill_exp_add(GameLib app, int btl_idx, int skill)
	{
		int chr;

		chr = app.scr_hensu[269 + btl_idx];
		if (app.scr_hensu[800 + chr] < app.scr_hensu[792 + chr])
		{
			app.scr_hensu[800 + chr]++;
		}
	}

	// nonzero: the member may come down from floating; nothing of the game keeps one up
	private int fly_down_chk(GameLib app, int btl_idx)
	{
		return 1;
	}

	// whether character chr can use the skill now: 0 yes, 1 no (not on the field
	// (mode 0), or too little MP)
	private int skill_use_chk(GameLib app, int chr, int skill, int mp, int mode)
	{
		if (mode == 0 && skill_data_tbl[skill][SKL_FIELD] == 0)
		{
			return 1;
		}
		if (mp < ace_shouhi_sp_get(app, btl_narabi_idx_get(app, chr), skill_data_tbl[skill][SKL_COST], skill))
		{
			return 1;
		}
		return 0;
	}

	// a record's count (two entries), up by add
	private void Update_Counter(GameLib app, int idx, int add)
	{
		sint_add(app, app.scr_hensu, idx, add);
	}

	// An achievement whose record (idx) rose: this build has no achievements service to tell.
	private void trophy_data_chk(GameLib app, int idx)
	{
	}

	// The records page's button to the achievements of the sign-in service: there is no such
	// service here (game_center_ctrl), so no button shows and none is pressed.
	private void gpg_key_init(GameLib app)
	{
	}

	private void gpg_key_ctrl(GameLib app)
	{
	}

	private void gpg_key_draw(GameLib app)
	{
	}

	// the party members in battle no item or skill can reach (empty slots)
	private int jyogai_chk(GameLib app, int mode)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < app.btl_ply_max; i++)
		{
			if (app.scr_hensu[269 + i] < 0)
			{
				num++;
			}
		}
		return num;
	}

	// the hero's name for its mark in a text
	private string get_pname_chg(GameLib app, string str)
	{
		return str.Replace(PNAME_MARK, get_chr_name(app, 0));
	}

	// a description's marks: the hero's name is the only one
	private string get_quest_setumei_chg(GameLib app, string str)
	{
		return get_pname_chg(app, str);
	}

	// The quests of a kind (0 the story's, 1 the towns') taken so far, into have_item_list in
	// their order.
	private void set_quest_list(GameLib app, int kind)
	{
		int i;
		int sta;
		int end;
		int no;

		sta = kind == 0 ? 0 : QUEST_SUB_STA;
		end = kind == 0 ? QUEST_SUB_STA : quest_narabi_tbl.Length;
		app.have_item_list_max = 0;
		for (i = sta; i < end; i++)
		{
			no = quest_narabi_tbl[i];
			if (no >= 0 && app.scr_flg[400 + no] != 0)
			{
				app.have_item_list[app.have_item_list_max++] = (short)no;
			}
		}
	}

	// the list's entry to show first: the first quest under way; for the story's the last one
	// when none is, -1 when the list is empty or (the towns') none is under way
	private int get_top_quest_no(GameLib app)
	{
		int i;

		for (i = 0; i < app.have_item_list_max; i++)
		{
			if (app.scr_flg[400 + app.have_item_list[i]] == 1)
			{
				return i;
			}
		}
		if (app.show_quest == 0)
		{
			return app.have_item_list_max - 1;
		}
		return -1;
	}

	// the next quest under way after entry from, going round the list by step; -1 none (every
	// caller passes 0 for mode)
	private int get_quest_no_end_num(GameLib app, int mode, int from, int step)
	{
		int i;
		int idx;

		for (i = 1; i < app.have_item_list_max; i++)
		{
			idx = ((from + i * step) % app.have_item_list_max + app.have_item_list_max) % app.have_item_list_max;
			if (app.scr_flg[400 + app.have_item_list[idx]] == 1)
			{
				return idx;
			}
		}
		return -1;
	}

	// the treasure chests of an area
	private int map_item_max_get(GameLib app, int area)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < map_item_max_tbl[area].Length; i++)
		{
			if (map_item_max_tbl[area][i] > 0)
			{
				num += map_item_max_tbl[area][i];
			}
		}
		return num;
	}

	private int get_item_icon(int item)
	{
		if (item < (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
		{
			return ITEM_ICON_PTN;
		}
		if (item < (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR)
		{
			return ITEM_ICON_PTN + 1;
		}
		if (item < (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2)
		{
			return ITEM_ICON_PTN + 2;
		}
		return ITEM_ICON_PTN + 3;
	}

	// a skill's icon is its element's
	private int get_skill_icon(int skill)
	{
		return zoku_icon_tbl[skill_data_tbl[skill][SKL_ZOKU]];
	}

	// a slot type's icon (type - 1), and its size at base percent: all one size
	private int getPtnNum_para_icon_tbl(int type_idx)
	{
		return PARA_ICON_PTN + type_idx;
	}

	private int getPtnScale_para_icon_tbl(int type_idx, int base_scale)
	{
		return base_scale;
	}

	// how many of the status icons stat_darw_list shows the bits take
	private int st_icon_draw_num_get(GameLib app, int stat, int mode)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < stat_darw_list.Length; i++)
		{
			if ((stat & stat_darw_list[i]) != 0)
			{
				num++;
			}
		}
		return num;
	}

	// The slots of every character as they stand, before the frame's step (keep_data_chk_start).
	private void chr_soubi_keep(GameLib app)
	{
		int chr;
		int slot;

		for (chr = 0; chr < CHR_MAX; chr++)
		{
			for (slot = 0; slot < SOUBI_SLOT_MAX; slot++)
			{
				soubi_keep_tbl[chr * SOUBI_SLOT_MAX + slot] = app.scr_hensu[soubi_idx_tbl[slot] + chr];
			}
		}
	}

	// after the step: a slot holding what its kind can't (not a weapon in the weapon slot...)
	// gets back what chr_soubi_keep kept
	private void ijyou_soubi_chk(GameLib app)
	{
		int chr;
		int slot;
		int item;
		int sta;
		int end;

		for (chr = 0; chr < CHR_MAX; chr++)
		{
			for (slot = 0; slot < SOUBI_SLOT_MAX; slot++)
			{
				item = app.scr_hensu[soubi_idx_tbl[slot] + chr];
				sta = slot == 0 ? (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON : slot == 1 ? (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR : (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2;
				end = slot == 0 ? (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR : slot == 1 ? (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2 : (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX;
				if (item >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON && (item < sta || item >= end))
				{
					app.scr_hensu[soubi_idx_tbl[slot] + chr] = soubi_keep_tbl[chr * SOUBI_SLOT_MAX + slot];
				}
			}
		}
	}

	// the status page's portrait: character c's picture (image 4, menu_stat_img_set) in one of
	// its four frames
	private void menu_bup_draw(GameLib app, int x, int y, int chr, int frame, int mode, int alpha)
	{
		SprReqSub(shared_data.all_img[4], x, y, frame * BUP_W, 0, BUP_W, BUP_H, 0, 0, 100, 100, 0, -1, 0, alpha, 100);
	}

	// Character c's face pattern (face 0-3); shade 1 darkens it (knocked out), 2 lights it (the
	// member chosen). The callers' size and position modes draw it one way here.
	private void menu_bup_draw_sub(GameLib app, int x, int y, int chr, int size, int face, int shade, int mode, int extra)
	{
		int bright;

		if (chr < 0)
		{
			return;
		}
		bright = 100;
		if (shade == 1)
		{
			bright = 50;
		}
		draw_ptn_sub2(app, menu_bup_start_tbl[chr] + face, x, y, 100, 100, 0, 100, bright, 0, 0, 0, 0, 0, 0);
		if (shade == 2)
		{
			window_draw(app, x, y, 90, 66, SYS_KEY_BUTTON_ON, 11, 100);
		}
	}

	private void menu_bup_img_delete(GameLib app)
	{
		menu_bup_img_reset(app);
	}

	// The faces of the party row are patterns of the image all screens share: there is no
	// picture of their own to let go of on the way back to battle.
	private void menu_bup_sub_img_del(GameLib app)
	{
	}

	// character c's portrait is read two frames on (menu_ctrl counts menu_stat_img_set_flg down)
	private void menu_stat_img_set(GameLib app, int chr)
	{
		menu_stat_img_set_flg = (sbyte)(2 << 4 | chr & KEY_DIR_1);
	}

	// the paid points (kind 0) at x, y: their icon and the count, right-aligned at x
	private void menu_ckpt_item_draw(GameLib app, int kind, int x, int y, int digits, int extra, int flags)
	{
		draw_ptn(app, 277, x - 140, y - 10);
		__setColor(app, 0xffffff);
		draw_kazu_str_sub(app, sint_get(app, app.kakin_hensu, 0), digits, x, y, 1, flags, 0);
	}

	// Party slot's member in the row under an item or skill use: name, HP and MP, lit when
	// chosen; the member answers a tap (key 14 + slot) while the use wants one.
	private void ply_stat_one_draw(GameLib app, int x, int y, int slot, int mode, int lit)
	{
		int chr;

		chr = app.scr_hensu[269 + slot];
		if (chr < 0)
		{
			return;
		}
		window_draw(app, x, y, 150, 92, lit != 0 ? 0x4010 : 4, lit != 0 ? 4 : 1, 100);
		__setColor(app, lit != 0 ? 0xffff00 : 0xffffff);
		drawString_sub(app, get_chr_name(app, chr), x + 8, y + 6, 0, 18);
		__setColor(app, 0xffffff);
		drawString_sub(app, "HP", x + 8, y + 34, 0, 16);
		draw_kazu_str_sub(app, chr_para_get(app, chr, 6), 1, x + 130, y + 34, 1, 8, 16);
		drawString_sub(app, "MP", x + 8, y + 60, 0, 16);
		draw_kazu_str_sub(app, app.scr_hensu[410 + chr], 1, x + 130, y + 60, 1, 8, 16);
		if (app.item_use_mode == (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM1 || app.item_use_mode == (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM3)
		{
			sys_key_req(14 + slot, x, y, 150, 92, 1, 2);
		}
	}

	// The party in a strip from x: face, HP and MP of each, 188 apart; mode 1 is the battle's,
	// its values the battle's.
	private void ply_stat_one_draw_sub(GameLib app, int x, int y, int mode)
	{
		int i;
		int chr;
		int num;
		int hp;
		int hp_max;
		int mp;
		int mp_max;
		int px;

		num = mode == 1 ? app.btl_ply_max : app.player_max;
		for (i = 0; i < num; i++)
		{
			chr = app.scr_hensu[269 + i];
			if (chr < 0)
			{
				continue;
			}
			if (mode == 1)
			{
				hp = app.btl_chr_hp[i];
				hp_max = app.btl_chr_hp_max[i];
				mp = app.btl_chr_sp[i];
				mp_max = app.btl_chr_sp_max[i];
			}
			else
			{
				hp = chr_para_get(app, chr, 6);
				hp_max = chr_para_get(app, chr, 8);
				mp = app.scr_hensu[410 + chr];
				mp_max = get_stat(app, chr, 1, 0);
			}
			px = x + i * 188;
			menu_bup_draw_sub(app, px + 16, y + 8, chr, 0, 0, hp <= 0 ? 1 : 0, 0, -1);
			__setColor(app, 0xffffff);
			draw_kazu_str_sub(app, hp, 1, px + 170, y + 14, 1, 8, 16);
			stat_gage_draw(app, hp, hp_max, px + 80, y + 38, 0);
			draw_kazu_str_sub(app, mp, 1, px + 170, y + 50, 1, 8, 16);
			stat_gage_draw(app, mp, mp_max, px + 80, y + 74, 1);
		}
	}

	// The shop's word on an item for character c: ATK (weapon) or DEF (armour) it would give
	// against what c has on, or whether c's weapon takes the crystal (mode 2); a mode from 150
	// is a weapon of the stock being sold.
	private void soubi_para_draw(GameLib app, int chr, short item, int x, int y, int mode)
	{
		int now;
		int val;
		int i;
		string str;

		if (mode == 2)
		{
			val = 0;
			for (i = 0; i < 4; i++)
			{
				if (ace_fit_chk(app, chr, i, item) == 1)
				{
					val = 1;
				}
			}
			__setColor(app, val != 0 ? 0x00ffff : 0x808080);
			drawString_sub(app, val != 0 ? "○" : "×", x + 60, y + 66, 9);
			return;
		}
		val = getItemPara(app, item, 0);
		if (mode == 1)
		{
			now = getItemPara(app, app.scr_hensu[522 + chr], 0);
		}
		else
		{
			now = get_equ_wep_atk(app, chr, 0);
			if (mode >= 150)
			{
				val += get_wep_param(app, getParaNumHaveWepList(app, mode - 150), 1);
			}
		}
		str = "＝";
		__setColor(app, 0xffffff);
		if (val > now)
		{
			str = "↑";
			__setColor(app, 0x00ffff);
		}
		else if (val < now)
		{
			str = "↓";
			__setColor(app, 0xff432e);
		}
		drawString_sub(app, str, x + 60, y + 66, 9);
	}

	// the equipment list's button to a crystal's skills (key), none for idx -1
	private void skill_chk_btn_draw(GameLib app, int x, int y, int idx, int key)
	{
		if (idx < 0)
		{
			return;
		}
		draw_ptn_key_sub(app, japan ? "スキル" : "Skills", x, y - 60, 180, 56, key, 0, -1, 0);
	}

	// a skill in a list cell: icon, name, MP cost (alpha -3 greyed)
	private void skill_data_draw(GameLib app, int x, int y, int party_slot, int skill, int alpha)
	{
		draw_ptn_sub2(app, get_skill_icon(skill), x + 23, y + 3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
		drawString_sub(app, japan ? skill_name_tbl[skill] : e_skill_name_tbl[skill], x + 90, y + 11, 8);
		drawString_sub(app, "MP", x + 270, y + 11, 8);
		draw_kazu_str_sub(app, skill_data_tbl[skill][SKL_COST], 1, x + 360, y + 11, 1, 8, 2);
	}

	// A weapon's name and +level: stock entry e, or from 150 the weapon character e - 150 has
	// on; gray 1 greys it.
	private void wep_name_draw(GameLib app, int entry, int x, int y, int gray, int flags)
	{
		if (gray != 0)
		{
			__setColor(app, 0x808080);
		}
		drawString_sub(app, get_have_wep_name_code(app, entry, 0), x, y, flags);
	}

	// a weapon record's crystal slots: icon and level of each, left to right
	private void wep_option_draw(GameLib app, int x, int y, int rec, int mode)
	{
		int i;
		int j;
		int type;

		j = 0;
		for (i = 0; i < 4; i++)
		{
			type = get_wep_param(app, rec, 10 + i);
			if (type == 0)
			{
				continue;
			}
			draw_ptn_sub(app, getPtnNum_para_icon_tbl(type - 1), x + j * 60, y, getPtnScale_para_icon_tbl(type - 1, 50), getPtnScale_para_icon_tbl(type - 1, 50), 0);
			draw_kazu_str_sub(app, get_wep_param(app, rec, 2 + i), 1, x + j * 60 + 34, y + 12, 1, 8, 12);
			j++;
		}
	}

	// what a page of mine does on back: the top screen again, its cursor on the page
	private void menu_page_ret(GameLib app)
	{
		app.sftKeyChg2 = 0;
		app.sub_cock_draw_cancel_flg = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1);
		kill_menu();
	}

	// Input of a list of max entries, rows x cols a page from sta, the cursor on idx: the page
	// tabs, a drag, the cells (keys 14 on: a second tap on one chooses it) and the cursor.
	// Nonzero: chosen.
	private int menu_list_ctrl(GameLib app, ref int idx, ref int sta, int max, int rows, int cols)
	{
		int page;
		int last;
		int res;
		int cell;
		int old_sta;
		int decide;

		decide = 0;
		page = rows * cols;
		last = Math.Max(max - 1, 0) / page * page;
		res = menu_flick_chk(app, sta, last);
		if (res == 0)
		{
			res = page_window_touch_ctrl(app, 0, 0, 0, 0, (max + page - 1) / page, sta / page);
			if (res > 0)
			{
				if (res - 1 != sta / page)
				{
					snd_req_sub(app, KEY_DIR_9, 1);
					menu_flick_set(app, res - 1, sta, page, 0);
				}
				else
				{
					page_window_touch_init(app);
				}
			}
		}
		else if (res == 2)
		{
			menu_flick_set(app, 0, sta, page, 1);
		}
		else if (res == 3)
		{
			menu_flick_set(app, last / page, sta, page, 1);
		}
		if (res == 0)
		{
			cell = get_tap_key_idx(app.joyTrg, 14, page);
			if ((app.joyCnt & 1225L) == 0 && cell >= 0 && sta + cell < max)
			{
				if (sta + cell != idx)
				{
					snd_req_sub(app, KEY_DIR_8, 1);
					idx = sta + cell;
				}
				else
				{
					decide = 1;
				}
			}
			else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
			{
				decide = 1;
			}
			else
			{
				item_csr_ctrl3(app, rows, max, cols, ref idx, ref sta);
			}
		}
		old_sta = sta;
		if (menu_flick_ctrl(app, ref sta, page) != 0)
		{
			if (app.menu_flick_jump_idx >= 0)
			{
				idx = sta = app.menu_flick_jump_idx;
				app.menu_flick_jump_idx = -1;
			}
			else
			{
				idx += sta - old_sta;
			}
			if (idx >= max)
			{
				idx = max - 1;
			}
			page_window_touch_init(app);
		}
		if (max <= 0)
		{
			return 0;
		}
		return decide;
	}

	// the item and magic pages' lists: have_item_list, 8 a page in 2 columns
	private int menu_item_list_ctrl(GameLib app)
	{
		return menu_list_ctrl(app, ref app.itemIdx, ref app.itemIdxSta, app.have_item_list_max, 4, 2);
	}

	// the page indicator and side arrows of such a list
	private void menu_list_frame_draw(GameLib app)
	{
		if (app.menu_flick_jump_idx >= 0)
		{
			page_window_draw(app, 480, 551, 28, 36, (app.have_item_list_max + 7) / 8, app.menu_flick_jump_idx / 8, 0, 960);
		}
		else
		{
			page_window_draw(app, 480, 551, 28, 36, (app.have_item_list_max + 7) / 8, app.itemIdxSta / 8, app.menu_pos_add_x, 960);
		}
		drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
		if (app.have_item_list_max > 8)
		{
			draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_UP, 10, 290, 50, 60, 1, 2);
			draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_DN, 895, 290, 50, 60, 1, 2);
		}
	}

	// The item page: the items held; one chosen is used on a member (item_use_mode 1) or, when
	// it acts on the whole party or no one, after a yes (mode 2). menu_ctrl runs the use
	// (mnuFlg CON2_IM_P) and item_reset keeps the list.
	private void menu_item_init(GameLib app)
	{
		app.sftKeyChg = 3;
		app.sub_cock_draw_cancel_flg = 1;
		app.menu_title = japan ? "アイテム" : "Items";
		item_reset(app, 4, 2, 0);
		menu_flick_init(app);
		page_window_touch_init(app);
		add_menu(menu_item_ctrl, menu_item_draw, menu_page_ret);
	}

	private void menu_item_ctrl(GameLib app)
	{
		int item;

		if (menu_item_list_ctrl(app) == 0)
		{
			return;
		}
		item = app.have_item_list[app.itemIdx];
		// an item not for the field (a key item) is not used
		if ((item_dat_tbl[item][0] & KEY_DIR_2) == 0 || (item_dat_tbl[item][0] & 4096) == 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.use_item_num = item;
		app.use_item_chr = -1;
		app.max_use_flg = (sbyte)(get_have_item_num(app, item, 0) > 1 ? 1 : 0);
		app.max_use_mode = 0;
		app.mnuFlg |= CON2_IM_P;
		if (Array.IndexOf(item_party_effect_tbl, item_dat_tbl[item][2]) >= 0)
		{
			app.item_use_mode = (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM2;
			app.selUse = 1;
			sel_ctrl_init(app, 1, app.selUse, 2);
		}
		else
		{
			app.item_use_mode = (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM1;
			app.selUse = 0;
			sel_ctrl_init(app, 1, app.selUse, app.player_max);
		}
	}

	private void menu_item_draw(GameLib app)
	{
		int item;
		int i;

		menu_list_frame_draw(app);
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		item_list_draw2(app, 69, 211, 400, 76, 421, 82, app.have_item_list, japan ? item_nam_tbl : e_item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, app.item_use_mode != 0 ? 1 : 0, 0, 0, 14);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		if (app.have_item_list_max <= 0)
		{
			drawString_sub(app, japan ? "アイテムを持っていません。" : "You have no items.", 480, 16, 9);
			return;
		}
		if (app.menu_pos_spd_x != 0)
		{
			return;
		}
		item = app.have_item_list[app.itemIdx];
		for (i = 0; i < 2; i++)
		{
			drawString_sub(app, get_quest_setumei_chg(app, japan ? item_setumei_tbl[(item << 1) + i] : e_item_setumei_tbl[(item << 1) + i]), 480, 16 + i * 30, 9);
		}
	}

	// The magic page, after menu_skill_init (11.cs): the skills of the member shown; one chosen
	// is cast on a member (item_use_mode 5) or, when it reaches all, after a yes (mode 6).
	// menu_ctrl runs the casting (mnuFlg CON2_EM_P).
	private void menu_skill_ctrl(GameLib app)
	{
		int skill;
		int chr;

		if (menu_item_list_ctrl(app) == 0)
		{
			return;
		}
		skill = app.have_item_list[app.itemIdx];
		chr = app.scr_hensu[269 + app.show_chr];
		if (skill_use_chk(app, chr, skill, app.scr_hensu[410 + chr], 0) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.use_item_num = skill;
		app.use_item_chr = chr;
		app.mnuFlg |= CON2_EM_P;
		if (skill_data_tbl[skill][SKL_ALL] != 0)
		{
			app.item_use_mode = (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM4;
			app.selUse = 1;
			sel_ctrl_init(app, 1, app.selUse, 2);
		}
		else
		{
			app.item_use_mode = (int)ITEM_USE_MODE.ITEM_USE_MODE_IZM3;
			app.selUse = 0;
			sel_ctrl_init(app, 1, app.selUse, app.player_max);
		}
	}

	private void menu_skill_draw(GameLib app)
	{
		int chr;

		chr = app.scr_hensu[269 + app.show_chr];
		menu_list_frame_draw(app);
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		drawString_sub(app, get_chr_name(app, chr), 40, 30, 8);
		drawString_sub(app, "MP", 600, 30, 8);
		draw_kazu_str_sub(app, app.scr_hensu[410 + chr], 1, 760, 30, 1, 8, 0);
		draw_kazu_str_sub(app, get_stat(app, chr, 1, 0), 1, 880, 30, 1, 8, 0);
		if (app.have_item_list_max <= 0)
		{
			drawString_sub(app, japan ? "使える魔法がありません。" : "No magic to use.", 480, 300, 9);
			return;
		}
		item_list_draw2(app, 69, 211, 400, 76, 421, 82, app.have_item_list, null, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, app.item_use_mode != 0 ? 1 : 0, 2, 0, 14);
	}

	private void menu_skill_ret(GameLib app)
	{
		app.show_chr_sel = 0;
		menu_page_ret(app);
	}

	// The equipment page: the member's six slots and, last, the skill list (keys 14-20), the
	// member (left/right, or keys 22-27 on the party row). A slot chosen opens its list
	// (menu_soubi_sub_init, 10.cs); back is menu_soubi_ret (10.cs).
	private void menu_soubi_init(GameLib app)
	{
		app.sftKeyChg = 3;
		app.show_chr_sel = 1;
		app.show_chr = 0;
		app.selEqu = 0;
		app.show_equ_sel = 0;
		app.sub_cock_draw_cancel_flg = 1;
		app.menu_title = japan ? "装備" : "Equipment";
		sel_ctrl_init(app, 0, app.selEqu, SOUBI_SLOT_MAX + 1);
		add_menu(menu_soubi_ctrl, menu_soubi_draw, menu_soubi_ret);
	}

	private void menu_soubi_ctrl(GameLib app)
	{
		int idx;
		int decide;
		int chr_old;

		decide = 0;
		chr_old = app.show_chr;
		if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 0x1FC000L) != 0)
		{
			idx = get_sc_key_idx(app.joyTrg & 0x1FC000L);
			if (idx != app.selEqu)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selEqu = idx;
				sel_ctrl_init(app, 0, app.selEqu, SOUBI_SLOT_MAX + 1);
			}
			else
			{
				decide = 1;
			}
		}
		else if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 0xFC00000L) != 0)
		{
			app.show_chr = (sbyte)(get_sc_key_idx(app.joyTrg & 0xFC00000L) - 8);
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || decide != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			if (app.selEqu < SOUBI_SLOT_MAX)
			{
				menu_soubi_sub_init(app);
			}
			else
			{
				app.selSys = 0;
				menu_stat_skill_init(app);
			}
		}
		else if ((app.joyTrg & 0x80L) != 0)
		{
			app.show_chr = (sbyte)((app.show_chr + app.player_max - 1) % app.player_max);
		}
		else if ((app.joyTrg & 0x40L) != 0)
		{
			app.show_chr = (sbyte)((app.show_chr + 1) % app.player_max);
		}
		else
		{
			app.selEqu = sel_ctrl(app);
		}
		if (app.show_chr != chr_old)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
		}
	}

	private void menu_soubi_draw(GameLib app)
	{
		int chr;
		int i;
		int x;
		int y;
		int item;
		string str;

		chr = app.scr_hensu[269 + app.show_chr];
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		drawString_sub(app, get_chr_name(app, chr), 480, 30, 9);
		window_draw(app, 6, 88, 948, 110, 4, 4, 100);
		soubi_param_draw(app, 6, 88, chr);
		for (i = 0; i <= SOUBI_SLOT_MAX; i++)
		{
			x = 70;
			y = 206 + i * 48;
			draw_win_cur_area(app, x, y, 820, 44, i == app.selEqu ? 0x4010 : 4096, i == app.selEqu ? 4 : 0, 100, 14 + i);
			__setColor(app, i == app.selEqu ? 0xffff00 : 0xffffff);
			drawString_sub(app, japan ? soubi_slot_str_tbl[i] : e_soubi_slot_str_tbl[i], x + 16, y + 8, 8);
			if (i == SOUBI_SLOT_MAX)
			{
				continue;
			}
			item = app.scr_hensu[soubi_idx_tbl[i] + chr];
			__setColor(app, 0xffffff);
			if (item < (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
			{
				minus_draw_str(app, x + 260, y + 8, 4, 0, 8, 0);
				continue;
			}
			if (i == 0)
			{
				wep_name_draw(app, 150 + chr, x + 260, y + 8, 0, 8);
				continue;
			}
			str = japan ? item_nam_tbl[item] : e_item_nam_tbl[item];
			if (i >= 2)
			{
				str = (japan ? "ＬＶ" : "Lv.") + ace_use_skill_type_tbl[item - (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2][1] + " " + str;
			}
			drawString_sub(app, str, x + 260, y + 8, 8);
		}
		for (i = 0; i < app.player_max; i++)
		{
			x = 190 - (app.player_max - 1) * KEY_DIR_31 + i * 90;
			menu_bup_draw_sub(app, x, 564, app.scr_hensu[269 + i], 0, 0, i == app.show_chr ? 2 : 0, 0, -1);
			sys_key_req(22 + i, x, 564, 90, 66, 1, 2);
		}
	}

	// The skill list: those the crystal highlighted in the equipment list gives (selSys 1 from
	// its question, 4 from its button), else those the member shown has. Back closes it.
	private void menu_stat_skill_init(GameLib app)
	{
		int i;
		int item;
		int chr;
		bool ok;

		item = -1;
		if (app.selSys == 1 || app.selSys == 4)
		{
			item = app.have_item_list[app.itemIdx];
		}
		chr = app.scr_hensu[269 + app.show_chr];
		stat_skill_max = 0;
		stat_skill_idx = 0;
		stat_skill_sta = 0;
		for (i = 0; i < skill_data_tbl.Length; i++)
		{
			if (item >= 0)
			{
				ok = skill_data_tbl[i][SKL_ZOKU] == item_dat_tbl[item][1] && skill_data_tbl[i][SKL_RANK] <= ace_use_skill_type_tbl[item - (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2][1];
			}
			else
			{
				ok = chr_zoku_chk(app, (short)chr, (short)i) != 0;
			}
			if (ok)
			{
				stat_skill_list[stat_skill_max++] = (short)i;
			}
		}
		add_menu(menu_stat_skill_ctrl, menu_stat_skill_draw, menu_stat_skill_ret);
	}

	private void menu_stat_skill_ctrl(GameLib app)
	{
		item_csr_ctrl3(app, 4, stat_skill_max, 2, ref stat_skill_idx, ref stat_skill_sta);
		menu_flick_ctrl(app, ref stat_skill_sta, 8);
	}

	private void menu_stat_skill_draw(GameLib app)
	{
		fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		drawString_sub(app, japan ? "スキル" : "Skills", 480, 30, 9);
		if (stat_skill_max <= 0)
		{
			drawString_sub(app, japan ? "スキルはありません。" : "No skills.", 480, 300, 9);
			return;
		}
		item_list_draw2(app, 69, 211, 400, 76, 421, 82, stat_skill_list, japan ? skill_name_tbl : e_skill_name_tbl, stat_skill_sta, 8, stat_skill_max, 2, stat_skill_idx, 0, 4, 0, -1);
	}

	private void menu_stat_skill_ret(GameLib app)
	{
		kill_menu();
	}

	// The system page: save, load, records, help, options (keys 14-18; a second tap chooses).
	// The screens are save.cs's but the records (menu_rireki_init, 11.cs).
	private void menu_sys_init(GameLib app)
	{
		app.sftKeyChg = 3;
		app.menu_title = japan ? "SYSTEM" : "System";
		add_menu(menu_sys_ctrl, menu_sys_draw, menu_page_ret);
	}

	private void menu_sys_ctrl(GameLib app)
	{
		Delegate[] res;

		if (list_csr_ctrl(app, ref app.selSys, menu_sys_str_tbl.Length) < 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		res = new Delegate[] { menu_save_init, menu_load_init, menu_rireki_init, menu_help_init, menu_option_init };
		res[app.selSys](app);
	}

	private void menu_sys_draw(GameLib app)
	{
		int i;

		for (i = 0; i < menu_sys_str_tbl.Length; i++)
		{
			draw_ptn_key_sub(app, japan ? menu_sys_str_tbl[i] : e_menu_sys_str_tbl[i], 280, 100 + i * 90, 400, 76, 14 + i, i, app.selSys, 0);
		}
	}

	// The strategy page: a plain stand-in, its screen is not in the project; it closes as it
	// opens, back on the top screen.
	private void menu_senryaku_init(GameLib app)
	{
		app.mnuFlg &= ~KEY_DIR_2;
	}

	// The farm page: a plain stand-in, its screen is not in the project; it closes as it opens,
	// back on the top screen.
	private void menu_farm_init(GameLib app)
	{
		app.mnuFlg &= ~KEY_DIR_2;
	}

	// a part (hours, minutes, seconds) of what a farm plot's crop has left to grow: the farm
	// is a stand-in and nothing is planted, so nothing is left
	private int ueki_time_get(GameLib app, int plot, int crop, int part)
	{
		return 0;
	}

	// The treasure chests of each area (by its fields' places), and {scr_hensu index, chests}
	// not counted while that entry is 0: no field of the game has a chest.
	private int[][] map_item_max_tbl = { new int[] { 0 }, new int[] { 0 }, new int[] { 0 }, new int[] { 0 } };
	private int[] takara_sousuu_minus_chk = { };

	// the chests of a field already opened: with no chest on any field, none
	private int tbx_open_num_get(GameLib app, int field)
	{
		return 0;
	}
}
