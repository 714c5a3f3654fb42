using System;
using UnityEngine;

// Saving and loading: the game's saves in the record store, the load and save screens (from the
// title, phases 20/21, 82 and 24/25, and from the menu's system page), the clear data, and the
// options screen and the help screen (a stand-in).
public partial class gameSystem
{
	// The quick save is record QUICK_SAVE_RECORD (Continue loads it with game_load(app, 3)),
	// save slot n record SAVE_SLOT_RECORD + n; records 0 and 6 are the system save and the paid
	// points.
	private const int QUICK_SAVE_RECORD = 3;
	private const int SAVE_SLOT_RECORD = 7;
	private const int SAVE_SLOT_MAX = 5;
	// A save: scr_hensu (4 bytes an entry), scr_flg, then flag, x, y and facing of the party
	// leader, the ship and the airship (4 bytes each).
	private const int SAVE_FLG_OFS = 6000 * 4;
	private const int SAVE_CHR_OFS = SAVE_FLG_OFS + 2000;
	private const int SAVE_SIZE = SAVE_CHR_OFS + EVE_CHR_MAX * 4 * 4;
	// scr_hensu: how often the game was cleared (the ◆ of the lists), and the map's enemies
	// after a battle (emy_pos_set_area, 8 x 4); free slots
	private const int CLEAR_CNT_HENSU = 1245;
	private const int EMY_DATA_HENSU = 1250;
	// the options: where each keeps its word in sys_save (bit 0 on or off), and its name: the
	// menu's share button, the battle short cut, the cursor highlight, the external controller
	private int[] option_save_tbl = { 72, 45, KEY_DIR_17, 101 };
	private string[] option_str_tbl = { "シェアボタン", "戦闘ショートカット", "カーソル強調", "外部コントローラー" };
	private string[] e_option_str_tbl = { "Share button", "Battle short cut", "Cursor highlight", "External controller" };

	// The cleared game becomes the clear data the save screen saves next: its clear count goes
	// up. No quick save is made of it, so Continue still resumes the game from before the clear
	// (the notes advise keeping that data).
	private void clear_save_make(GameLib app)
	{
		app.scr_hensu[CLEAR_CNT_HENSU]++;
		game_q_save_flg = 0;
	}

	// The frame's back button: a tap on it is the soft key (key 8, _KEY_DIR_SOFT1). Every caller
	// passes 0 for mode.
	private void cock_waku_draw(GameLib app, int mode)
	{
		draw_ptn_key_sub(app, japan ? "戻る" : "Back", 804, 8, 148, 48, 8, -1, 0, 0);
	}

	// The map's enemies after a battle are kept in the game, so a save holds them.
	private void emy_data_save(GameLib app)
	{
		int i;
		int j;

		for (i = 0; i < app.emy_pos_set_area.GetLength(0); i++)
		{
			for (j = 0; j < app.emy_pos_set_area.GetLength(1); j++)
			{
				app.scr_hensu[EMY_DATA_HENSU + i * 4 + j] = app.emy_pos_set_area[i, j];
			}
		}
	}

	// The game in record: the state back, then the map it was saved on is entered as a
	// continue (phase 11, continue_flg: the map load keeps the party where it was). From the
	// title's Battles (ttl_btl_flg) the party goes to the arena instead, as the menu's arena
	// question sends it.
	private void game_load(GameLib app, int record)
	{
		byte[] rec;
		int[] chr;
		int i;

		rec = record_read(record);
		Array.Resize(ref rec, SAVE_SIZE);
		Buffer.BlockCopy(rec, 0, app.scr_hensu, 0, SAVE_FLG_OFS);
		Buffer.BlockCopy(rec, SAVE_FLG_OFS, app.scr_flg, 0, app.scr_flg.Length);
		chr = new int[EVE_CHR_MAX * 4];
		Buffer.BlockCopy(rec, SAVE_CHR_OFS, chr, 0, chr.Length * 4);
		for (i = 0; i < EVE_CHR_MAX; i++)
		{
			app.gchr_flg[i] = chr[i * 4];
			app.gchr_x[i] = (short)chr[i * 4 + 1];
			app.gchr_y[i] = (short)chr[i * 4 + 2];
			app.gchr_muki[i] = chr[i * 4 + 3];
		}
		app.worpFlg = 0;
		if (app.ttl_btl_flg)
		{
			app.scr_hensu[1227] = app.gchr_x[CHR_PLAYER];
			app.scr_hensu[1228] = app.gchr_y[CHR_PLAYER];
			app.scr_hensu[1229] = app.scr_hensu[299];
			app.scr_hensu[1230] = app.scr_hensu[1114];
			app.scr_hensu[1231] = app.scr_hensu[260];
			app.scr_hensu[1232] = app.scr_flg[KEY_DIR_23];
			app.worpPosX = 540;
			app.worpPosY = 960;
			app.worpMuki = 1;
			app.worpFlg = 2;
			app.scr_hensu[299] = KEY_DIR_15;
			app.scr_hensu[260] = KEY_DIR_15;
			app.scr_flg[KEY_DIR_23] = 0;
		}
		kill_menu_ret_all(app);
		app.player_max = (sbyte)player_num_get(app);
		app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
		app.map_name_idx = app.scr_hensu[260];
		app.map_name_cancel = 0;
		app.battle_flg = false;
		app.startGameTime = currentTimeMillis();
		app.suspendTime = 0;
		app.fldNum = -1;
		app.plaNum = -1;
		app.continue_flg = 1;
		// the steps to the next encounter are not in the state: counted anew
		app.encounter_init_flg = 1;
		app.mnuFlg = 0;
		app.cptDrw = 0;
		app.menu_act_time = 0;
		app.efe_draw_flg = 0;
		app.title_jump = 0;
		app.ttl_btl_flg = false;
		msg_rireki_init(app);
		app.game_load_flg = 1;
		app.sftKeyChg = 0;
		app.gamPha = 11;
	}

	// The game in play into record, and into the quick save too while game_q_save_flg is set
	// (the title sets it): Continue resumes the game saved last.
	private void game_save(GameLib app, int record)
	{
		byte[] rec;
		int[] chr;
		int i;

		rec = new byte[SAVE_SIZE];
		Buffer.BlockCopy(app.scr_hensu, 0, rec, 0, SAVE_FLG_OFS);
		Buffer.BlockCopy(app.scr_flg, 0, rec, SAVE_FLG_OFS, app.scr_flg.Length);
		chr = new int[EVE_CHR_MAX * 4];
		for (i = 0; i < EVE_CHR_MAX; i++)
		{
			chr[i * 4] = app.gchr_flg[i];
			chr[i * 4 + 1] = app.gchr_x[i];
			chr[i * 4 + 2] = app.gchr_y[i];
			chr[i * 4 + 3] = app.gchr_muki[i];
		}
		Buffer.BlockCopy(chr, 0, rec, SAVE_CHR_OFS, chr.Length * 4);
		record_write(record, rec, 0, SAVE_SIZE);
		if (game_q_save_flg != 0)
		{
			record_write(QUICK_SAVE_RECORD, rec, 0, SAVE_SIZE);
		}
	}

	// 1 when there is a quick save
	private int quick_save_chk(GameLib app)
	{
		return record_read(QUICK_SAVE_RECORD).Length > 0 ? 1 : 0;
	}

	// What each of the five slots holds, for the lists: [0] 1 when it holds a save, [1] the
	// party leader, [2] the leader's level, [3] the area, [4] gold, [5] the clear count.
	private void save_item_make(GameLib app)
	{
		byte[] rec;
		int[] hensu;
		int i;

		app.sav_tmp_dat = new int[SAVE_SLOT_MAX][];
		hensu = new int[SAVE_FLG_OFS / 4];
		for (i = 0; i < SAVE_SLOT_MAX; i++)
		{
			app.sav_tmp_dat[i] = new int[6];
			rec = record_read(SAVE_SLOT_RECORD + i);
			if (rec.Length == 0)
			{
				continue;
			}
			Array.Resize(ref rec, SAVE_SIZE);
			Buffer.BlockCopy(rec, 0, hensu, 0, SAVE_FLG_OFS);
			app.sav_tmp_dat[i][0] = 1;
			app.sav_tmp_dat[i][1] = hensu[269];
			app.sav_tmp_dat[i][2] = hensu[738 + hensu[269]];
			app.sav_tmp_dat[i][3] = hensu[260];
			app.sav_tmp_dat[i][4] = sint_get2(app, hensu, 308, 309);
			app.sav_tmp_dat[i][5] = hensu[CLEAR_CNT_HENSU];
		}
	}

	// A screen of this file opens: from the title (title_jump) as phase pha, sliding in
	// (menu_act_time counts up to 0); from the menu as a page over the system page.
	private void save_screen_open(GameLib app, int pha, Delegate ctrl, Delegate draw)
	{
		app.selOpt = 0;
		app.sftKeyChg = 3;
		if (app.title_jump != 0)
		{
			app.gamPha = pha;
			app.menu_act_time = -TITLE_MENU_ACT_MAX;
			app.title_menu_end_flg = 0;
			return;
		}
		add_menu(ctrl, draw, save_screen_ret);
	}

	// back from a page of this file to the system page, or to the top screen (its help page)
	private void save_screen_ret(GameLib app)
	{
		if (app.selMnu != 8)
		{
			menu_page_ret(app);
			return;
		}
		menu_rireki_ret(app);
	}

	// On the title: no input while the screen slides; cancel slides it out, then the title
	// again (set up anew, phase 5, after the cleared game's save, which came from the game).
	// Nonzero: the screen takes no input this frame.
	private int save_screen_title_ctrl(GameLib app)
	{
		if (app.title_menu_end_flg != 0)
		{
			if (app.menu_act_time == 0)
			{
				app.gamPha = app.clr_save_flg != 0 ? 5 : 6;
			}
			return 1;
		}
		if (app.menu_act_time != 0)
		{
			return 1;
		}
		if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			save_screen_close(app);
			return 1;
		}
		return 0;
	}

	private void save_screen_close(GameLib app)
	{
		app.menu_act_time = TITLE_MENU_ACT_MAX;
		app.title_menu_end_flg = 1;
	}

	// how far the screen has slid in from the left: 0 once in, and always on the menu
	private int save_screen_ofs_x(GameLib app)
	{
		if (app.title_jump == 0)
		{
			return 0;
		}
		if (app.title_menu_end_flg != 0)
		{
			return (app.menu_act_time - TITLE_MENU_ACT_MAX) * 96;
		}
		return app.menu_act_time * 96;
	}

	// the screen's title in a bar at the top
	private void save_screen_title_draw(GameLib app)
	{
		int ofs_x;

		ofs_x = save_screen_ofs_x(app);
		window_draw(app, 6 + ofs_x, 8, 780, 74, 4, 1, 100);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		drawString_sub(app, app.menu_title, 396 + ofs_x, 30, 9);
	}

	// The cursor sel over a list of max rows (touch keys 14 on): up and down move it, a tap on
	// a row moves it there and a second tap chooses, as select does. The row chosen, or -1.
	private int list_csr_ctrl(GameLib app, ref int sel, int max)
	{
		int idx;

		idx = get_tap_key_idx(app.joyTrg, 14, max);
		if ((app.joyCnt & 1225L) == 0 && idx >= 0)
		{
			if (idx == sel)
			{
				return idx;
			}
			snd_req_sub(app, KEY_DIR_8, 1);
			sel = idx;
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			return sel;
		}
		else if ((app.joyTrg & 9L) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			sel = (sel + ((app.joyTrg & 1L) != 0 ? max - 1 : 1)) % max;
		}
		return -1;
	}

	// the title bar and the five slots: number, then ◆ for clear data, leader, level, area, gold
	private void save_list_draw(GameLib app)
	{
		int i;
		int x;
		int y;
		int parts;
		int[] dat;
		string str;

		save_screen_title_draw(app);
		x = 120 + save_screen_ofs_x(app);
		for (i = 0; i < SAVE_SLOT_MAX; i++)
		{
			y = 100 + i * 104;
			dat = app.sav_tmp_dat[i];
			parts = i == app.selOpt ? 0x4010 : KEY_DIR_2;
			sys_key_req_num_tag(i, 1);
			draw_win_cur_area(app, x, y, 720, 92, parts, i == app.selOpt ? 4 : 0, 100, 14 + i);
			__setColor(app, i == app.selOpt ? 0xffff00 : 0xffffff);
			drawString_sub(app, (japan ? "ファイル" : "File ") + (i + 1), x + 24, y + 30, 0);
			if (dat[0] == 0)
			{
				drawString_sub(app, japan ? "データなし" : "No data", x + 200, y + 30, 0);
				continue;
			}
			str = dat[5] != 0 ? "◆" : string.Empty;
			str += get_chr_name(app, dat[1]);
			drawString_sub(app, str, x + 200, y + 14, 0);
			drawString_sub(app, "Lv." + (dat[2] + 1), x + 420, y + 14, 0);
			drawString_sub(app, get_map_name(app, dat[3]), x + 200, y + 50, 0);
			drawString_sub(app, dat[4] + "G", x + 560, y + 50, 0);
		}
	}

	// Help (title phases 14/18, the menu's help page and its system entry): a plain stand-in,
	// the help texts are not in the project. It shows its title; cancel goes back.
	private void menu_help_init(GameLib app)
	{
		app.menu_title = japan ? "ヘルプ" : "Help";
		save_screen_open(app, KEY_DIR_4, menu_help_ctrl, menu_help_draw);
	}

	private void menu_help_ctrl(GameLib app)
	{
		if (app.title_jump != 0)
		{
			save_screen_title_ctrl(app);
		}
	}

	private void menu_help_draw(GameLib app)
	{
		save_screen_title_draw(app);
	}

	// The load screen: a slot holding a save is loaded; an empty one is refused, as the title
	// refuses Load with no saves.
	private void menu_load_init(GameLib app)
	{
		app.menu_title = japan ? "ロード" : "Load";
		save_item_make(app);
		save_screen_open(app, KEY_DIR_7, menu_load_ctrl, menu_load_draw);
	}

	private void menu_load_ctrl(GameLib app)
	{
		int slot;

		if (app.title_jump != 0 && save_screen_title_ctrl(app) != 0)
		{
			return;
		}
		slot = list_csr_ctrl(app, ref app.selOpt, SAVE_SLOT_MAX);
		if (slot < 0 || app.sav_tmp_dat[slot][0] == 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		if (app.title_jump != 0)
		{
			bgm_stop(app);
			snd_stop(app, 0);
			image_delete(app, 1);
			image_delete(app, 2);
			image_delete(app, 9);
			image_delete(app, 3);
			image_delete(app, 10);
		}
		game_load(app, SAVE_SLOT_RECORD + slot);
	}

	private void menu_load_draw(GameLib app)
	{
		save_list_draw(app);
	}

	// Options (title phases 17/19, the system page's entry): a row for each setting of the
	// system save, with its word in sys_save. A tap on a row, or select on the cursor's row
	// (up and down move it), switches it on or off and saves the system save.
	private void menu_option_init(GameLib app)
	{
		app.menu_title = japan ? "オプション" : "Options";
		save_screen_open(app, KEY_DIR_5, menu_option_ctrl, menu_option_draw);
	}

	private void menu_option_ctrl(GameLib app)
	{
		int max;

		if (app.title_jump != 0 && save_screen_title_ctrl(app) != 0)
		{
			return;
		}
		max = option_save_tbl.Length;
		if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & tap_key_get(14, max)) != 0)
		{
			app.selOpt = get_sc_key_idx(app.joyTrg & tap_key_get(14, max));
		}
		else if (list_csr_ctrl(app, ref app.selOpt, max) < 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.sys_save[option_save_tbl[app.selOpt]] ^= 1;
		data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
	}

	// the title bar and the rows (keys 14 on): the setting's name, then On or Off
	private void menu_option_draw(GameLib app)
	{
		int i;
		int x;
		int y;

		save_screen_title_draw(app);
		x = 120 + save_screen_ofs_x(app);
		for (i = 0; i < option_save_tbl.Length; i++)
		{
			y = 100 + i * 104;
			draw_win_cur_area(app, x, y, 720, 92, i == app.selOpt ? 0x4010 : KEY_DIR_2, i == app.selOpt ? 4 : 0, 100, 14 + i);
			__setColor(app, i == app.selOpt ? 0xffff00 : 0xffffff);
			drawString_sub(app, japan ? option_str_tbl[i] : e_option_str_tbl[i], x + 24, y + 30, 0);
			drawString_sub(app, (app.sys_save[option_save_tbl[i]] & 1) != 0 ? "ON" : "OFF", x + 600, y + 30, 0);
		}
	}

	// The save screen: the game in play into the slot chosen. The cleared game's save
	// (clr_save_flg) goes back to the title once made.
	private void menu_save_init(GameLib app)
	{
		app.menu_title = japan ? "セーブ" : "Save";
		save_item_make(app);
		save_screen_open(app, KEY_DIR_11, menu_save_ctrl, menu_save_draw);
	}

	private void menu_save_ctrl(GameLib app)
	{
		int slot;

		if (app.title_jump != 0 && save_screen_title_ctrl(app) != 0)
		{
			return;
		}
		slot = list_csr_ctrl(app, ref app.selOpt, SAVE_SLOT_MAX);
		if (slot < 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		game_save(app, SAVE_SLOT_RECORD + slot);
		save_item_make(app);
		dialog(app, japan ? "セーブしました。" : "Saved.");
		if (app.clr_save_flg != 0)
		{
			save_screen_close(app);
		}
	}

	private void menu_save_draw(GameLib app)
	{
		save_list_draw(app);
	}

	// Settings (phase 19 with sub_menu_flg 1, which nothing sets): a plain stand-in that shows
	// its title; cancel goes back to the title.
	private void menu_setting_ctrl(GameLib app)
	{
		app.menu_title = japan ? "設定" : "Settings";
		if (app.title_jump != 0)
		{
			save_screen_title_ctrl(app);
		}
	}

	private void menu_setting_draw(GameLib app)
	{
		save_screen_title_draw(app);
	}
}
