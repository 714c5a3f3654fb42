using System;
using UnityEngine;

// Stand-in for the map renderer: the real one (tiles, layers, character sprites and their
// animation) is bigger than all its callers, and its art is not in the project. Here a map is
// drawn as text, a line per row of cells on screen (the cells' characters of the map tables,
// '@' the party leader, 'M' a monster standing on the map, an event cell its event's letter),
// with the leader's sprite pattern, the area's name, the field's buttons, the mini map and the
// frame overlay on top.
public partial class gameSystem
{
	private const int MINI_MAP_X = 770;
	private const int MINI_MAP_Y = 10;
	private const int MINI_MAP_W = 180;
	private const int MINI_MAP_H = 120;
	private const char MAP_EMY_CEL = 'M';
	// by event (map_eve_src): S the shop's counter to buy, $ to sell, X the exchange booth, V the
	// villager, G the arena's gate (none for the row going on), + the shrine, $ the booth's sale,
	// E the arena's way out
	private const string MAP_EVE_CEL = " S$XVG +$E";

	private void paint_scr(GameLib app)
	{
		int sx;
		int sy;
		int cx;
		int cy;
		int px;
		int py;
		int r;
		int c;
		int e;
		char[] line;
		string name;

		gctrl_v2_scr_push(app, 0);
		sx = v2_scr_x[0];
		sy = v2_scr_y[0];
		__setColor(app, 0x204020);
		_fillRect(0, 0, 960, 640);
		px = app.gchr_x[app.plyIdx] / CEL_SIZE;
		py = app.gchr_y[app.plyIdx] / CEL_SIZE;
		__setColor(app, 0xffffff);
		for (r = 0; r * CEL_SIZE - sy % CEL_SIZE < screen_height; r++)
		{
			cy = sy / CEL_SIZE + r;
			if (cy >= app.map_size_y)
			{
				break;
			}
			line = new char[Math.Min(screen_width / CEL_SIZE + 1, app.map_size_x - sx / CEL_SIZE)];
			for (c = 0; c < line.Length; c++)
			{
				cx = sx / CEL_SIZE + c;
				e = map_eve_idx(cx, cy);
				line[c] = (cx == px && cy == py) ? '@' : emy_pop_idx(app, cx, cy) >= 0 ? MAP_EMY_CEL : e >= 0 ? MAP_EVE_CEL[map_eve[e][2]] : map_cel[cy][cx];
			}
			drawString_sub(app, new string(line), 0, r * CEL_SIZE - sy % CEL_SIZE, 0);
		}
		draw_ptn(app, app.image_ptn[1] + app.gchr_muki[app.plyIdx], app.gchr_x[app.plyIdx] - sx, app.gchr_y[app.plyIdx] - sy);
		if (app.map_name_pha > 0)
		{
			app.map_name_pha--;
			window_draw(app, 280, 40, 400, 64, 8, 5, 100);
			__setColor(app, 0xffffff);
			name = get_map_name(app, app.map_name_idx);
			if (map_floor_no > 0)
			{
				name = string.Format("{0} B{1}", name, map_floor_no);
			}
			drawString_sub(app, name, 480, 58, STR_CENTER);
		}
		if (app.gamPha == 13 && app.mnuFlg == 0 && (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0))
		{
			drag_area_set(FIELD_DRAG_WALK, 0, 0, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
			__setColor(app, 0xffffff);
			draw_win_cur_area(app, 620, 560, 160, 64, KEY_DIR_2, FIELD_KEY_MAP);
			drawString_sub(app, japan ? "マップ" : "Map", 700, 578, STR_CENTER);
			draw_win_cur_area(app, 790, 560, 160, 64, KEY_DIR_2, FIELD_KEY_MENU);
			drawString_sub(app, japan ? "メニュー" : "Menu", 870, 578, STR_CENTER);
		}
		if (app.mnuFlg == 0 && !Scr_lock_chk(app) && app.scr_msg_wait == 0 && app.scr_hensu[301] == 0 && app.mini_map_wait == 0)
		{
			mini_map_draw(app);
		}
		cock_disp(app);
		if (app.gamPha == 13 && app.efe_draw_flg != 0)
		{
			efe_draw(app);
		}
		app.map_rewrite_flg = 0;
	}

	// the whole map in the corner: the party leader, and on the world map its towns
	private void mini_map_draw(GameLib app)
	{
		int cel;
		int i;
		int[] towns;

		cel = Math.Max(1, Math.Min(MINI_MAP_W / app.map_size_x, MINI_MAP_H / app.map_size_y));
		window_draw(app, MINI_MAP_X - 5, MINI_MAP_Y - 5, app.map_size_x * cel + 10, app.map_size_y * cel + 10, 8, 5, 60);
		if (app.scr_hensu[299] <= 0)
		{
			towns = mini_map_town_point[get_now_world(app)];
			__setColor(app, 0xffff00);
			for (i = 0; i < towns.Length; i++)
			{
				_fillRect(MINI_MAP_X + map_jump_pos_tbl[towns[i]][0] * cel, MINI_MAP_Y + map_jump_pos_tbl[towns[i]][1] * cel, cel, cel);
			}
		}
		__setColor(app, 0xff0000);
		_fillRect(MINI_MAP_X + app.gchr_x[app.plyIdx] / CEL_SIZE * cel, MINI_MAP_Y + app.gchr_y[app.plyIdx] / CEL_SIZE * cel, cel, cel);
	}

	// The characters' animation counts: the stand-in draws no walk animation, so it keeps none.
	private void gchr_init(GameLib app)
	{
	}

	private void gchr_cnt_ctrl(GameLib app, int chr_idx)
	{
	}
}
