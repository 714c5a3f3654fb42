// New game, prologue, map loading, the field and the world map.
using UnityEngine;
using Xunit;

public class FieldTests
{
	/// <summary>
	/// Checks the party leader's position in pixels, with cells 60 pixels wide, so cell (7, 8) must
	/// be x 420 and y 480.
	/// </summary>
	static void at_cell(GameRun g, int x, int y)
	{
		Assert.Equal(x * 60, g.app.gchr_x[g.app.plyIdx]);
		Assert.Equal(y * 60, g.app.gchr_y[g.app.plyIdx]);
	}

	[Fact]
	public void Difficulty_choice_is_stored_in_the_game_and_the_system_save()
	{
		GameRun g = GameRun.title().new_game();
		// One right arrow on the difficulty choice leads to a stored value of 2, written both to
		// scr_flg[140] and to the system save.
		g.press(KeyCode.RightArrow);
		g.press(KeyCode.Return);
		g.until_phase(43, 5);
		Assert.Equal(2, g.app.scr_flg[140]);
		Assert.Equal(2, g.app.sys_save[gameSystem.KEY_DIR_11]);

		// A second start on the same store reads the system save back, so the 2 is still there.
		// Yet a bare Return picks 0 and overwrites it in both places.
		GameRun again = GameRun.title(g.host.storage).new_game();
		Assert.Equal(2, again.app.sys_save[gameSystem.KEY_DIR_11]);
		again.press(KeyCode.Return);
		again.until_phase(43, 5);
		Assert.Equal(0, again.app.scr_flg[140]);
		Assert.Equal(0, again.app.sys_save[gameSystem.KEY_DIR_11]);
	}

	[Fact]
	public void Difficulty_choice_cancel_returns_to_the_title()
	{
		GameRun g = GameRun.title().new_game();
		// Escape on the difficulty choice reaches phase 7 within 3 frames, with the title's
		// buttons drawn again.
		g.press(KeyCode.Escape);
		g.until_phase(7, 3);
		Assert.True(g.shows("New Game"));
	}

	[Fact]
	public void Prologue_scrolls_select_fast_forwards_and_it_ends_on_the_field()
	{
		GameRun g = GameRun.title().new_game();
		g.press(KeyCode.Return);
		g.until_phase(43, 5);
		// Three hundred frames let the first prologue line come into view before it is looked up.
		g.frames(300);
		Renderer.Item first = Renderer.shown.Find(i => i.text == "Long ago, four spirits watched over the world:");
		Assert.NotNull(first);
		g.frames(10);
		// Ten frames later the same line has a smaller y, so the text moves up the screen.
		Assert.True(Renderer.shown.Find(i => i.text == "Long ago, four spirits watched over the world:").y < first.y);
		int cnt = g.app.genCnt;
		// Select jumps genCnt by 16 at once, while each plain frame adds 1. That is cnt + 16 after
		// the press and cnt + 17 one frame later.
		g.press(KeyCode.Return);
		Assert.Equal(cnt + 16, g.app.genCnt);
		g.frames(1);
		Assert.Equal(cnt + 17, g.app.genCnt);
		// The 60-press cap ends the loop even if phase 43 never ends, and the phase checks after
		// it then fail.
		for (int i = 0; i < 60 && g.app.gamPha == 43; i++)
		{
			g.press(KeyCode.Return);
		}
		// Leaving the prologue passes through phase 11 within 20 frames, then reaches phase 13,
		// the field phase every helper waits for.
		g.until_phase(11, 20);
		g.until_phase(13, 60);
	}

	[Fact]
	public void Map_loading_fills_the_field_from_the_start_map()
	{
		GameRun g = GameRun.on_field();
		Assert.Equal(16, g.app.map_size_x);
		Assert.Equal(11, g.app.map_size_y);
		// Scroll limits are the map size times the 60-pixel cell: 16 × 60 = 960 and 11 × 60 = 660.
		Assert.Equal(16 * 60, g.app.scr_max_x);
		Assert.Equal(11 * 60, g.app.scr_max_y);
		Assert.Equal((1 << 2) + 0, g.app.mapNum);
		Assert.Equal(1, g.app.fldNum);
		// Here enco_chk_flg is 0; on the world map it is 1.
		Assert.Equal(0, g.app.enco_chk_flg);
		Assert.Equal(3, Sound.bgm_playing);
		at_cell(g, 7, 8);
		// Among the drawn rows is a text copy of the map. '@' sits at column 7 of row 8, matching
		// the position, with '#' at both ends. The bottom row has '>>' at columns 7 and 8.
		Assert.True(g.shows("#,,,,,,@,,,,,,,#"));
		Assert.True(g.shows("#######>>#######"));
	}

	[Fact]
	public void Walking_onto_the_gate_loads_the_world_map_and_names_it()
	{
		// on_world_map steps down twice from (7, 8), onto the '>>' cells of row 10, the last of 11
		// rows.
		GameRun g = GameRun.on_world_map();
		Assert.Equal(24, g.app.map_size_x);
		Assert.Equal(15, g.app.map_size_y);
		Assert.Equal(1, g.app.scr_hensu[260]);
		Assert.Equal(1, g.app.enco_chk_flg);
		Assert.Equal(2, Sound.bgm_playing);
		at_cell(g, 4, 4);
		Assert.True(g.shows("Eldmark"));
	}

	[Fact]
	public void Walls_and_water_stop_the_party()
	{
		GameRun g = GameRun.on_field();
		// Eight left steps from column 7 would reach column -1. The party stops at column 1
		// because column 0 of its row is '#'.
		for (int i = 0; i < 8; i++)
		{
			g.step(KeyCode.LeftArrow);
		}
		at_cell(g, 1, 8);
		Assert.Equal(1, g.app.gchr_muki[g.app.plyIdx]);
	}

	[Fact]
	public void A_touch_on_the_map_walks_the_party_there()
	{
		GameRun g = GameRun.on_field();
		// The tap is aimed at cell (3, 8): 3 × 60 + 30 = 210 across, and 8 × 60 + 30 − 20 = 490
		// down.
		g.tap(3 * 60 + 30, 8 * 60 + 30 - 20);
		// Seventy frames cover the four cells from column 7 to 3 at 16 frames a cell, which is 64.
		// ply_next_pos_x is back to -1 once the walk is done.
		g.frames(70);
		at_cell(g, 3, 8);
		Assert.Equal(-1, g.app.ply_next_pos_x);
	}

	[Fact]
	public void Menu_key_opens_the_main_menu_and_cancel_closes_it()
	{
		GameRun g = GameRun.on_field();
		g.tap_key(14);
		Assert.Equal(gameSystem.CON2_MN, g.app.mnuFlg);
		g.frames(12);
		// The "Map" label is not drawn while the menu is open, and it is drawn again one frame
		// after the menu closes.
		Assert.False(g.shows("Map"));
		g.press(KeyCode.Escape);
		g.frames(10);
		Assert.Equal(0, g.app.mnuFlg);
		Assert.Equal(13, g.app.gamPha);
		g.frames(1);
		Assert.True(g.shows("Map"));
		// On the field, Escape opens the menu just as key 14 does.
		g.press(KeyCode.Escape);
		Assert.Equal(gameSystem.CON2_MN, g.app.mnuFlg);
	}

	[Fact]
	public void World_map_town_warp_puts_the_party_by_the_town_and_lists_the_towns_again()
	{
		GameRun g = GameRun.on_world_map();
		g.step(KeyCode.DownArrow);
		// The warp leaves the party on the world map at (5, 3), with scr_hensu[299] 0 as
		// on_world_map checks. The second pass therefore starts from there and must rebuild the
		// same one-town list.
		for (int i = 0; i < 2; i++)
		{
			g.tap_key(15);
			g.until_phase(41, 2);
			g.frames(1);
			g.press(KeyCode.Return);
			g.frames(1);
			Assert.True(g.shows("Alden"));
			// With only Alden entered, the list has one entry: touch area 18 and mnuMax 1.
			Assert.NotNull(g.touch(18));
			Assert.Equal(1, g.app.mnuMax);
			g.press(KeyCode.Return);
			g.frames(1);
			Assert.True(g.shows("Warp to Alden?"));
			g.press(KeyCode.Return);
			g.until_phase(11, 15);
			g.until_phase(13, 60);
			Assert.Equal(0, g.app.scr_hensu[299]);
			Assert.Equal(1, g.app.scr_hensu[260]);
			at_cell(g, 5, 3);
			g.frames(30);
		}
	}

	[Fact]
	public void Escape_from_the_cave_leads_out_to_the_world_map()
	{
		GameRun g = GameRun.on_world_map();
		// Two steps right from (4, 4) lead into a map with scr_hensu[299] 2, named Mossy Cave B1.
		g.step(KeyCode.RightArrow);
		g.step(KeyCode.RightArrow);
		g.until_phase(13, 60);
		g.frames(30);
		Assert.Equal(2, g.app.scr_hensu[299]);
		Assert.True(g.shows("Mossy Cave B1"));
		g.tap_key(15);
		g.until_phase(41, 2);
		// selOdr is 1 in the cave, where key 14 asks to escape. In a town it is -1 and no area 14
		// is drawn.
		Assert.Equal(1, g.app.selOdr);
		g.frames(1);
		g.tap_key(14);
		g.frames(1);
		Assert.True(g.shows("Escape from here?"));
		// Key 15 answers the question. The map changes through phase 11 and ends back on the world
		// map at (6, 5).
		g.tap_key(15);
		g.until_phase(11, 20);
		g.until_phase(13, 60);
		Assert.Equal(0, g.app.scr_hensu[299]);
		Assert.Equal(1, g.app.scr_hensu[260]);
		at_cell(g, 6, 5);
	}

	[Fact]
	public void World_map_in_a_town_offers_neither_warp_nor_escape_and_cancel_returns()
	{
		GameRun g = GameRun.on_field();
		g.tap_key(15);
		g.until_phase(41, 2);
		Assert.Equal(-1, g.app.selOdr);
		g.frames(1);
		Assert.Null(g.touch(14));
		g.press(KeyCode.Return);
		// Return in a town leaves selMnu at 0, and Escape then brings back the field with
		// sftKeyNum 2 and the party unmoved.
		Assert.Equal(0, g.app.selMnu);
		g.press(KeyCode.Escape);
		g.until_phase(13, 10);
		Assert.Equal(2, g.app.sftKeyNum);
		at_cell(g, 7, 8);
	}

	[Fact]
	public void Warp_list_holds_the_towns_entered_and_rolls_by_keys_and_touch()
	{
		GameRun g = GameRun.on_world_map();
		// as entering Brightwater would (map_name_chk)
		g.app.scr_flg[1900 + 3] = 1;
		g.tap_key(15);
		g.until_phase(41, 2);
		g.frames(1);
		g.press(KeyCode.Return);
		// The flag for Brightwater adds a second entry, making mnuMax 2.
		Assert.Equal(2, g.app.mnuMax);
		g.press(KeyCode.DownArrow);
		Assert.Equal(1, g.app.selOpt);
		// The cursor stops at the last entry: a second Down keeps selOpt at 1, and Up goes back to
		// 0.
		g.press(KeyCode.DownArrow);
		Assert.Equal(1, g.app.selOpt);
		g.press(KeyCode.UpArrow);
		Assert.Equal(0, g.app.selOpt);
		g.frames(1);
		// Area 19 moves the cursor to the second entry. Area 18 then acts on the entry under the
		// cursor, setting genFlg to 1 and asking about Brightwater.
		g.tap_key(19);
		Assert.Equal(1, g.app.selOpt);
		g.frames(1);
		g.tap_key(18);
		Assert.Equal(1, g.app.genFlg);
		g.frames(1);
		Assert.True(g.shows("Warp to Brightwater?"));
	}

	[Fact]
	public void Walking_on_the_world_map_meets_monsters()
	{
		GameRun g = GameRun.on_world_map();
		g.step(KeyCode.DownArrow);
		// a cell down and back up, a frame at a time so the battle's set-up isn't run
		for (int i = 0; i < 400 && g.app.gamPha == 13; i++)
		{
			// Every 16th pass presses a key, alternating Down and Up, and the passes in between
			// run the 16-frame step. That makes up to 25 steps back and forth.
			if (i % 16 == 0)
			{
				g.press(i / 16 % 2 == 0 ? KeyCode.DownArrow : KeyCode.UpArrow);
			}
			else
			{
				g.frames(1);
			}
		}
		Assert.Equal(32, g.app.gamPha);
		// The battle is caught at phase 32 with btl_emy_pos_num still -1, and scr_hensu[317]
		// holding 1 or 2.
		Assert.Contains(g.app.scr_hensu[317], new[] { 1, 2 });
		Assert.Equal(-1, g.app.btl_emy_pos_num);
	}

	[Fact]
	public void A_bell_keeps_monsters_away_while_its_steps_last()
	{
		GameRun g = GameRun.on_world_map();
		// as the bell (item effect 41) would
		g.app.scr_hensu[1094] = 200 * 6;
		g.step(KeyCode.DownArrow);
		for (int i = 0; i < 30; i++)
		{
			g.step(i % 2 == 0 ? KeyCode.DownArrow : KeyCode.UpArrow);
		}
		Assert.Equal(13, g.app.gamPha);
		// Each step takes 10 from the counter, and 31 steps are taken: one, then 30. That leaves
		// 1200 − 310 = 890, and no battle starts.
		Assert.Equal(200 * 6 - 31 * 10, g.app.scr_hensu[1094]);
	}

	[Fact]
	public void The_party_all_down_on_the_field_is_game_over()
	{
		GameRun g = GameRun.on_field();
		// Zeroing the first member's values (scr_hensu[394], which MenuTests reads as HP) keeps
		// phase 13. Phase 38 comes only once the second member's values are zeroed too.
		g.app.scr_hensu[394] = 0;
		g.app.scr_hensu[1115] = 0;
		g.frames(1);
		Assert.Equal(13, g.app.gamPha);
		g.app.scr_hensu[395] = 0;
		g.app.scr_hensu[1116] = 0;
		g.frames(1);
		Assert.Equal(38, g.app.gamPha);
	}
}
