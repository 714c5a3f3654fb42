using System;
using UnityEngine;

// Stand-in for the script interpreter: the real one (events, messages, bust-ups, choices, name
// input) is bigger than all its callers, and the scripts it runs (mstr_NNN) are not in the
// project. Here an event asked for ends at once, no message is ever shown or waiting and nothing
// locks the field; the windows, bust-ups and name input draw as placeholders when asked. The
// events of the maps' event cells (map_eve_src) each do the one thing their script does, through
// the game's own entry points. run_scr also runs the field's own controls (field_ctrl), which
// are real.
public partial class gameSystem
{
	private const int BUP_PTN = 500;	// a character's bust-up from BUP_PTN + id

	// the events of the maps' event cells (scr_hensu[3])
	private const int EVE_SHOP_BUY = 1;
	private const int EVE_SHOP_SELL = 2;
	private const int EVE_EXCHANGE = 3;
	private const int EVE_QUEST = 4;
	private const int EVE_ARENA = 5;
	private const int EVE_ARENA_NEXT = 6;	// the arena's row goes on after a battle
	private const int EVE_SHRINE = 7;
	private const int EVE_EXCHANGE_SELL = 8;
	private const int EVE_ARENA_EXIT = 9;
	private const int SHOP_GOLD = 0;	// the goods (shop_item_tbl) of the town's shop
	private const int SHOP_COIN = 1;	// and of the exchange booth
	private const int QUEST_FIRST = 0;	// the villager's quests: the first of the story
	private const int QUEST_SLIME = 5;	// and the slime hunt

	// a map's script starts: no message is left over
	private void scr_init(GameLib app, int top, int size)
	{
		app.scr_msg_wait = 0;
		app.scr_tbox_msg_flg = 0;
		app.scr_msg_win_put_flg = 0;
	}

	// The field's controls, then the script: an event asked for (scr_hensu[0]: 3 on entering a
	// map, 1 for event scr_hensu[3]) ends here, one of an event cell's once it has done its one
	// thing.
	private void run_scr(GameLib app)
	{
		int eve;

		field_ctrl(app);
		eve = app.scr_hensu[0] == 1 ? app.scr_hensu[3] : 0;
		app.scr_hensu[0] = 0;
		if (eve == EVE_SHOP_BUY)
		{
			shop_open(app, (int)SHOP_MODE.SHOP_MODE_BUY, SHOP_GOLD);
		}
		else if (eve == EVE_SHOP_SELL)
		{
			shop_open(app, (int)SHOP_MODE.SHOP_MODE_SELL, SHOP_GOLD);
		}
		else if (eve == EVE_EXCHANGE)
		{
			shop_open(app, (int)SHOP_MODE.SBUY_MODE_BUY, SHOP_COIN);
		}
		else if (eve == EVE_QUEST)
		{
			quest_take(app, QUEST_FIRST);
			quest_take(app, QUEST_SLIME);
		}
		else if (eve == EVE_ARENA)
		{
			app.tougijyou_btl_cnt = 0;
			arena_btl_next(app);
		}
		else if (eve == EVE_ARENA_NEXT)
		{
			arena_btl_next(app);
		}
		else if (eve == EVE_SHRINE)
		{
			app.gamPha = 50;
		}
		else if (eve == EVE_EXCHANGE_SELL)
		{
			shop_open(app, (int)SHOP_MODE.SBUY_MODE_SELL, SHOP_COIN);
		}
		else if (eve == EVE_ARENA_EXIT)
		{
			arena_exit(app);
		}
	}

	// The arena's way out: back to the place the party came from (kept in 1227..1232 by the
	// warp in), through the load (phase 11) and a fade-in there.
	private void arena_exit(GameLib app)
	{
		app.gamPha = 11;
		app.fldNum = -1;
		app.worpPosX = app.scr_hensu[1227];
		app.worpPosY = app.scr_hensu[1228];
		app.scr_hensu[299] = app.scr_hensu[1229];
		app.scr_hensu[1114] = app.scr_hensu[1230];
		app.scr_hensu[260] = app.scr_hensu[1231];
		app.scr_flg[KEY_DIR_23] = (sbyte)app.scr_hensu[1232];
		app.worpFlg = 2;
		efe_set(app, KEY_DIR_SC_DN, 10, 0, 0, 0);
	}

	// A quest is given: under way (scr_flg[400 + no] 1), and counting its monsters where it has a
	// count (sub_quest_mon_cnt); one taken before stays as it is.
	private void quest_take(GameLib app, int no)
	{
		int i;

		if (app.scr_flg[400 + no] != 0)
		{
			return;
		}
		app.scr_flg[400 + no] = 1;
		for (i = 0; i < sub_quest_mon_cnt.GetLength(0); i++)
		{
			if (sub_quest_mon_cnt[i, 0] == no)
			{
				app.scr_flg[sub_quest_mon_cnt[i, 1]] = 1;
			}
		}
	}

	// After a won battle, as its script does: a sub quest that counts adds the monsters of its
	// kind (sub_quest_mon_no) the group had, and is done at its number.
	private void sub_quest_mon_chk(GameLib app)
	{
		int i;
		int j;
		int cnt;

		for (i = 0; i < sub_quest_mon_cnt.GetLength(0); i++)
		{
			if (app.scr_flg[sub_quest_mon_cnt[i, 1]] <= 0)
			{
				continue;
			}
			cnt = app.scr_flg[sub_quest_mon_cnt[i, 3]];
			for (j = 0; j < BTL_EMY_MAX; j++)
			{
				if (app.now_monster_group_tbl[j] == sub_quest_mon_no[i])
				{
					cnt++;
				}
			}
			cnt = Math.Min(cnt, sub_quest_mon_cnt[i, 2]);
			app.scr_flg[sub_quest_mon_cnt[i, 3]] = (sbyte)cnt;
			if (cnt == sub_quest_mon_cnt[i, 2])
			{
				app.scr_flg[400 + sub_quest_mon_cnt[i, 0]] = 2;
				app.scr_flg[sub_quest_mon_cnt[i, 1]] = 0;
			}
		}
	}

	// The arena's row of battles (tougijyou_grp_tbl by course, scr_hensu[KEY_DIR_14]): its next
	// one, as an arena battle (scr_flg[142] 2, counted on the result): phase 33 the first, 52 each
	// next (which counts it). The event is asked for again, to go on once the battle is won; the
	// row ends after its last.
	private void arena_btl_next(GameLib app)
	{
		int[] row;

		row = tougijyou_grp_tbl[app.scr_hensu[KEY_DIR_14]];
		if (app.tougijyou_btl_cnt >= row.Length)
		{
			return;
		}
		app.scr_flg[142] = 2;
		app.scr_hensu[317] = row[app.tougijyou_btl_cnt];
		app.btl_emy_pos_num = -1;
		app.scr_hensu[3] = EVE_ARENA_NEXT;
		app.scr_hensu[0] = 1;
		ply_next_pos_init(app);
		if (app.tougijyou_btl_cnt == 0)
		{
			app.tougijyou_btl_cnt = 1;
			app.gamPha = 33;
		}
		else
		{
			app.gamPha = 52;
		}
	}

	// no event runs, so nothing locks the field
	private bool Scr_lock_chk(GameLib app)
	{
		return false;
	}

	private void msg_rireki_init(GameLib app)
	{
		app.rireki_disp_flg = 0;
	}

	// the free line of top_msg: none, the stand-in keeps no top lines
	private int get_top_msg_idx2(GameLib app)
	{
		return -1;
	}

	// The message window hides once the hide timer (13.cs) has been set and has run its time.
	private bool isHideMessageWindow(GameLib app)
	{
		if (!isSetTimeHideScrWindow)
		{
			return false;
		}
		if (cntTimeHideScrWindow < maxTimeHideScrWindow)
		{
			cntTimeHideScrWindow++;
			return false;
		}
		return true;
	}

	// The message codes and texts come with the scripts: none to set or show.
	private void scr_msg_code_set(GameLib app)
	{
	}

	private void scr_msg_draw(GameLib app)
	{
	}

	// the speaker's name over the message window: the party leader's
	private void scr_name_draw(GameLib app)
	{
		__setColor(app, 0xffff00);
		drawString_sub(app, get_chr_name(app, app.scr_hensu[269]), 40, 450, 0);
		app.draw_name_flg = true;
	}

	// a bust-up: its art is not in the project, the character's pattern stands for it
	private void msg_bup_draw(GameLib app, int x, int y, int chr, int num, int face, int mouth, int tere, int cnt, int bright)
	{
		draw_ptn_sub2(app, BUP_PTN + chr, x, y, 100, 100, 0, 100, bright, 0, 0, 0, 0, 0, 0);
	}

	private void msg_window_draw(GameLib app, int x, int y, int type)
	{
		window_draw(app, x, y, screen_width, screen_height - y, 8, 5, 100);
	}

	private void msg_window_draw2(GameLib app, int x, int y, int type, int h)
	{
		window_draw(app, x, y, screen_width, h, 8, 5, 100);
	}

	// the name input's screen: the party leader's name in its window
	private void name_input_draw(GameLib app, int mode)
	{
		window_draw(app, 280, 200, 400, 120, 8, 5, 100);
		__setColor(app, 0xffffff);
		drawString_sub(app, get_chr_name(app, app.scr_hensu[269]), 480, 244, STR_CENTER);
	}
}
