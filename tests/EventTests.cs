// The maps' event cells, reached by walking onto them as a player would.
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

	// Steps (u, d, l, r), each cell in full.
	static void walk(GameRun g, string way)
	{
		foreach (char c in way)
		{
			g.press(c == 'u' ? KeyCode.UpArrow : c == 'd' ? KeyCode.DownArrow : c == 'l' ? KeyCode.LeftArrow : KeyCode.RightArrow);
			for (int i = 0; i < 15 && g.app.gamPha == 13; i++)
			{
				g.frames(1);
			}
		}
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

	static int gold(GameRun g)
	{
		return g.app.scr_hensu[308];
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
}
