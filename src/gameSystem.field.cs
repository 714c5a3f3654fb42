using System;
using UnityEngine;

public partial class gameSystem
{
	private int airship_typ_get(GameLib app)
	{
		// pending: issue 4
		return default;
	}

	private int all_warp_use_chk(GameLib app)
	{
		// pending: issue 4
		return default;
	}

	private void btl_chr_img_init(GameLib app)
	{
		// pending: issue 4
	}

	private void btl_eve_work_init(GameLib app)
	{
		// pending: issue 4
	}

	private void btl_voi_all_release()
	{
		// pending: issue 4
	}

	private void btl_wait_jyoken_reset(GameLib app)
	{
		// pending: issue 4
	}

	private void char_font_set(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void chara_worp(GameLib app, short p1, short p2, sbyte p3)
	{
		// pending: issue 4
	}

	private void cock_disp(GameLib app)
	{
		// pending: issue 4
	}

	private void cock_half_wait_init(GameLib app)
	{
		// pending: issue 4
	}

	private void cptDraw_clr(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void ctl_img_free(GameLib app)
	{
		// pending: issue 4
	}

	private void delete_eve_field_map_tbl(GameLib app)
	{
		// pending: issue 4
	}

	private void disp_efe_ctrl(GameLib app)
	{
		// pending: issue 4
	}

	private int dram_item_list_ctrl(GameLib app, int p1, long p2)
	{
		// pending: issue 4
		return default;
	}

	private void dram_roll_init(int p0, int p1, int p2, int p3, short[] p4, string[] p5, object p6, int p7, int p8, ref int p9, int p10, int p11, int p12)
	{
		// pending: issue 4
	}

	private void efe_all_reset(int p0, int p1)
	{
		// pending: issue 4
	}

	private void efe_draw(GameLib app)
	{
		// pending: issue 4
	}

	private void efe_set(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 4
	}

	private void efe_wait_set(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void effect_work_init()
	{
		// pending: issue 4
	}

	private void emy_data_init(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void emy_pos_area_init(GameLib app)
	{
		// pending: issue 4
	}

	private int file_read(string p0, int[] p1, int p2, int p3)
	{
		// pending: issue 4
		return default;
	}

	private void game_data_init(GameLib app)
	{
		// pending: issue 4
	}

	private void game_end_chk(GameLib app)
	{
		// pending: issue 4
	}

	private void gctrl_game_init(GameLib app)
	{
		// pending: issue 4
	}

	private void gctrl_gchr_init(GameLib app)
	{
		// pending: issue 4
	}

	private void gctrl_map_height_get(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void gctrl_map_png_set(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void gctrl_map_ptn_tbl_get(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void gctrl_map_stop_get(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void gctrl_map_worp_get(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void gctrl_v2_scr_data_set(GameLib app, int p1, int p2, int p3, int p4, int p5, short p6, int p7, int p8)
	{
		// pending: issue 4
	}

	private void gctrl_v2_scr_push(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void gctrl_v2_scr_stop_set(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 4
	}

	private string get_chr_name(GameLib app, int p1)
	{
		// pending: issue 4
		return default;
	}

	private int get_now_world(GameLib app)
	{
		// pending: issue 4
		return default;
	}

	private int get_ply_ptn(GameLib app, int p1)
	{
		// pending: issue 4
		return default;
	}

	private void map_bgm_req_set(GameLib app)
	{
		// pending: issue 4
	}

	private void map_chr_img_free(GameLib app)
	{
		// pending: issue 4
	}

	private void map_chr_img_set(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void map_chr_img_set2(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void map_emy_tbl_get(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void map_ex_ptn_tbl_get(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private void map_name_chk(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void map_name_floor_chk(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void map_top_obj_init(GameLib app)
	{
		// pending: issue 4
	}

	private void mov_yuka_chk_init(GameLib app)
	{
		// pending: issue 4
	}

	private void ply_next_pos_init(GameLib app)
	{
		// pending: issue 4
	}

	private void prologue_img_set(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void sp_chr_init(GameLib app)
	{
		// pending: issue 4
	}

	private void v2_scr_cnt_set(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private int warp_list_make(GameLib app, short[] p1, int p2)
	{
		// pending: issue 4
		return default;
	}

	private void wep_work_err_chk(GameLib app)
	{
		// pending: issue 4
	}

	private int world_flg_ride_map_get(GameLib app, int p1)
	{
		// pending: issue 4
		return default;
	}

	private void world_map_show(GameLib app)
	{
		// pending: issue 4
	}

	private void world_map_show_init(GameLib app)
	{
		// pending: issue 4
	}

}
