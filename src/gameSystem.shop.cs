using System;
using UnityEngine;

public partial class gameSystem
{
	private void dram_area_set(int p0, int p1, int p2, int p3, int p4, int p5, int p6)
	{
		// pending: issue 9
	}

	private void dram_roll_item_draw(GameLib app, int p1, int p2, int p3, ref int p4, int p5, int p6)
	{
		// pending: issue 9
	}

	private int get_have_wep_num(GameLib app, int p1 = default, int p2 = default)
	{
		// pending: issue 9
		return default;
	}

	private int get_now_wep_have_max(GameLib app)
	{
		// pending: issue 9
		return default;
	}

	private void kakin_chk_ctrl(GameLib app)
	{
		// pending: issue 9
	}

	private void kakin_point_add(GameLib app, int p1)
	{
		// pending: issue 9
	}

	private void kakin_point_update(GameLib app)
	{
		// pending: issue 9
	}

	private void kakin_sel_ctrl_init(GameLib app, int p1)
	{
		// pending: issue 9
	}

	private void menu_kakin_init(GameLib app)
	{
		// pending: issue 9
	}

	private void twitter_req(GameLib app, int p1)
	{
		// pending: issue 9
	}

	private void web_view_ctrl_draw(GameLib app)
	{
		// pending: issue 9
	}

}
