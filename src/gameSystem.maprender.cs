using System;
using UnityEngine;

public partial class gameSystem
{
	private void gchr_cnt_ctrl(GameLib app, int p1)
	{
		// pending: issue 4
	}

	private void gchr_init(GameLib app)
	{
		// pending: issue 4
	}

	private void mini_map_draw(GameLib app)
	{
		// pending: issue 4
	}

	private void paint_scr(GameLib app)
	{
		// pending: issue 4
	}

}
