using System;
using UnityEngine;

// The field: a new game's state, map loading from the map tables (gameSystem.data.cs), the
// field's own controls (walking, entrances, encounters, the menu and world-map keys), the screen
// effects and the world-map overlay (phases 40/41).
public partial class gameSystem
{
	private const int CEL_SIZE = 60;
	private const int CHR_PLAYER = 0;
	private const int CHR_SHIP = 1;
	private const int CHR_AIRSHIP = 2;
	private const int EVE_CHR_MAX = 3;
	private const int PLY_PTN = 400;	// a character's four facings from PLY_PTN + id * 4
	private const int MAP_IMG = KEY_DIR_ANA_ALL;	// the map's tiles (freed on the next load, phase 11)
	private const int MAP_CHR_IMG = KEY_DIR_ANA_ALL2;
	private const int WORLD_IMG = 1;	// the world map picture of the overlay, and its marks
	private const int WORLD_MARK_IMG = 2;
	private const int WORLD_IMG_FILE = 42;
	private const int PROLOGUE_IMG = 60;
	private const int PROLOGUE_BG_IMG_FILE = 43;
	private const int TOWN_VISIT_FLG = 1900;	// scr_flg[TOWN_VISIT_FLG + area]: the town was entered (warp list); a free range
	private const int MAP_NAME_TIME = 90;
	private const int FIELD_KEY_MENU = 14;	// the field's buttons, lower right
	private const int FIELD_KEY_MAP = 15;
	private const int FIELD_DRAG_WALK = 1;	// the drag area a touch walks the party by
	private const int DRAM_MAX = 4;
	private const int DRAM_KEY = 16;	// the drum's rows are touch keys DRAM_KEY..
	private const int DRAM_REPEAT_WAIT = 12;
	private const int DRAM_REPEAT = 4;
	private const int WM_X = 120;	// the world map picture of the overlay, a cell WM_CEL pixels
	private const int WM_Y = 60;
	private const int WM_CEL = 30;
	private const int WM_TOWN_PTN = 398;
	private const int SKILL_GAUGE_MAX = 100;

	// the loaded map: its cells, which can be walked on, their heights, its entrances, its event
	// cells and its encounters
	private string[] map_cel;
	private bool[,] map_stop;
	private int[,] map_height;
	private int[][] map_worp;
	private int[][] map_eve;
	private int[] map_emy_grp = new int[0];
	private int[][] map_emy_pos = new int[0][];
	private int map_enc_step;
	private int enc_cnt;
	private int map_floor_no;

	// the step under way: pixels left to the next cell, and which way (the facing)
	private int walk_rest;
	private int walk_dir;

	// the screens of the map: {layer, x, y, cells across, cells down, width, height}, their
	// scroll limits {min x, min y, max x, max y}, and where each looks
	private int[][] v2_scr_dat = { new int[7], new int[7] };
	private int[][] v2_scr_stop = { new int[4], new int[4] };
	private int[] v2_scr_x = new int[2];
	private int[] v2_scr_y = new int[2];

	// the effect under way (app.efe_draw_flg): frames it lasts, frames gone
	private int efe_time;
	private int efe_cnt;

	// the drums (lists that roll under a fixed cursor row): names, place, rows and the entry
	// under the cursor
	private string[][] dram_names = new string[DRAM_MAX][];
	private int[] dram_x = new int[DRAM_MAX];
	private int[] dram_y = new int[DRAM_MAX];
	private int[] dram_w = new int[DRAM_MAX];
	private int[] dram_line_h = new int[DRAM_MAX];
	private int[] dram_max = new int[DRAM_MAX];
	private int[] dram_rows = new int[DRAM_MAX];
	private int[] dram_csr_row = new int[DRAM_MAX];
	private int[] dram_csr = new int[DRAM_MAX];
	private int dram_key_cnt;

	// A new game: party, their levels, HP, MP, stats and equipment, gold, first items and where
	// the game starts (placed there by the first map load, as a warp).
	private void game_data_init(GameLib app)
	{
		int i;
		int chr;
		int[] dat;

		Array.Clear(app.scr_hensu, 0, app.scr_hensu.Length);
		Array.Clear(app.scr_flg, 0, app.scr_flg.Length);
		for (i = 0; i < new_game_party_tbl.Length; i++)
		{
			app.scr_hensu[269 + i] = new_game_party_tbl[i];
		}
		for (chr = 0; chr < chr_init_tbl.Length; chr++)
		{
			dat = chr_init_tbl[chr];
			app.scr_hensu[738 + chr] = dat[0];
			// max HP is the pair 402 + c / 1123 + c (chr_para_get 8), as current HP 394 / 1115
			sint_set2(app, app.scr_hensu, 402 + chr, 1123 + chr, dat[1]);
			sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, dat[1]);
			app.scr_hensu[418 + chr] = dat[2];
			app.scr_hensu[410 + chr] = dat[2];
			app.scr_hensu[474 + chr] = dat[3];
			app.scr_hensu[490 + chr] = dat[4];
			app.scr_hensu[498 + chr] = dat[5];
			app.scr_hensu[506 + chr] = dat[6];
			sint_set2(app, app.scr_hensu, 746 + chr * 2, 747 + chr * 2, lvup_exp_get(dat[0]));
			app.scr_hensu[792 + chr] = SKILL_GAUGE_MAX;
			// the weapon: its record is the character's number + 1 (record 0 is a free stock
			// entry), its stock entry 150 + c
			app.scr_hensu[514 + chr] = dat[7];
			app.scr_hensu[1694 + chr] = chr + 1;
			setHaveWepList(app, 150 + chr, dat[7] - 100, chr + 1);
			app.scr_hensu[522 + chr] = dat[8];
		}
		sint_set2(app, app.scr_hensu, 308, 309, NEW_GAME_GOLD);
		for (i = 0; i < new_game_item_tbl.Length; i++)
		{
			app.scr_flg[720 + new_game_item_tbl[i][0]] = (sbyte)new_game_item_tbl[i][1];
		}
		app.scr_hensu[299] = new_game_pos_tbl[0];
		app.scr_hensu[300] = new_game_pos_tbl[1];
		app.scr_hensu[260] = new_game_pos_tbl[2];
		app.scr_hensu[1114] = map_info_tbl[0][0];
		app.worpPosX = new_game_pos_tbl[3] * CEL_SIZE;
		app.worpPosY = new_game_pos_tbl[4] * CEL_SIZE;
		app.worpMuki = 3;
		app.worpFlg = 2;
		app.fldNum = -1;
		app.plaNum = -1;
		app.continue_flg = 0;
		app.mnuFlg = 0;
		app.cptDrw = 0;
		app.efe_draw_flg = 0;
		app.player_max = (sbyte)player_num_get(app);
	}

	// the field when the title opens: nothing loaded, no warp pending
	private void gctrl_game_init(GameLib app)
	{
		app.worpFlg = 0;
		app.plyIdx = CHR_PLAYER;
		app.eveChrCnt = 0;
		app.efe_draw_flg = 0;
		walk_rest = 0;
		ply_next_pos_init(app);
	}

	private void delete_eve_field_map_tbl(GameLib app)
	{
		map_cel = null;
		map_stop = null;
		map_height = null;
		map_worp = null;
	}

	// Nothing in the data needs this: the battle events and their wait conditions come with the
	// scripts, which are not in the project.
	private void btl_eve_work_init(GameLib app)
	{
	}

	private void btl_wait_jyoken_reset(GameLib app)
	{
	}

	// The battle's models go with the next unload (the battle set-up clears the flag again).
	private void btl_chr_img_init(GameLib app)
	{
		GSYS.btl_release_tex_flg2 = true;
	}

	// The stand-in sound device loads no voices, and the on-screen pad keeps no images of its own:
	// nothing to let go.
	private void btl_voi_all_release()
	{
	}

	private void ctl_img_free(GameLib app)
	{
	}

	// The fonts come from the engine here: there is no glyph set to load.
	private void char_font_set(GameLib app, int set_no)
	{
	}

	// The script files (mstr_NNN) are read from the record store folder, where the downloads put
	// their data; a missing one reads nothing.
	private int file_read(string fname, int[] buf, int offset, int max)
	{
		string path;
		byte[] data;
		int i;

		path = mem_path + fname;
		if (!System.IO.File.Exists(path))
		{
			return 0;
		}
		data = System.IO.File.ReadAllBytes(path);
		for (i = 0; i < data.Length && offset + i < max; i++)
		{
			buf[offset + i] = data[i];
		}
		return i;
	}

	// the map's tiles: the art is not in the project, a blank placeholder stands for it
	private void gctrl_map_png_set(GameLib app, int field, int place)
	{
		image_ptn_set_name_png(app, "set1", MAP_IMG, null, -1, field, KEY_ALL_WORK_IDX);
	}

	private void map_chr_img_set(GameLib app, int field)
	{
		image_ptn_set_name_png(app, "set1", MAP_CHR_IMG, null, -1, field, KEY_ALL_WORK_IDX);
	}

	private void map_chr_img_set2(GameLib app, int field)
	{
		map_chr_img_set(app, field);
	}

	private void map_chr_img_free(GameLib app)
	{
		image_delete(app, MAP_CHR_IMG);
	}

	// the map's cells and size
	private void gctrl_map_ptn_tbl_get(GameLib app, int field, int place)
	{
		map_cel = map_cel_src[field];
		app.map_size_x = map_cel[0].Length;
		app.map_size_y = map_cel.Length;
	}

	// The maps of the data have no upper layer (cells drawn over the characters).
	private void map_ex_ptn_tbl_get(GameLib app, int field, int place)
	{
	}

	// a cell's height: 1 for walls, houses and mountains, -1 for water, 0 for the ground
	private void gctrl_map_height_get(GameLib app, int field, int place)
	{
		int x;
		int y;
		char c;

		map_height = new int[app.map_size_x, app.map_size_y];
		for (y = 0; y < app.map_size_y; y++)
		{
			for (x = 0; x < app.map_size_x; x++)
			{
				c = map_cel[y][x];
				if (c == '~')
				{
					map_height[x, y] = -1;
				}
				else if (MAP_CEL_WALK.IndexOf(c) < 0)
				{
					map_height[x, y] = 1;
				}
			}
		}
	}

	// the cells walking stops at: all but the ground (its height 0)
	private void gctrl_map_stop_get(GameLib app, int field, int place)
	{
		int x;
		int y;

		map_stop = new bool[app.map_size_x, app.map_size_y];
		for (y = 0; y < app.map_size_y; y++)
		{
			for (x = 0; x < app.map_size_x; x++)
			{
				map_stop[x, y] = map_height[x, y] != 0;
			}
		}
	}

	// the map's entrances and its event cells
	private void gctrl_map_worp_get(GameLib app, int field, int place)
	{
		map_worp = map_worp_src[field];
		map_eve = map_eve_src[field];
	}

	// the map's event cell at x, y (its row of map_eve), -1 none
	private int map_eve_idx(int x, int y)
	{
		int i;

		for (i = 0; i < map_eve.Length; i++)
		{
			if (map_eve[i][0] == x && map_eve[i][1] == y)
			{
				return i;
			}
		}
		return -1;
	}

	// the map's encounters: its groups, steps between two, and the monsters standing on it
	private void map_emy_tbl_get(GameLib app, int field, int place)
	{
		map_emy_grp = map_emy_src[field];
		map_emy_pos = map_emy_pos_src[field];
		map_enc_step = map_info_tbl[field][2];
		app.enco_chk_flg = (map_emy_grp.Length > 0 && map_enc_step > 0) ? 1 : 0;
	}

	// no battle with one of the map's monsters is under way (every caller passes 0 for mode)
	private void emy_data_init(GameLib app, int mode)
	{
		app.btl_emy_pos_num = -1;
	}

	// The map's monsters, a row of emy_pos_set_area each: the places of its group in their
	// battle, all -1 once it is beaten (emy_pop_kill). They come from the map's table, or on a
	// continue as the save kept them; then saved (emy_data_save) with the count of those left
	// (scr_hensu[KEY_DIR_24]), as a battle's return does (phase 71).
	private void emy_pos_area_init(GameLib app)
	{
		int i;
		int j;

		app.emy_pos_set_area = new int[8, 4];
		for (i = 0; i < 8; i++)
		{
			for (j = 0; j < 4; j++)
			{
				app.emy_pos_set_area[i, j] = -1;
				if (i >= map_emy_pos.Length)
				{
					continue;
				}
				if (app.continue_flg != 0)
				{
					app.emy_pos_set_area[i, j] = app.scr_hensu[EMY_DATA_HENSU + i * 4 + j];
				}
				else
				{
					app.emy_pos_set_area[i, j] = map_emy_pos[i][3 + j];
				}
			}
		}
		emy_data_save(app);
		app.scr_hensu[KEY_DIR_24] = (short)get_emy_pop_cnt(app);
	}

	// the map's monster standing on a cell (its row of emy_pos_set_area), -1 none
	private int emy_pop_idx(GameLib app, int x, int y)
	{
		int i;
		int j;

		for (i = 0; i < map_emy_pos.Length; i++)
		{
			if (map_emy_pos[i][0] != x || map_emy_pos[i][1] != y)
			{
				continue;
			}
			for (j = 0; j < app.emy_pos_set_area.GetLength(1); j++)
			{
				if (app.emy_pos_set_area[i, j] >= 0)
				{
					return i;
				}
			}
		}
		return -1;
	}

	// The area's name shows when the party comes into another area; entering a town also puts it
	// on the warp list.
	private void map_name_chk(GameLib app, int area)
	{
		if (map_jump_pos_tbl[area][0] != 0)
		{
			app.scr_flg[TOWN_VISIT_FLG + area] = 1;
		}
		if (app.map_name_cancel != 0 || app.map_name_idx == area)
		{
			app.map_name_cancel = 0;
			app.map_name_idx = area;
			return;
		}
		app.map_name_idx = area;
		app.map_name_pha = MAP_NAME_TIME;
	}

	// a dungeon (an area one can escape from) names its floor: the place + 1
	private void map_name_floor_chk(GameLib app, int area)
	{
		map_floor_no = 0;
		if (map_escape_tbl[area][0] >= 0)
		{
			map_floor_no = app.scr_hensu[300] + 1;
		}
	}

	private void mov_yuka_chk_init(GameLib app)
	{
		app.chr_move_flg = false;
	}

	// The maps of the data have no objects drawn over the characters.
	private void map_top_obj_init(GameLib app)
	{
	}

	private void map_bgm_req_set(GameLib app)
	{
		bgm_req(app, map_info_tbl[app.scr_hensu[299]][1]);
	}

	// The map's characters: the party leader, the ship and the airship. A pending warp places the
	// leader: the party comes from another map, not by a continue (the rest of the load reads
	// continue_flg).
	private void gctrl_gchr_init(GameLib app)
	{
		app.plyIdx = CHR_PLAYER;
		app.eveChrCnt = EVE_CHR_MAX;
		app.gchr_flg[CHR_PLAYER] = 1;
		if (app.worpFlg != 0)
		{
			app.continue_flg = 0;
			app.gchr_x[CHR_PLAYER] = (short)app.worpPosX;
			app.gchr_y[CHR_PLAYER] = (short)app.worpPosY;
			app.gchr_muki[CHR_PLAYER] = app.worpMuki;
			app.worpFlg = 0;
			app.scr_hensu[6] = 0;
		}
		walk_rest = 0;
		ply_next_pos_init(app);
	}

	// the ship and the airship wait on the world map where they were left
	private void sp_chr_init(GameLib app)
	{
		app.gchr_flg[CHR_SHIP] = (app.scr_hensu[299] <= 0 && app.scr_flg[KEY_SENSOR_INIT] != 0) ? 1 : 0;
		app.gchr_x[CHR_SHIP] = (short)app.scr_hensu[253];
		app.gchr_y[CHR_SHIP] = (short)app.scr_hensu[254];
		app.gchr_flg[CHR_AIRSHIP] = (app.scr_hensu[299] <= 0 && app.scr_flg[58] != 0) ? 1 : 0;
		app.gchr_x[CHR_AIRSHIP] = (short)app.scr_hensu[93];
		app.gchr_y[CHR_AIRSHIP] = (short)app.scr_hensu[94];
	}

	// the one airship of the data takes off flying (the map load reads 2 and 5 as flying)
	private int airship_typ_get(GameLib app)
	{
		return 2;
	}

	// 1 while the party rides the ship or the airship on the world map
	private int world_flg_ride_map_get(GameLib app, int chk_mode)
	{
		return (app.scr_hensu[299] <= 0 && app.scr_flg[KEY_DIR_23] != 0) ? 1 : 0;
	}

	// A party member whose weapon has no stock entry gets it back (entry 150 + c: the record of
	// 1694 + c and the weapon's kind).
	private void wep_work_err_chk(GameLib app)
	{
		int i;
		int chr;

		for (i = 0; i < 5; i++)
		{
			chr = app.scr_hensu[269 + i];
			if (chr < 0 || app.scr_hensu[514 + chr] < 100)
			{
				continue;
			}
			if (app.scr_hensu[1700 + 150 + chr] == 0)
			{
				setHaveWepList(app, 150 + chr, app.scr_hensu[514 + chr] - 100, app.scr_hensu[1694 + chr]);
			}
		}
	}

	private void cock_half_wait_init(GameLib app)
	{
		app.cock_half_wait = 0;
	}

	private int get_ply_ptn(GameLib app, int chr)
	{
		return PLY_PTN + chr * 4;
	}

	private void ply_next_pos_init(GameLib app)
	{
		app.ply_next_pos_x = -1;
		app.ply_next_pos_y = -1;
	}

	// The stand-in renderer draws the first screen only, split or not.
	private void v2_scr_cnt_set(GameLib app, int cnt)
	{
	}

	private void gctrl_v2_scr_data_set(GameLib app, int scr_idx, int layer, int x, int y, int cel_w, short cel_h, int w, int h)
	{
		v2_scr_dat[scr_idx] = new int[] { layer, x, y, cel_w, cel_h, w, h };
	}

	private void gctrl_v2_scr_stop_set(GameLib app, int scr_idx, int min_x, int min_y, int max_x, int max_y)
	{
		v2_scr_stop[scr_idx] = new int[] { min_x, min_y, max_x, max_y };
	}

	// the screen looks at the party leader, kept inside its scroll limits
	private void gctrl_v2_scr_push(GameLib app, int scr_idx)
	{
		int[] dat;
		int[] stop;

		dat = v2_scr_dat[scr_idx];
		stop = v2_scr_stop[scr_idx];
		v2_scr_x[scr_idx] = Math.Max(stop[0], Math.Min(app.gchr_x[app.plyIdx] + CEL_SIZE / 2 - dat[5] / 2, stop[2] - dat[5]));
		v2_scr_y[scr_idx] = Math.Max(stop[1], Math.Min(app.gchr_y[app.plyIdx] + CEL_SIZE / 2 - dat[6] / 2, stop[3] - dat[6]));
	}

	// the prologue's pictures (blank placeholders) and the picture under its second scroll
	private void prologue_img_set(GameLib app, int prologue_no)
	{
		int i;

		for (i = 0; i < prologue_img_tbl[prologue_no].Length; i++)
		{
			if (prologue_img_tbl[prologue_no][i][0] != -1)
			{
				image_ptn_set_name_png(app, "set1", PROLOGUE_IMG + i, null, -1, prologue_img_tbl[prologue_no][i][0], KEY_ALL_WORK_IDX);
			}
		}
		image_ptn_set_name_png(app, "set1", 1, null, -1, PROLOGUE_BG_IMG_FILE, KEY_ALL_WORK_IDX);
	}

	// Game over on the field: every party member is down.
	private void game_end_chk(GameLib app)
	{
		int i;
		int chr;

		for (i = 0; i < 5; i++)
		{
			chr = app.scr_hensu[269 + i];
			if (chr >= 0 && chr_para_get(app, chr, 6) > 0)
			{
				return;
			}
		}
		app.gamPha = KEY_DIR_24;
	}

	// The field's own controls, each frame of phase 13 (from run_scr): the open menu, a pending
	// warp, the effect under way, then the menu and world-map keys and walking.
	private void field_ctrl(GameLib app)
	{
		shared_data.key_deg = -1;
		if (app.mnuFlg != 0)
		{
			menu_ctrl(app);
			return;
		}
		if (app.scr_hensu[6] == 6 && (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0))
		{
			field_worp(app);
			return;
		}
		if (app.efe_wait_pha == 2)
		{
			efe_wait_set(app, 3);
		}
		if (app.efe_draw_flg != 0)
		{
			if ((app.efe_draw_flg & 128) == 0)
			{
				disp_efe_ctrl(app);
				return;
			}
			app.efe_draw_flg = 0;
			app.efe_wait_pha = 0;
		}
		if (app.ply_next_pos_wait > 0)
		{
			app.ply_next_pos_wait--;
		}
		if (walk_rest == 0)
		{
			if ((app.joyTrg & (_KEY_DIR_SOFT1 | (1L << FIELD_KEY_MENU))) != 0)
			{
				field_menu_open(app);
				return;
			}
			if ((app.joyTrg & (1L << FIELD_KEY_MAP)) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				ply_next_pos_init(app);
				app.bk_gamPha = app.gamPha;
				app.genFlg = 0;
				app.gamPha = 40;
				return;
			}
		}
		field_walk(app);
	}

	// The main menu slides in (menu_act_time counts up to 0); menu_ctrl runs it from the next
	// frame until it has closed.
	private void field_menu_open(GameLib app)
	{
		snd_req_sub(app, KEY_DIR_9, 1);
		ply_next_pos_init(app);
		app.mnuFlg = CON2_MN;
		app.scr_hensu[7] = 1;
		app.selMnu = 0;
		app.show_chr_sel = 0;
		app.menu_btl_flg = 0;
		app.menu_act_time = -10;
		sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1);
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		shared_data.key_spr_not_draw = 1;
	}

	// One frame of walking: a step under way goes on, else a held direction (or a touch on the
	// map) starts the next one, cell by cell, cel_move_cnt pixels a frame.
	private void field_walk(GameLib app)
	{
		int dir;
		int nx;
		int ny;

		if (walk_rest == 0)
		{
			dir = -1;
			if ((app.joyCnt & 1L) != 0)
			{
				dir = 3;
			}
			else if ((app.joyCnt & 8L) != 0)
			{
				dir = 0;
			}
			else if ((app.joyCnt & 0x80L) != 0)
			{
				dir = 1;
			}
			else if ((app.joyCnt & 0x40L) != 0)
			{
				dir = 2;
			}
			if (dir >= 0)
			{
				ply_next_pos_init(app);
			}
			else
			{
				dir = next_pos_dir(app);
			}
			if (dir < 0)
			{
				return;
			}
			shared_data.key_deg = dir;
			app.gchr_muki[app.plyIdx] = dir;
			nx = app.gchr_x[app.plyIdx] / CEL_SIZE + dir_dx(dir);
			ny = app.gchr_y[app.plyIdx] / CEL_SIZE + dir_dy(dir);
			if (nx < 0 || ny < 0 || nx >= app.map_size_x || ny >= app.map_size_y || map_stop[nx, ny])
			{
				ply_next_pos_init(app);
				return;
			}
			walk_dir = dir;
			walk_rest = CEL_SIZE;
		}
		shared_data.key_deg = walk_dir;
		player_move_flg = 1;
		app.gchr_x[app.plyIdx] += (short)(dir_dx(walk_dir) * cel_move_cnt);
		app.gchr_y[app.plyIdx] += (short)(dir_dy(walk_dir) * cel_move_cnt);
		walk_rest -= cel_move_cnt;
		if (app.scr_hensu[1094] > 0)
		{
			app.scr_hensu[1094]--;
		}
		if (app.scr_hensu[1096] > 0)
		{
			app.scr_hensu[1096]--;
		}
		if (walk_rest <= 0)
		{
			walk_rest = 0;
			field_step_end(app);
		}
	}

	private int dir_dx(int dir)
	{
		return dir == 1 ? -1 : dir == 2 ? 1 : 0;
	}

	private int dir_dy(int dir)
	{
		return dir == 3 ? -1 : dir == 0 ? 1 : 0;
	}

	// A touch on the map (not on a button) walks the party toward that cell, the longer way first.
	private int next_pos_dir(GameLib app)
	{
		int dx;
		int dy;

		if (drag_id == FIELD_DRAG_WALK && drag_btn_idx[FIELD_DRAG_WALK] < 0 && app.ply_next_pos_wait == 0)
		{
			app.ply_next_pos_x = (drag_x + v2_scr_x[0]) / CEL_SIZE * CEL_SIZE;
			app.ply_next_pos_y = (drag_y + v2_scr_y[0]) / CEL_SIZE * CEL_SIZE;
		}
		if (app.ply_next_pos_x < 0 || app.ply_next_pos_y < 0)
		{
			return -1;
		}
		dx = app.ply_next_pos_x - app.gchr_x[app.plyIdx];
		dy = app.ply_next_pos_y - app.gchr_y[app.plyIdx];
		if (dx == 0 && dy == 0)
		{
			ply_next_pos_init(app);
			return -1;
		}
		if (Math.Abs(dx) >= Math.Abs(dy))
		{
			return dx < 0 ? 1 : 2;
		}
		return dy < 0 ? 3 : 0;
	}

	// A step ends on a cell: an entrance takes the party to its map, an event cell asks for its
	// event (scr_hensu[3], run by run_scr), a monster standing there starts its battle (its row in
	// btl_emy_pos_num: the battle's places, and its removal after a win, phase 71), otherwise the
	// encounter count runs (not while a bell keeps monsters away, scr_hensu[1094]).
	private void field_step_end(GameLib app)
	{
		int x;
		int y;
		int i;
		int[] worp;

		x = app.gchr_x[app.plyIdx] / CEL_SIZE;
		y = app.gchr_y[app.plyIdx] / CEL_SIZE;
		for (i = 0; i < map_worp.Length; i++)
		{
			worp = map_worp[i];
			if (worp[0] == x && worp[1] == y)
			{
				app.worpMap = (worp[2] << 2) | worp[3];
				app.worpPosX = worp[4] * CEL_SIZE;
				app.worpPosY = worp[5] * CEL_SIZE;
				app.worpMuki = (sbyte)worp[6];
				app.scr_hensu[6] = 6;
				ply_next_pos_init(app);
				efe_set(app, 14, 5, 0, 0, 0);
				return;
			}
		}
		i = map_eve_idx(x, y);
		if (i >= 0)
		{
			app.scr_hensu[3] = map_eve[i][2];
			app.scr_hensu[0] = 1;
			ply_next_pos_init(app);
			return;
		}
		i = emy_pop_idx(app, x, y);
		if (i >= 0)
		{
			app.scr_hensu[317] = (short)map_emy_pos[i][2];
			app.btl_emy_pos_num = i;
			app.gamPha = 32;
			return;
		}
		if (app.enco_chk_flg == 0 || app.scr_hensu[1094] > 0)
		{
			return;
		}
		if (app.encounter_init_flg != 0)
		{
			app.encounter_init_flg = 0;
			enc_cnt = map_enc_step / 2 + srnd(app) % map_enc_step;
		}
		enc_cnt--;
		if (enc_cnt > 0)
		{
			return;
		}
		app.scr_hensu[317] = (short)map_emy_grp[srnd(app) % map_emy_grp.Length];
		app.btl_emy_pos_num = -1;
		app.encounter_init_flg = 1;
		app.gamPha = 32;
	}

	// A warp the field was asked for (scr_hensu[6] 6: an entrance, or escape to another map): the
	// map in worpMap, its area, then the load (phase 11) and a fade-in there.
	private void field_worp(GameLib app)
	{
		app.scr_hensu[6] = 0;
		app.scr_hensu[299] = app.worpMap >> 2;
		app.scr_hensu[300] = app.worpMap & 3;
		app.scr_hensu[260] = map_info_tbl[app.scr_hensu[299]][0];
		app.worpFlg = 1;
		app.gamPha = 11;
		efe_set(app, KEY_DIR_SC_DN, 10, 0, 0, 0);
	}

	// a warp on the same map
	private void chara_worp(GameLib app, short x, short y, sbyte muki)
	{
		app.gchr_x[app.plyIdx] = x;
		app.gchr_y[app.plyIdx] = y;
		app.gchr_muki[app.plyIdx] = muki;
		walk_rest = 0;
		ply_next_pos_init(app);
	}

	// Screen effects: 13 (KEY_DIR_SC_DN) fades in from black, 14 fades out to black, others only
	// wait their time. x, y: where an effect shows (9998 at the party leader), sub: a variant;
	// the fades use neither.
	private void efe_set(GameLib app, int efe_no, int time, int x, int y, int sub)
	{
		app.efe_draw_flg = efe_no;
		efe_time = time;
		efe_cnt = 0;
	}

	// The end of an effect sets bit 128, or with a next phase asked for (efe_end_next_pha)
	// switches to it: efe_end_next_pha -1 then tells the phase the switch was made (paint_sub
	// clears it at the end of the frame).
	private void disp_efe_ctrl(GameLib app)
	{
		if (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0)
		{
			return;
		}
		efe_cnt++;
		if (efe_cnt < efe_time)
		{
			return;
		}
		if (app.efe_end_next_pha > 0)
		{
			app.gamPha = app.efe_end_next_pha;
			app.efe_end_next_pha = -1;
			app.efe_draw_flg = 0;
			return;
		}
		app.efe_draw_flg |= 128;
	}

	private void efe_draw(GameLib app)
	{
		int efe_no;
		int alpha;

		efe_no = app.efe_draw_flg & 127;
		if (efe_no != 13 && efe_no != 14 || efe_time <= 0)
		{
			return;
		}
		alpha = Math.Min(efe_cnt, efe_time) * 255 / efe_time;
		if ((app.efe_draw_flg & 128) != 0)
		{
			alpha = 255;
		}
		if (efe_no == 13)
		{
			alpha = 255 - alpha;
		}
		fillRectRGB(0, 0, 960, 640, alpha << 24, 0, 1);
	}

	// every caller passes 0 for both: all effects
	private void efe_all_reset(int efe_idx, int reset_mode)
	{
		app.efe_draw_flg = 0;
		efe_cnt = 0;
		efe_time = 0;
	}

	private void effect_work_init()
	{
		shared_data.effect_req_cnt = 0;
		app.tefe_lock_cnt = 0;
	}

	// Effect waits: 3 fades the field in after a warp on the same map (2, set by a continue, is
	// turned into 3 on the field), 4 fades out before an escape.
	private void efe_wait_set(GameLib app, int wait_pha)
	{
		app.efe_wait_pha = wait_pha;
		if (wait_pha == 4)
		{
			efe_set(app, 14, 10, 0, 0, 0);
		}
		else
		{
			efe_set(app, KEY_DIR_SC_DN, 10, 0, 0, 0);
		}
	}

	// The frame overlay over the field: the layers in cptDrw (cock_wrt). The menu's layers come
	// from mnuFlg again each frame (menu_ctrl merges it in), so they are dropped once drawn; the
	// message layers stay until the script clears them.
	private void cock_disp(GameLib app)
	{
		cock_wrt(app, app.cptDrw);
		app.cptDrw &= ~(CON2_BG | CON2_BG2 | CON2_MX | CON2_MN | CON2_IM_P | CON2_EM_P | CON2_EM);
	}

	private void cptDraw_clr(GameLib app, int bup_keep)
	{
		app.cptDrw &= ~GEN_CON2_CLRMSG;
		if (bup_keep == 0)
		{
			app.cptDrw &= ~CON2_P;
		}
	}

	private int get_now_world(GameLib app)
	{
		return app.scr_hensu[1114];
	}

	// The towns of the world the party is in: mode 0 those it can warp to (entered before),
	// with their names in menu_one_page_data; mode 1 all of them.
	private int warp_list_make(GameLib app, short[] list, int mode)
	{
		int[] towns;
		int i;
		int cnt;

		towns = mini_map_town_point[get_now_world(app)];
		cnt = 0;
		for (i = 0; i < towns.Length; i++)
		{
			if (mode == 0 && app.scr_flg[TOWN_VISIT_FLG + towns[i]] == 0)
			{
				continue;
			}
			list[cnt] = (short)towns[i];
			if (mode == 0)
			{
				app.menu_one_page_data[cnt] = get_map_name(app, towns[i]);
			}
			cnt++;
		}
		return cnt;
	}

	// the number of towns the party can warp to
	private int all_warp_use_chk(GameLib app)
	{
		return warp_list_make(app, new short[mini_map_town_point[get_now_world(app)].Length], 0);
	}

	private void world_map_show_init(GameLib app)
	{
		image_ptn_set_name_png(app, "set1", WORLD_IMG, null, -1, WORLD_IMG_FILE, KEY_ALL_WORK_IDX);
		image_ptn_set_name_png(app, "set1", WORLD_MARK_IMG, null, -1, WORLD_IMG_FILE + 1, KEY_ALL_WORK_IDX);
	}

	// The world-map overlay (phase 41): the world's picture with its towns and the party; then
	// the town warp (selOdr 0: the button, the list of towns, the question) or the escape
	// (selOdr 1: the button, the question).
	private void world_map_show(GameLib app)
	{
		int world;
		int[] towns;
		int i;
		int x;
		int y;
		string name;

		world = get_now_world(app);
		fillRectRGB(0, 0, 960, 640, unchecked((int)0xc0000000), 0, 1);
		SprReqSub(shared_data.all_img[WORLD_IMG], WM_X, WM_Y, -1, -1, -1, -1, 0, 0, 63, 58, 0, -1, 0, 100, 100);
		__setColor(app, 0xffff00);
		drawString_sub(app, get_map_name(app, world), 480, 20, STR_CENTER);
		towns = mini_map_town_point[world];
		for (i = 0; i < towns.Length; i++)
		{
			x = WM_X + map_jump_pos_tbl[towns[i]][0] * WM_CEL;
			y = WM_Y + map_jump_pos_tbl[towns[i]][1] * WM_CEL;
			draw_ptn_sub(app, WM_TOWN_PTN, x, y, 50, 50, 0);
			__setColor(app, 0xffffff);
			drawString_sub(app, get_map_name(app, towns[i]), x + 32, y, 0);
		}
		if (app.scr_hensu[299] <= 0)
		{
			draw_ptn_sub(app, app.image_ptn[1] + app.gchr_muki[app.plyIdx], WM_X + app.gchr_x[app.plyIdx] / CEL_SIZE * WM_CEL, WM_Y + app.gchr_y[app.plyIdx] / CEL_SIZE * WM_CEL, 50, 50, 0);
		}
		if (app.efe_draw_flg != 0 || app.selOdr < 0)
		{
			return;
		}
		if (app.selMnu == 0)
		{
			__setColor(app, 0xffffff);
			draw_win_cur_area(app, 380, 560, 200, 64, KEY_DIR_2, 14);
			drawString_sub(app, app.selOdr == 0 ? (japan ? "ワープ" : "Warp") : (japan ? "脱出" : "Escape"), 480, 578, STR_CENTER);
			return;
		}
		if (app.selOdr == 0 && app.genFlg == 0)
		{
			dram_draw(app, 0);
			return;
		}
		if (app.selOdr == 0)
		{
			name = get_map_name(app, app.shop_item_list[app.warp_cur]);
			name = japan ? name + "へワープしますか？" : "Warp to " + name + "?";
		}
		else
		{
			name = japan ? "ここから脱出しますか？" : "Escape from here?";
		}
		sel_window_draw(app, 8, 380, new string[] { name }, japan ? menu_sel_ans_str_tbl[MENU_SEL_ARENA] : e_menu_sel_ans_str_tbl[MENU_SEL_ARENA], 2, app.selAsk, 14, 0);
	}

	// A drum: list and names, at x, y, w wide and rows of line_h; top is the entry on the first
	// row and csr_row the row of the cursor, so the cursor starts on entry top + csr_row.
	// (icons: every caller passes null)
	private void dram_roll_init(int dram_id, int dram_type, int x, int y, short[] list, string[] names, object icons, int w, int line_h, ref int item_max, int rows, int top, int csr_row)
	{
		dram_names[dram_id] = names;
		dram_x[dram_id] = x;
		dram_y[dram_id] = y;
		dram_w[dram_id] = w;
		dram_line_h[dram_id] = line_h;
		dram_max[dram_id] = item_max;
		dram_rows[dram_id] = rows;
		dram_csr_row[dram_id] = csr_row;
		dram_csr[dram_id] = top + csr_row;
		dram_key_cnt = 0;
	}

	// Up and down roll the drum a row (held, again every few frames); a touch on a row rolls it
	// there, on the cursor's row it chooses the entry as select would. Returns the entry under
	// the cursor.
	private int dram_item_list_ctrl(GameLib app, int dram_id, long joy_cnt)
	{
		int row;
		int idx;

		row = get_tap_key_idx(app.joyTrg, DRAM_KEY, dram_rows[dram_id]);
		if (row >= 0)
		{
			idx = dram_csr[dram_id] - dram_csr_row[dram_id] + row;
			if (idx == dram_csr[dram_id])
			{
				app.joyTrg |= _KEY_DIR_SELECT;
			}
			else if (idx >= 0 && idx < dram_max[dram_id])
			{
				dram_csr[dram_id] = idx;
				snd_req_sub(app, KEY_DIR_8, 1);
			}
			return dram_csr[dram_id];
		}
		if ((joy_cnt & 9L) == 0)
		{
			dram_key_cnt = 0;
			return dram_csr[dram_id];
		}
		if ((app.joyTrg & 9L) != 0)
		{
			dram_key_cnt = 0;
		}
		dram_key_cnt++;
		if (dram_key_cnt != 1 && (dram_key_cnt < DRAM_REPEAT_WAIT || dram_key_cnt % DRAM_REPEAT != 0))
		{
			return dram_csr[dram_id];
		}
		idx = dram_csr[dram_id] + ((joy_cnt & 1L) != 0 ? -1 : 1);
		if (idx >= 0 && idx < dram_max[dram_id])
		{
			dram_csr[dram_id] = idx;
			snd_req_sub(app, KEY_DIR_8, 1);
		}
		return dram_csr[dram_id];
	}

	private void dram_draw(GameLib app, int dram_id)
	{
		int row;
		int idx;
		int y;
		bool sel;

		for (row = 0; row < dram_rows[dram_id]; row++)
		{
			idx = dram_csr[dram_id] - dram_csr_row[dram_id] + row;
			y = dram_y[dram_id] + (row - dram_csr_row[dram_id]) * dram_line_h[dram_id];
			sel = row == dram_csr_row[dram_id];
			draw_win_cur_area(app, dram_x[dram_id], y, dram_w[dram_id], dram_line_h[dram_id], sel ? 0x4010 : KEY_DIR_2, sel ? 4 : 0, 100, DRAM_KEY + row);
			if (idx >= 0 && idx < dram_max[dram_id] && dram_names[dram_id] != null)
			{
				__setColor(app, sel ? 0xffff00 : 0xffffff);
				drawString_sub(app, dram_names[dram_id][idx], dram_x[dram_id] + dram_w[dram_id] / 2, y + 16, STR_CENTER);
			}
		}
	}
}
