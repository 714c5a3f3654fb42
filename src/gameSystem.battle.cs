using System;
using UnityEngine;

public partial class gameSystem
{
	private void act_tbl_copy(GameLib app)
	{
		// pending: issue 8
	}

	private int area_chr_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 8
		return default;
	}

	private void area_data_del(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void area_emy_idx_set(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 8
	}

	private int area_free_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 8
		return default;
	}

	private void bskill_master_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 8
	}

	private void btl_animation_req(int p0, int p1, float p2, int p3)
	{
		// pending: issue 8
	}

	private void btl_brain_set(GameLib app)
	{
		// pending: issue 8
	}

	private void btl_cam_alpha_tra_reset(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void btl_chr_icade_reset(GameLib app)
	{
		// pending: issue 8
	}

	private void btl_chr_make(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, int p13, int p14, int p15, int p16, int p17, int p18, int p19)
	{
		// pending: issue 8
	}

	private void btl_chr_pos_set(GameLib app)
	{
		// pending: issue 8
	}

	private void btl_chr_trans_req_set(GameLib app, int p1, Vector3 p2, float p3, int p4, int p5)
	{
		// pending: issue 8
	}

	private void btl_data_ini(GameLib app)
	{
		// pending: issue 8
	}

	private void btl_death_set(GameLib app, int p1, int p2)
	{
		// pending: issue 8
	}

	private void btl_mon_name_get(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void btl_msg_log_clear(GameLib app)
	{
		// pending: issue 8
	}

	private void btl_msg_log_set(GameLib app, string p1, string p2, int p3)
	{
		// pending: issue 8
	}

	private void btl_msg_set(GameLib app, short p1, int p2)
	{
		// pending: issue 8
	}

	private void btl_que_tbl_set(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void btl_skill_item_menu(GameLib app)
	{
		// pending: issue 8
	}

	private void btl_voi_data_set(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private int chk_flg_on_senmetu(GameLib app)
	{
		// pending: issue 8
		return default;
	}

	private void chk_flg_rnd_senmetu(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void chk_flg_set_senmetu(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void emy_pop_kill(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private int get_emy_pop_cnt(GameLib app)
	{
		// pending: issue 8
		return default;
	}

	private string get_have_wep_name_code(GameLib app, int p1, int p2)
	{
		// pending: issue 8
		return default;
	}

	private int get_item_draw_height(GameLib app)
	{
		// pending: issue 8
		return default;
	}

	private void item_kouka_msg_set(GameLib app, short p1, int p2)
	{
		// pending: issue 8
	}

	private void jskill_chk(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private int living_chr_get(GameLib app, int p1)
	{
		// pending: issue 8
		return default;
	}

	private void lvup_dat_set(GameLib app, int p1, int p2)
	{
		// pending: issue 8
	}

	private void M_postScale(int p0, float p1, float p2, float p3)
	{
		// pending: issue 8
	}

	private void magic_master_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 8
	}

	private void mon_zukan_set(GameLib app, int p1, int p2)
	{
		// pending: issue 8
	}

	private void monster_set(GameLib app, int p1)
	{
		// pending: issue 8
	}

	private void monster_skill_tbl_set(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 8
	}

	private void narabi_chk(GameLib app)
	{
		// pending: issue 8
	}

	private int now_get_skill_max(GameLib app, int p1)
	{
		// pending: issue 8
		return default;
	}

	private void now_monster_set(GameLib app, int p1, int p2)
	{
		// pending: issue 8
	}

	private void obj_size_set(GameLib app)
	{
		// pending: issue 8
	}

	private void para_all_down_set(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 8
	}

	private void para_all_up_set(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 8
	}

	private void para_chg_dat_set(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9)
	{
		// pending: issue 8
	}

	private void pha_btl(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_end(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_end_ini(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_game_over(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_ini(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_ini_map(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_ini_map2(GameLib app)
	{
		// pending: issue 8
	}

	private void pha_btl_retry_ini(GameLib app)
	{
		// pending: issue 8
	}

	private int player_num_get(GameLib app)
	{
		// pending: issue 8
		return default;
	}

	private void que_tbl_fset(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 8
	}

	private void set_3d_camera(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 8
	}

}
