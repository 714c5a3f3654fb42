// The logo (phases 9, 2-4) and the title menu (5-7), after the data download.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every store here comes from ready_store, whose record0.dat makes the start skip the introduction
/// and the question.
/// </summary>
public class TitleTests
{
	[Fact]
	public void Logo_shows_and_a_tap_skips_it()
	{
		GameRun g = GameRun.to_data_check(GameRun.ready_store());
		g.until_phase(4, 60);
		g.frames(1);
		// Phase 4 draws a full-screen 1136 × 640 image, and key 14 skips on to phase 7.
		Assert.Contains(Renderer.shown, i => i.kind == "img" && i.w == 1136 && i.h == 640);
		g.frames(6);
		g.tap_key(14);
		g.until_phase(7, 10);
	}

	[Fact]
	public void Title_shows_its_art_until_a_tap_then_the_buttons()
	{
		GameRun g = GameRun.to_data_check(GameRun.ready_store());
		g.until_phase(7, 250);
		g.frames(6);
		// Until the art is tapped only area 10 exists. After the tap, all nine buttons have areas.
		Assert.NotNull(g.touch(10));
		Assert.Null(g.touch(14));
		g.tap_key(10);
		g.frames(1);
		foreach (int key in new int[] { 14, 15, 16, 17, 19, 20, 26, 24, 25 })
		{
			Assert.NotNull(g.touch(key));
		}
		Assert.True(g.shows("New Game"));
		Assert.True(g.shows("Battles"));
	}

	// a tap on a button the cursor is not on only moves the cursor there
	[Theory]
	[InlineData(14, 57)]
	[InlineData(15, 14)]
	[InlineData(17, 17)]
	[InlineData(19, 80)]
	[InlineData(20, 82)]
	public void Each_button_reaches_its_phase(int key, int pha)
	{
		GameRun g = GameRun.title();
		// The cursor starts on key 14 (selNum 0), so one tap acts there. Any other button's first
		// tap only moves the cursor and phase 7 stays.
		if (key != 14)
		{
			g.tap_key(key);
			Assert.Equal(7, g.app.gamPha);
			g.frames(1);
		}
		g.tap_key(key);
		Assert.Equal(pha, g.app.gamPha);
	}

	[Fact]
	public void Load_and_Continue_answer_only_with_saves()
	{
		GameRun g = GameRun.title();
		foreach (int key in new int[] { 16, 16, 26, 26 })
		{
			g.tap_key(key);
			g.frames(1);
		}
		// Without saves, two taps each on Load (16) and Continue (26) leave phase 7 and
		// not_flip_cnt 0.
		Assert.Equal(7, g.app.gamPha);
		Assert.Equal(0, g.app.not_flip_cnt);

		g = GameRun.title(GameRun.ready_store(3, 7));
		// With records 3 and 7 the cursor starts on Continue (selNum 1), and a single tap sets
		// not_flip_cnt to 2. Record 7 alone lets Load reach phase 20.
		Assert.Equal(1, g.app.selNum);
		g.tap_key(26);
		Assert.Equal(2, g.app.not_flip_cnt);

		g = GameRun.title(GameRun.ready_store(7));
		g.tap_key(16);
		g.frames(1);
		g.tap_key(16);
		Assert.Equal(20, g.app.gamPha);
	}

	[Fact]
	public void Cursor_moves_with_the_keys_and_select_presses_its_button()
	{
		GameRun g = GameRun.title();
		Assert.Equal(0, g.app.selNum);
		// Traced: Right 0 → 2, Down 2 → 6, Left 6 → 5, Up 5 → 0, and select on 0 starts New Game
		// at phase 57.
		g.press(KeyCode.RightArrow);
		Assert.Equal(2, g.app.selNum);
		g.press(KeyCode.DownArrow);
		Assert.Equal(6, g.app.selNum);
		g.press(KeyCode.LeftArrow);
		Assert.Equal(5, g.app.selNum);
		g.press(KeyCode.UpArrow);
		Assert.Equal(0, g.app.selNum);
		g.press(KeyCode.Return);
		Assert.Equal(57, g.app.gamPha);
	}

	[Fact]
	public void Contact_and_social_open_their_pages_and_come_back()
	{
		GameRun g = GameRun.title();
		// Key 24 opens its page and its area is not drawn on the next frame. Eight frames later
		// key 25 opens another page, and phase 7 holds within 5 frames.
		g.tap_key(24);
		g.frames(1);
		Assert.Equal("https://example.com/contact", Application.opened.Last());
		Assert.Equal(7, g.app.gamPha);
		Assert.Null(g.touch(24));
		g.frames(8);
		g.tap_key(25);
		g.frames(1);
		Assert.Equal("http://www.facebook.com/publisher.global", Application.opened.Last());
		g.until_phase(7, 5);
	}
}
