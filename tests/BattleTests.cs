// Issue 8: battles.
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
	ITestOutputHelper o;
	public BattleTests(ITestOutputHelper o) { this.o = o; }

	static GameRun on_world_map()
	{
		GameRun g = new GameRun();
		g.until_phase(79);
		g.app.gamPha = 5;
		g.until_phase(7);
		g.frames(60);
		g.press(KeyCode.Return);
		g.frames(20);
		g.tap_key(14);
		g.until_phase(57, 5);
		g.frames(2);
		g.press(KeyCode.Return);
		g.until_phase(43, 5);
		for (int i = 0; i < 100 && g.app.gamPha == 43; i++)
		{
			g.press(KeyCode.Return);
		}
		g.until_phase(13);
		g.frames(2);
		g.press(KeyCode.DownArrow); g.frames(16);
		g.press(KeyCode.DownArrow); g.frames(16);
		g.until_phase(13, 60);
		g.frames(40);
		return g;
	}

	static GameRun encounter()
	{
		GameRun g = on_world_map();
		g.press(KeyCode.DownArrow);
		g.frames(16);
		for (int i = 0; i < 80 && g.app.gamPha == 13; i++)
		{
			g.press(i % 2 == 0 ? KeyCode.DownArrow : KeyCode.UpArrow);
			for (int j = 0; j < 16 && g.app.gamPha == 13; j++) g.frames(1);
		}
		Assert.Equal(32, g.app.gamPha);
		return g;
	}

	[Fact]
	public void Dbg()
	{
		GameRun g = encounter();
		g.app.scr_hensu[792] = g.app.scr_hensu[793] = 100;
		for (int i = 0; i < 600 && g.app.gamPha != 37; i++)
		{
			g.frames(1);
			if (g.app.gamPha == 34 && g.app.btl_pha == 3) { g.press(KeyCode.Return); }
		}
		g.app.lvup_cnt[0][0] = 1;
		o.WriteLine(g.host.screen());
		g.frames(12);
		o.WriteLine(g.host.screen());
		for (int i = 0; i < 6; i++) { g.press(KeyCode.Return); g.frames(3); o.WriteLine(g.host.screen()); }
		g.frames(20);
		o.WriteLine(g.host.screen());
	}
}
