// The main menu from the field and its pages.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens the menu from a new game on the field. The tests then drive it with the helpers
/// below, and some first set values or call game methods through GameRun.call.
/// </summary>
public class MenuTests
{
	// a page of the top screen, by its button
	static void page(GameRun g, int no)
	{
		// Page buttons are touch keys 14 + no, so Items (page 0) is key 14 and page 8 is key 22.
		// Key 22 is also the one system_entry taps for the system page.
		g.tap_key(14 + no);
		g.frames(2);
	}

	// a press, and the frames the game lets go by before the next (joy_wait)
	static void key(GameRun g, KeyCode k)
	{
		g.press(k);
		g.frames(5);
	}

	// a change the equipment preview shows: its size in the colour of a rise
	static bool shows_rise(GameRun g, string size)
	{
		return Renderer.shown.Exists(i => i.kind == "text" && i.text == size && i.color == 0x00ffff);
	}

	static int hp(GameRun g, int chr)
	{
		// Member chr's HP is read from scr_hensu[394 + chr]: 394 for Leon, 395 for Mia.
		return g.app.scr_hensu[394 + chr];
	}

	// Leon's weapon with one crystal slot: of element 3 (healing), level 1
	static void crystal_slot(GameRun g)
	{
		// The record number in scr_hensu[1694] is passed to set_wep_param twice. Parameter 10 gets
		// 27 + 3 and parameter 2 gets 1.
		int rec = g.app.scr_hensu[1694];
		g.call("set_wep_param", g.app, rec, 10, 27 + 3);
		g.call("set_wep_param", g.app, rec, 2, 1);
	}

	[Fact]
	public void Menu_cursor_moves_over_the_pages_and_cancel_closes_the_menu()
	{
		GameRun g = GameRun.menu_open();
		Assert.True(g.shows("Items") && g.shows("Shop") && g.shows("Leon") && g.shows("Mia"));
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.DownArrow);
		// From selMnu 0, Right then Down lands on 7. Down then Left from 7 comes back to 0.
		Assert.Equal(7, g.app.selMnu);
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.LeftArrow);
		Assert.Equal(0, g.app.selMnu);
		g.press(KeyCode.Escape);
		g.frames(10);
		Assert.Equal(0, g.app.mnuFlg);
	}

	[Fact]
	public void Herb_heals_a_member_until_the_last_one_ends_the_use()
	{
		GameRun g = GameRun.menu_open();
		// hurt, as a battle would leave Mia
		g.app.scr_hensu[395] = 5;
		page(g, 0);
		Assert.True(g.shows("Herb") && g.shows("Restores a little HP."));
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		// The Herb count at scr_flg[720] starts at 3, the value that stays after the refusal test.
		// Each use on Mia adds 30 HP and lowers the count: 5 → 35 with count 2.
		Assert.Equal(35, hp(g, 1));
		Assert.Equal(2, g.app.scr_flg[720]);
		key(g, KeyCode.Return);
		// The second use would give 35 + 30 = 65, but HP stops at 45. A third use, after HP is set
		// back to 5, brings the count to 0.
		Assert.Equal(45, hp(g, 1));
		g.app.scr_hensu[395] = 5;
		key(g, KeyCode.Return);
		Assert.Equal(0, g.app.scr_flg[720]);
		g.frames(25);
		Assert.True(g.shows("Herb used up."));
		key(g, KeyCode.Return);
		// Confirming the "used up" message leaves item use mode, clears the CON2_IM_P bit and
		// drops Herb from the list.
		Assert.Equal(0, g.app.item_use_mode);
		Assert.Equal(0, g.app.mnuFlg & gameSystem.CON2_IM_P);
		Assert.False(g.shows("Herb"));
	}

	[Fact]
	public void A_party_heal_asks_once_and_heals_everyone()
	{
		GameRun g = GameRun.menu_open();
		// Two uses of the second item are set in scr_flg[724], and both members are put at 10 HP.
		g.app.scr_flg[724] = 2;
		g.app.scr_hensu[394] = 10;
		g.app.scr_hensu[395] = 10;
		page(g, 0);
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.Return);
		Assert.True(g.shows("Use it on the whole party?"));
		// The question is answered once. Each member goes 10 → 40, and the second Return uses the
		// item again without asking, taking the count from 1 to 0.
		key(g, KeyCode.Return);
		Assert.Equal(40, hp(g, 0));
		Assert.Equal(40, hp(g, 1));
		Assert.Equal(1, g.app.scr_flg[724]);
		key(g, KeyCode.Return);
		Assert.Equal(0, g.app.scr_flg[724]);
		g.frames(25);
		Assert.True(g.shows("Healing Mist used up."));
	}

	[Fact]
	public void Herb_on_a_member_at_full_HP_is_refused_and_kept()
	{
		GameRun g = GameRun.menu_open();
		page(g, 0);
		key(g, KeyCode.Return);
		// Leon is at full HP, so the Herb is refused, the count stays 3, and item_use_mode stays
		// 1.
		key(g, KeyCode.Return);
		Assert.True(g.shows("Can't be used: already at max value!"));
		Assert.Equal(3, g.app.scr_flg[720]);
		key(g, KeyCode.Return);
		Assert.Equal(1, g.app.item_use_mode);
	}

	[Fact]
	public void Heal_magic_heals_and_costs_MP_until_MP_runs_out()
	{
		GameRun g = GameRun.menu_open();
		// Leon's healing crystal fitted, as a loaded game would have it
		crystal_slot(g);
		// Slot scr_hensu[530] gets 426, the Healing Crystal's number, as the crystal test checks
		// after fitting it. ace_skill_reset for member 0 follows, and the spell list then shows
		// Heal and Cure.
		g.app.scr_hensu[530] = 426;
		g.call("ace_skill_reset", g.app, 0);
		// MP at scr_hensu[410] is 8, enough for two casts of 4.
		g.app.scr_hensu[410] = 8;
		g.app.scr_hensu[395] = 5;
		page(g, 6);
		Assert.True(g.shows("Heal") && g.shows("Cure") && !g.shows("Fire"));
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		// Heal adds 30 plus half the current HP: 5 + 30 + 5 / 2 = 37. The next cast gives 37 + 30
		// + 18 = 85, which stops at 45, and MP goes from 4 to 0.
		Assert.Equal(5 + 30 + 5 / 2, hp(g, 1));
		Assert.Equal(4, g.app.scr_hensu[410]);
		key(g, KeyCode.Return);
		Assert.Equal(45, hp(g, 1));
		Assert.Equal(0, g.app.scr_hensu[410]);
		g.frames(25);
		Assert.True(g.shows("No longer enough MP."));
		key(g, KeyCode.Return);
		Assert.Equal(0, g.app.mnuFlg & gameSystem.CON2_EM_P);
	}

	[Fact]
	public void Equipping_a_weapon_and_armour_previews_then_changes_ATK_and_DEF()
	{
		GameRun g = GameRun.menu_open();
		// bought in a shop: a Long Sword (ATK 15) and Chain Mail (DEF 12)
		g.call("item_chk", g.app, 101, 1);
		g.call("item_chk", g.app, 356, 1);
		page(g, 1);
		key(g, KeyCode.Return);
		// The preview shows the rise in the rise colour. A rise of 7 to the sword's ATK 15 puts
		// the current weapon at 8, and Chain Mail's 12 with a rise of 6 puts the current armour at
		// 6.
		Assert.True(g.shows("Long Sword") && shows_rise(g, "7"));
		key(g, KeyCode.Return);
		Assert.Equal(101, g.app.scr_hensu[514]);
		Assert.True(g.shows("Long Sword") && g.shows("15"));
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.Return);
		Assert.True(g.shows("Chain Mail") && shows_rise(g, "6"));
		key(g, KeyCode.Return);
		Assert.Equal(356, g.app.scr_hensu[522]);
		// Bag counts are scr_flg[720 + item]. The armour taken off, item 355, goes back in, and
		// the Chain Mail put on, item 356, leaves.
		Assert.Equal(1, g.app.scr_flg[720 + 355]);
		Assert.Equal(0, g.app.scr_flg[720 + 356]);
		Assert.True(g.shows("20"));
		key(g, KeyCode.UpArrow);
		key(g, KeyCode.Return);
		Assert.True(g.shows("Short Sword"));
	}

	[Fact]
	public void A_crystal_fits_only_a_slot_of_its_element()
	{
		GameRun g = GameRun.menu_open();
		crystal_slot(g);
		// One Healing Crystal, item 426, is put in the bag.
		g.app.scr_flg[720 + 426] = 1;
		page(g, 1);
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.Return);
		Assert.True(g.shows("Fire Crystal") && g.shows("Healing Crystal"));
		// the fire crystal: its question's Equip does nothing
		key(g, KeyCode.Return);
		Assert.True(g.shows("Cannot be equipped. The slot element is not correct."));
		// Right then select on the fire crystal's question leaves scr_hensu[530] below 100, so
		// nothing is fitted.
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		Assert.True(g.app.scr_hensu[530] < 100);
		g.press(KeyCode.Escape);
		g.frames(1);
		// Back in the list, Right picks the Healing Crystal, and Right plus select in its question
		// fits it. It leaves the bag, and scr_hensu[896 + 8 × 3] = scr_hensu[920] becomes 1.
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		Assert.Equal(426, g.app.scr_hensu[530]);
		Assert.Equal(0, g.app.scr_flg[720 + 426]);
		Assert.Equal(1, g.app.scr_hensu[896 + 8 * 3]);
	}

	[Fact]
	public void A_weapon_change_takes_off_the_crystals_the_new_weapon_cannot_hold()
	{
		GameRun g = GameRun.menu_open();
		crystal_slot(g);
		g.app.scr_hensu[530] = 426;
		g.call("item_chk", g.app, 101, 1);
		page(g, 1);
		key(g, KeyCode.Return);
		key(g, KeyCode.Return);
		Assert.True(g.shows("Is this all right?"));
		// Right then select on the confirmation equips item 101. Slot 530 falls below 100 and
		// crystal 426 is counted in the bag again.
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		Assert.Equal(101, g.app.scr_hensu[514]);
		Assert.True(g.app.scr_hensu[530] < 100);
		Assert.Equal(1, g.app.scr_flg[720 + 426]);
	}

	[Fact]
	public void Status_page_turns_its_two_pages_and_changes_member()
	{
		GameRun g = GameRun.menu_open();
		page(g, 2);
		g.frames(3);
		Assert.True(g.shows("Leon") && g.shows("ATK"));
		// Right turns to the status page's second page, with selGrp 1. Up then Right switches to
		// member 1, Mia.
		key(g, KeyCode.RightArrow);
		g.frames(4);
		Assert.Equal(1, g.app.selGrp);
		Assert.True(g.shows("Height: ") && g.shows("172 cm"));
		key(g, KeyCode.UpArrow);
		key(g, KeyCode.RightArrow);
		Assert.Equal(1, g.app.show_chr);
		Assert.True(g.shows("Mia") && g.shows("158 cm"));
		g.press(KeyCode.Escape);
		g.frames(1);
		Assert.True(g.shows("Items"));
	}

	[Fact]
	public void Records_open_from_the_system_page_and_show_both_pages()
	{
		GameRun g = GameRun.menu_open();
		// The value 123 in scr_hensu[1057] is what the records' second page shows as Highest
		// damage.
		g.app.scr_hensu[1057] = 123;
		page(g, 8);
		// Area 16 on the system page takes two taps, the first only moving the cursor, as in
		// system_entry.
		g.tap_key(16);
		g.frames(1);
		g.tap_key(16);
		g.frames(1);
		Assert.True(g.shows("Record") && g.shows("Magic stones found"));
		key(g, KeyCode.RightArrow);
		g.frames(4);
		Assert.True(g.shows("Highest damage") && g.shows("123"));
		g.press(KeyCode.Escape);
		g.frames(1);
		Assert.True(g.shows("Records"));
	}

	[Fact]
	public void Arena_question_no_closes_it_and_yes_warps()
	{
		GameRun g = GameRun.menu_open();
		page(g, 4);
		Assert.True(g.shows("Go to the arena?"));
		// Return on the first answer closes the question and leaves menu_btl_flg at 0.
		key(g, KeyCode.Return);
		Assert.Equal(0, g.app.menu_btl_flg);
		Assert.False(g.shows("Go to the arena?"));
		// Reopening the question, moving Right and selecting starts phase 11 within 30 frames. The
		// field then loads the map KEY_DIR_15 with the menu closed.
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		g.press(KeyCode.Return);
		for (int i = 0; i < 30 && g.app.gamPha == 13; i++)
		{
			g.frames(1);
		}
		Assert.Equal(11, g.app.gamPha);
		g.until_phase(13, 60);
		Assert.Equal(gameSystem.KEY_DIR_15, g.app.scr_hensu[299]);
		Assert.Equal(0, g.app.mnuFlg);
	}
}
