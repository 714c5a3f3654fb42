// Saving and loading (Continue, the load and save screens, the clear-data save) and the
// options.
using UnityEngine;
using Xunit;

public class SaveTests
{
	// a store with a save in slot 2 (and the quick save) made on the field at (6, 8), 1234 gold
	static string saved;

	// a tap moves the cursor to the slot, a second one chooses it
	static void choose_slot(GameRun g, int slot)
	{
		if (g.app.selOpt != slot)
		{
			g.tap_key(14 + slot);
			g.frames(1);
		}
		g.tap_key(14 + slot);
		g.frames(1);
	}

	static string saved_store()
	{
		if (saved == null)
		{
			GameRun g = GameRun.on_field();
			g.press(KeyCode.LeftArrow);
			g.frames(16);
			// gold, as play would change it
			g.app.scr_hensu[308] = 1234;
			g.system_entry(0);
			choose_slot(g, 1);
			// the dialog holds the screen until a tap, or on the second save select, closes it
			Assert.True(g.shows("Saved.") && !g.shows("File 2"));
			g.tap(100, 100);
			g.frames(1);
			Assert.True(!g.shows("Saved.") && g.shows("File 2"));
			g.frames(5);
			g.press(KeyCode.Return);
			g.frames(1);
			Assert.True(g.shows("Saved."));
			g.press(KeyCode.Return);
			g.frames(1);
			Assert.True(!g.shows("Saved.") && g.shows("File 2"));
			saved = g.host.storage;
		}
		return GameRun.copy(saved);
	}

	static void at_saved_place(GameRun g)
	{
		Assert.Equal(1, g.app.scr_hensu[299]);
		Assert.Equal(0, g.app.scr_hensu[269]);
		Assert.Equal(1, g.app.scr_hensu[270]);
		Assert.Equal(2, g.app.player_max);
		Assert.Equal(1234, g.app.scr_hensu[308]);
		Assert.Equal(6 * 60, g.app.gchr_x[0]);
		Assert.Equal(8 * 60, g.app.gchr_y[0]);
	}

	[Fact]
	public void Save_on_the_field_then_Load_it_from_a_new_start()
	{
		GameRun g = GameRun.title(saved_store());
		Assert.Equal(1, g.app.ttlDsp);
		g.title_button(16);
		g.until_phase(21, 2);
		g.frames(10);
		Assert.True(g.shows("Leon") && g.shows("1234G") && g.shows("No data"));
		choose_slot(g, 1);
		g.until_phase(13, 100);
		at_saved_place(g);
		Assert.Equal(1, g.app.continue_flg);
	}

	[Fact]
	public void Continue_resumes_the_quick_save_and_is_grey_without_one()
	{
		GameRun g = GameRun.title();
		Assert.Equal(0x808080, Renderer.shown.Find(i => i.text == "Continue").color);
		g.tap_key(26);
		g.frames(1);
		g.tap_key(26);
		g.frames(1);
		Assert.Equal(7, g.app.gamPha);

		g = GameRun.title(saved_store());
		Assert.Equal(1, g.app.selNum);
		Assert.Equal(0xffff00, Renderer.shown.Find(i => i.text == "Continue").color);
		g.press(KeyCode.Return);
		g.until_phase(13, 100);
		at_saved_place(g);
	}

	[Fact]
	public void An_empty_slot_is_refused_and_cancel_goes_back_to_the_title()
	{
		GameRun g = GameRun.title(saved_store());
		g.title_button(16);
		g.frames(10);
		choose_slot(g, 0);
		g.frames(1);
		Assert.Equal(21, g.app.gamPha);
		g.press(KeyCode.Escape);
		g.until_phase(7, 15);
		Assert.True(g.shows("Load Game"));
	}

	[Fact]
	public void Options_are_switched_by_tap_and_keys_saved_and_kept_on_the_next_start()
	{
		GameRun g = GameRun.title();
		g.title_button(17);
		g.until_phase(19, 2);
		g.frames(10);
		// a tap switches the share button on, select the row the cursor is moved to
		g.tap_key(14);
		g.frames(1);
		g.press(KeyCode.DownArrow);
		g.frames(1);
		g.press(KeyCode.DownArrow);
		g.frames(1);
		g.press(KeyCode.Return);
		g.frames(1);
		Assert.Equal(1, g.app.sys_save[72]);
		Assert.Equal(0, g.app.sys_save[45]);
		Assert.Equal(1, g.app.sys_save[gameSystem.KEY_DIR_17]);
		// select again switches it off
		g.press(KeyCode.Return);
		g.frames(1);
		Assert.Equal(0, g.app.sys_save[gameSystem.KEY_DIR_17]);
		g.tap_key(8);
		g.until_phase(7, 15);

		GameRun again = GameRun.title(g.host.storage);
		Assert.Equal(1, again.app.sys_save[72]);
		again.to_field();
		again.system_entry(4);
		Assert.True(again.shows("Share button") && again.shows("ON"));
		again.press(KeyCode.Escape);
		again.frames(1);
		Assert.True(again.shows("Records"));
	}

	[Fact]
	public void Load_on_the_field_replaces_the_game_in_play()
	{
		GameRun g = GameRun.title(saved_store());
		g.to_field();
		g.system_entry(1);
		choose_slot(g, 1);
		g.until_phase(13, 100);
		at_saved_place(g);
		Assert.Equal(0, g.app.mnuFlg);
		g.frames(30);
		g.tap_key(14);
		g.frames(12);
		Assert.True(g.shows("Menu"));
	}

	[Fact]
	public void Battles_loads_the_slot_into_the_arena()
	{
		GameRun g = GameRun.title(saved_store());
		g.title_button(20);
		g.frames(10);
		choose_slot(g, 1);
		g.until_phase(13, 100);
		Assert.Equal(gameSystem.KEY_DIR_15, g.app.scr_hensu[299]);
		Assert.Equal(1, g.app.scr_hensu[1229]);
		Assert.Equal(1234, g.app.scr_hensu[308]);
	}
}
