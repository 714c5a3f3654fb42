/*
 * Declares the working state that gameSystem's phases share. GameLib gathers the game's whole
 * state as public fields that every phase handler reads and writes through the app it is given.
 * The battle, for example, fills the per-fighter arrays, runs its queue over them and writes the
 * result back into scr_hensu. SetumeiWinTbl and SetumeiWinCtrl hold a drop-info window's contents
 * and its placement, and SHARED_DATA, CustomEquip and CustomMaterial are plain records of fields.
 * Most arrays are sized at construction; the jagged ones are made by the code that first needs
 * them, such as btl_work_init.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// The shape of a phase handler such as pha_btl: it takes the GameLib and returns nothing, so a
	/// frame can call it by phase.
	/// </summary>
	public delegate void Delegate(GameLib app);

	/// <summary>
	/// The single state object of a run; Host.screen reads its gamPha and gamMod, and every battle
	/// method takes it as app.
	/// </summary>
	public class GameLib
	{
		public Vector3 _up;
		public int act_chr_idx;
		public int air_ship_addy;
		public int air_ship_ofy;
		public int[] all_idx;
		public int[] all_ptn;
		public sbyte[] any_buff = new sbyte[256];
		public int[] any_str;
		/// <summary>
		/// The enemy the party aims at, as a battle index (btl_ply_max and up); -1 means none.
		/// btl_next picks a new one when it is -1 or its enemy has fallen.
		/// </summary>
		public int Attack_Target;
		public int battle_efe_idx;
		public bool battle_flg;
		public bool bcombo_ply_flg;
		public bool big_emy_flg;
		public bool big_emy_flg2;
		public int bk_bgm;
		public int bk_bgm2;
		public int bk_gamPha;
		public int bk_layer_zoom;
		public int bk_sftKeyChg;
		public int bk_sftKeyChg2;
		public int bk_talk_id;
		public int[] btbg_act_koma = new int[8];
		public int btbg_kousei_tbl_idx;
		/// <summary>
		/// The round's queue of battle indexes; index 0 acts next, and btl_que_next rotates it to
		/// the back after it acts.
		/// </summary>
		public int[] btl_act_que_tbl = new int[10];
		/// <summary>
		/// Reset to btl_act_stn_time * 50 at each new round and sorted by count / (agility + 1).
		/// With a stn time of 2 the count is 100, so agility 9 gives 10 and agility 4 gives 20, and
		/// the faster one acts first.
		/// </summary>
		public int[] btl_act_que_time_cnt = new int[10];
		public short btl_act_stn_time;
		public int[] btl_chr_add_agl = new int[10];
		public int[] btl_chr_add_def = new int[10];
		public int[] btl_chr_add_mnd = new int[10];
		public int[] btl_chr_add_str = new int[10];
		/// <summary>
		/// Agility per battle index; in the queue's division it is raised by one, so 0 never
		/// divides by zero.
		/// </summary>
		public int[] btl_chr_agl = new int[10];
		public int[] btl_chr_bp_write = new int[10];
		/// <summary>
		/// Colour factors per fighter, set to 1 for all three channels at every battle start.
		/// </summary>
		public float[,] btl_chr_col = new float[10, 3];
		public int[] btl_chr_death_turn = new int[10];
		/// <summary>
		/// Bit flags per fighter: BTL_CHR_DEF defending, BTL_CHR_FALL the fall shown, BTL_CHR_OUT
		/// out of play. Both 1 and 4 are cleared at the start of the fighter's turn.
		/// </summary>
		public int[] btl_chr_flg = new int[10];
		/// <summary>
		/// Cleared at every start; the BTL_VARIANT bit doubles an enemy's experience and gold as a
		/// bonus at the result.
		/// </summary>
		public int[] btl_chr_flg2 = new int[10];
		public int[] btl_chr_flg3 = new int[10];
		/// <summary>
		/// Current HP per battle index, clamped to 0..max. The battle's queue counts a fighter as
		/// able to act only while this is above 0 and BTL_CHR_OUT is clear.
		/// </summary>
		public int[] btl_chr_hp = new int[10];
		public int[] btl_chr_hp_max = new int[10];
		/// <summary>
		/// Set equal to btl_chr_hp after each change made by the battle code, as the value shown.
		/// </summary>
		public int[] btl_chr_hp_write = new int[10];
		public sbyte btl_chr_lv_ave;
		public int btl_chr_max;
		public float[,] btl_chr_scale = new float[10, 3];
		public float[,] btl_chr_scale_kp = new float[10, 3];
		/// <summary>
		/// The skill a fighter is about to use; btl_data_ini sets -1 for none.
		/// </summary>
		public short[] btl_chr_skill = new short[10];
		public sbyte[] btl_chr_skill_tag = new sbyte[10];
		public int[] btl_chr_sp = new int[10];
		public int[] btl_chr_sp_max = new int[10];
		public int[] btl_chr_sp_write = new int[10];
		public int[] btl_chr_stat = new int[10];
		public int[] btl_chr_turn = new int[10];
		public int[] btl_chr_vector = new int[10];
		/// <summary>
		/// Per enemy in group order (battle index minus btl_ply_max): the level from its monster
		/// row.
		/// </summary>
		public int[] btl_emy_lv = new int[4];
		public int btl_emy_max;
		public sbyte btl_emy_max_lv;
		public int[] btl_emy_no = new int[4];
		public int btl_emy_pos_num;
		public bool btl_end_flg;
		public bool btl_esc_flg;
		public int btl_gcam_type;
		public int btl_get_exp;
		/// <summary>
		/// Experience from variant enemies, times get_exp_late2; it is added to btl_get_exp when
		/// the level-ups are counted.
		/// </summary>
		public int btl_get_exp_bonus;
		public int btl_get_gold;
		public int btl_get_gold_bonus;
		/// <summary>
		/// Per party slot, up to eight skills learnt in the battle, stored as skill number + 1; the
		/// first -1 ends the list.
		/// </summary>
		public int[][] btl_get_skill;
		/// <summary>
		/// The largest single hit the party dealt in the battle.
		/// </summary>
		public int btl_high_total_dam2;
		public bool btl_in_voi_req_flg;
		public int btl_jump;
		public int btl_menu_move_time;
		public int btl_moji_flg;
		public bool[][] btl_mon_ev_chk;
		public int[][] btl_mon_ev_cnt;
		public short btl_mst_max;
		/// <summary>
		/// Per enemy: 1 makes it go for the member with the least HP; any other value picks a
		/// random member still standing.
		/// </summary>
		public sbyte[] btl_mst_tag_thk = new sbyte[4];
		public short[] btl_mst_thk = new short[4];
		public sbyte[] btl_mst_zoku = new sbyte[4];
		/// <summary>
		/// The battle loop's state, as in the BTL_PHA_ constants; KEY_DIR_12 and KEY_DIR_15 run a
		/// skill or the enemy's own move.
		/// </summary>
		public int btl_pha;
		public int btl_ply_death;
		public int btl_ply_max;
		public bool btl_ranaway_flg;
		public bool btl_result_flg;
		/// <summary>
		/// 1 when the battle was restarted from the game over, with scr_hensu and scr_flg restored
		/// from the copies kept at the start.
		/// </summary>
		public int btl_retry_flg;
		public short btl_short_cut_num;
		public int btl_shouhi_agp_num;
		public bool btl_start_mov;
		public int btl_start_mov_wait;
		public int btl_tut_flg;
		public int btlaniTime;
		/// <summary>
		/// Frames left of the fall; when it reaches 0, pha_btl clears BTL_CHR_FALL from every
		/// fighter.
		/// </summary>
		public int btldeathTime;
		public int bup_active_pos;
		public int bup_not_clr;
		public int[] bupChr;
		public int[] bupCnt;
		public int[] bupImg;
		public int[] bupNum;
		public int[] bupPosX;
		public int[] bupPosY;
		public bool chr_move_flg;
		public int clr_save_flg;
		public int clrDrw;
		public int cock_half_wait;
		public int[] code_put_work;
		public string[] code_put_work_str = new string[16];
		public int command_ini_wait_time;
		public int con_mst_flg;
		public int continue_flg;
		public int cptDrw;
		public int credit_idx;
		public int credit_img_idx;
		public int credit_img_idx2;
		public int credit_timer;
		public int cur_col;
		public int curTim;
		public int curTim2;
		public int custom_add_exp;
		public int custom_add_lv;
		public int custom_base_exp;
		public int custom_base_lv;
		public int custom_sub_exp;
		public int data_FlgHalfDrawAlphaAdd;
		public int data_FlgHalfDrawAlphaObj;
		public int data_FlgHalfDrawAlphaWait;
		public int data_FlgHalfDrawAlphaWork;
		public int datIni;
		public bool dcounter_chk_flg;
		public bool dcounter_end_flg;
		public int debComIdx;
		public sbyte def_chr_obj_num;
		public int dia_str_col_num;
		public string[] dia_sub_str = new string[2];
		public int dia_sub_str_col_num;
		public int dialog_disp_flg;
		public int dialogFlg;
		public string diaSubStr;
		public int diaTim;
		public int draw_gage_len;
		public bool draw_name_flg;
		public int draw_stat_str_chg_tim;
		public int efe_draw_flg;
		public short efe_end_next_pha;
		public int efe_wait_pha;
		public int efe_wait_worp_x;
		public bool emy_heni_flg;
		/// <summary>
		/// Per map enemy, a row of its places; -1 marks a place it no longer holds, and a row with
		/// no place of 0 or more counts as gone.
		/// </summary>
		public int[,] emy_pos_set_area;
		public bool emy_taru_iwa_flg;
		public int enco_chk_flg;
		public int encount_off_mode;
		public int encounter_init_flg;
		public int endFlg;
		public int eveChrCnt;
		public int[] face_type;
		public int fade_cnt;
		public short fast_emy_num;
		public sbyte fldNum;
		public int fontHeight;
		public bool fuiuchi_flg;
		public int gage_disp_flg;
		public int game_load_flg;
		public bool gamIniFlg;
		public bool gamIniFlg2;
		public int gamMod;
		public int gamModNext;
		/// <summary>
		/// Picks the handler each frame runs, e.g. 34 the battle loop, 37 the result, 71 the return
		/// to the field.
		/// </summary>
		public int gamPha;
		public int gatya_event_flg;
		public int gatya_rare;
		public int gatya_rare_cnt;
		public int gatya_renzoku_flg;
		public float gcam_angle;
		public float gcam_angle_add;
		public int[] gchr_flg = new int[32];
		public int[] gchr_muki = new int[32];
		public short[] gchr_x = new short[32];
		public short[] gchr_y = new short[32];
		/// <summary>
		/// After a battle, the loading frames of phase 71; on the game over screen, 0 means the
		/// selection has not been set up yet.
		/// </summary>
		public int genCnt;
		public int[] generate_data = new int[16];
		public int genFlg;
		public int get_exp_late;
		public int get_exp_late2;
		public int get_gold_late;
		public int get_gold_late2;
		public int get_item_cnt;
		public int get_res_mode;
		public int get_res_mode_idx;
		public int[] get_skill_tbl_idx = new int[10];
		/// <summary>
		/// Items dropped in the battle; drops stop once get_item_cnt reaches this array's 16 slots.
		/// </summary>
		public int[] getItem = new int[16];
		public int[] getWepSetIdx = new int[16];
		public short[] have_item_list = new short[1000];
		public int have_item_list_max;
		public int heal_auto_pha;
		public int help_idx;
		public int help_idx_sta;
		public int help_sub_idx;
		public int[] image_ptn = new int[16];
		public int init_flg;
		public int item_chk_cnt;
		public int item_use_mode;
		public int itemIdx;
		public int itemIdxSta;
		public long joy;
		public long joy_mem;
		public long joy_wait;
		public long joyCnt;
		public long joyCntPad;
		public long joyCntPadCnt;
		public long joyNowTrg;
		public long joyOld;
		public long joyPad;
		/// <summary>
		/// Input pressed this frame as bits; in the battle 0x40 aims at the next enemy and 0x80 at
		/// the one before.
		/// </summary>
		public long joyTrg;
		public bool jskl_set_flg;
		public bool kaiwa_flg;
		public int kakin_gatya_flg;
		public int kakin_gatya_mode;
		public int[] kakin_hensu = new int[8];
		public int kakin_jump_flg;
		public int kakin_shop_flg;
		public sbyte keep_bgm_no;
		public int keep_data_chk_start;
		public int key_pad_chg_draw;
		public bool kibako_open_flg;
		public bool kibako_set_flg;
		public short kouka_hatudou_soubi;
		public int koukoku_buy_chk;
		public bool[] kp_big_emy_flg = new bool[4];
		public bool[] kp_kachin_emy_flg = new bool[4];
		public bool[] kp_leader_emy_flg = new bool[4];
		public bool[] kp_small_emy_flg = new bool[4];
		public Vector3 kp_ye_cam;
		public bool leader_emy_flg;
		public int leader_kouka;
		public int libra_mode_flg;
		public int lock_ani_time;
		public short lock_ani_wep_idx;
		public int logo_cnt;
		public int logo_idx;
		public int[][] lvup_ani;
		/// <summary>
		/// lvup_cnt[0][i] is the number of levels party slot i has coming. Example: 40 to next, 100
		/// gained at level 1 gives -60; one level adds 20 + 20 * 2 * 2 = 100, leaving 40, so the
		/// count is 1.
		/// </summary>
		public int[][] lvup_cnt;
		public short map_cel_line_x;
		public int map_cel_size;
		public int map_effect_mode;
		public int map_name_cancel;
		public int map_name_idx;
		public int map_name_pha;
		public bool map_op_del_flg;
		public short map_put_size_x;
		public short map_put_size_y;
		public int map_rewrite_flg;
		public int map_scroll_hosei_flg;
		public int map_size_x;
		public int map_size_y;
		public int mapNum;
		public sbyte max_use_flg;
		public sbyte max_use_mode;
		public int menu_act_time;
		public int menu_btl_flg;
		public int menu_csr;
		public int menu_flick_jump_csr;
		public int menu_flick_jump_idx;
		public int menu_idx_start;
		public int[] menu_move_time = new int[12];
		public string[] menu_one_page_data = new string[700];
		public int menu_pos_add_x;
		public int menu_pos_spd_x;
		public string menu_title;
		public bool middle_emy_flg;
		public int mini_map_pos;
		public int mini_map_put_size_x;
		public int mini_map_put_size_y;
		public int mini_map_wait;
		public int mnuFlg;
		public int mnuMax;
		/// <summary>
		/// Frames left for an enemy's line; it is drawn only while kaiwa_flg is also set.
		/// </summary>
		public int moji_time;
		public short[] mon_set_area_tbl = new short[4];
		/// <summary>
		/// Copies of mon_dat_tbl rows per enemy, so changes in the battle leave the table itself
		/// untouched.
		/// </summary>
		public int[][] monster_dat_tbl;
		public int[] mouth_type;
		public bool mov_next_flg;
		public int msgFlg;
		public int niku_reset_cancel_flg;
		public int nor_atk_num;
		public int not_flip_cnt;
		public int now_loading_type;
		/// <summary>
		/// The group's four monster numbers; -1 is an empty slot and is skipped when the enemies
		/// are numbered.
		/// </summary>
		public int[] now_monster_group_tbl = new int[4];
		public int null_parts_map_num;
		public int OldmapNum;
		public int pad_chg_wait;
		public sbyte plaNum;
		/// <summary>
		/// The party count after narabi_chk closes the gaps in scr_hensu[269..273].
		/// </summary>
		public sbyte player_max;
		public int ply_atr_now_eve;
		public bool ply_escape_flg;
		public int ply_fbx_load_idx;
		public int ply_next_pos_wait;
		public int ply_next_pos_x;
		public int ply_next_pos_y;
		public int ply_stat_draw_flg;
		public int plyIdx;
		public int pro_fill_ht;
		public int pro_img_idx;
		public int pro_img_old_idx;
		public int pro_img_pha_idx;
		public int pro_str_idx;
		public int proPha;
		public int q_active;
		public int q_active2;
		/// <summary>
		/// Bits of the result screen: 4 showing learnt skills, 2 showing the loot.
		/// </summary>
		public int result_phase;
		public bool result_start_flg;
		public int review_flg;
		public int rireki_disp_flg;
		public int[][] sav_tmp_dat;
		public int scr_btl_field;
		public int[] scr_data = new int[0x20000];
		/// <summary>
		/// Flags by number; MON_ZUKAN_FLG + monster holds bit 1 seen and bit 2 defeated, ORed in.
		/// </summary>
		public sbyte[] scr_flg = new sbyte[2000];
		/// <summary>
		/// The script's variables: 269.. party slots, 308 gold, 317 encounter group, 738 +
		/// character level, 746 + 2 * character exp to next as a pair.
		/// </summary>
		public int[] scr_hensu = new int[6000];
		public int scr_max_x;
		public int scr_max_y;
		public int scr_min_x;
		public int scr_min_y;
		public int scr_msg_wait;
		public int scr_msg_win_put_flg;
		public int scr_tbox_msg_flg;
		public int scut_save_flg;
		public int selAsk;
		public int selBtl;
		public int selBtlBk;
		public sbyte selCurPos;
		public int selCurSubPos;
		public int selEqu;
		public int selGrp;
		public int selItm;
		public int selMax;
		public int selMnu;
		public int selNum;
		public int selOdr;
		public int selOpt;
		public int selOptSta;
		public int selPos;
		public int selSubMnu;
		public int selSys;
		public int selUse;
		public bool sensei_flg;
		public int sftKeyChg;
		public int sftKeyChg2;
		public int sftKeyNum;
		public int sftKeyNum2;
		public bool shadow_use_flg;
		public int shop_all_price;
		public int[] shop_buy_num_list = new int[700];
		public short[] shop_item_list = new short[700];
		public int shop_mode;
		public int[] shop_price_list = new int[700];
		public int shop_sel_flg;
		public int shop_sell_type;
		public sbyte show_chr;
		public int show_chr_sel;
		public int show_equ_sel;
		public sbyte show_quest;
		public int show_stat_sel;
		public int[] skill_gousei;
		public int skl_combo_draw_num;
		public int skl_combo_draw_num_max;
		public int skl_combo_draw_num_sub;
		/// <summary>
		/// Party hits in a row; an enemy's hit resets it to 0, while skl_combo_draw_num_max keeps
		/// the best run.
		/// </summary>
		public int skl_combo_num;
		public int[] skl_count = new int[10];
		public short[] slot_param_lv = new short[4];
		public int soft_key_ret_hide;
		public short speak_tbl_idx;
		public int[] srnd_w = new int[2];
		public int[] srnd_x = new int[2];
		public int[] srnd_y = new int[2];
		public int[] srnd_z = new int[2];
		public int startbtlaniTime;
		public int startGameTime;
		public int sub_cock_draw_cancel_flg;
		public int sub_menu_flg;
		public int suspendTime;
		public int symbol_enc_bonus_mode;
		public int symbol_sensei_flg;
		public int sync_time;
		public sbyte[] sys_save = new sbyte[256];
		public int sysTim;
		public int taiken_save_flg;
		public int takara_num;
		public int tefe_lock_cnt;
		public int[] tere_type;
		public float time_f;
		public int title_bg_add;
		public int title_bg_add_hugo;
		public int title_bg_cnt;
		public int title_bg_cnt2;
		public int title_jump;
		public int title_menu_end_flg;
		public int[] tmp_hensu = new int[5 * 121];
		public int top_change_menu_flg;
		public string[] top_msg;
		public int tougijyou_btl_cnt;
		public int tougijyou_next_flg;
		public bool ttl_btl_flg;
		public int ttlDsp;
		public int uin_cnt;
		public int uin_cnt_copy;
		public int use_item_chr;
		public int use_item_num;
		public int use_item_wait_cnt;
		public int use_zoku_max;
		public short warp_cur;
		public int wlong_emy_num;
		public int worpFlg;
		public int worpMap;
		public sbyte worpMuki;
		public int worpPosX;
		public int worpPosY;
		public int worpWalk;
		public int[] zenmetu_bonus_item = new int[16];
		public int zenmetu_bonus_item_cnt;
		public int zukan_jump_flg;
	}

	public class SHARED_DATA
	{
		public int _selNum;
		public int[] all_img = new int[128];
		public sbyte alpha_mode;
		public int bgm_no;
		public int btl_scr_ofs_spd;
		public int btl_scr_ofs_x;
		public int crack_flg;
		public int draw_counter;
		public int[] efe_buff_data_efe_no;
		public int effect_req_cnt;
		public int enable_vol;
		public int err_code;
		public int key_deg;
		public int key_spr_not_draw;
		public int now_col;
		public int sprite_hanten_flg;
		public int sys_window_flg;
	}

	public class CustomEquip
	{
		public int baseNum;
		public int rebirth;
		public int slotType;
		public int source;
	}

	public class CustomMaterial
	{
		public int[] cnt;
		public int[] num;
	}

	// A drop-info window's table: its title lines and up to eight items with their drop
	// percentages (13.cs getSetumeiWinItem).
	public class SetumeiWinTbl
	{
		public string[] title = new string[0];
		public int[] item = new int[8];
		public int[] rnd = new int[8];

		/// <summary>
		/// Clones each array, so changing the copy's items, chances or title list leaves this table
		/// unchanged.
		/// </summary>
		public SetumeiWinTbl CloneWinTbl()
		{
			SetumeiWinTbl c;

			c = new SetumeiWinTbl();
			c.title = (string[])title.Clone();
			c.item = (int[])item.Clone();
			c.rnd = (int[])rnd.Clone();
			return c;
		}
	}

	// One of the two drop-info windows on screen (13.cs): which table it shows (num, -1 free),
	// how it closes (type 0: with the next check), where and in what colours.
	public class SetumeiWinCtrl
	{
		public int num;
		public int type;
		public int x;
		public int y;
		public int w;
		public int h;
		public int fsize;
		public int tcol;
		public int tofy;
		public int tady;
		public int fcol;
		public int iofy;
		public int iady;

		/// <summary>
		/// A new control starts as free (num -1).
		/// </summary>
		public void init()
		{
			clear();
		}

		public void clear()
		{
			num = -1;
		}

		// the script's parameters in the order of the fields above, x moved by ofx
		public void set(int[] para, int cnt, int ofx)
		{
			int[] v;
			int i;

			// Parameters past cnt stay 0 and those past thirteen are dropped. Example: cnt 4 with
			// {3, 0, 100, 50} and ofx 20 gives num 3, type 0, x 120, y 50, and 0 for the rest.
			v = new int[13];
			for (i = 0; i < cnt && i < v.Length; i++)
			{
				v[i] = para[i];
			}
			num = v[0];
			type = v[1];
			x = v[2] + ofx;
			y = v[3];
			w = v[4];
			h = v[5];
			fsize = v[6];
			tcol = v[7];
			tofy = v[8];
			tady = v[9];
			fcol = v[10];
			iofy = v[11];
			iady = v[12];
		}
	}
}
