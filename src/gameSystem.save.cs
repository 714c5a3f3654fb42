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

}
