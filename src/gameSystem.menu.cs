using System;
using UnityEngine;

public partial class gameSystem
{
	private int ace_shouhi_sp_get(GameLib app, int p1, short p2, int p3)
	{
		// pending: issue 6
		return default;
	}

	private void ace_skill_reset(GameLib app, int p1)
	{
		// pending: issue 6
	}

	public static void add_menu(Delegate p0, Delegate p1, Delegate p2)
	{
		// pending: issue 6
	}

	private void bskill_exp_add(GameLib app, int p1, int p2)
	{
		// pending: issue 6
	}

	private int btl_narabi_idx_get(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	private int chr_para_get(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private int chr_soubi_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private void chr_soubi_keep(GameLib app)
	{
		// pending: issue 6
	}

	private int chr_zoku_chk(GameLib app, short p1, short p2)
	{
		// pending: issue 6
		return default;
	}

	private void draw_menu_back(GameLib app)
	{
		// pending: issue 6
	}

	private int fly_down_chk(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	private int get_equ_wep_atk(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private int get_have_item_num(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private int get_item_icon(int p0)
	{
		// pending: issue 6
		return default;
	}

	private string get_pname_chg(GameLib app, string p1)
	{
		// pending: issue 6
		return default;
	}

	private int get_quest_no_end_num(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
		return default;
	}

	private string get_quest_setumei_chg(GameLib app, string p1)
	{
		// pending: issue 6
		return default;
	}

	private int get_skill_icon(int p0)
	{
		// pending: issue 6
		return default;
	}

	private int get_stat(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
		return default;
	}

	private int get_top_quest_no(GameLib app)
	{
		// pending: issue 6
		return default;
	}

	private int get_wep_param(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private int get_wep_slot_num(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	private int getPtnNum_para_icon_tbl(int p0)
	{
		// pending: issue 6
		return default;
	}

	private int getPtnScale_para_icon_tbl(int p0, int p1)
	{
		// pending: issue 6
		return default;
	}

	private void gpg_key_ctrl(GameLib app)
	{
		// pending: issue 6
	}

	private void gpg_key_draw(GameLib app)
	{
		// pending: issue 6
	}

	private void gpg_key_init(GameLib app)
	{
		// pending: issue 6
	}

	private int heel_hp_damage_get(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
		return default;
	}

	private void ijyou_soubi_chk(GameLib app)
	{
		// pending: issue 6
	}

	private int item_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private void item_csr_ctrl3(GameLib app, int p1, int p2, int p3, ref int p4, ref int p5)
	{
		// pending: issue 6
	}

	private void item_reset(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
	}

	private void item_soubi(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 6
	}

	private void item_soubi_sub(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6, bool p7)
	{
		// pending: issue 6
	}

	private int jyogai_chk(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	public static void kill_menu()
	{
		// pending: issue 6
	}

	private void kill_menu_ret_all(GameLib app)
	{
		// pending: issue 6
	}

	private int main_menu_lock_chk(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	private int map_item_max_get(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	private void menu_bup_draw(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6)
	{
		// pending: issue 6
	}

	private void menu_bup_draw_sub(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8)
	{
		// pending: issue 6
	}

	private void menu_bup_img_delete(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_bup_sub_img_del(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_ckpt_item_draw(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6)
	{
		// pending: issue 6
	}

	private void menu_exec(GameLib app, int p1)
	{
		// pending: issue 6
	}

	private void menu_farm_init(GameLib app)
	{
		// pending: issue 6
	}

	private int menu_flick_chk(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private int menu_flick_ctrl(GameLib app, ref int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private void menu_flick_init(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_flick_set(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 6
	}

	private void menu_item_init(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_main_draw(GameLib app, int p1, int p2)
	{
		// pending: issue 6
	}

	private void menu_senryaku_init(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_soubi_init(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_stat_img_set(GameLib app, int p1)
	{
		// pending: issue 6
	}

	private void menu_stat_skill_init(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_sys_init(GameLib app)
	{
		// pending: issue 6
	}

	private void menu_work_init()
	{
		// pending: issue 6
	}

	private void page_window_draw(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8)
	{
		// pending: issue 6
	}

	private int page_window_touch_ctrl(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6)
	{
		// pending: issue 6
		return default;
	}

	private void page_window_touch_init(GameLib app)
	{
		// pending: issue 6
	}

	private void ply_stat_one_draw(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 6
	}

	private void ply_stat_one_draw_sub(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
	}

	private void remove_ace_chk(GameLib app, int p1)
	{
		// pending: issue 6
	}

	private int ring_soubi_ok_chk(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
		return default;
	}

	private void sel_ctrl_sub_init(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 6
	}

	public static void sel_window_draw(GameLib app, int p1, int p2, string[] p3, string[] p4, int p5, int p6, int p7, int p8)
	{
		// pending: issue 6
	}

	public static void sel_window_draw_sub(GameLib app, int p1, int p2, string[] p3, string[] p4, int[] p5, int p6, int p7, int p8, int p9, int p10, int p11)
	{
		// pending: issue 6
	}

	private void set_quest_list(GameLib app, int p1)
	{
		// pending: issue 6
	}

	private void set_wep_param(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
	}

	private void skill_chk_btn_draw(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 6
	}

	private void skill_data_draw(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 6
	}

	private int skill_use_chk(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 6
		return default;
	}

	private void soubi_list_set(GameLib app, int p1, int p2)
	{
		// pending: issue 6
	}

	private void soubi_para_draw(GameLib app, int p1, short p2, int p3, int p4, int p5)
	{
		// pending: issue 6
	}

	private int st_icon_draw_num_get(GameLib app, int p1, int p2)
	{
		// pending: issue 6
		return default;
	}

	private void stat_add_set(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 6
	}

	private int tbx_open_num_get(GameLib app, int p1)
	{
		// pending: issue 6
		return default;
	}

	private void trophy_data_chk(GameLib app, int p1)
	{
		// pending: issue 6
	}

	private int ueki_time_get(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
		return default;
	}

	private void Update_Counter(GameLib app, int p1, int p2)
	{
		// pending: issue 6
	}

	private void use_skill_list_set(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 6
	}

	private void wep_name_draw(GameLib app, int p1, int p2, int p3, int p4, int p5)
	{
		// pending: issue 6
	}

	private void wep_option_draw(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 6
	}

}
