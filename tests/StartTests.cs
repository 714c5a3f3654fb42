// Boot, the first-run introduction, the analytics question, loading and the start's error.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each new GameRun without a folder gets an empty temporary store, so its start is a first start.
/// </summary>
public class StartTests
{
	// answers the analytics question by tapping the answer's button once it is live
	static void answer(GameRun g, int choice)
	{
		g.until_phase(79);
		g.frames(200);
		g.tap(480, 320);
		g.until_phase(111);
		g.frames(10);
		// This is the first-start path of GameRun.to_data_check, except the tap is key 14 + choice
		// rather than always 14.
		g.tap_key(14 + choice);
		g.until_phase(60, 40);
	}

	[Fact]
	public void Boot_creates_the_system_save_and_seeds_it_on_the_next_start()
	{
		GameRun g = new GameRun();
		g.until_phase(78, 10);
		// By phase 78 the record0.dat file already exists, with sys_save[0] set to 1.
		Assert.True(File.Exists(Path.Combine(g.host.storage, "record0.dat")));
		Assert.Equal(1, g.app.sys_save[0]);

		GameRun again = new GameRun(g.host.storage);
		again.frames(6);
		Assert.Equal(1, again.app.sys_save[0]);
		// The second start sets the srnd state of index 1 to values that are not all zero. The
		// saved file is checked for a non-zero byte among the 16 bytes from offset 110.
		Assert.NotEqual(0, again.app.srnd_x[1] | again.app.srnd_y[1] | again.app.srnd_z[1] | again.app.srnd_w[1]);
		byte[] saved = File.ReadAllBytes(Path.Combine(g.host.storage, "record0.dat"));
		Assert.Contains(saved.Skip(110).Take(16), b => b != 0);
	}

	[Fact]
	public void Boot_waits_showing_the_error_while_the_record_store_cannot_be_opened()
	{
		string file = Path.GetTempFileName();
		// Appending "/store" to a temporary file's path asks for a folder under a file, which
		// cannot be created. The game waits at phase 0, mode 20, with error 3 drawn.
		GameRun g = new GameRun(file + "/store");
		g.frames(5);
		File.Delete(file);
		Assert.Equal(0, g.app.gamPha);
		Assert.Equal(20, g.app.gamMod);
		Assert.Contains(Renderer.shown, i => i.kind == "error" && i.no == 3);
	}

	[Fact]
	public void Introduction_takes_a_tap_only_after_three_seconds()
	{
		GameRun g = new GameRun();
		g.until_phase(79);
		Assert.True(g.shows("Welcome"));
		// The first tap comes while no area 14 is drawn, so phase 79 holds. After 200 more frames
		// the area exists and the same tap reaches 111.
		Assert.Null(g.touch(14));
		g.tap(480, 320);
		g.frames(10);
		Assert.Equal(79, g.app.gamPha);
		g.frames(200);
		Assert.NotNull(g.touch(14));
		g.tap(480, 320);
		g.until_phase(111, 7);
	}

	[Fact]
	public void Analytics_answer_is_saved_and_the_next_start_goes_to_the_data_check()
	{
		GameRun g = new GameRun();
		// Answer 1 (key 15) stores 1 under both KEY_DIR_SHARP and KEY_DIR_MOVE and leaves
		// Analytics off. The next start reaches phase 60 within 6 frames.
		answer(g, 1);
		Assert.Equal(1, g.app.sys_save[gameSystem.KEY_DIR_SHARP]);
		Assert.Equal(1, g.app.sys_save[gameSystem.KEY_DIR_MOVE]);
		Assert.False(Analytics.enabled);

		GameRun again = new GameRun(g.host.storage);
		again.until_phase(60, 6);
		Assert.Equal(1, again.app.sys_save[gameSystem.KEY_DIR_SHARP]);
	}

	[Fact]
	public void Analytics_cursor_moves_then_select_confirms_and_the_link_opens()
	{
		GameRun g = new GameRun();
		g.until_phase(79);
		g.frames(200);
		g.tap(480, 320);
		g.until_phase(111);
		g.frames(10);
		// Key 24 opens the privacy page without answering, so KEY_DIR_MOVE is still 0. Select on
		// selAsk 0 then stores 0 and turns Analytics on.
		g.tap_key(24);
		Assert.Equal("https://example.com/privacy", Application.opened.Last());
		Assert.Equal(0, g.app.sys_save[gameSystem.KEY_DIR_MOVE]);
		g.press(KeyCode.DownArrow);
		Assert.Equal(1, g.app.selAsk);
		g.press(KeyCode.UpArrow);
		Assert.Equal(0, g.app.selAsk);
		g.press(KeyCode.Return);
		g.until_phase(60, 40);
		Assert.Equal(0, g.app.sys_save[gameSystem.KEY_DIR_SHARP]);
		Assert.True(Analytics.enabled);
	}

	[Fact]
	public void Loading_walks_its_stages_before_the_phase_runs()
	{
		GameRun g = new GameRun();
		g.until_phase(78, 6);
		Assert.Equal(1, g.app.get_res_mode);
		int frames = 0;
		// Phase 78 holds while get_res_mode counts down, with a 30-frame cap. The gauge ends at
		// 360, and the next frame moves to phase 79.
		while (g.app.get_res_mode != 0 && frames < 30)
		{
			g.frames(1);
			frames++;
			Assert.Equal(78, g.app.gamPha);
		}
		Assert.Equal(0, g.app.get_res_mode);
		Assert.Equal(360, g.app.draw_gage_len);
		g.frames(1);
		Assert.Equal(79, g.app.gamPha);
	}
}
