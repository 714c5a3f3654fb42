using System;
using System.Collections.Generic;
using UnityEngine;

public partial class gameSystem
{
	// a touch must move this far (x plus y, in pixels) before it counts as a drag
	private const int DRAG_START_LEN = 16;
	private const int DRAG_AREA_MAX = 4;

	// touch areas {key, x, y, w, h, tag}: those of the frame being drawn, and of the frame before
	private static List<int[]> key_area_req = new List<int[]>();
	private static List<int[]> key_area = new List<int[]>();
	private static int key_tag_num;
	private static int key_tag_cnt;
	// after touch_pos_clr a touch counts again only once it has been let go
	private bool touch_release_wait;
	private int pad_last = -1;
	private int soft_all_chg_flg;

	// drag areas {x, y, w, h} by id, as for the touch areas; the drag under way: its area, step
	// (0 none, 1 touched, 2 moved), the touch key it started on, where it started and where it is
	private int[][] drag_area_req = new int[DRAG_AREA_MAX][];
	private int[][] drag_area = new int[DRAG_AREA_MAX][];
	private int[] drag_wait = new int[DRAG_AREA_MAX];
	private int[] drag_btn_idx = new int[DRAG_AREA_MAX];
	private int drag_id = -1;
	private int drag_step;
	private int drag_sx;
	private int drag_sy;
	private int drag_x;
	private int drag_y;

	// the cursor of sel_ctrl: mode 0 moves with up/down, 1 with left/right, 2 with all four, up
	// and down by a row of sel_ctrl_cols entries
	private int sel_ctrl_mode;
	private int sel_ctrl_idx;
	private int sel_ctrl_cols = 1;

	// the host shows no soft keys
	private void _setSoftLabel(GameLib app, int side, string label)
	{
	}

	// every caller passes 0 for extra1..extra8
	private void drag_area_set(int area_id, int x, int y, int w, int h, int extra1, int extra2, int extra3, int extra4, int extra5, int extra6, int extra7, int extra8)
	{
		drag_area_req[area_id] = new int[] { x, y, w, h };
	}

	private void drag_button_idx_chk2(int area_id, int button_idx)
	{
		drag_btn_idx[area_id] = button_idx;
	}

	private int drag_button_stat_chk(int step)
	{
		return (drag_id >= 0 && drag_step == step) ? 1 : 0;
	}

	private void drag_ctrl_wait_set(int area_id, int frames)
	{
		drag_wait[area_id] = frames;
		if (drag_id == area_id)
		{
			drag_id = -1;
			drag_step = 0;
		}
	}

	// no bit: -1
	public static int get_sc_key_idx(long key_bits)
	{
		int i;

		for (i = 0; i < 64; i++)
		{
			if ((key_bits & (1L << i)) != 0)
			{
				return i - 14;
			}
		}
		return -1;
	}

	// index of the first of the keys key_sta..key_sta+key_cnt-1 set in key_bits; -1 if none
	private int get_tap_key_idx(long key_bits, int key_sta, int key_cnt)
	{
		int i;

		for (i = 0; i < key_cnt; i++)
		{
			if ((key_bits & (1L << (key_sta + i))) != 0)
			{
				return i;
			}
		}
		return -1;
	}

	// the engine stand-in has no game controller, so none of its buttons is ever pressed
	private bool Input_GetButtonDown(int button)
	{
		return false;
	}

	private void key_buf_clear()
	{
		app.joyTrg = 0;
		app.joyCnt = 0;
		touch_pos_clr();
	}

	// the on-screen pad's position (sys_save 200..203): the host draws no pad
	private void key_pos_chg(int pad_x, int pad_y)
	{
	}

	private void key_proc(GameLib app)
	{
		long keys;
		long touch;
		int touch_idx;
		int x;
		int y;
		int i;
		int[] area;

		keys = 0;
		if (Input.GetKey(KeyCode.UpArrow))
		{
			keys |= 1L;
		}
		if (Input.GetKey(KeyCode.DownArrow))
		{
			keys |= 8L;
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			keys |= 0x40L;
		}
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			keys |= 0x80L;
		}
		if (Input.GetKey(KeyCode.Escape))
		{
			keys |= _KEY_DIR_SOFT1;
		}
		if (Input.GetKey(KeyCode.Return))
		{
			keys |= _KEY_DIR_SELECT;
		}

		key_area = key_area_req;
		key_area_req = new List<int[]>();
		for (i = 0; i < DRAG_AREA_MAX; i++)
		{
			drag_area[i] = drag_area_req[i];
			drag_area_req[i] = null;
			if (drag_wait[i] > 0)
			{
				drag_wait[i]--;
			}
		}

		touch = 0;
		if (!Input.GetMouseButton(0))
		{
			touch_release_wait = false;
			drag_id = -1;
			drag_step = 0;
		}
		else if (!touch_release_wait)
		{
			x = (int)Input.mousePosition.x - screen_ofx;
			y = 640 - (int)Input.mousePosition.y - screen_ofy;
			// the area registered last is the one drawn on top
			touch_idx = -1;
			for (i = key_area.Count - 1; i >= 0; i--)
			{
				area = key_area[i];
				if (x >= area[1] && x < area[1] + area[3] && y >= area[2] && y < area[2] + area[4])
				{
					touch_idx = area[0];
					touch = 1L << touch_idx;
					break;
				}
			}
			if (Input.GetMouseButtonDown(0))
			{
				for (i = 0; i < DRAG_AREA_MAX; i++)
				{
					area = drag_area[i];
					if (area != null && drag_wait[i] == 0 && x >= area[0] && x < area[0] + area[2] && y >= area[1] && y < area[1] + area[3])
					{
						drag_id = i;
						drag_step = 1;
						drag_sx = x;
						drag_sy = y;
						drag_btn_idx[i] = touch_idx;
						break;
					}
				}
			}
			if (drag_id >= 0)
			{
				drag_x = x;
				drag_y = y;
				if (drag_step == 1 && Math.Abs(x - drag_sx) + Math.Abs(y - drag_sy) > DRAG_START_LEN)
				{
					drag_step = 2;
				}
			}
		}

		app.joyOld = app.joy;
		app.joy = keys | touch;
		app.joyTrg = keys & ~app.joyOld;
		if (Input.GetMouseButtonDown(0))
		{
			app.joyTrg |= touch;
		}
		app.joyCnt = app.joy;
		if (app.joy_wait > 0)
		{
			app.joy_wait--;
			app.joyTrg = 0;
			app.joyCnt = 0;
		}
	}

	// A change of the external controller setting (sys_save[101]) clears touch input for a few
	// frames and has the soft-key labels set anew.
	private void pad_chg_chk(GameLib app)
	{
		if (pad_last >= 0 && pad_last != app.sys_save[101])
		{
			app.pad_chg_wait = 5;
			soft_all_chg_flg = 1;
		}
		pad_last = app.sys_save[101];
	}

	private int sel_ctrl(GameLib app)
	{
		int old_idx;
		int step;

		old_idx = sel_ctrl_idx;
		step = 0;
		if (sel_ctrl_mode != 1)
		{
			if ((app.joyTrg & 1L) != 0)
			{
				step = -sel_ctrl_cols;
			}
			else if ((app.joyTrg & 8L) != 0)
			{
				step = sel_ctrl_cols;
			}
		}
		if (sel_ctrl_mode != 0)
		{
			if ((app.joyTrg & 0x80L) != 0)
			{
				step = -1;
			}
			else if ((app.joyTrg & 0x40L) != 0)
			{
				step = 1;
			}
		}
		if (step != 0 && app.selMax > 0)
		{
			sel_ctrl_idx = ((sel_ctrl_idx + step) % app.selMax + app.selMax) % app.selMax;
			if (sel_ctrl_idx != old_idx)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		}
		return sel_ctrl_idx;
	}

	private void sel_ctrl_init(GameLib app, int mode, int sel, int max)
	{
		sel_ctrl_sub_init(app, mode, sel, max, 1, 1);
	}

	// Both labels are blanked once after pad_chg_chk saw a change; the labels in use are asked
	// for again so they are set anew afterwards.
	private int soft_all_chg_chk(GameLib app)
	{
		if (soft_all_chg_flg == 0)
		{
			return 0;
		}
		soft_all_chg_flg = 0;
		if (app.sftKeyChg == -1)
		{
			app.sftKeyChg = app.sftKeyNum;
		}
		if (app.sftKeyChg2 == -1)
		{
			app.sftKeyChg2 = app.sftKeyNum2;
		}
		app.sftKeyNum = 0;
		app.sftKeyNum2 = 0;
		return 1;
	}

	// every caller passes 1 and 2 for touch_type and touch_prio; they don't change the area here
	public static void sys_key_req(int key, int x, int y, int w, int h, int touch_type, int touch_prio)
	{
		int tag;

		tag = -1;
		if (key_tag_cnt > 0)
		{
			tag = key_tag_num;
			key_tag_cnt--;
		}
		key_area_req.Add(new int[] { key, x, y, w, h, tag });
		Renderer.add("touch", x, y, w, h, 0, key, null);
	}

	// the next area_cnt touch areas belong to menu entry num
	private void sys_key_req_num_tag(int num, int area_cnt)
	{
		key_tag_num = num;
		key_tag_cnt = area_cnt;
	}

	private long tap_key_get(int key_sta, int key_cnt)
	{
		return ((1L << key_cnt) - 1) << key_sta;
	}

	private void touch_pos_clr()
	{
		touch_release_wait = true;
		drag_id = -1;
		drag_step = 0;
	}

}
