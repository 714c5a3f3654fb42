using System;
using UnityEngine;

// The component the engine loads: Start once, then Update once a frame.
public partial class gameSystem : MonoBehaviour
{
	public GameLib app;
	private string dia_str = string.Empty;
	private string otoiawase_url = "https://example.com/contact";

	// Each area gives the game's tables their data in its own file.
	partial void download_tables_init();
	partial void title_tables_init();
	partial void field_tables_init();
	partial void menu_tables_init();
	partial void custom_tables_init();
	partial void battle_tables_init();
	partial void shop_tables_init();

	public void Start()
	{
		app = new GameLib();
		shared_data = new SHARED_DATA();
		japan = Application.systemLanguage == SystemLanguage.Japanese;
		mem_path = Application.persistentDataPath + "/";
		sdcard_path = null;
		screen_width = 960;
		screen_height = 640;
		screen_ofx = 0;
		screen_ofy = 0;
		download_tables_init();
		title_tables_init();
		field_tables_init();
		menu_tables_init();
		custom_tables_init();
		battle_tables_init();
		shop_tables_init();
		app.gamPha = 0;
		app.gamMod = 0;
	}

	public void Update()
	{
		if (coroutine_make_flg == 1)
		{
			coroutine_pha = 1;
			coroutine_make_flg = 0;
			StartCoroutine(coroutine_map_res_read(app));
		}
		else if (coroutine_make_flg == 3)
		{
			coroutine_make_flg = 0;
			StartCoroutine(coroutine_data_download(app));
		}
		else if (coroutine_make_flg == 4)
		{
			coroutine_make_flg = 0;
			StartCoroutine(coroutine_data_chk(app));
		}
		paint_sub(app);
		// the engine's error window over the frame while the game has an error for it to show
		if (shared_data.err_code != 0)
		{
			Renderer.add("error", 0, 0, 0, 0, 0, shared_data.err_code, null);
		}
		Renderer.present();
	}

	// analytics answer: sys_save[KEY_DIR_SHARP] 0 = send, 1 = don't; asked once (sys_save[KEY_DIR_MOVE])
	private void analytics_setting(GameLib app)
	{
		Analytics.setting(app.sys_save[KEY_DIR_MOVE] != 0 && app.sys_save[KEY_DIR_SHARP] == 0);
	}

	private void analytics_send_idx(GameLib app, int idx, int num)
	{
		Analytics.send(idx + " " + num);
	}

	private void analytics_send_idx(GameLib app, int idx, string str, int num)
	{
		Analytics.send(idx + " " + str + " " + num);
	}

	private void analytics_gameLV_change(GameLib app, int level, int p2, int p3)
	{
		Analytics.send("level " + level);
	}

	// A modal message. "rewrite" redraws the open one each frame; select or a
	// tap anywhere (key 15) closes it there.
	private void dialog(GameLib app, string msg)
	{
		int i;
		int y;

		if (msg != "rewrite")
		{
			dia_str = msg;
			app.dialogFlg = 1;
			app.dialog_disp_flg = 1;
			app.diaTim = app.sysTim;
			app.sftKeyNum = app.sftKeyChg;
			app.sftKeyNum2 = app.sftKeyChg2;
			if (app.diaSubStr == null)
			{
				app.diaSubStr = string.Empty;
			}
			return;
		}
		window_draw(app, 130, 220, 700, 200, 1, 5, 100);
		__setColor(app, 0xffffff);
		y = 250;
		drawString_sub(app, dia_str, 480, y, 9);
		if (app.diaSubStr != string.Empty)
		{
			y += 40;
			drawString_sub(app, app.diaSubStr, 480, y, 9);
		}
		for (i = 0; i < app.dia_sub_str.Length; i++)
		{
			if (!string.IsNullOrEmpty(app.dia_sub_str[i]))
			{
				y += 40;
				drawString_sub(app, app.dia_sub_str[i], 480, y, 9);
			}
		}
		sys_key_req(15, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
	}

	// sign-in service: none here, so it never takes over the frame
	private int game_center_ctrl(GameLib app)
	{
		return 0;
	}

	// the app link can't be opened here: the web address is
	private void jump_web_page2(string app_url, string web_url)
	{
		Application.OpenURL(web_url);
	}

	private void otoiawase_req()
	{
		Application.OpenURL(otoiawase_url);
	}
}
