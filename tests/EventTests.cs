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
}
