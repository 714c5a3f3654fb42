using System;
using UnityEngine;

// The battle: its start (phase 32 from the field's encounter, 33/52 from the map's script, 49 a
// retry), the loading phases (75-77), the loop (34: the round's order, the party's
// commands, the enemies' patterns, damage, the end), the result and the return to the field
// (47/37, then 71) and the game over (38/39). The 3D side (models, motions, camera) is a
// stand-in: the battle shows the enemies as named windows with their HP, the round's order, the
// message log and the command window; the party's bar is cock_wrt's (CON2_BG2).
public partial class gameSystem
{
	private const int BTL_CHR_MAX = 10;	// the party (5), the enemies (4), the extra fighter
	private const int BTL_TAIHOU_IDX = BTL_CHR_MAX - 1;
	private const int BTL_EMY_MAX = 4;
	private const int BTL_THK_MAX = 8;	// think patterns a monster can have
	private const int BTL_AREA_MAX = 14;	// 0-4 the party's places, 5-13 the enemies' (3 x 3)
	private const int BTL_SKILL_GET_MAX = 8;
	private const int BTL_LOG_MAX = 3;
	private const int BTL_MSG_WAIT = 20;	// frames a message holds the loop
	private const int BTL_DEATH_TIME = 12;	// frames a fallen enemy stays greyed
	private const int BTL_RESULT_WAIT = 5;	// loading frames of phase 71
	private const int BTL_CHR_OUT = 0x80000;	// btl_chr_flg: out of play (the result hides it too)
	private const int BTL_CHR_FALL = 0x20;	// btl_chr_flg/flg3: the fall is being shown
	private const int BTL_CHR_DEF = 1;	// btl_chr_flg: defending (def_action_set)
	private const int BTL_VARIANT = 20971520;	// btl_chr_flg2: the big or small variant (gameSystem2.cs)
	private const int BTL_BG_IMG = 62;
	private const int MON_ZUKAN_FLG = 1300;	// scr_flg[MON_ZUKAN_FLG + monster]: 1 seen, 2 defeated; a free range
	private const int SENMETU_HENSU = 1240;	// scr_hensu: the bonus for clearing a map's enemies (a script sets it); a free slot

	// btl_pha: 0 the start (gameSystem2.cs), 5 won (the short cut's jump); KEY_DIR_12, KEY_DIR_15
	// and 0x1E are emy_event_chk's (a pattern's skill, the enemy's own move, a pattern's message)
	private const int BTL_PHA_START = 0;
	private const int BTL_PHA_NEXT = 2;
	private const int BTL_PHA_CMD = 3;
	private const int BTL_PHA_EMY = 4;
	private const int BTL_PHA_WIN = 5;
	private const int BTL_PHA_LOSE = 6;
	private const int BTL_PHA_EV_MSG = 0x1E;

	// the party's commands (keys BTL_CMD_KEY..), the enemies' windows answer as keys BTL_EMY_KEY..
	private const int BTL_CMD_ATTACK = 0;
	private const int BTL_CMD_MAX = 2;
	private const int BTL_CMD_KEY = 14;
	private const int BTL_EMY_KEY = 16;

	// monster_dat_tbl columns
	private const int MON_LV = 3;
	private const int MON_EXP = 4;
	private const int MON_GOLD = 5;
	private const int MON_DROP = 14;
	private const int MON_DROP_PER = 15;

	// per character of the battle, beside GameLib's arrays: attack, defence, magic, and the area
	// it stands in; and the character in each area (-1 none)
	private int[] btl_chr_str = new int[BTL_CHR_MAX];
	private int[] btl_chr_def = new int[BTL_CHR_MAX];
	private int[] btl_chr_mgc = new int[BTL_CHR_MAX];
	private int[] btl_chr_area = new int[BTL_CHR_MAX];
	private int[] btl_area_chr = new int[BTL_AREA_MAX];
	private string[] btl_emy_name = new string[BTL_EMY_MAX];
	// the skills each enemy may use (monster_skill_tbl_set)
	private int[][] btl_emy_skill = new int[BTL_EMY_MAX][];
	// the round: how many of btl_act_que_tbl have still to act, and its whole order as shown
	private int btl_que_cnt;
	private int[] btl_act_tbl = new int[BTL_CHR_MAX];
	// the message log, the frames the loop waits on it, and an enemy's line (btl_msg_set)
	private string[] btl_msg_log = new string[BTL_LOG_MAX];
	private int btl_msg_wait;
	private string btl_speak_str = string.Empty;
	// the pattern under way (emy_event_chk): the monster and its pattern's offset
	private int btl_ev_chr;
	private int btl_ev_no;
	// the game when the battle began, for a retry
	private int[] btl_keep_hensu;
	private sbyte[] btl_keep_flg;

	private string[] btl_cmd_str_tbl = { "たたかう", "ぼうぎょ" };
	private string[] e_btl_cmd_str_tbl = { "Attack", "Defend" };

	// monsters by number: names, and rows: model, size (1, 3 wide, 4 tall), scale %, level, exp,
	// gold, HP, MP, ATK, DEF, INT, MDF, SPD, element, drop, drop %, -, -, -, think pattern
	// (btl_mon_thk_tbl), skill set (mon_skill_tbl + 1, 0 none), flags (1: HP and MP x10)
	private string[] mon_name_tbl = { "スライム", "ゴブリン", "コウモリ", "スケルトン", "オーク" };
	private string[] e_mon_name_tbl = { "Slime", "Goblin", "Bat", "Skeleton", "Orc" };
	private int[][] mon_dat_tbl = {
		new int[] { 0, 1, 100, 1, 6, 5, 20, 0, 9, 2, 0, 0, 5, 0, 0, 100, 0, 0, 0, 0, 0, 0 },
		new int[] { 1, 1, 100, 2, 10, 9, 32, 0, 12, 4, 0, 0, 7, 0, 0, 100, 0, 0, 0, 0, 0, 0 },
		new int[] { 2, 1, 80, 2, 8, 6, 18, 0, 10, 1, 0, 0, 12, 0, 2, 20, 0, 0, 0, 0, 0, 0 },
		new int[] { 3, 1, 100, 4, 20, 15, 45, 10, 15, 6, 12, 2, 6, 0, 1, 30, 0, 0, 0, 1, 1, 0 },
		new int[] { 4, 1, 120, 5, 30, 25, 70, 0, 18, 8, 0, 0, 4, 0, 1, 100, 0, 0, 0, 2, 0, 0 },
	};
	// the encounter groups (scr_hensu[317]): four monsters, -1 none
	private int[][] mon_group_tbl = {
		new int[] { 0, -1, -1, -1 },
		new int[] { 0, 0, -1, -1 },
		new int[] { 1, 2, -1, -1 },
		new int[] { 3, 2, -1, -1 },
		new int[] { 4, -1, -1, -1 },
	};
	// the arena's courses (scr_hensu[KEY_DIR_14]): the groups of its row of battles
	private int[][] tougijyou_grp_tbl = {
		new int[] { 0, 1, 2 },
	};
	// the monsters' skill sets (skill_data_tbl numbers)
	private short[][] mon_skill_tbl = {
		new short[] { 0 },
	};
	// what the monsters say (btl_msg_set)
	private string[] btl_speak_tbl = { "カタカタ……生者の匂いがする。", "骨が……くだける……！", "グオオ！　ここは通さん！" };
	private string[] e_btl_speak_tbl = { "Rattle... I smell the living.", "My bones... are breaking...!", "Grraah! None shall pass!" };
	// the stats a level brings each character: max HP, max MP, STR, VIT, INT, SPD
	private int[][] chr_lvup_tbl = {
		new int[] { 12, 2, 3, 2, 1, 1 },
		new int[] { 8, 4, 1, 1, 3, 2 },
		new int[] { 15, 1, 3, 3, 0, 1 },
		new int[] { 9, 4, 1, 2, 3, 1 },
		new int[] { 10, 2, 2, 2, 1, 3 },
		new int[] { 8, 5, 1, 1, 3, 2 },
	};
	// enemy stats in percent by difficulty (scr_flg[140]: 0 snappy, 2 deep): HP, ATK, DEF, INT,
	// MDF, SPD
	private short[][] nanido_per_src = {
		new short[] { 100, 100, 100, 100, 100, 100 },
		new short[] { 100, 100, 100, 100, 100, 100 },
		new short[] { 150, 125, 120, 125, 120, 110 },
	};
	// the states shown as icons (btl_chr_stat / scr_hensu[1040 + c] bits) and their patterns
	private int[] stat_darw_list = { 0x200, 0x400, 0x4000 };
	private int[] stat_darw_icon_tbl = { 330, 331, 332 };
	// the battle background's patterns: image slot, and {x, y, w, h} on it
	private int[] btl_bg_idx_tbl = { BTL_BG_IMG };
	private int[] btl_bg_ptn_tbl = { 0, 0, 960, 640 };

	partial void battle_tables_init()
	{
		int i;
		int j;
		int k;

		btl_ptn_start = new short[8];
		// the extra fighter's attack by scr_hensu[743]: it never joins here
		taihou_str_tbl = new short[100];
		btl_bgm_bos_tbl = new short[,] { { 4, 5 } };
		game_lv_late = new int[] { 100, 100, 110 };
		// the arena's courses: the level the result shows
		tougijyou_level_tbl = e_tougijyou_level_tbl = new int[] { 1 };
		slv_late = new int[] { 100, 100, 100 };
		game_lv_def_late = new int[] { 100, 100, 110 };
		game_lv_spd_late = new int[] { 100, 100, 100 };
		emy_nanido_per_tbl = new short[mon_dat_tbl.Length, nanido_per_src.Length, 6];
		for (i = 0; i < mon_dat_tbl.Length; i++)
		{
			for (j = 0; j < nanido_per_src.Length; j++)
			{
				for (k = 0; k < 6; k++)
				{
					emy_nanido_per_tbl[i, j, k] = nanido_per_src[j][k];
				}
			}
		}
		// by think pattern: its target row (btl_mon_tag_thk_tbl), then patterns of six: condition,
		// its value, event (102 a line), -, the line (btl_speak_tbl), -; -1 ends them
		btl_mon_thk_tbl = new short[][] {
			new short[] { 0 },
			new short[] { 0, 11, 1, 102, 0, 0, 0, 1, 50, 102, 0, 1, 0, -1 },
			new short[] { 1, 11, 1, 102, 0, 2, 0, -1 },
		};
		// pairs of (chance %, target: 0 anyone, 1 the weakest)
		btl_mon_tag_thk_tbl = new sbyte[][] {
			new sbyte[] { 100, 0 },
			new sbyte[] { 100, 1 },
		};
		hanten_emy_model_tbl = new short[] { 2 };
		// by equipment (item - 100): effect, second effect, their values; the leather vest raises
		// defence (KEY_DIR_18) by 20 % while its wearer defends
		soubi_kouka_tbl = new int[ITEM_TBL_MAX - 100][];
		for (i = 0; i < soubi_kouka_tbl.Length; i++)
		{
			soubi_kouka_tbl[i] = new int[4];
		}
		soubi_kouka_tbl[355 - 100] = new int[] { KEY_DIR_18, 0, 20, 0 };
		// by field (scr_hensu[299]): the bonus sets for clearing the map's enemies
		map_emy_bonus_tbl = new int[][][] {
			new int[][] { new int[] { 1 } },
			new int[][] { new int[] { 0 } },
			new int[][] { new int[] { 1, 2 }, new int[] { 3 } },
			new int[][] { new int[] { 0 } },
		};
		// by background: its layer count, then ten a layer: cycle (the sign picks the pass),
		// pattern, start x, y, end x, y, copies, frames, interval, -
		bt_map_kousei_dat = new int[][] {
			new int[] { 1, 1, 0, 0, 0, 0, 0, 1, 1, 0, 0 },
		};
	}

	// Phase 32: a battle from the field's encounter (the group in scr_hensu[317]). The game is
	// kept for a retry; the loading phases follow (75-77).
	private void pha_btl_ini(GameLib app)
	{
		btl_keep_hensu = (int[])app.scr_hensu.Clone();
		btl_keep_flg = (sbyte[])app.scr_flg.Clone();
		app.btl_retry_flg = 0;
		app.btl_esc_flg = true;
		app.sensei_flg = false;
		app.fuiuchi_flg = false;
		btl_work_init(app);
	}

	// Phase 33: a battle the map's script starts: no variant, first strike or short cut
	// (btl_esc_flg off).
	private void pha_btl_ini_map(GameLib app)
	{
		pha_btl_ini(app);
		app.btl_esc_flg = false;
	}

	// Phase 52: the next battle of an arena row (scr_flg[142] 2), counted for the result.
	private void pha_btl_ini_map2(GameLib app)
	{
		app.tougijyou_btl_cnt++;
		pha_btl_ini_map(app);
	}

	// Phase 49: the lost battle again: the game as it began it; gameSystem2.cs keeps the same
	// enemies in the same places and the same first move (btl_retry_flg).
	private void pha_btl_retry_ini(GameLib app)
	{
		Array.Copy(btl_keep_hensu, app.scr_hensu, app.scr_hensu.Length);
		Array.Copy(btl_keep_flg, app.scr_flg, app.scr_flg.Length);
		app.btl_retry_flg = 1;
		btl_work_init(app);
	}

	// what every start clears, then the loading phase
	private void btl_work_init(GameLib app)
	{
		int i;
		int j;

		app.btl_chr_max = 0;
		app.btl_ply_max = 0;
		app.btl_emy_max = 0;
		app.btl_mst_max = 0;
		for (i = 0; i < BTL_CHR_MAX; i++)
		{
			app.btl_chr_flg2[i] = 0;
			for (j = 0; j < 3; j++)
			{
				app.btl_chr_col[i, j] = 1f;
			}
		}
		app.monster_dat_tbl = new int[BTL_EMY_MAX][];
		app.lvup_cnt = new int[4][];
		app.lvup_ani = new int[4][];
		for (i = 0; i < 4; i++)
		{
			app.lvup_cnt[i] = new int[BTL_CHR_MAX];
			app.lvup_ani[i] = new int[BTL_CHR_MAX];
		}
		app.btl_get_skill = new int[BTL_CHR_MAX][];
		for (i = 0; i < BTL_CHR_MAX; i++)
		{
			app.btl_get_skill[i] = new int[BTL_SKILL_GET_MAX];
			for (j = 0; j < BTL_SKILL_GET_MAX; j++)
			{
				app.btl_get_skill[i][j] = -1;
			}
			app.get_skill_tbl_idx[i] = 0;
		}
		app.btl_short_cut_num = 0;
		app.btl_ranaway_flg = false;
		app.ply_escape_flg = false;
		app.btl_result_flg = false;
		app.btl_end_flg = false;
		app.btl_jump = 0;
		app.result_phase = 0;
		app.get_item_cnt = 0;
		app.battle_efe_idx = -1;
		app.tougijyou_next_flg = 0;
		app.get_exp_late = app.get_exp_late2 = app.get_gold_late = app.get_gold_late2 = 1;
		app.skl_combo_num = app.skl_combo_draw_num = app.skl_combo_draw_num_sub = app.skl_combo_draw_num_max = 0;
		app.btl_high_total_dam2 = 0;
		app.btldeathTime = 0;
		app.mnuFlg = 0;
		app.cptDrw = 0;
		app.all_idx = btl_bg_idx_tbl;
		app.all_ptn = btl_bg_ptn_tbl;
		app.btbg_kousei_tbl_idx = 0;
		image_ptn_set_name_png(app, "btl", BTL_BG_IMG, null, -1, app.scr_hensu[299], KEY_ALL_WORK_IDX);
		btl_data_ini(app);
		app.ply_fbx_load_idx = 0;
		app.gamPha = 75;
	}

	// The work of the turns: each one's move and turn count, the fallen, the message log and
	// the enemies' line.
	private void btl_data_ini(GameLib app)
	{
		int i;

		for (i = 0; i < BTL_CHR_MAX; i++)
		{
			app.btl_chr_skill[i] = -1;
			app.btl_chr_skill_tag[i] = 0;
			app.btl_chr_turn[i] = 0;
			app.btl_chr_death_turn[i] = 0;
		}
		app.btl_ply_death = 0;
		app.btlaniTime = 0;
		app.startbtlaniTime = 0;
		app.moji_time = 0;
		app.kaiwa_flg = false;
		app.btl_moji_flg = 0;
		app.Attack_Target = -1;
		btl_que_cnt = 0;
		btl_msg_wait = 0;
		btl_msg_log_clear(app);
	}

	// The party closes up over empty slots for the battle; player_max counts it.
	private void narabi_chk(GameLib app)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < 5; i++)
		{
			if (app.scr_hensu[269 + i] >= 0)
			{
				app.scr_hensu[269 + num] = app.scr_hensu[269 + i];
				num++;
			}
		}
		for (i = num; i < 5; i++)
		{
			app.scr_hensu[269 + i] = -1;
		}
		app.player_max = (sbyte)num;
	}

	// the members of the party (a negative slot is empty)
	private int player_num_get(GameLib app)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < 5; i++)
		{
			if (app.scr_hensu[269 + i] >= 0)
			{
				num++;
			}
		}
		return num;
	}

	// A character joins the battle: type 0 a party member, 1 an enemy, each as the next index; 2
	// the extra fighter, kept aside (BTL_TAIHOU_IDX) and out of play: nothing here brings it in,
	// and the battle's set-up takes every index below btl_ply_max for a member. The stats are the
	// battle's (equipment and difficulty counted in); for an enemy mgc_base is its magic defence.
	private void btl_chr_make(GameLib app, int type, int hp_max, int hp, int sp_max, int sp, int atk, int atk_base, int def, int def_base, int mgc, int mgc_base, int agl, int model_no, int ptn_start, int stat, int size_type, int area_no, int lv, int mon_flg)
	{
		int idx;

		idx = type == 2 ? BTL_TAIHOU_IDX : app.btl_chr_max;
		app.btl_chr_hp_max[idx] = hp_max;
		app.btl_chr_hp[idx] = app.btl_chr_hp_write[idx] = hp;
		app.btl_chr_sp_max[idx] = sp_max;
		app.btl_chr_sp[idx] = app.btl_chr_sp_write[idx] = sp;
		btl_chr_str[idx] = atk;
		btl_chr_def[idx] = def;
		btl_chr_mgc[idx] = mgc;
		app.btl_chr_agl[idx] = agl;
		app.btl_chr_stat[idx] = stat;
		app.btl_chr_flg[idx] = 0;
		app.btl_chr_flg3[idx] = 0;
		app.btl_chr_add_str[idx] = 0;
		app.btl_chr_add_def[idx] = 0;
		app.btl_chr_add_mnd[idx] = 0;
		app.btl_chr_add_agl[idx] = 0;
		app.btl_chr_vector[idx] = 0;
		btl_chr_area[idx] = area_no;
		if (type == 2)
		{
			app.btl_chr_flg[idx] |= BTL_CHR_OUT;
			return;
		}
		app.btl_chr_max++;
		if (type == 1)
		{
			app.btl_emy_max++;
		}
		else
		{
			app.btl_ply_max++;
		}
	}

	// The enemies' thinking starts clean: no pattern has fired.
	private void btl_brain_set(GameLib app)
	{
		int i;

		app.btl_mon_ev_chk = new bool[BTL_EMY_MAX][];
		app.btl_mon_ev_cnt = new int[BTL_EMY_MAX][];
		for (i = 0; i < BTL_EMY_MAX; i++)
		{
			app.btl_mon_ev_chk[i] = new bool[BTL_THK_MAX];
			app.btl_mon_ev_cnt[i] = new int[BTL_THK_MAX];
			btl_emy_skill[i] = new int[0];
		}
	}

	// The monsters of group grp; their places are not chosen yet. Every caller passes 0 for mode.
	private void now_monster_set(GameLib app, int grp, int mode)
	{
		int i;

		for (i = 0; i < BTL_EMY_MAX; i++)
		{
			app.now_monster_group_tbl[i] = mon_group_tbl[grp][i];
			app.mon_set_area_tbl[i] = -1;
		}
	}

	// The monsters' data in the order they stand in the group (now_monster_group_tbl, the same
	// group grp on a retry): a copy of each one's row, which the battle changes, and its level.
	private void monster_set(GameLib app, int grp)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < BTL_EMY_MAX; i++)
		{
			if (app.now_monster_group_tbl[i] >= 0)
			{
				app.monster_dat_tbl[num] = (int[])mon_dat_tbl[app.now_monster_group_tbl[i]].Clone();
				app.btl_emy_lv[num] = app.monster_dat_tbl[num][MON_LV];
				num++;
			}
		}
	}

	// the enemies' names, in the same order
	private void btl_mon_name_get(GameLib app, int grp)
	{
		int i;
		int num;

		num = 0;
		for (i = 0; i < BTL_EMY_MAX; i++)
		{
			if (app.now_monster_group_tbl[i] >= 0)
			{
				btl_emy_name[num] = japan ? mon_name_tbl[app.now_monster_group_tbl[i]] : e_mon_name_tbl[app.now_monster_group_tbl[i]];
				num++;
			}
		}
	}

	// The bestiary: the monster was seen (mode 1) or defeated (2).
	private void mon_zukan_set(GameLib app, int mon_no, int mode)
	{
		app.scr_flg[MON_ZUKAN_FLG + mon_no] |= (sbyte)mode;
	}

	// The skills enemy emy_idx may use: set skill_set of mon_skill_tbl, at most skill_max.
	private void monster_skill_tbl_set(GameLib app, int emy_idx, int skill_set, int skill_max)
	{
		int i;
		int num;

		num = mon_skill_tbl[skill_set].Length;
		if (num > skill_max)
		{
			num = skill_max;
		}
		btl_emy_skill[emy_idx] = new int[num];
		for (i = 0; i < num; i++)
		{
			btl_emy_skill[emy_idx][i] = mon_skill_tbl[skill_set][i];
		}
	}

	// The skills the character has used start at none (skl_count, the enemies' pattern 18).
	private void jskill_chk(GameLib app, int chr_idx)
	{
		app.skl_count[chr_idx] = 0;
	}

	// The enemies' places: area_no -1 empties them all, otherwise the one standing in area_no
	// leaves every place it takes.
	private void area_data_del(GameLib app, int area_no)
	{
		int i;
		int chr;

		chr = -1;
		if (area_no >= 0)
		{
			chr = btl_area_chr[area_no];
		}
		for (i = 0; i < BTL_AREA_MAX; i++)
		{
			if (area_no < 0 || btl_area_chr[i] == chr)
			{
				btl_area_chr[i] = -1;
			}
		}
	}

	// Character chr_idx stands in area_no; a wide monster (size 3) takes the place left of it
	// too, a tall one (4) the place under it.
	private void area_emy_idx_set(GameLib app, int area_no, int chr_idx, int size_type)
	{
		btl_area_chr[area_no] = chr_idx;
		if (size_type == 3)
		{
			btl_area_chr[area_no - 1] = chr_idx;
		}
		else if (size_type == 4)
		{
			btl_area_chr[area_no + 3] = chr_idx;
		}
	}

	// 1 while an enemy stands in area_no (only enemies take places; every caller asks for one,
	// emy_flg 1)
	private int area_chr_chk(GameLib app, int area_no, int emy_flg)
	{
		return btl_area_chr[area_no] >= 0 ? 1 : 0;
	}

	// Nonzero while a monster of size_type still finds room in the places gameSystem2.cs picks
	// from (5, 6, 8, 9): a tall one needs 5 with 8 under it, a wide one 6 or 9 with the place left
	// of it. A lone enemy always has its place (9).
	private int area_free_chk(GameLib app, int size_type, int emy_cnt)
	{
		int[] area_tbl = { 5, 6, 8, 9 };
		int i;

		if (emy_cnt <= 1)
		{
			return 1;
		}
		if (size_type == 4)
		{
			return (area_chr_chk(app, 5, 1) == 0 && area_chr_chk(app, 8, 1) == 0) ? 1 : 0;
		}
		if (size_type == 3)
		{
			return ((area_chr_chk(app, 6, 1) == 0 && area_chr_chk(app, 5, 1) == 0) || (area_chr_chk(app, 9, 1) == 0 && area_chr_chk(app, 8, 1) == 0)) ? 1 : 0;
		}
		for (i = 0; i < area_tbl.Length; i++)
		{
			if (area_chr_chk(app, area_tbl[i], 1) == 0)
			{
				return 1;
			}
		}
		return 0;
	}

	// A round's order in btl_act_que_tbl: mode 0 by speed, 1 the party first (a first strike), 2
	// the enemies first (a surprise).
	private void btl_que_tbl_set(GameLib app, int mode)
	{
		if (mode == 1)
		{
			que_tbl_fset(app, 0, 0, app.btl_ply_max);
			que_tbl_fset(app, app.btl_ply_max, app.btl_ply_max, app.btl_chr_max);
		}
		else if (mode == 2)
		{
			que_tbl_fset(app, 0, app.btl_ply_max, app.btl_chr_max);
			que_tbl_fset(app, app.btl_chr_max - app.btl_ply_max, 0, app.btl_ply_max);
		}
		else
		{
			que_tbl_fset(app, 0, 0, app.btl_chr_max);
		}
		btl_que_cnt = app.btl_chr_max;
	}

	// Characters chr_sta..chr_end-1 into the queue from que_top, the soonest first: the one whose
	// count (btl_act_que_time_cnt) runs out first at its agility; a tie keeps the lower index.
	private void que_tbl_fset(GameLib app, int que_top, int chr_sta, int chr_end)
	{
		int i;
		int j;

		for (i = chr_sta; i < chr_end; i++)
		{
			j = que_top + i - chr_sta;
			while (j > que_top && btl_que_time_get(app, app.btl_act_que_tbl[j - 1]) > btl_que_time_get(app, i))
			{
				app.btl_act_que_tbl[j] = app.btl_act_que_tbl[j - 1];
				j--;
			}
			app.btl_act_que_tbl[j] = i;
		}
	}

	private int btl_que_time_get(GameLib app, int chr_idx)
	{
		return app.btl_act_que_time_cnt[chr_idx] / (app.btl_chr_agl[chr_idx] + 1);
	}

	// the round's order as the screen shows it
	private void act_tbl_copy(GameLib app)
	{
		Array.Copy(app.btl_act_que_tbl, btl_act_tbl, app.btl_chr_max);
	}

	// the one who has acted goes to the back of the queue
	private void btl_que_next(GameLib app)
	{
		int i;
		int chr;

		chr = app.btl_act_que_tbl[0];
		for (i = 0; i < app.btl_chr_max - 1; i++)
		{
			app.btl_act_que_tbl[i] = app.btl_act_que_tbl[i + 1];
		}
		app.btl_act_que_tbl[app.btl_chr_max - 1] = chr;
		btl_que_cnt--;
	}

	private bool btl_chr_act_chk(GameLib app, int chr_idx)
	{
		return app.btl_chr_hp[chr_idx] > 0 && (app.btl_chr_flg[chr_idx] & BTL_CHR_OUT) == 0;
	}

	// Those still standing: mode 0 the party, 1 the enemies.
	private int living_chr_get(GameLib app, int mode)
	{
		int i;
		int num;
		int sta;
		int end;

		sta = 0;
		end = app.btl_ply_max;
		if (mode == 1)
		{
			sta = app.btl_ply_max;
			end = app.btl_chr_max;
		}
		num = 0;
		for (i = sta; i < end; i++)
		{
			if (btl_chr_act_chk(app, i))
			{
				num++;
			}
		}
		return num;
	}

	private string btl_chr_name_get(GameLib app, int chr_idx)
	{
		if (chr_idx < app.btl_ply_max)
		{
			return get_chr_name(app, app.scr_hensu[269 + chr_idx]);
		}
		return btl_emy_name[chr_idx - app.btl_ply_max];
	}

	// Character chr_idx falls (kill_flg 1: its HP goes to 0 here): it is shown falling for a
	// moment (BTL_CHR_FALL); a fallen enemy leaves its place and counts as defeated.
	private void btl_death_set(GameLib app, int chr_idx, int kill_flg)
	{
		if (kill_flg != 0)
		{
			app.btl_chr_hp[chr_idx] = app.btl_chr_hp_write[chr_idx] = 0;
		}
		app.btl_chr_flg[chr_idx] |= BTL_CHR_FALL;
		app.btl_chr_flg3[chr_idx] |= BTL_CHR_FALL;
		app.btldeathTime = BTL_DEATH_TIME;
		if (chr_idx < app.btl_ply_max)
		{
			app.btl_ply_death++;
			return;
		}
		area_data_del(app, btl_chr_area[chr_idx]);
		mon_zukan_set(app, app.btl_emy_no[chr_idx - app.btl_ply_max], 2);
	}

	// A battle stat of chr_idx changes by val percent times dir, within +-max_val: para 1 attack,
	// 2 defence, 3 magic, 0 agility. The mark it shows (ptn_no from disp_wait, eff_time and
	// eff_cnt frames) is the 3D side's.
	private void para_chg_dat_set(GameLib app, int chr_idx, int val, int disp_wait, int para, int eff_time, int eff_cnt, int ptn_no, int max_val, int dir)
	{
		int[] add;

		add = app.btl_chr_add_agl;
		if (para == 1)
		{
			add = app.btl_chr_add_str;
		}
		else if (para == 2)
		{
			add = app.btl_chr_add_def;
		}
		else if (para == 3)
		{
			add = app.btl_chr_add_mnd;
		}
		add[chr_idx] += val * dir;
		if (add[chr_idx] > max_val)
		{
			add[chr_idx] = max_val;
		}
		if (add[chr_idx] < -max_val)
		{
			add[chr_idx] = -max_val;
		}
	}

	// all four stats up by val percent, their marks disp_wait frames apart by 6
	private void para_all_up_set(GameLib app, int chr_idx, int val, int disp_wait)
	{
		para_chg_dat_set(app, chr_idx, val, disp_wait, 1, 5, 8, KEY_DIR_SC_UP, KEY_DIR_11, 1);
		para_chg_dat_set(app, chr_idx, val, disp_wait + 6, 2, 5, 8, KEY_DIR_SC_DN, KEY_DIR_11, 1);
		para_chg_dat_set(app, chr_idx, val, disp_wait + 12, 3, 5, 8, 14, KEY_DIR_11, 1);
		para_chg_dat_set(app, chr_idx, val, disp_wait + 18, 0, 5, 8, 11, KEY_DIR_11, 1);
	}

	// all four stats down by val percent, when a hit_per roll succeeds; every caller passes 0 for
	// mode
	private void para_all_down_set(GameLib app, int chr_idx, int val, int hit_per, int disp_wait, int mode)
	{
		if (srnd(app) % 100 >= hit_per)
		{
			return;
		}
		para_chg_dat_set(app, chr_idx, val, disp_wait, 1, 5, 8, KEY_DIR_SC_UP, KEY_DIR_11, -1);
		para_chg_dat_set(app, chr_idx, val, disp_wait + 6, 2, 5, 8, KEY_DIR_SC_DN, KEY_DIR_11, -1);
		para_chg_dat_set(app, chr_idx, val, disp_wait + 12, 3, 5, 8, 14, KEY_DIR_11, -1);
		para_chg_dat_set(app, chr_idx, val, disp_wait + 18, 0, 5, 8, 11, KEY_DIR_11, -1);
	}

	// A line of the message log: who, and what (name + msg); the loop waits wait frames on it.
	private void btl_msg_log_set(GameLib app, string name, string msg, int wait)
	{
		int i;

		for (i = 0; i < BTL_LOG_MAX - 1; i++)
		{
			btl_msg_log[i] = btl_msg_log[i + 1];
		}
		btl_msg_log[BTL_LOG_MAX - 1] = name + msg;
		if (btl_msg_wait < wait)
		{
			btl_msg_wait = wait;
		}
	}

	private void btl_msg_log_clear(GameLib app)
	{
		int i;

		for (i = 0; i < BTL_LOG_MAX; i++)
		{
			btl_msg_log[i] = string.Empty;
		}
	}

	// An enemy's line (btl_speak_tbl) over the battle for disp_time frames (moji_time).
	private void btl_msg_set(GameLib app, short speak_idx, int disp_time)
	{
		btl_speak_str = btl_chr_name_get(app, app.btl_act_que_tbl[0]) + (japan ? "「" + btl_speak_tbl[speak_idx] + "」" : ": \"" + e_btl_speak_tbl[speak_idx] + "\"");
		app.moji_time = disp_time;
	}

	// The equipment item_no's effect has come into play (every caller passes 1: equipped).
	private void item_kouka_msg_set(GameLib app, short item_no, int soubi_flg)
	{
		if (japan)
		{
			btl_msg_log_set(app, item_nam_tbl[item_no], "の効果が発動！", BTL_MSG_WAIT);
		}
		else
		{
			btl_msg_log_set(app, e_item_nam_tbl[item_no], "'s power comes into play!", BTL_MSG_WAIT);
		}
	}

	// Phase 34, a frame of the battle.
	private void pha_btl(GameLib app)
	{
		int i;

		if (app.btl_start_mov_wait > 0)
		{
			app.btl_start_mov_wait--;
		}
		if (app.command_ini_wait_time > 0)
		{
			app.command_ini_wait_time--;
		}
		if (app.btldeathTime > 0)
		{
			app.btldeathTime--;
			if (app.btldeathTime == 0)
			{
				for (i = 0; i < app.btl_chr_max; i++)
				{
					app.btl_chr_flg[i] &= ~BTL_CHR_FALL;
					app.btl_chr_flg3[i] &= ~BTL_CHR_FALL;
				}
			}
		}
		if (app.moji_time > 0)
		{
			app.moji_time--;
		}
		btl_draw(app);
		app.cptDrw |= CON2_BG2;
		cock_disp(app);
		if (btl_msg_wait > 0 || app.btl_start_mov_wait > 0)
		{
			if (btl_msg_wait > 0)
			{
				btl_msg_wait--;
			}
			return;
		}
		switch (app.btl_pha)
		{
			case BTL_PHA_START:
				btl_msg_log_set(app, btl_emy_names_get(app), japan ? "があらわれた！" : " appeared!", BTL_MSG_WAIT);
				app.btl_pha = BTL_PHA_NEXT;
				break;
			case BTL_PHA_NEXT:
				btl_next(app);
				break;
			case BTL_PHA_CMD:
				btl_cmd_ctrl(app);
				break;
			case BTL_PHA_EMY:
				btl_emy_think(app);
				break;
			case BTL_PHA_EV_MSG:
				if (app.btlaniTime > 0)
				{
					app.btlaniTime--;
					break;
				}
				emy_event_chk(app, btl_ev_chr, btl_ev_no, 1);
				app.startbtlaniTime = 0;
				break;
			case KEY_DIR_12:
				btl_skill_act(app, app.btl_act_que_tbl[0]);
				break;
			case KEY_DIR_15:
				btl_emy_action(app, app.btl_act_que_tbl[0]);
				break;
			case BTL_PHA_WIN:
				app.btl_end_flg = true;
				app.gamPha = 47;
				break;
			case BTL_PHA_LOSE:
				app.btl_end_flg = true;
				app.gamPha = 38;
				break;
		}
	}

	// "Slime, Bat" for the start
	private string btl_emy_names_get(GameLib app)
	{
		int i;
		string str;

		str = string.Empty;
		for (i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if (str.Length > 0)
			{
				str += japan ? "、" : ", ";
			}
			str += btl_chr_name_get(app, i);
		}
		return str;
	}

	// The next to act: the queue's head, the round made anew once all have had their turn; the
	// battle ends first when a side has no one left.
	private void btl_next(GameLib app)
	{
		int i;
		int chr;

		if (living_chr_get(app, 1) == 0)
		{
			app.btl_pha = BTL_PHA_WIN;
			return;
		}
		if (living_chr_get(app, 0) == 0)
		{
			btl_msg_log_set(app, string.Empty, japan ? "パーティは全滅した……" : "The party has fallen...", BTL_MSG_WAIT * 2);
			app.btl_pha = BTL_PHA_LOSE;
			return;
		}
		while (true)
		{
			if (btl_que_cnt == 0)
			{
				for (i = 0; i < app.btl_chr_max; i++)
				{
					app.btl_act_que_time_cnt[i] = app.btl_act_stn_time * 50;
				}
				btl_que_tbl_set(app, 0);
				act_tbl_copy(app);
			}
			chr = app.btl_act_que_tbl[0];
			if (btl_chr_act_chk(app, chr))
			{
				break;
			}
			btl_que_next(app);
		}
		app.btl_chr_turn[chr]++;
		app.btl_chr_flg[chr] &= ~(BTL_CHR_DEF | 4);
		if (chr >= app.btl_ply_max)
		{
			app.btl_pha = BTL_PHA_EMY;
			return;
		}
		sel_ctrl_init(app, 0, app.selBtl, BTL_CMD_MAX);
		if (app.Attack_Target < 0 || !btl_chr_act_chk(app, app.Attack_Target))
		{
			app.Attack_Target = -1;
			btl_target_next(app, 1);
		}
		app.btl_pha = BTL_PHA_CMD;
	}

	// the party's aim moves to the next enemy standing (dir 1) or the one before (-1)
	private void btl_target_next(GameLib app, int dir)
	{
		int i;
		int num;
		int chr;

		num = app.btl_chr_max - app.btl_ply_max;
		chr = app.Attack_Target;
		if (chr < 0)
		{
			chr = app.btl_chr_max - 1;
		}
		for (i = 0; i < num; i++)
		{
			chr = app.btl_ply_max + ((chr - app.btl_ply_max + dir + num) % num);
			if (btl_chr_act_chk(app, chr))
			{
				app.Attack_Target = chr;
				return;
			}
		}
	}

	// A member's command: up/down and select, or a tap on it; left/right or a tap on an enemy
	// aims (a tap attacks it at once).
	private void btl_cmd_ctrl(GameLib app)
	{
		int chr;
		int cmd;
		int tag;

		chr = app.btl_act_que_tbl[0];
		app.selBtl = sel_ctrl(app);
		if ((app.joyTrg & 0x40L) != 0)
		{
			btl_target_next(app, 1);
		}
		else if ((app.joyTrg & 0x80L) != 0)
		{
			btl_target_next(app, -1);
		}
		cmd = get_tap_key_idx(app.joyTrg, BTL_CMD_KEY, BTL_CMD_MAX);
		tag = get_tap_key_idx(app.joyTrg, BTL_EMY_KEY, BTL_EMY_MAX);
		if (tag >= 0 && btl_chr_act_chk(app, app.btl_ply_max + tag))
		{
			app.Attack_Target = app.btl_ply_max + tag;
			cmd = BTL_CMD_ATTACK;
		}
		else if (cmd < 0 && (app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			cmd = app.selBtl;
		}
		if (cmd < 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.selBtl = app.selBtlBk = cmd;
		if (cmd == BTL_CMD_ATTACK)
		{
			btl_attack(app, chr, app.Attack_Target);
			return;
		}
		btl_msg_log_set(app, btl_chr_name_get(app, chr), japan ? "は身を守っている。" : " defends.", BTL_MSG_WAIT);
		def_action_set(app);
		btl_act_end(app);
	}

	private void btl_act_end(GameLib app)
	{
		btl_que_next(app);
		app.btl_pha = BTL_PHA_NEXT;
	}

	// The damage of a blow of atk on tag_idx: atk less half the defence (with its change in
	// percent), at least 1; halved on a defender.
	private int btl_dmg_get(GameLib app, int atk, int tag_idx)
	{
		int dmg;

		dmg = atk - btl_chr_def[tag_idx] * (100 + app.btl_chr_add_def[tag_idx]) / 100 / 2;
		if ((app.btl_chr_flg[tag_idx] & BTL_CHR_DEF) != 0)
		{
			dmg /= 2;
		}
		if (dmg < 1)
		{
			dmg = 1;
		}
		return dmg;
	}

	// tag_idx takes dmg; a party's hits in a row count for the result's Max Hits
	private void btl_damage_set(GameLib app, int chr_idx, int tag_idx, int dmg)
	{
		app.btl_chr_hp[tag_idx] -= dmg;
		if (app.btl_chr_hp[tag_idx] < 0)
		{
			app.btl_chr_hp[tag_idx] = 0;
		}
		app.btl_chr_hp_write[tag_idx] = app.btl_chr_hp[tag_idx];
		if (chr_idx < app.btl_ply_max)
		{
			app.skl_combo_num++;
			app.skl_combo_draw_num = app.skl_combo_num;
			if (app.skl_combo_draw_num_max < app.skl_combo_num)
			{
				app.skl_combo_draw_num_max = app.skl_combo_num;
			}
			if (app.btl_high_total_dam2 < dmg)
			{
				app.btl_high_total_dam2 = dmg;
			}
		}
		else
		{
			app.skl_combo_num = 0;
		}
		btl_msg_log_set(app, btl_chr_name_get(app, tag_idx), japan ? "に" + dmg + "のダメージ！" : " takes " + dmg + " damage.", BTL_MSG_WAIT);
		if (app.btl_chr_hp[tag_idx] == 0)
		{
			btl_death_set(app, tag_idx, 0);
			btl_msg_log_set(app, btl_chr_name_get(app, tag_idx), japan ? "はたおれた！" : " falls!", BTL_MSG_WAIT);
		}
	}

	private void btl_attack(GameLib app, int chr_idx, int tag_idx)
	{
		btl_msg_log_set(app, btl_chr_name_get(app, chr_idx), japan ? "のこうげき！" : " attacks!", 0);
		btl_damage_set(app, chr_idx, tag_idx, btl_dmg_get(app, btl_chr_str[chr_idx] * (100 + app.btl_chr_add_str[chr_idx]) / 100, tag_idx));
		btl_act_end(app);
	}

	// An enemy's turn: its think patterns first (emy_event_chk takes the one that fires), else
	// its own move.
	private void btl_emy_think(GameLib app)
	{
		int chr;
		sbyte[] thk;

		chr = app.btl_act_que_tbl[0];
		thk = emy_think_chk(app, app.btl_ply_max, app.btl_chr_max - app.btl_ply_max, chr - app.btl_ply_max, chr);
		if (thk[1] < app.btl_chr_max - app.btl_ply_max)
		{
			btl_ev_chr = thk[1];
			btl_ev_no = 1 + thk[0] * 6;
			emy_event_chk(app, btl_ev_chr, btl_ev_no, 0);
			return;
		}
		app.btl_pha = KEY_DIR_15;
	}

	// The party member an enemy goes for (its target think, btl_mst_tag_thk): 1 the one with the
	// least HP, otherwise anyone standing.
	private int btl_emy_tag_get(GameLib app, int emy_idx)
	{
		int i;
		int tag;
		int num;

		tag = -1;
		num = srnd(app) % living_chr_get(app, 0);
		for (i = 0; i < app.btl_ply_max; i++)
		{
			if (!btl_chr_act_chk(app, i))
			{
				continue;
			}
			if (app.btl_mst_tag_thk[emy_idx] == 1)
			{
				if (tag < 0 || app.btl_chr_hp[i] < app.btl_chr_hp[tag])
				{
					tag = i;
				}
			}
			else if (num-- == 0)
			{
				tag = i;
			}
		}
		return tag;
	}

	// An enemy's own move: away (a pattern's 103), one of its skills one time in three, or a blow.
	private void btl_emy_action(GameLib app, int chr_idx)
	{
		int emy;
		int num;

		emy = chr_idx - app.btl_ply_max;
		if (app.btl_ranaway_flg)
		{
			app.btl_ranaway_flg = false;
			app.btl_chr_flg[chr_idx] |= BTL_CHR_OUT;
			btl_msg_log_set(app, btl_chr_name_get(app, chr_idx), japan ? "はにげだした！" : " runs away!", BTL_MSG_WAIT);
			btl_act_end(app);
			return;
		}
		num = btl_emy_skill[emy].Length;
		if (num > 0 && srnd(app) % 3 == 0)
		{
			app.btl_chr_skill[chr_idx] = (short)btl_emy_skill[emy][srnd(app) % num];
			app.btl_chr_skill_tag[chr_idx] = (sbyte)btl_emy_tag_get(app, emy);
			btl_skill_act(app, chr_idx);
			return;
		}
		btl_attack(app, chr_idx, btl_emy_tag_get(app, emy));
	}

	// An enemy's skill (btl_chr_skill, at btl_chr_skill_tag): a healing one restores its user by
	// the skill's power and half its magic, any other strikes a member standing by as much less
	// half the defence.
	private void btl_skill_act(GameLib app, int chr_idx)
	{
		int skill;
		int tag;
		int val;

		skill = app.btl_chr_skill[chr_idx];
		tag = app.btl_chr_skill_tag[chr_idx];
		val = skill_data_tbl[skill][SKL_POWER] + btl_chr_mgc[chr_idx] / 2;
		app.skl_count[chr_idx]++;
		btl_msg_log_set(app, btl_chr_name_get(app, chr_idx), japan ? "の" + skill_name_tbl[skill] + "！" : " casts " + e_skill_name_tbl[skill] + "!", 0);
		if (skill_data_tbl[skill][SKL_KIND] == SKL_KIND_HEAL)
		{
			app.btl_chr_hp[chr_idx] += val;
			if (app.btl_chr_hp[chr_idx] > app.btl_chr_hp_max[chr_idx])
			{
				app.btl_chr_hp[chr_idx] = app.btl_chr_hp_max[chr_idx];
			}
			app.btl_chr_hp_write[chr_idx] = app.btl_chr_hp[chr_idx];
			btl_msg_log_set(app, btl_chr_name_get(app, chr_idx), japan ? "のＨＰが回復した。" : " recovers HP.", BTL_MSG_WAIT);
			btl_act_end(app);
			return;
		}
		if (tag >= app.btl_ply_max || !btl_chr_act_chk(app, tag))
		{
			tag = btl_emy_tag_get(app, chr_idx - app.btl_ply_max);
		}
		btl_damage_set(app, chr_idx, tag, btl_dmg_get(app, val, tag));
		btl_act_end(app);
	}

	// The battle: the background, the enemies (a window each with its name and HP, a tap aims at
	// it), the round's order, an enemy's line, the message log and the member's commands.
	private void btl_draw(GameLib app)
	{
		int i;
		int x;
		int y;
		int area;
		string str;

		__setColor(app, 0);
		_fillRect(0, 0, 960, 640);
		btl_map_draw(app, 0, 100, 0);
		for (i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if ((app.btl_chr_flg[i] & BTL_CHR_OUT) != 0 || (app.btl_chr_hp[i] <= 0 && (app.btl_chr_flg[i] & BTL_CHR_FALL) == 0))
			{
				continue;
			}
			area = btl_chr_area[i] - 5;
			x = 100 + area % 3 * 200;
			y = 150 + area / 3 * 110;
			window_draw(app, x, y, 180, 80, 1, 1, app.btl_chr_hp[i] > 0 ? 100 : 50);
			__setColor(app, app.btl_chr_hp[i] <= 0 ? 0x949494 : (app.btl_pha == BTL_PHA_CMD && i == app.Attack_Target) ? 0xffff00 : 0xffffff);
			drawString_sub(app, btl_chr_name_get(app, i), x + 90, y + 12, 9);
			stat_gage_draw(app, app.btl_chr_hp[i], app.btl_chr_hp_max[i], x + 40, y + 56, 0);
			if (app.btl_pha == BTL_PHA_CMD && app.btl_chr_hp[i] > 0)
			{
				sys_key_req(BTL_EMY_KEY + i - app.btl_ply_max, x, y, 180, 80, 1, 2);
			}
		}
		btl_map_draw(app, 0, 100, 1);
		str = string.Empty;
		for (i = 0; i < app.btl_chr_max; i++)
		{
			if (btl_chr_act_chk(app, btl_act_tbl[i]))
			{
				str += (str.Length > 0 ? " > " : string.Empty) + btl_chr_name_get(app, btl_act_tbl[i]);
			}
		}
		__setColor(app, 0xffffff);
		drawString_sub(app, str, 20, 108, 0);
		if (app.moji_time > 0 && app.kaiwa_flg)
		{
			window_draw(app, 60, 400, 840, 60, 1, 4, 100);
			drawString_sub(app, btl_speak_str, 480, 414, 9);
		}
		window_draw(app, 0, 510, 960, 130, 1, 1, 100);
		for (i = 0; i < BTL_LOG_MAX; i++)
		{
			drawString_sub(app, btl_msg_log[i], 24, 522 + i * 38, 0);
		}
		if (app.btl_pha != BTL_PHA_CMD || btl_msg_wait > 0)
		{
			return;
		}
		drawString_sub(app, btl_chr_name_get(app, app.btl_act_que_tbl[0]), 830, 330, 9);
		for (i = 0; i < BTL_CMD_MAX; i++)
		{
			draw_win_cur_area(app, 720, 370 + i * 64, 220, 56, 1, 1, 100, BTL_CMD_KEY + i);
			__setColor(app, i == app.selBtl ? 0xffff00 : 0xffffff);
			drawString_sub(app, japan ? btl_cmd_str_tbl[i] : e_btl_cmd_str_tbl[i], 830, 384 + i * 64, 9);
		}
	}

	// Phase 47: the battle is won: experience, gold, the level-ups each member has coming (the
	// result screen plays and makes them, lvup_cnt), the loot, the count of a sub quest. Then the
	// result (37).
	private void pha_btl_end_ini(GameLib app)
	{
		int i;
		int chr;
		int exp;
		int gold;
		int exp_bonus;
		int gold_bonus;
		int next;
		int lv;
		int[] dat;

		btl_bg_draw(app);
		exp = gold = exp_bonus = gold_bonus = 0;
		for (i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if ((app.btl_chr_flg[i] & BTL_CHR_OUT) != 0)
			{
				continue;
			}
			dat = app.monster_dat_tbl[i - app.btl_ply_max];
			exp += dat[MON_EXP];
			gold += dat[MON_GOLD];
			// a variant pays its experience and gold once more, as a bonus
			if ((app.btl_chr_flg2[i] & BTL_VARIANT) != 0)
			{
				exp_bonus += dat[MON_EXP];
				gold_bonus += dat[MON_GOLD];
			}
			if (app.get_item_cnt < app.getItem.Length && srnd(app) % 100 < dat[MON_DROP_PER])
			{
				app.getItem[app.get_item_cnt] = dat[MON_DROP];
				item_chk(app, dat[MON_DROP], 1);
				app.get_item_cnt++;
			}
		}
		app.btl_get_exp = exp * app.get_exp_late;
		app.btl_get_gold = gold * app.get_gold_late;
		app.btl_get_exp_bonus = exp_bonus * app.get_exp_late2;
		app.btl_get_gold_bonus = gold_bonus * app.get_gold_late2;
		sint_add(app, app.scr_hensu, 308, app.btl_get_gold + app.btl_get_gold_bonus);
		sub_quest_mon_chk(app);
		for (i = 0; i < app.btl_ply_max; i++)
		{
			chr = app.scr_hensu[269 + i];
			if (!btl_chr_act_chk(app, i))
			{
				continue;
			}
			next = sint_get(app, app.scr_hensu, 746 + chr * 2) - app.btl_get_exp - app.btl_get_exp_bonus;
			lv = app.scr_hensu[738 + chr];
			while (next <= 0 && lv + app.lvup_cnt[0][i] < 98)
			{
				app.lvup_cnt[0][i]++;
				next += lvup_exp_get(lv + app.lvup_cnt[0][i]);
			}
			sint_set2(app, app.scr_hensu, 746 + chr * 2, 747 + chr * 2, next);
		}
		app.btl_result_flg = true;
		app.result_phase = 0;
		app.btlaniTime = 0;
		app.gamPha = 37;
	}

	// experience from level lv to the next
	private int lvup_exp_get(int lv)
	{
		return 20 + 20 * lv * lv;
	}

	// Character chr grows by lv_cnt levels (chr_lvup_tbl) and comes back to full HP and MP.
	private void lvup_dat_set(GameLib app, int chr, int lv_cnt)
	{
		int i;

		for (i = 0; i < chr_lvup_tbl[chr].Length; i++)
		{
			stat_add_set(app, chr, i, chr_lvup_tbl[chr][i] * lv_cnt, 1);
		}
		sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, chr_para_get(app, chr, 8));
		app.scr_hensu[410 + chr] = get_stat(app, chr, 1, 0);
	}

	// the skills of element zoku (skill_data_tbl) that come at rank (a level, an element rank):
	// learnt, they join the result's list of party slot btl_idx (number + 1)
	private void btl_get_skill_add(GameLib app, int btl_idx, int zoku, int rank)
	{
		int i;
		int num;

		num = now_get_skill_max(app, btl_idx);
		for (i = 0; i < skill_data_tbl.Length && num < BTL_SKILL_GET_MAX; i++)
		{
			if (skill_data_tbl[i][SKL_ZOKU] == zoku && skill_data_tbl[i][SKL_RANK] == rank)
			{
				app.btl_get_skill[btl_idx][num] = i + 1;
				num++;
			}
		}
	}

	// At a level-up: the skills of element zoku (0 at its caller: of no element) that come at the
	// member's new level.
	private void bskill_master_chk(GameLib app, int btl_idx, int zoku)
	{
		btl_get_skill_add(app, btl_idx, zoku, app.scr_hensu[738 + app.scr_hensu[269 + btl_idx]]);
	}

	// At a rank-up of element zoku: the magic of that element its new rank brings.
	private void magic_master_chk(GameLib app, int btl_idx, int zoku)
	{
		btl_get_skill_add(app, btl_idx, zoku, app.scr_hensu[896 + app.scr_hensu[269 + btl_idx] + zoku * 8]);
	}

	// how many skills party slot btl_idx learnt in the battle
	private int now_get_skill_max(GameLib app, int btl_idx)
	{
		int num;

		for (num = 0; num < BTL_SKILL_GET_MAX && app.btl_get_skill[btl_idx][num] >= 0; num++)
		{
		}
		return num;
	}

	// Phase 37: the result (btl_draw_result, drawn by cock_wrt's CON2_RSLT). Once the level-ups
	// have played, a tap or select shows the skills learnt, then the loot, then goes back to the
	// field.
	private void pha_btl_end(GameLib app)
	{
		int i;
		bool more_flg;

		btl_bg_draw(app);
		app.cptDrw |= CON2_RSLT;
		cock_disp(app);
		for (i = 0; i < app.btl_ply_max; i++)
		{
			if (app.lvup_cnt[0][i] > 0)
			{
				return;
			}
		}
		if ((app.joyTrg & (_KEY_DIR_SELECT | (1L << 14))) == 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		more_flg = false;
		for (i = 0; i < app.btl_ply_max; i++)
		{
			if ((app.result_phase & 4) != 0 && app.get_skill_tbl_idx[i] < now_get_skill_max(app, i))
			{
				app.get_skill_tbl_idx[i]++;
				app.lvup_ani[0][i] = 0;
			}
			if (app.get_skill_tbl_idx[i] < now_get_skill_max(app, i))
			{
				more_flg = true;
			}
		}
		if (more_flg)
		{
			app.result_phase |= 4;
			return;
		}
		if ((app.result_phase & 2) == 0 && app.get_item_cnt > 0)
		{
			app.result_phase |= 2;
			app.btlaniTime = 1;
			return;
		}
		btl_end(app);
	}

	private void btl_bg_draw(GameLib app)
	{
		__setColor(app, 0);
		_fillRect(0, 0, 960, 640);
		btl_map_draw(app, 0, 100, 0);
		btl_map_draw(app, 0, 100, 1);
	}

	// Back to the field (phase 71): the members' HP, MP and state, the field's music.
	private void btl_end(GameLib app)
	{
		int i;
		int chr;

		for (i = 0; i < app.btl_ply_max; i++)
		{
			chr = app.scr_hensu[269 + i];
			sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, app.btl_chr_hp[i]);
			app.scr_hensu[410 + chr] = app.btl_chr_sp[i];
			app.scr_hensu[1040 + chr] = app.btl_chr_stat[i];
		}
		app.battle_flg = false;
		app.btl_result_flg = false;
		app.cptDrw &= ~CON2_RSLT;
		GSYS.game_btl_flg = false;
		bgm_req(app, app.bk_bgm2);
		app.genCnt = BTL_RESULT_WAIT;
		app.gamPha = 71;
	}

	// Phase 39 (38 readies it): the game over: Retry (the battle again as it began, phase 49) or
	// Title.
	private void pha_btl_game_over(GameLib app)
	{
		int i;
		int sel;

		if (app.genCnt == 0)
		{
			app.genCnt = 1;
			sel_ctrl_init(app, 1, 0, 2);
			bgm_stop(app);
		}
		sel = sel_ctrl(app);
		__setColor(app, 0);
		_fillRect(0, 0, 960, 640);
		__setColor(app, 0xff4040);
		drawString_sub(app, "GAME OVER", 480, 220, 9);
		for (i = 0; i < 2; i++)
		{
			draw_win_cur_area(app, 230 + i * 280, 380, 220, 64, 1, 1, 100, 14 + i);
			__setColor(app, i == sel ? 0xffff00 : 0xffffff);
			drawString_sub(app, japan ? (i == 0 ? "リトライ" : "タイトルへ") : (i == 0 ? "Retry" : "Title"), 340 + i * 280, 398, 9);
		}
		sel = get_tap_key_idx(app.joyTrg, 14, 2);
		if (sel < 0 && (app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			sel = sel_ctrl_idx;
		}
		if (sel < 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		if (sel == 0)
		{
			app.gamPha = 49;
			return;
		}
		app.battle_flg = false;
		GSYS.game_btl_flg = false;
		app.map_op_del_flg = true;
		app.gamPha = 5;
	}

	// the name of the weapon of a weapon list entry (a stock entry, or from 150 the one character
	// e - 150 has on) with its + level; every caller passes 0 for mode
	private string get_have_wep_name_code(GameLib app, int stock_idx, int mode)
	{
		int item;
		int lv;
		string str;

		item = getItemNumHaveWepList(app, stock_idx);
		str = japan ? item_nam_tbl[item] : e_item_nam_tbl[item];
		lv = get_wep_param(app, getParaNumHaveWepList(app, stock_idx), 1);
		if (lv > 0)
		{
			str += "+" + lv;
		}
		return str;
	}

	// the lines of the result's loot window
	private int get_item_draw_height(GameLib app)
	{
		return app.get_item_cnt;
	}

	// The map's enemies (emy_pos_set_area, a row of places by enemy on the map): the one at pos
	// is gone; those left.
	private void emy_pop_kill(GameLib app, int pos)
	{
		int i;

		for (i = 0; i < app.emy_pos_set_area.GetLength(1); i++)
		{
			app.emy_pos_set_area[pos, i] = -1;
		}
	}

	private int get_emy_pop_cnt(GameLib app)
	{
		int i;
		int j;
		int num;

		num = 0;
		for (i = 0; i < app.emy_pos_set_area.GetLength(0); i++)
		{
			for (j = 0; j < app.emy_pos_set_area.GetLength(1); j++)
			{
				if (app.emy_pos_set_area[i, j] >= 0)
				{
					num++;
					break;
				}
			}
		}
		return num;
	}

	// The bonus for clearing the map's enemies (SENMETU_HENSU, a script sets it): 0 none, 1 a
	// set drawn at random, 100 + n the set n of map_emy_bonus_tbl.
	private int chk_flg_on_senmetu(GameLib app)
	{
		return app.scr_hensu[SENMETU_HENSU];
	}

	private void chk_flg_rnd_senmetu(GameLib app, int set_cnt)
	{
		app.scr_hensu[SENMETU_HENSU] = 100 + srnd(app) % set_cnt;
	}

	private void chk_flg_set_senmetu(GameLib app, int flg)
	{
		app.scr_hensu[SENMETU_HENSU] = flg;
	}

	// The command cursor of a pad starts on the first command.
	private void btl_chr_icade_reset(GameLib app)
	{
		app.selBtl = 0;
		app.selBtlBk = 0;
	}

	// Stand-in: the battle's skill and item menu (cock_wrt's CON2_MB) is not made here; the
	// party's commands are attack and defend.
	private void btl_skill_item_menu(GameLib app)
	{
	}

	// Stand-in: the battle's voices are not in the project.
	private void btl_voi_data_set(GameLib app, int grp)
	{
	}

	// Stand-ins for the 3D side (GSYS): motions, scale, moves, camera, positions and sizes of the
	// models; nothing is drawn in 3D here.
	private void btl_animation_req(int model_no, int motion, float start, int loop)
	{
	}

	private void M_postScale(int model_no, float x, float y, float z)
	{
	}

	private void btl_chr_trans_req_set(GameLib app, int chr_idx, Vector3 pos, float spd, int wait, int mode)
	{
	}

	private void btl_cam_alpha_tra_reset(GameLib app, int mode)
	{
	}

	private void set_3d_camera(GameLib app, int type, int chr_idx, int tag_idx, int mode)
	{
	}

	private void btl_chr_pos_set(GameLib app)
	{
	}

	private void obj_size_set(GameLib app)
	{
	}
}
