// The paid shop (menu page 11, the title's Review), its tower draws and item shop, the
// store's points, sharing and the daily bonus.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh game through GameRun and drives the shop with taps and keys. It then
/// checks the points, the held items and what the renderer shows. The helpers here wait three
/// frames after each input, so the screen has reacted before the next assert.
/// </summary>
public class ShopTests
{
	// the menu's Shop page past its notice, on its top list, with points: the game gives
	// points only by buying them or sharing, so a test sets them as the store would
	static GameRun shop_open(int points = 0)
	{
		GameRun g = GameRun.menu_open();
		set_points(g, points);
		// Key 25 opens the menu's Shop page and key 14 closes its notice, as the first test below
		// shows.
		tap(g, 25);
		tap(g, 14);
		return g;
	}

	static void tap(GameRun g, int key)
	{
		g.tap_key(key);
		g.frames(3);
	}

	static void key(GameRun g, KeyCode k)
	{
		g.press(k);
		g.frames(3);
	}

	static int points(GameRun g)
	{
		// The points are kept in two 16-bit halves, the low one in [0]. It is masked with 0xFFFF
		// so that its sign does not spread into the high half. For example, 70000 is stored as
		// 4464 and 1 and is read back as (1 << 16) | 4464.
		return (g.app.kakin_hensu[1] << 16) | (g.app.kakin_hensu[0] & 0xFFFF);
	}

	static void set_points(GameRun g, int n)
	{
		// The cast to short keeps only the low 16 bits, and n >> 16 gives the high half, which is
		// the inverse of points.
		g.app.kakin_hensu[0] = (short)n;
		g.app.kakin_hensu[1] = (short)(n >> 16);
	}

	static int weapons(GameRun g)
	{
		// This calls the game's own counting method through GameRun.call, matched by name and
		// argument count, and unboxes the result to int.
		return (int)g.call("get_have_wep_num", g.app, 0, 0);
	}

	static int have(GameRun g, int item)
	{
		return (int)g.call("get_have_item_num", g.app, item, 0);
	}

	// an entry of the top list that saves first: the save screen comes up, cancel leaves it
	static void past_save(GameRun g, int row)
	{
		// The top list's keys start at 14, so row 1 is key 15. The assert makes the test fail here
		// if the save screen did not come up.
		tap(g, 14 + row);
		Assert.True(g.shows("File 1"));
		key(g, KeyCode.Escape);
	}

	// the towers (after the save screen), on page: 0 Dream (tickets), 1 Crystal, 2 Weapon
	static GameRun tower(int points, int page)
	{
		GameRun g = shop_open(points);
		past_save(g, 1);
		for (int i = 0; i < page; i++)
		{
			// Key 13 turns the page, and the six extra frames let the turn finish before the next
			// tap.
			tap(g, 13);
			g.frames(6);
		}
		// itemIdxSta holds the page shown, so this proves every turn took effect.
		Assert.Equal(page, g.app.itemIdxSta);
		return g;
	}

	// the item shop of the paid shop: the notice, then "Purchase items"
	static GameRun item_shop(int points)
	{
		GameRun g = shop_open(points);
		tap(g, 14);
		tap(g, 14);
		tap(g, 14);
		// The Dream Ticket row proves that the three taps reached the item list.
		Assert.True(g.shows("Dream Ticket"));
		return g;
	}

	// one item of the list (a second tap chooses it), on the drum, then the last yes
	static void buy(GameRun g, int cell, int ups)
	{
		// menu_csr is the list's cursor. A tap on a row the cursor is not on only moves the cursor
		// there.
		if (g.app.menu_csr != cell)
		{
			tap(g, 14 + cell);
		}
		tap(g, 14 + cell);
		for (int i = 0; i < ups; i++)
		{
			key(g, KeyCode.UpArrow);
		}
		// Return sets the drum's amount after the given number of Up presses, and key 15 below
		// answers yes to Purchase?.
		key(g, KeyCode.Return);
		Assert.True(g.shows("Purchase?"));
		tap(g, 15);
	}

	[Fact]
	public void Shop_page_shows_its_notice_once_and_cancel_goes_back_to_the_menu()
	{
		GameRun g = GameRun.menu_open();
		tap(g, 25);
		Assert.True(g.shows("OK"));
		tap(g, 14);
		Assert.True(g.shows("Purchase items") && g.shows("Try a Tower!") && g.shows("Post a review"));
		// The byte is read straight from record0.dat, which shows that seeing the notice is
		// written to the system save at once.
		Assert.Equal(1, System.IO.File.ReadAllBytes(System.IO.Path.Combine(g.host.storage, "record0.dat"))[gameSystem.KEY_DIR_ASTER]);
		key(g, KeyCode.Escape);
		// Escape goes back to the menu's page and clears kakin_shop_flg.
		Assert.Equal(gameSystem.CON2_MN, g.app.mnuFlg);
		Assert.Equal(0, g.app.kakin_shop_flg);
		Assert.True(g.shows("Items") && g.shows("Shop"));
		// On a second visit the page opens on the top list, without the notice.
		tap(g, 25);
		Assert.True(g.shows("Purchase items"));
	}

	[Fact]
	public void A_tower_try_takes_its_points_and_shows_the_weapon_it_adds()
	{
		GameRun g = tower(500, 2);
		int before = weapons(g);
		tap(g, 14);
		Assert.True(g.shows("Try once, using 100 FRP?"));
		tap(g, 15);
		// A try costs 100, so 500 becomes 400.
		Assert.Equal(400, points(g));
		Assert.Equal(before + 1, weapons(g));
		Assert.True(g.shows("Skip"));
		g.frames(40);
		int entry = g.app.selUse;
		string name = g.app.code_put_work_str[0];
		// selUse is the new entry's index in the stock at scr_hensu[1700 + entry]. The entry's low
		// byte picks one of these four names, and the shown name must start with it.
		Assert.StartsWith(new[] { "Short Sword", "Long Sword", "Oak Staff", "Hand Axe" }[g.app.scr_hensu[1700 + entry] & 255], name);
		Assert.True(g.shows(name) && Renderer.shown.Any(i => i.kind == "text" && i.text.StartsWith("【")));
		tap(g, 14);
		Assert.True(g.shows("Do you want to continue?") && g.shows("(Use 100 FRP.)"));
		tap(g, 14);
		Assert.Equal(0, g.app.selItm);
	}

	[Fact]
	public void A_tower_try_is_refused_without_the_points()
	{
		// 99 is one point short of a try.
		GameRun g = tower(99, 2);
		tap(g, 14);
		Assert.True(g.shows("Not enough FRP."));
		Assert.Equal(99, points(g));
		Assert.Equal(0, g.app.selItm);
	}

	[Fact]
	public void A_tower_try_is_refused_with_the_weapons_full()
	{
		GameRun g = tower(500, 2);
		// the stock full of Short Swords, as a long game leaves it
		for (int e = 0; e < 150; e++)
		{
			// 1 << 8 is 256, whose low byte 0 picks Short Sword in the name list above.
			g.app.scr_hensu[1700 + e] = 1 << 8;
		}
		tap(g, 14);
		Assert.True(g.shows("Weapons full: you can't try any more Towers."));
		// The refusal comes before any points are taken, so 500 is left.
		Assert.Equal(500, points(g));
		tap(g, 14);
		Assert.Equal(0, g.app.selItm);
	}

	[Fact]
	public void Eleven_tries_with_tickets_use_ten_and_show_each_weapon()
	{
		GameRun g = tower(0, 0);
		// ten Dream Tickets, as the paid shop sells them
		g.app.scr_flg[600 + 599 - 573] = 10;
		int before = weapons(g);
		tap(g, 15);
		Assert.True(g.shows("Try, using Dream Ticket(s)?"));
		tap(g, 15);
		Assert.Equal(0, have(g, 599));
		// Ten tickets give eleven weapons, and all ten tickets are used.
		Assert.Equal(before + 11, weapons(g));
		tap(g, 18);
		System.Collections.Generic.HashSet<int> shown = new System.Collections.Generic.HashSet<int>();
		// The loop collects each result screen's selUse, so eleven distinct values prove that no
		// entry is shown twice.
		for (int i = 0; i < 11; i++)
		{
			Assert.True(g.shows(g.app.code_put_work_str[0]));
			shown.Add(g.app.selUse);
			tap(g, 14);
		}
		Assert.Equal(11, shown.Count);
		Assert.True(g.shows("(Use 10 Dream Ticket(s).)"));
		tap(g, 15);
		// With no tickets left, another round is refused.
		Assert.True(g.shows("Not enough Dream Tickets."));
	}

	[Fact]
	public void An_ultra_rare_prize_is_offered_to_share_for_points()
	{
		GameRun g = tower(500, 2);
		g.app.sys_save[72] = 1;
		// the Weapon Tower's odds all on Ultra Rare
		int[][][] odds = (int[][][])typeof(gameSystem).GetField("gatya_rare_tbl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(g.host.game);
		odds[0][2] = new int[] { 0, 0, 0, 100 };
		tap(g, 14);
		tap(g, 15);
		tap(g, 18);
		Assert.True(g.shows("【Ultra Rare】"));
		tap(g, 14);
		g.frames(6);
		Assert.True(g.shows("Ultra Rare gained!"));
		tap(g, 15);
		// 500 less 100 for the try, plus 10 for sharing the prize, gives 410.
		Assert.Equal(410, points(g));
		// Application.opened records each link the game opens. The space of the rarity's name
		// appears there as %20.
		Assert.Contains("Ultra%20Rare", Application.opened.Last());
	}

	[Fact]
	public void The_odds_page_lists_what_a_tower_gives()
	{
		GameRun g = tower(0, 2);
		tap(g, 17);
		Assert.True(g.shows("Appearing Weapons") && g.shows("Hand Axe"));
		// The exact text is matched, including the missing space between the rarity and the word
		// after it.
		Assert.Contains(Renderer.shown, i => i.kind == "text" && i.text == "Ultra Rareappearance possibility【5%】");
		tap(g, 13);
		g.frames(6);
		Assert.True(g.shows("Applied strength") && g.shows("＋20"));
		key(g, KeyCode.Escape);
		// Escape from the odds page returns to the same tower page, page 2.
		Assert.Equal(2, g.app.itemIdxSta);
		Assert.Equal(0, g.app.selItm);
	}

	[Fact]
	public void Buying_a_set_takes_its_points_and_a_save_keeps_them()
	{
		GameRun g = item_shop(100);
		buy(g, 1, 1);
		Assert.True(g.shows("Purchased."));
		// The set costs 20 here, so 100 becomes 80.
		Assert.Equal(80, points(g));
		Assert.Equal(13, have(g, 0));
		tap(g, 14);
		key(g, KeyCode.Escape);
		Assert.True(g.shows("Finish shopping"));
		tap(g, 15);
		Assert.True(g.shows("The current data will be saved."));
		tap(g, 14);
		Assert.True(g.shows("File 1"));
		byte[] rec = System.IO.File.ReadAllBytes(System.IO.Path.Combine(g.host.storage, "record6.dat"));
		// The first two bytes of record6.dat, low byte first, must hold the 80 the save wrote.
		Assert.Equal(80, rec[0] | rec[1] << 8);
		key(g, KeyCode.Escape);
		Assert.True(g.shows("Try a Tower!"));
	}

	[Fact]
	public void Not_keeping_the_purchases_puts_points_and_items_back()
	{
		GameRun g = item_shop(100);
		buy(g, 0, 0);
		// The first cell with the drum untouched costs 30 here: 100 becomes 70.
		Assert.Equal(70, points(g));
		tap(g, 14);
		key(g, KeyCode.Escape);
		tap(g, 15);
		tap(g, 15);
		Assert.True(g.shows("The purchase of item(s)"));
		// Declining to keep the purchases gives back all 100 points and removes the bought
		// tickets.
		Assert.Equal(100, points(g));
		Assert.Equal(0, have(g, 599));
		tap(g, 14);
		tap(g, 15);
		Assert.True(g.shows("Try a Tower!"));
	}

	[Fact]
	public void An_item_held_to_its_limit_or_beyond_the_points_is_not_sold()
	{
		GameRun g = item_shop(15);
		g.app.scr_flg[722] = 50;
		// The row of key 16 is held to its limit, so two taps leave nothing chosen. Key 14 is
		// refused next with only 15 points.
		tap(g, 16);
		tap(g, 16);
		Assert.Equal(0, g.app.shop_sel_flg);
		tap(g, 14);
		Assert.Equal(0, g.app.shop_sel_flg);
		tap(g, 15);
		tap(g, 15);
		Assert.Equal(1, g.app.shop_sel_flg);
		// An Up leaves the amount at 1 and the total at 10, since 15 points pay for no more.
		key(g, KeyCode.UpArrow);
		Assert.Equal(1, g.app.itemIdxSta);
		Assert.Equal(10, g.app.shop_all_price);
	}

	[Fact]
	public void Buying_points_is_answered_unpaid()
	{
		GameRun g = shop_open(0);
		tap(g, 16);
		Assert.True(g.shows("refresh the data manually."));
		tap(g, 14);
		key(g, KeyCode.Escape);
		Assert.True(g.shows("The purchase of FRP was not completed."));
		// Store.log records the store's answers. With no payment readied, the purchase ends unpaid
		// and no points arrive.
		Assert.Equal("store purchase unpaid", Store.log.Last());
		Assert.Equal(0, points(g));
	}

	[Fact]
	public void A_paid_purchase_brings_in_its_points_and_refresh_then_finds_none()
	{
		GameRun g = shop_open(5);
		// the store pays the next purchase, as only a test can make it
		Store.pay(300);
		tap(g, 16);
		tap(g, 14);
		key(g, KeyCode.Escape);
		Assert.True(g.shows("FRP purchased."));
		// The 5 already held plus the 300 paid gives 305.
		Assert.Equal(305, points(g));
		key(g, KeyCode.Return);
		g.frames(5);
		tap(g, 17);
		tap(g, 14);
		key(g, KeyCode.Escape);
		// The payment has already been taken, so a refresh brings in nothing new.
		Assert.True(g.shows("There was no new FRP."));
		Assert.Equal(305, points(g));
	}

	// the menu open with sharing switched on in the system page's Options, back on the top screen
	static GameRun share_on()
	{
		GameRun g = GameRun.on_field();
		// Entry 4 opens Options, where key 14 switches sharing on. The two Escapes leave Options
		// and the system page.
		g.system_entry(4);
		tap(g, 14);
		Assert.Equal(1, g.app.sys_save[72]);
		key(g, KeyCode.Escape);
		key(g, KeyCode.Escape);
		return g;
	}

	[Fact]
	public void Share_from_the_menu_grants_points_once_a_day_and_opens_the_tweet()
	{
		GameRun g = share_on();
		tap(g, 34);
		g.frames(6);
		Assert.True(g.shows("By tweeting from the menu, you can get 10 FRP a day!"));
		int urls = Application.opened.Count;
		tap(g, 15);
		Assert.Equal(10, points(g));
		Assert.StartsWith("https://twitter.com/intent/tweet?&text=Now%20playing%20Alden", Application.opened.Last());
		// Each share opens exactly one link.
		Assert.Equal(urls + 1, Application.opened.Count);
		tap(g, 34);
		g.frames(6);
		tap(g, 15);
		// A second share on the same day still opens the link but gives no points.
		Assert.Equal(10, points(g));
		Assert.Equal(urls + 2, Application.opened.Count);
		// a day later the bonus comes again: the day of the last bonus moved back by one
		DateTime yesterday = DateTime.Now.AddDays(-1);
		// sys_save[73] to [76] hold the day of the last bonus: the year in two bytes, low byte
		// first, then the month and day. The sbyte casts keep 8 bits each.
		g.app.sys_save[73] = (sbyte)yesterday.Year;
		g.app.sys_save[74] = (sbyte)(yesterday.Year >> 8);
		g.app.sys_save[75] = (sbyte)yesterday.Month;
		g.app.sys_save[76] = (sbyte)yesterday.Day;
		tap(g, 34);
		g.frames(6);
		tap(g, 15);
		Assert.Equal(20, points(g));
	}

	[Fact]
	public void Share_cancelled_grants_nothing_and_opens_nothing()
	{
		GameRun g = share_on();
		tap(g, 34);
		g.frames(6);
		int urls = Application.opened.Count;
		// Key 14 declines the share question.
		tap(g, 14);
		Assert.Equal(0, points(g));
		Assert.Equal(urls, Application.opened.Count);
		Assert.False(g.shows("Tweet"));
	}

	[Fact]
	public void A_milestone_offer_grants_its_points_once()
	{
		GameRun g = GameRun.menu_open();
		key(g, KeyCode.Escape);
		g.frames(10);
		// the first milestone reached, as the script raises it
		g.app.scr_flg[223] = 1;
		g.app.scr_flg[227] = 1;
		g.frames(8);
		Assert.True(g.shows("Tweet"));
		tap(g, 15);
		// Taking the offer gives 5 points, sets sys_save[77] and moves scr_flg[223] to 2. That is
		// why raising [227] again shows nothing.
		Assert.Equal(5, points(g));
		Assert.Equal(1, g.app.sys_save[77]);
		Assert.Equal(2, g.app.scr_flg[223]);
		g.app.scr_flg[227] = 1;
		g.frames(8);
		Assert.False(g.shows("Tweet"));
	}

	[Fact]
	public void Review_from_the_title_opens_the_store_page()
	{
		GameRun g = GameRun.title();
		// The first tap only moves the title's cursor, and the second chooses Review.
		g.tap_key(19);
		g.frames(1);
		g.tap_key(19);
		g.frames(2);
		Assert.Equal(81, g.app.gamPha);
		Assert.True(g.shows("Write a review"));
		tap(g, 14);
		Assert.Equal("https://store.example/apps/details?id=com.example.game", Application.opened.Last());
		Assert.True(g.shows("The store page has been opened."));
		tap(g, 14);
		// Closing the notice returns to the title's buttons within five frames.
		g.until_phase(7, 5);
	}
}
