using System;
using UnityEngine;

public partial class gameSystem
{
	private void clear_save_make(GameLib app)
	{
		// pending: issue 5
	}

	private void cock_waku_draw(GameLib app, int p1)
	{
		// pending: issue 5
	}

	private void emy_data_save(GameLib app)
	{
		// pending: issue 5
	}

	private void game_load(GameLib app, int p1)
	{
		// pending: issue 5
	}

	private void menu_help_ctrl(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_help_draw(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_help_init(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_load_ctrl(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_load_draw(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_load_init(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_option_ctrl(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_option_draw(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_option_init(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_save_ctrl(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_save_draw(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_save_init(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_setting_ctrl(GameLib app)
	{
		// pending: issue 5
	}

	private void menu_setting_draw(GameLib app)
	{
		// pending: issue 5
	}

	// Made real enough for the title by issue 3: the quick save is record QUICK_SAVE_RECORD
	// (Continue loads it with game_load(app, 3)), save slot n record SAVE_SLOT_RECORD + n.
	private const int QUICK_SAVE_RECORD = 3;
	private const int SAVE_SLOT_RECORD = 7;

	// 1 when there is a quick save
	private int quick_save_chk(GameLib app)
	{
		return record_read(QUICK_SAVE_RECORD).Length > 0 ? 1 : 0;
	}

	// what each of the five slots holds: [0] 1 when it holds a save
	private void save_item_make(GameLib app)
	{
		int i;

		app.sav_tmp_dat = new int[5][];
		for (i = 0; i < 5; i++)
		{
			app.sav_tmp_dat[i] = new int[1];
			app.sav_tmp_dat[i][0] = record_read(SAVE_SLOT_RECORD + i).Length > 0 ? 1 : 0;
		}
	}

}
