// Custom equipment (main-menu page 5) and the workshop preview (phases 200/201).
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the field menu's custom page by key presses and taps, as a player would, then checks the
/// game's state: item counts in scr_flg, Leon's weapon in scr_hensu[514], and weapon parameters
/// read and written through the game's own get_wep_param and set_wep_param on the record held in
/// scr_hensu[1694]. Each test starts from a fresh field run. Helpers open the page and pick a
/// group's member list, and every press is followed by four frames so the game takes it. Materials
/// and parameters are written straight into the game's state to set up a case, before or partway
/// through the menus.
/// </summary>
public class CustomTests
{
	// The materials are set as counts: no shop sells them and no monster drops them.
	static void give(GameRun g, int item, int cnt)
	{
		// Item n's count sits at scr_flg[720 + n], so give(g, 5, 2) writes scr_flg[725]; the first
		// test then sees that reach 0. The sbyte cast keeps cnt within -128..127, and a larger
		// count wraps.
		g.app.scr_flg[720 + item] = (sbyte)cnt;
	}

	// page 5 of the field menu
	static GameRun custom_page(GameRun g)
	{
		g.open_menu();
		// Touch key 19 opens page 5, and the two frames let it draw before its heading is looked
		// for.
		g.tap_key(19);
		g.frames(2);
		Assert.True(g.shows("Fortify weapons"));
		return g;
	}

	// a press, and the frames the game lets go by before the next
	static void key(GameRun g, KeyCode k)
	{
		g.press(k);
		g.frames(4);
	}

	// group grp's member question, the first member answered: the list
	static void open_list(GameRun g, int grp)
	{
		// Each RightArrow moves one group along before DownArrow and Return answer the member
		// question; selEqu 1 shows the list is open.
		for (int i = 0; i < grp; i++)
		{
			key(g, KeyCode.RightArrow);
		}
		key(g, KeyCode.DownArrow);
		key(g, KeyCode.Return);
		Assert.Equal(1, g.app.selEqu);
	}

	static int rec(GameRun g)
	{
		// Read afresh on each call, so the parameter helpers follow whichever record the game
		// leaves here.
		return g.app.scr_hensu[1694];
	}

	static int wep_param(GameRun g, int para)
	{
		return (int)g.call("get_wep_param", g.app, rec(g), para);
	}

	// Return through a list or question n times
	static void select(GameRun g, int n)
	{
		for (int i = 0; i < n; i++)
		{
			key(g, KeyCode.Return);
		}
	}

	static void set_wep_param(GameRun g, int para, int val)
	{
		g.call("set_wep_param", g.app, rec(g), para, val);
	}

	[Fact]
	public void Fortify_a_weapon_spends_the_materials_and_raises_level_and_slot_refused_without()
	{
		GameRun g = custom_page(GameRun.on_field());
		give(g, 5, 1);
		open_list(g, 0);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		Assert.True(g.shows("Iron Ore") && g.shows("Fortify"));
		key(g, KeyCode.Return);
		Assert.Equal(1, g.app.selSys);
		// The materials are topped up to 2 only now, at the confirmation; the 0 at scr_flg[725]
		// afterwards shows the fortify spent both.
		give(g, 5, 2);
		select(g, 2);
		Assert.True(g.shows("Fortification complete."));
		key(g, KeyCode.Return);
		Assert.Equal(101, g.app.scr_hensu[514]);
		Assert.Equal(0, g.app.scr_flg[725]);
		Assert.Equal(2, wep_param(g, 1));
		Assert.Equal(26, wep_param(g, 11));
		Assert.Equal(1, wep_param(g, 3));
		Assert.True(g.shows("Long Sword+2"));
	}

	[Fact]
	public void Fortify_armour_takes_the_robe_and_gives_the_vest()
	{
		GameRun g = custom_page(GameRun.on_field());
		give(g, 354, 1);
		give(g, 6, 2);
		open_list(g, 1);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		select(g, 3);
		Assert.True(g.shows("Fortification complete."));
		Assert.Equal(0, g.app.scr_flg[720 + 354]);
		Assert.Equal(1, g.app.scr_flg[720 + 355]);
		Assert.Equal(0, g.app.scr_flg[726]);
	}

	[Fact]
	public void Rebirth_turns_the_oak_staff_into_a_hand_axe_adding_the_attack_it_gains()
	{
		GameRun g = GameRun.on_field();
		// Leon's weapon an Oak Staff+3 already (fortified before)
		g.app.scr_hensu[514] = 102;
		set_wep_param(g, 1, 3);
		give(g, 7, 1);
		custom_page(g);
		open_list(g, 0);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		Assert.True(g.shows("Tmgn: Hand Axe+10"));
		select(g, 3);
		Assert.True(g.shows("Transmigration complete."));
		Assert.Equal(103, g.app.scr_hensu[514]);
		// The level checked, 3 + 12 - 5 = 10, is the +10 the preview showed.
		Assert.Equal(3 + 12 - 5, wep_param(g, 1));
		Assert.Equal(0, g.app.scr_flg[727]);
	}

	// the Fire Crystal (first in the list) set into slot 2 of Leon's weapon
	static void set_fire_crystal(GameRun g)
	{
		key(g, KeyCode.Return);
		select(g, 2);
	}

	[Fact]
	public void A_crystal_set_raises_the_slot_until_level_4_then_is_refused()
	{
		GameRun g = GameRun.on_field();
		give(g, 424, 3);
		custom_page(g);
		open_list(g, 2);
		set_fire_crystal(g);
		// the confirmation answered by a tap on Yes
		Assert.True(g.shows("Is this all right?"));
		g.tap_key(15);
		g.frames(4);
		key(g, KeyCode.Return);
		Assert.Equal(27 + 1, wep_param(g, 11));
		Assert.Equal(1, wep_param(g, 3));
		Assert.Equal(2, g.app.scr_flg[720 + 424]);
		// Forcing the slot level to 3 lets the next crystal take it to 4, so the third crystal is
		// refused.
		set_wep_param(g, 3, 3);
		set_fire_crystal(g);
		select(g, 2);
		Assert.Equal(4, wep_param(g, 3));
		set_fire_crystal(g);
		Assert.True(g.shows("Level cannot be raised any higher!"));
		// Three crystals were given and two set, so the refused third set spent none.
		Assert.Equal(1, g.app.scr_flg[720 + 424]);
	}

	[Fact]
	public void A_slot_effect_is_deleted_and_a_locked_weapon_is_not_taken()
	{
		GameRun g = GameRun.on_field();
		set_wep_param(g, 11, 27 + 1);
		set_wep_param(g, 3, 2);
		custom_page(g);
		open_list(g, 2);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		Assert.True(g.shows("Delete effect"));
		key(g, KeyCode.Return);
		Assert.True(g.shows("Delete the effect of which slot?"));
		select(g, 2);
		Assert.Equal(0, wep_param(g, 11));
		Assert.Equal(0, wep_param(g, 3));
		// Setting parameter 14 to 1 locks the weapon, as the favourite test does; Return then
		// leaves the list open, with selEqu still 1, instead of taking the weapon.
		set_wep_param(g, 14, 1);
		key(g, KeyCode.Return);
		Assert.Equal(1, g.app.selEqu);
	}

	[Fact]
	public void A_favourite_is_locked_and_then_refused_by_fortify()
	{
		GameRun g = GameRun.on_field();
		give(g, 5, 2);
		custom_page(g);
		open_list(g, 3);
		key(g, KeyCode.Return);
		// Return on group 3's list marks the weapon a favourite, and parameter 14 becomes 1.
		Assert.Equal(1, wep_param(g, 14));
		key(g, KeyCode.Escape);
		key(g, KeyCode.UpArrow);
		open_list(g, 1);
		key(g, KeyCode.Return);
		Assert.Equal(1, g.app.selEqu);
		Assert.True(g.shows("Please choose the base weapon."));
	}

	[Fact]
	public void Cancel_on_the_first_page_goes_back_to_the_menu()
	{
		GameRun g = custom_page(GameRun.on_field());
		key(g, KeyCode.Escape);
		Assert.True(g.shows("Items") && g.shows("Custom") && !g.shows("Fortify weapons"));
		Assert.Equal(5, g.app.selMnu);
	}

	[Fact]
	public void Upgrades_two_steps_on_are_shown_but_only_the_next_is_done_and_Original_goes_back()
	{
		GameRun g = GameRun.on_field();
		give(g, 354, 1);
		give(g, 5, 9);
		give(g, 6, 9);
		custom_page(g);
		open_list(g, 1);
		key(g, KeyCode.Return);
		Assert.Null(g.touch(24));
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.RightArrow);
		Assert.True(g.shows("Chain Mail") && g.touch(24) != null);
		key(g, KeyCode.Return);
		// selSys stays 0 after Return, so the two-step upgrade is only shown.
		Assert.Equal(0, g.app.selSys);
		g.tap_key(24);
		g.frames(4);
		Assert.True(g.shows("Leather Vest") && !g.shows("Chain Mail"));
		Assert.Null(g.touch(24));
	}

	[Fact]
	public void A_stock_weapon_is_fortified_in_its_stock_entry_its_slot_of_the_type_raised()
	{
		GameRun g = GameRun.on_field();
		g.call("item_chk", g.app, 100, 1);
		// The stock entry keeps its record in bits 8 and up, with 1 in the low byte; the assert
		// below expects the same value after the fortify.
		int stock_rec = g.app.scr_hensu[1700] >> 8;
		g.call("set_wep_param", g.app, stock_rec, 12, 26);
		g.call("set_wep_param", g.app, stock_rec, 4, 1);
		give(g, 5, 2);
		custom_page(g);
		open_list(g, 0);
		key(g, KeyCode.RightArrow);
		key(g, KeyCode.Return);
		key(g, KeyCode.RightArrow);
		select(g, 4);
		Assert.Equal(stock_rec << 8 | 1, g.app.scr_hensu[1700]);
		Assert.Equal(2, (int)g.call("get_wep_param", g.app, stock_rec, 1));
		Assert.Equal(2, (int)g.call("get_wep_param", g.app, stock_rec, 4));
		Assert.Equal(0, (int)g.call("get_wep_param", g.app, stock_rec, 11));
		// Leon's own weapon, 100, is left as it was.
		Assert.Equal(100, g.app.scr_hensu[514]);
	}
}
