// Battles: the encounter's battle, attack and the result, defend, an enemy pattern, the
// return to the field, defeat and the game over.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// a step, cut short when it meets monsters
	static void step(GameRun g, KeyCode key)
	{
		g.press(key);
		for (int i = 0; i < 16 && g.app.gamPha == 13; i++)
		{
			g.frames(1);
		}
	}

	// to and fro until monsters come (phase 32)
	static void meet(GameRun g, KeyCode a, KeyCode b)
	{
		for (int i = 0; i < 80 && g.app.gamPha == 13; i++)
		{
			step(g, i % 2 == 0 ? a : b);
		}
		Assert.Equal(32, g.app.gamPha);
	}

	// frames until a member's commands show, or the battle is over
	static void until_command(GameRun g)
	{
		for (int i = 0; i < 600 && g.app.gamPha != 37 && g.app.gamPha != 39 && (g.app.gamPha != 34 || g.touch(14) == null); i++)
		{
			g.frames(1);
		}
	}

	// every member attacks until the battle ends in phase pha
	static void fight(GameRun g, int pha)
	{
		for (int i = 0; i < 50 && g.app.gamPha != pha; i++)
		{
			until_command(g);
			if (g.app.gamPha == 34)
			{
				g.press(KeyCode.Return);
			}
		}
		Assert.Equal(pha, g.app.gamPha);
	}

	// the blows Leon (slot 0) takes until his next command
	static List<int> blows(GameRun g)
	{
		List<int> dmg = new List<int>();
		int hp = g.app.btl_chr_hp[0];
		g.frames(1);
		for (int i = 0; i < 600 && g.touch(14) == null; i++)
		{
			g.frames(1);
			if (g.app.btl_chr_hp[0] < hp)
			{
				dmg.Add(hp - g.app.btl_chr_hp[0]);
			}
			hp = g.app.btl_chr_hp[0];
		}
		return dmg;
	}

	static int pair(GameRun g, int low, int high)
	{
		return (g.app.scr_hensu[high] << 16) | (g.app.scr_hensu[low] & 0xFFFF);
	}

	[Fact]
	public void An_encounter_becomes_a_battle_with_the_maps_monsters_on_screen()
	{
		GameRun g = GameRun.on_world_map();
		meet(g, KeyCode.DownArrow, KeyCode.UpArrow);
		until_command(g);
		Assert.Equal(34, g.app.gamPha);
		Assert.Equal(2, g.app.btl_ply_max);
		Assert.Equal(4, g.app.btl_chr_max);
		Assert.True(g.app.scr_hensu[317] == 1 ? g.shows("Slime") : g.shows("Goblin") && g.shows("Bat"));
		Assert.NotNull(g.touch(16));
		Assert.NotNull(g.touch(17));
		Assert.True(g.shows("Attack") && g.shows("Defend"));
	}

	[Fact]
	public void Attacks_win_and_the_result_gives_experience_gold_a_level_and_loot_then_the_field()
	{
		GameRun g = GameRun.on_world_map();
		int gold = pair(g, 308, 309);
		int herbs = g.app.scr_flg[720];
		// Leon one point short of his next level
		g.app.scr_hensu[746] = 1;
		meet(g, KeyCode.DownArrow, KeyCode.UpArrow);
		fight(g, 37);
		Assert.Equal(gold + g.app.btl_get_gold, pair(g, 308, 309));
		Assert.True(g.app.btl_get_exp > 0);
		Assert.Equal(20 - g.app.btl_get_exp, pair(g, 748, 749));
		g.frames(12);
		Assert.True(g.shows("Level up!"));
		Assert.Equal(1, g.app.scr_hensu[738]);
		Assert.Equal(72, g.app.btl_chr_hp_max[0]);
		Assert.Equal(72, g.app.btl_chr_hp[0]);
		Assert.Equal(14, g.app.btl_chr_sp[0]);
		g.press(KeyCode.Return);
		g.frames(5);
		Assert.True(g.shows("Gained Items") && g.shows("Herb"));
		Assert.True(g.app.scr_flg[720] > herbs);
		g.press(KeyCode.Return);
		g.until_phase(13, 20);
		Assert.Equal(72, pair(g, 394, 1115));
		Assert.False(g.app.battle_flg);
	}

	[Fact]
	public void Defending_takes_lighter_blows_and_the_vest_raises_defence_with_its_message()
	{
		GameRun g = GameRun.on_world_map();
		// Leon alone, as the party page would leave him: every blow is his
		g.app.scr_hensu[270] = -1;
		meet(g, KeyCode.DownArrow, KeyCode.UpArrow);
		until_command(g);
		g.press(KeyCode.Return);
		List<int> open = blows(g);
		g.press(KeyCode.DownArrow);
		g.press(KeyCode.Return);
		Assert.Equal(1, g.app.btl_chr_flg[0] & 1);
		Assert.Equal(20, g.app.btl_chr_add_def[0]);
		g.frames(1);
		Assert.True(g.shows("Leon defends.") && g.shows("Leather Vest's power comes into play!"));
		List<int> guarded = blows(g);
		Assert.NotEmpty(open);
		Assert.NotEmpty(guarded);
		Assert.True(guarded.Max() < open.Min());
		Assert.Equal(0, g.app.btl_chr_flg[0] & 1);
	}

	[Fact]
	public void A_monster_pattern_fires_its_line_on_the_monsters_first_turn()
	{
		GameRun g = GameRun.on_world_map();
		step(g, KeyCode.RightArrow);
		step(g, KeyCode.RightArrow);
		g.until_phase(13, 60);
		g.frames(40);
		Assert.Equal(2, g.app.scr_hensu[299]);
		meet(g, KeyCode.LeftArrow, KeyCode.RightArrow);
		for (int i = 0; i < 600 && g.app.btl_pha != 0x1E; i++)
		{
			if (g.app.gamPha == 34 && g.touch(14) != null)
			{
				g.press(KeyCode.Return);
			}
			g.frames(1);
		}
		Assert.Equal(0x1E, g.app.btl_pha);
		int speaker = g.app.btl_act_que_tbl[0] - g.app.btl_ply_max;
		g.frames(1);
		Assert.True(g.shows("Skeleton: \"Rattle... I smell the living.\"") || g.shows("Orc: \"Grraah! None shall pass!\""));
		Assert.False(g.app.btl_mon_ev_chk[speaker][0]);
		g.frames(45);
		Assert.True(g.app.btl_mon_ev_chk[speaker][0]);
		Assert.Equal(1, g.app.btl_mon_ev_cnt[speaker][0]);
		Assert.NotEqual(0x1E, g.app.btl_pha);
	}

	[Fact]
	public void Defeat_ends_in_game_over_where_retry_fights_again_and_title_leaves()
	{
		GameRun g = GameRun.on_world_map();
		// both worn down to 1 HP: the monsters fell them in the first round
		g.app.scr_hensu[394] = g.app.scr_hensu[395] = 1;
		meet(g, KeyCode.DownArrow, KeyCode.UpArrow);
		int grp = g.app.scr_hensu[317];
		fight(g, 39);
		g.frames(1);
		Assert.True(g.shows("GAME OVER"));
		g.tap_key(14);
		g.until_phase(34, 20);
		Assert.Equal(1, g.app.btl_retry_flg);
		Assert.Equal(grp, g.app.scr_hensu[317]);
		Assert.Equal(1, g.app.btl_chr_hp[0]);
		fight(g, 39);
		g.frames(1);
		g.tap_key(15);
		g.until_phase(7, 20);
		Assert.False(g.app.battle_flg);
	}

	[Fact]
	public void The_battle_short_cut_switched_on_skips_only_a_battle_far_below_the_party()
	{
		GameRun g = GameRun.on_world_map();
		// the option switched on in the system page's Options, the menu closed again
		g.system_entry(4);
		g.tap_key(15);
		g.frames(1);
		Assert.Equal(1, g.app.sys_save[45]);
		for (int i = 0; i < 3; i++)
		{
			g.press(KeyCode.Escape);
			g.frames(12);
		}
		// at level 1 the battle is fought
		meet(g, KeyCode.DownArrow, KeyCode.UpArrow);
		until_command(g);
		Assert.NotNull(g.touch(14));
		fight(g, 37);
		g.result_to_field();
		// both at level 40: the battle goes straight to its result
		g.app.scr_hensu[738] = g.app.scr_hensu[739] = 39;
		meet(g, KeyCode.DownArrow, KeyCode.UpArrow);
		for (int i = 0; i < 30 && g.app.gamPha != 37; i++)
		{
			g.frames(1);
			Assert.Null(g.app.gamPha == 34 ? g.touch(14) : null);
		}
		Assert.Equal(37, g.app.gamPha);
		Assert.True(g.app.btl_get_exp > 0);
	}

	[Fact]
	public void A_map_monster_beaten_leaves_the_map_and_clearing_them_all_pays_the_bonus()
	{
		GameRun g = GameRun.on_world_map();
		step(g, KeyCode.RightArrow);
		step(g, KeyCode.RightArrow);
		g.until_phase(13, 60);
		g.frames(40);
		// the cave's two monsters beside the way in (7, 9): the orc at (8, 9), the skeleton and
		// the bat at (5, 9) in places 5 and 6
		Assert.Equal(2, g.app.scr_hensu[299]);
		Assert.True(g.shows("#,,,,M,@M,,,,,,#"));
		Assert.Equal(2, g.app.scr_hensu[gameSystem.KEY_DIR_24]);
		// bonus set 0 for clearing them, as the map's script would set it
		g.app.scr_hensu[1240] = 100;
		step(g, KeyCode.RightArrow);
		Assert.Equal(32, g.app.gamPha);
		Assert.Equal(0, g.app.btl_emy_pos_num);
		fight(g, 37);
		int big_herbs = g.app.scr_flg[721];
		g.result_to_field();
		// the orc is gone, the other one is left: no bonus yet
		Assert.True(g.shows("#,,,,M,,@,,,,,,#"));
		Assert.Equal(-1, g.app.emy_pos_set_area[0, 0]);
		Assert.Equal(1, g.app.scr_hensu[gameSystem.KEY_DIR_24]);
		Assert.Equal(big_herbs, g.app.scr_flg[721]);
		Assert.Equal(100, g.app.scr_hensu[1240]);
		step(g, KeyCode.LeftArrow);
		step(g, KeyCode.LeftArrow);
		step(g, KeyCode.LeftArrow);
		Assert.Equal(32, g.app.gamPha);
		Assert.Equal(1, g.app.btl_emy_pos_num);
		until_command(g);
		Assert.Equal(5, g.app.mon_set_area_tbl[0]);
		Assert.Equal(6, g.app.mon_set_area_tbl[1]);
		fight(g, 37);
		big_herbs = g.app.scr_flg[721];
		g.result_to_field();
		Assert.True(g.shows("#,,,,@,,,,,,,,,#"));
		Assert.Equal(-1, g.app.emy_pos_set_area[1, 0]);
		Assert.Equal(0, g.app.scr_hensu[gameSystem.KEY_DIR_24]);
		Assert.Equal(big_herbs + 1, g.app.scr_flg[721]);
		Assert.Equal(0, g.app.scr_hensu[1240]);
	}
}
