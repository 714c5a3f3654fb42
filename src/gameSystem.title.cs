using System;
using UnityEngine;

// The start screen, the logo (phases 9, 2-4), the title and its buttons (5-7, 57), the images
// they load and the external button controller.
public partial class gameSystem
{
	// touch keys 14-20 as key bits (on the title: New Game, Help, Load, Options, -, Review, Battles)
	private const long _KEY_DIR_0 = 1L << 14;
	private const long _KEY_DIR_1 = 1L << 15;
	private const long _KEY_DIR_2 = 1L << 16;
	private const long _KEY_DIR_3 = 1L << 17;
	private const long _KEY_DIR_5 = 1L << 19;
	private const long _KEY_DIR_6 = 1L << 20;

	// per logo: frames it shows, and the phase after it
	private int[] logo_cnt_tim = { 150 };
	private int[] logo_pha_chg = { 5 };

	// the picture under the download screens, until the logo takes its image
	private const int START_IMG_FILE = 4;
	private const int TITLE_LOGO_PTN = 349;
	private const int TITLE_KUMO_PTN = 354;
	private const int TITLE_BTN_W = 200;
	private const int TITLE_BTN_H = 72;
	// menu_act_time of a whole slide, and how dark the title gets behind a sub-menu
	private const int TITLE_MENU_ACT_MAX = 10;
	private const int TITLE_BACK_ALPHA = 160;

	// The external controller's buttons, as the config screen lists them, and the key bit each
	// gives; the host's keys come in as these bits (gameSystem.input.cs), so they are the map.
	private static readonly string[] icade_btn_name_tbl = { "Up", "Down", "Right", "Left", "Cancel", "Select" };
	private static readonly long[] icade_btn_def_tbl = { 1L, 8L, 0x40L, 0x80L, _KEY_DIR_SOFT1, _KEY_DIR_SELECT };
	private long[] icade_btn_tbl;
	private long icade_move_bits;
	// frames the cursor waits: the touch areas it goes by are still those of the screen before
	private int icade_csr_wait;

	// soft-key labels by number, up to KEY_DIR_7 (the dialog's); the host shows no soft keys
	private string[] sftKeyTbl;

	// The title sets layers 1-6 back to no zoom; its screens are the first to
	// set soft keys (paint_sub's end), all blank.
	partial void title_tables_init()
	{
		int i;

		layer_zoom = new float[] { 1, 1, 1, 1, 1, 1, 1 };
		sftKeyTbl = new string[KEY_DIR_7 + 1];
		for (i = 0; i < sftKeyTbl.Length; i++)
		{
			sftKeyTbl[i] = string.Empty;
		}
	}

	// the image all screens draw their parts from (the map load reads it too)
	private void app_image_load()
	{
		image_ptn_set_name_png(app, "set", 0, null, -1, 2, KEY_ALL_WORK_IDX);
	}

	// The battle characters' materials are art the project lacks; the stand-in models of GSYS
	// take none.
	private void btl_chr_material_load()
	{
	}

	private void draw_ptn_key(GameLib app, string label, int x, int y, int key, int btn_idx, int sel)
	{
		draw_ptn_key_sub(app, label, x, y, TITLE_BTN_W, TITLE_BTN_H, key, btn_idx, sel, 0);
	}

	private void draw_ptn_key2(GameLib app, string label, int x, int y, int key, int btn_idx, int sel, int gray)
	{
		draw_ptn_key_sub(app, label, x, y, TITLE_BTN_W, TITLE_BTN_H, key, btn_idx, sel, gray);
	}

	// A button: its touch area is key and carries the button's number for the cursor; the one
	// under the cursor (sel) is lit, a grey one (gray 1) can't be chosen but still answers a tap.
	private void draw_ptn_key_sub(GameLib app, string label, int x, int y, int w, int h, int key, int btn_idx, int sel, int gray)
	{
		int parts;
		int bg;
		int alpha;
		int col;

		parts = KEY_DIR_2;
		bg = 0;
		alpha = 100;
		col = 0xffffff;
		if (btn_idx == sel)
		{
			parts = 0x4010;
			bg = 4;
			col = 0xffff00;
		}
		if (gray != 0)
		{
			alpha = -3;
			col = 0x808080;
		}
		sys_key_req_num_tag(btn_idx, 1);
		draw_win_cur_area(app, x, y, w, h, parts, bg, alpha, key);
		__setColor(app, col);
		setHutiColor(app, 0);
		drawString_sub(app, label, x + w / 2, y + (h - font_size) / 2 - 2, 9);
	}

	// The title's picture, in the colour the caller set: the sky pans to and fro across the part
	// of its 1136 pixels the screen doesn't show (title_bg_cnt in 1/65536 pixel), a cloud drifts
	// by, the logo on top.
	private void draw_title(GameLib app)
	{
		int pan_max;

		_fillRect(0, 0, 960, 640);
		pan_max = (1136 - 960) << 16;
		app.title_bg_cnt += app.title_bg_add * app.title_bg_add_hugo;
		if (app.title_bg_cnt >= pan_max)
		{
			app.title_bg_cnt = pan_max;
			app.title_bg_add_hugo = -1;
		}
		else if (app.title_bg_cnt <= 0)
		{
			app.title_bg_cnt = 0;
			app.title_bg_add_hugo = 1;
		}
		SprReqSubF(shared_data.all_img[2], -(app.title_bg_cnt >> 16), (640 - 768) / 2, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(2), 768 / (float) Iget_image_height(2), 0, -1, 0, 100, 100);
		app.title_bg_cnt2 = (app.title_bg_cnt2 + 1) % (960 + get_ptn_width(app, TITLE_KUMO_PTN));
		draw_ptn(app, TITLE_KUMO_PTN, 960 - app.title_bg_cnt2, 60);
		draw_ptn(app, TITLE_LOGO_PTN, (960 - get_ptn_width(app, TITLE_LOGO_PTN)) / 2, 120);
	}

	// the title starts with no sub-menu over it
	private void draw_title_init(GameLib app)
	{
		app.menu_act_time = 0;
		app.title_menu_end_flg = 1;
	}

	// true when the controller's buttons have no map yet
	private bool icade_btn_data_init_chk()
	{
		return icade_btn_tbl == null;
	}

	private void icade_btn_data_init()
	{
		icade_btn_tbl = (long[])icade_btn_def_tbl.Clone();
	}

	// the highlight's brightness in percent, pulsing with the frames
	private int icade_col_par_get()
	{
		return icade_col_par_get_sub(0, app.sysTim);
	}

	// from 100 down to 52 and back over 32 steps of tim, each step 2^speed_shift steps
	private int icade_col_par_get_sub(int speed_shift, int tim)
	{
		int step;

		step = (tim << speed_shift) % 32;
		if (step >= 16)
		{
			step = 32 - step;
		}
		return 100 - step * 3;
	}

	// Controller screen (phases 58/59), a stand-in: it lists the controller's buttons; cancel,
	// select or a tap goes back to the options.
	private void icade_config_ctrl(GameLib app)
	{
		int i;

		__setColor(app, 0);
		_fillRect(0, 0, 960, 640);
		window_draw(app, 130, 60, 700, 520, 1, 5, 100);
		__setColor(app, 0xffff00);
		drawStringCenter(japan ? "コントローラー" : "Controller", 480, 90);
		for (i = 0; i < icade_btn_tbl.Length; i++)
		{
			__setColor(app, i == app.selOpt ? 0xffff00 : 0xffffff);
			drawString_sub(app, icade_btn_name_tbl[i], 480, 150 + i * 56, 1);
		}
		sys_key_req(15, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
		if ((app.joyTrg & (_KEY_DIR_SOFT1 | _KEY_DIR_SELECT | _KEY_DIR_1)) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.gamPha = KEY_DIR_3;
			return;
		}
		app.selOpt = sel_ctrl(app);
	}

	private void icade_config_init(GameLib app)
	{
		if (icade_btn_data_init_chk())
		{
			icade_btn_data_init();
		}
		app.selOpt = 0;
		sel_ctrl_init(app, 0, 0, icade_btn_tbl.Length);
	}

	// the walk keys of the map in use
	private void icade_joy_data_work_set()
	{
		icade_move_bits = icade_btn_tbl[0] | icade_btn_tbl[1] | icade_btn_tbl[2] | icade_btn_tbl[3];
	}

	// The cursor over a screen's buttons (sel: a button's number, as its touch area was tagged
	// with sys_key_req_num_tag, in the frame before). A direction moves it to the nearest button
	// that way; select presses the button under it, as a tap on it would.
	private int icade_key_csr_get(int sel)
	{
		int[] cur;
		int[] best;
		int[] area;
		int dx;
		int dy;
		int dist;
		int best_dist;
		int i;
		long dir;

		if (icade_csr_wait > 0)
		{
			icade_csr_wait--;
			return sel;
		}
		cur = null;
		for (i = 0; i < key_area.Count; i++)
		{
			if (key_area[i][5] == sel)
			{
				cur = key_area[i];
			}
		}
		if (cur == null)
		{
			return sel;
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			app.joyTrg |= 1L << cur[0];
			return sel;
		}
		dir = app.joyTrg & DEF_KEY_MOVE;
		if (dir == 0)
		{
			return sel;
		}
		best = null;
		best_dist = int.MaxValue;
		for (i = 0; i < key_area.Count; i++)
		{
			area = key_area[i];
			if (area[5] < 0 || area[5] == sel)
			{
				continue;
			}
			dx = area[1] + area[3] / 2 - (cur[1] + cur[3] / 2);
			dy = area[2] + area[4] / 2 - (cur[2] + cur[4] / 2);
			// how far that way, a step aside counting double; -1: not that way
			if ((dir & 1L) != 0)
			{
				dist = dy < 0 ? -dy + 2 * Math.Abs(dx) : -1;
			}
			else if ((dir & 8L) != 0)
			{
				dist = dy > 0 ? dy + 2 * Math.Abs(dx) : -1;
			}
			else if ((dir & 0x40L) != 0)
			{
				dist = dx > 0 ? dx + 2 * Math.Abs(dy) : -1;
			}
			else
			{
				dist = dx < 0 ? -dx + 2 * Math.Abs(dy) : -1;
			}
			if (dist >= 0 && dist < best_dist)
			{
				best = area;
				best_dist = dist;
			}
		}
		if (best == null)
		{
			return sel;
		}
		snd_req_sub(app, KEY_DIR_8, 1);
		return best[5];
	}

	private void icade_key_csr_init()
	{
		icade_csr_wait = 1;
	}

	// a walk key held on the controller
	private bool icade_move_key_on()
	{
		return icade_active && (app.joyCnt & icade_move_bits) != 0;
	}

	private void image_delete(GameLib app, int img_idx)
	{
		shared_data.all_img[img_idx] = 0;
	}

	// The art is not in the project: a load gives a blank placeholder, the image's number
	// standing for it in all_img (the draw stand-in gives every image and pattern its size).
	private void image_ptn_set_name_png(GameLib app, string set_name, int img_idx, int[] ptn_tbl, int ptn_sta, int file_no, int work_idx)
	{
		shared_data.all_img[img_idx] = img_idx;
	}

	// the start picture, under the download screens and the fade to the logo
	private void init_start_draw()
	{
		if (shared_data.all_img[1] == 0)
		{
			image_ptn_set_name_png(app, "set", 1, null, -1, START_IMG_FILE, KEY_ALL_WORK_IDX);
		}
		SprReqSubF(shared_data.all_img[1], (960 - 1136) / 2, 0, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(1), 640 / (float) Iget_image_height(1), 0, -1, 0, 100, 100);
	}

	private void init_start_end()
	{
		image_delete(app, 1);
	}

	// the menu's portrait is read again when next shown
	private void menu_bup_img_reset(GameLib app)
	{
		image_delete(app, 4);
		menu_stat_img_set_flg = 0;
	}

	// the news the title shows, from the native side
	private void news_window_ctrl()
	{
		Binding.news_window_open();
	}

	private void news_window_release()
	{
		Binding.news_window_close();
	}

	// The title dimmed behind a title sub-menu, the more as the menu slides in: menu_act_time
	// counts up to 0 while it opens and down to 0 while it closes.
	private void title_menu_back(GameLib app)
	{
		int alpha;

		alpha = TITLE_BACK_ALPHA;
		if (app.menu_act_time != 0)
		{
			alpha = alpha * (TITLE_MENU_ACT_MAX - Math.Min(Math.Abs(app.menu_act_time), TITLE_MENU_ACT_MAX)) / TITLE_MENU_ACT_MAX;
		}
		else if (app.title_menu_end_flg != 0)
		{
			alpha = 0;
		}
		fillRectRGB(0, 0, 960, 640, alpha << 24, 0, 1);
	}

	// one frame of the sub-menu's slide
	private void title_menu_back_end(GameLib app)
	{
		if (app.menu_act_time < 0)
		{
			app.menu_act_time++;
		}
		else if (app.menu_act_time > 0)
		{
			app.menu_act_time--;
		}
	}
}
