using System;
using UnityEngine;

public partial class gameSystem
{
	private void app_image_load()
	{
		// pending: issue 3
	}

	private void btl_chr_material_load()
	{
		// pending: issue 3
	}

	private void draw_ptn_key(GameLib app, string p1, int p2, int p3, int p4, int p5, int p6)
	{
		// pending: issue 3
	}

	private void draw_ptn_key2(GameLib app, string p1, int p2, int p3, int p4, int p5, int p6, int p7)
	{
		// pending: issue 3
	}

	private void draw_ptn_key_sub(GameLib app, string p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9)
	{
		// pending: issue 3
	}

	private void draw_title(GameLib app)
	{
		// pending: issue 3
	}

	private void draw_title_init(GameLib app)
	{
		// pending: issue 3
	}

	private void icade_btn_data_init()
	{
		// pending: issue 3
	}

	private bool icade_btn_data_init_chk()
	{
		// pending: issue 3
		return default;
	}

	private int icade_col_par_get()
	{
		// pending: issue 3
		return default;
	}

	private int icade_col_par_get_sub(int p0, int p1)
	{
		// pending: issue 3
		return default;
	}

	private void icade_config_ctrl(GameLib app)
	{
		// pending: issue 3
	}

	private void icade_config_init(GameLib app)
	{
		// pending: issue 3
	}

	private void icade_joy_data_work_set()
	{
		// pending: issue 3
	}

	private int icade_key_csr_get(int p0)
	{
		// pending: issue 3
		return default;
	}

	private void icade_key_csr_init()
	{
		// pending: issue 3
	}

	private bool icade_move_key_on()
	{
		// pending: issue 3
		return default;
	}

	private void image_delete(GameLib app, int p1)
	{
		// pending: issue 3
	}

	private void image_ptn_set_name_png(GameLib app, string p1, int p2, int[] p3, int p4, int p5, int p6)
	{
		// pending: issue 3
	}

	private void init_start_draw()
	{
		// pending: issue 3
	}

	private void init_start_end()
	{
		// pending: issue 3
	}

	private void menu_bup_img_reset(GameLib app)
	{
		// pending: issue 3
	}

	private void news_window_ctrl()
	{
		// pending: issue 3
	}

	private void news_window_release()
	{
		// pending: issue 3
	}

	private int quick_save_chk(GameLib app)
	{
		// pending: issue 3
		return default;
	}

	private void save_item_make(GameLib app)
	{
		// pending: issue 3
	}

	private void title_menu_back(GameLib app)
	{
		// pending: issue 3
	}

	private void title_menu_back_end(GameLib app)
	{
		// pending: issue 3
	}

}
