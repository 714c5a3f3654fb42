// The maps' event cells, reached by walking onto them as a player would.
using System.IO;
using UnityEngine;
using Xunit;

public class EventTests
{
	static void tap(GameRun g, int key)
	{
		g.tap_key(key);
		g.frames(3);
	}

	static void key(GameRun g, KeyCode k)
	{
		g.press(k);
		g.frames(4);
	}

	// A battle until it is won (every member attacks), its result showing result when given,
	// then through the result to the field.
	static void win(GameRun g, string result = null)
	{
		for (int i = 0; i < 3000 && g.app.gamPha != 37; i++)
		{
			g.frames(1);
			if (g.app.gamPha == 34 && g.touch(14) != null)
			{
				g.press(KeyCode.Return);
			}
		}
		g.frames(1);
		Assert.True(result == null || g.shows(result));
		g.result_to_field();
	}

	// Steps (u, d, l, r), each cell in full; a battle met on the way is won first.
	static void walk(GameRun g, string way)
	{
		foreach (char c in way)
		{
			g.press(c == 'u' ? KeyCode.UpArrow : c == 'd' ? KeyCode.DownArrow : c == 'l' ? KeyCode.LeftArrow : KeyCode.RightArrow);
			for (int i = 0; i < 15 && g.app.gamPha == 13; i++)
			{
				g.frames(1);
			}
			if (g.app.gamPha == 32)
			{
				win(g);
			}
		}
	}

	// a walk that ends on an entrance, the map it leads to faded in
	static void enter(GameRun g, string way)
	{
		walk(g, way);
		g.frames(30);
		g.until_phase(13, 60);
		g.frames(40);
	}

	// from the field: the menu's arena question answered yes, in the arena at (9, 16)
	static GameRun arena(GameRun g)
	{
		g.open_menu();
		tap(g, 18);
		key(g, KeyCode.RightArrow);
		g.press(KeyCode.Return);
		g.frames(30);
		g.until_phase(13, 60);
		g.frames(40);
		return g;
	}

	// the memo's page (main quests), then the sub quests
	static void memo(GameRun g)
	{
		g.open_menu();
		tap(g, 17);
		Assert.True(g.shows("Setting Out"));
		tap(g, 16);
		Assert.True(g.shows("Slime Hunt") && !g.shows("Setting Out"));
	}

	static int gold(GameRun g)
	{
		return g.app.scr_hensu[308];
	}

	static int coins(GameRun g)
	{
		return g.app.scr_hensu[255];
	}

	[Fact]
	public void The_shop_counter_buys_for_gold_refuses_past_it_and_its_other_cell_sells()
	{
		GameRun g = GameRun.on_field();
		walk(g, "rruuuuu");
		Assert.True(g.shows("Herb") && g.shows("Owned: "));
		tap(g, 14);
		key(g, KeyCode.Return);
		tap(g, 15);
		Assert.True(g.shows("Purchased."));
		tap(g, 14);
		tap(g, 18);
		tap(g, 18);
		key(g, KeyCode.Return);
		tap(g, 15);
		Assert.Equal(90, gold(g));
		Assert.Equal(4, g.app.scr_flg[720]);
		Assert.Equal(2, (int)g.call("get_have_wep_num", g.app, 100, 0));
		tap(g, 14);
		// the Short Sword again: 100 G, 90 held
		tap(g, 18);
		Assert.Equal(0, g.app.shop_sel_flg);
		key(g, KeyCode.Escape);
		g.frames(10);
		Assert.Equal(0, g.app.mnuFlg);
		walk(g, "r");
		tap(g, 14);
		key(g, KeyCode.Return);
		tap(g, 15);
		Assert.True(g.shows("Sold."));
		Assert.Equal(95, gold(g));
		Assert.Equal(3, g.app.scr_flg[720]);
	}

	[Fact]
	public void The_exchange_booths_key_34_opens_the_workshop_which_browses_and_goes_back()
	{
		GameRun g = arena(GameRun.on_field());
		walk(g, "lll");
		Assert.True(g.shows("Coins: ") && g.shows("Fire Crystal"));
		tap(g, 34);
		Assert.Equal(201, g.app.gamPha);
		Assert.False(g.shows("Coins: "));
		// weapons and armour only: the tabs of slots and favourites take no touch
		Assert.True(g.touch(29) != null && g.touch(30) == null);
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.Return);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		Assert.True(g.shows("Long Sword＋2"));
		// a preview: the upgrade is shown, not done
		key(g, KeyCode.Return);
		Assert.Equal(0, g.app.selSys);
		for (int i = 0; i < 3; i++)
		{
			key(g, KeyCode.Escape);
		}
		Assert.Equal(13, g.app.gamPha);
		Assert.True(g.shows("Fire Crystal") && g.touch(34) != null);
	}

	[Fact]
	public void The_booths_other_cell_buys_for_coins_which_the_booth_takes_for_a_crystal()
	{
		GameRun g = arena(GameRun.on_field());
		walk(g, "ulllld");
		Assert.True(g.shows("Coins: ") && g.shows("Magic Water"));
		// both Fire Crystals, 25 coins each
		tap(g, 16);
		tap(g, 16);
		key(g, KeyCode.UpArrow);
		key(g, KeyCode.Return);
		tap(g, 15);
		Assert.True(g.shows("Exchanged."));
		Assert.Equal(50, coins(g));
		Assert.Equal(0, g.app.scr_flg[720 + 424]);
		tap(g, 14);
		key(g, KeyCode.Escape);
		g.frames(10);
		walk(g, "r");
		// the Healing Crystal: 80 coins, 50 held
		tap(g, 16);
		tap(g, 16);
		Assert.Equal(0, g.app.shop_sel_flg);
		tap(g, 14);
		tap(g, 14);
		key(g, KeyCode.Return);
		tap(g, 15);
		Assert.Equal(0, coins(g));
		Assert.Equal(1, g.app.scr_flg[720 + 424]);
	}

	[Fact]
	public void The_arenas_way_out_leads_back_to_the_place_left()
	{
		GameRun g = GameRun.on_field();
		walk(g, "l");
		enter(arena(g), "r");
		Assert.Equal(1, g.app.scr_hensu[299]);
		Assert.Equal(6 * 60, g.app.gchr_x[0]);
		Assert.Equal(8 * 60, g.app.gchr_y[0]);
		Assert.True(g.shows("Alden") && g.shows("#,,,,,@,,,,,,,,#"));
		tap(g, 15);
		g.frames(10);
		Assert.True(g.shows("Brightwater"));
	}

	[Fact]
	public void The_villagers_quests_show_in_the_memo_and_won_slime_battles_count_it_down_to_done()
	{
		GameRun g = GameRun.on_field();
		walk(g, "uul");
		memo(g);
		Assert.True(g.shows("Guard") && g.shows("Remaining to suppress: 5"));
		key(g, KeyCode.Escape);
		key(g, KeyCode.Escape);
		g.frames(10);
		enter(g, "rdddd");
		// to and fro until a battle with two slimes (group 1) is won
		for (int i = 0; i < 400 && g.app.scr_flg[451] == 0; i++)
		{
			walk(g, i % 2 == 0 ? "d" : "u");
		}
		Assert.Equal(2, g.app.scr_flg[451]);
		memo(g);
		Assert.True(g.shows("Remaining to suppress: 3"));
		key(g, KeyCode.Escape);
		key(g, KeyCode.Escape);
		g.frames(10);
		for (int i = 0; i < 800 && g.app.scr_flg[405] == 1; i++)
		{
			walk(g, i % 2 == 0 ? "d" : "u");
		}
		Assert.Equal(5, g.app.scr_flg[451]);
		memo(g);
		Assert.True(g.shows("Completed") && !g.shows("Remaining to suppress: 0"));
	}

	[Fact]
	public void The_arena_gate_starts_its_row_each_next_battle_counted_and_it_ends_after_the_last()
	{
		GameRun g = arena(GameRun.on_field());
		walk(g, "uuu");
		Assert.Equal(1, g.app.tougijyou_btl_cnt);
		for (int n = 1; n <= 3; n++)
		{
			win(g, "Anywhere Battle course: 1　" + n + " ");
		}
		g.frames(30);
		Assert.Equal(13, g.app.gamPha);
		Assert.Equal(3, g.app.tougijyou_btl_cnt);
	}

	[Fact]
	public void The_shrine_at_the_caves_end_leads_to_the_clear_data_save_and_the_load_list_marks_it()
	{
		GameRun g = GameRun.on_world_map();
		enter(g, "rr");
		walk(g, "rrrrruurruuuuululll");
		Assert.Equal(50, g.app.gamPha);
		g.frames(31);
		g.press(KeyCode.Return);
		g.frames(1);
		Assert.True(g.shows("Anyway, you will now be taken to the completed game data save screen."));
		g.press(KeyCode.Return);
		g.until_phase(25, 2);
		Assert.Equal(1, g.app.clr_save_flg);
		g.frames(11);
		Assert.True(g.shows("Save"));
		g.tap_key(14);
		g.frames(7);
		g.press(KeyCode.Return);
		g.until_phase(7, 30);
		Assert.Equal(1, g.app.sys_save[gameSystem.KEY_DIR_5]);
		Assert.Equal(1, g.app.sav_tmp_dat[0][5]);
		Assert.False(File.Exists(Path.Combine(g.host.storage, "record3.dat")));
		g.frames(60);
		g.press(KeyCode.Return);
		g.frames(20);
		g.title_button(16);
		g.frames(11);
		Assert.True(g.shows("◆Leon"));
	}
}
