using System;
using UnityEngine;

public partial class gameSystem
{
	private int get_top_msg_idx2(GameLib app)
	{
		// pending: issue 4
		return default;
	}

	private bool isHideMessageWindow(GameLib app)
	{
		// pending: issue 4
		return default;
	}

	private void msg_bup_draw(GameLib app, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9)
	{
		// pending: issue 4
	}

	private void msg_rireki_init(GameLib app)
	{
		// pending: issue 4
	}

	private void msg_window_draw(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 4
	}

	private void msg_window_draw2(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 4
	}

	private void name_input_draw(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void run_scr(GameLib app)
	{
		// pending: issue 4
	}

	private void scr_init(GameLib app, int p1, int p2)
	{
		// pending: issue 4
	}

	private bool Scr_lock_chk(GameLib app)
	{
		// pending: issue 4
		return default;
	}

	private void scr_msg_code_set(GameLib app)
	{
		// pending: issue 4
	}

	private void scr_msg_draw(GameLib app)
	{
		// pending: issue 4
	}

	private void scr_name_draw(GameLib app)
	{
		// pending: issue 4
	}

}
