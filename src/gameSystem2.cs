/*
 * Sets up a battle over two steps that share state through the GameLib fields. pha_btl_ini2 builds
 * a battle character for each party slot, then one extra type-2 character, then places the
 * encounter's enemies on a grid of areas. Some enemies may be made into big or small variants
 * before their stats are scaled by difficulty and variant rates. It then seeds the action queue
 * and picks a preemptive, surprise or normal opening, or ends the battle at once when
 * btl_short_cut_num reaches 16, and finally sets gamPha to 77. pha_btl_ini3 slides the party in
 * unless the battle was skipped, sets the camera and forces garbage collection. It then picks the
 * battle music by encounter id.
 */
using System;
using UnityEngine;

public partial class gameSystem
{

	/// <summary>
	/// Indexed by character number; each entry is passed to btl_chr_make when that party member is
	/// built.
	/// </summary>
	private short[] btl_ptn_start;

	/// <summary>
	/// Indexed by scr_hensu[743]; gives both the attack and base attack of the type-2 character.
	/// </summary>
	private short[] taihou_str_tbl;

	/// <summary>
	/// Rows of (encounter id, bgm number), searched in order by pha_btl_ini3; the first row
	/// matching scr_hensu[317] wins.
	/// </summary>
	private short[,] btl_bgm_bos_tbl;

	/// <summary>
	/// Indexed by [low 8 bits of monster_dat_tbl column 0, scr_flg[140], stat], where stat 0..5
	/// gives the hp, atk, def, ext, ext2 and agl percentages.
	/// </summary>
	private short[,,] emy_nanido_per_tbl;

	/// <summary>
	/// Row chosen by btl_mst_thk; element 0 of the row selects the row of btl_mon_tag_thk_tbl used
	/// for the weighted roll.
	/// </summary>
	private short[][] btl_mon_thk_tbl;

	/// <summary>
	/// Each row holds (threshold, value) pairs; the roll stops at the first pair whose threshold
	/// exceeds a 0..99 roll, so a threshold of 100 or more always ends the search.
	/// </summary>
	private sbyte[][] btl_mon_tag_thk_tbl;

	/// <summary>
	/// Percentages by scr_flg[140], applied to the enemy sp_late and atk_late.
	/// </summary>
	private int[] game_lv_late;

	/// <summary>
	/// Percentage by scr_flg[140] that scales the highest enemy level into btl_emy_max_lv and into
	/// the short-cut margin.
	/// </summary>
	private int[] slv_late;

	/// <summary>
	/// Percentage by scr_flg[140], applied to enemy def_late and mdf_late.
	/// </summary>
	private int[] game_lv_def_late;

	/// <summary>
	/// Percentage by scr_flg[140], applied to enemy spd_late.
	/// </summary>
	private int[] game_lv_spd_late;



	/// <summary>
	/// Order matters: party members are made first, so enemy character indexes start at
	/// btl_ply_max, and each enemy's index is derived from btl_chr_max as it grows.
	/// </summary>
	private void pha_btl_ini2(GameLib app)
	{
		int i;
		int kouka;
		int atk_late;
		int work;
		int work2;
		int work3;
		int work4;
		int emy_idx;
		int try_cnt;
		int emy_hp;
		int emy_sp;
		int emy_agl;
		int sp_late;
		int def_late;
		int mdf_late;
		int spd_late;
		bool variant_set_flg = false;
		this.narabi_chk(app);
		app.nor_atk_num = 1;
		app.battle_flg = false;
		// At most five slots, ending early at player_max; slot i holds the character number in
		// scr_hensu[269 + i].
		for (i = 0; i < 5; i++)
		{
			if (i == (int)app.player_max)
			{
				break;
			}
			int chr_no = (int)app.scr_hensu[269 + i];
			// Each stat is a sum of several scr_hensu blocks indexed by character number; the
			// *_base copies keep the uncapped sums.
			int atk_base = (int)app.scr_hensu[474 + chr_no] + (int)app.scr_hensu[562 + chr_no] + (int)app.scr_hensu[936 + chr_no] + (int)app.scr_hensu[968 + chr_no];
			int atk_val = atk_base;
			int ext_val = (int)(app.scr_hensu[498 + chr_no] + app.scr_hensu[586 + chr_no] + app.scr_hensu[960 + chr_no]);
			int ext_base = (int)app.scr_hensu[498 + chr_no] + (int)app.scr_hensu[586 + chr_no] + (int)app.scr_hensu[960 + chr_no];
			int def_val = (int)(app.scr_hensu[490 + chr_no] + app.scr_hensu[570 + chr_no] + app.scr_hensu[944 + chr_no] + app.scr_hensu[976 + chr_no]);
			int def_base = (int)(app.scr_hensu[490 + chr_no] + app.scr_hensu[570 + chr_no] + app.scr_hensu[944 + chr_no] + app.scr_hensu[976 + chr_no]);
			int agl_val = (int)(app.scr_hensu[506 + chr_no] + app.scr_hensu[578 + chr_no] + app.scr_hensu[952 + chr_no]);
			// Only def, atk and ext are capped at 999, and before the equipment bonuses below, so
			// the final values can pass 999; agility is never capped.
			if (def_val > 999)
			{
				def_val = 999;
			}
			if (atk_val > 999)
			{
				atk_val = 999;
			}
			if (ext_val > 999)
			{
				ext_val = 999;
			}
			// Effect 74 halves the uncapped defence, uses that half as the defence (replacing the
			// cap) and adds it to attack, e.g. def_base 1500 gives def_val 750 and atk_val + 750.
			if (this.soubi_kouka_chk(app, i, 74) != 0)
			{
				def_val = (def_base = def_base / 2);
				atk_val += def_base;
			}
			// A weapon value of 100 or more adds that weapon's attack on top of the capped sum.
			if (app.scr_hensu[514 + chr_no] >= 100)
			{
				atk_val += this.get_equ_wep_atk(app, chr_no, 0);
			}
			// Armour values from 354 up index amr_def_tbl from zero, e.g. 356 reads entry 2.
			if (app.scr_hensu[522 + chr_no] >= 354)
			{
				def_val += (int)amr_def_tbl[(int)(app.scr_hensu[522 + chr_no] - 354)];
			}
			int hp_max_val = this.chr_para_get(app, chr_no, 8);
			int hp_val = this.chr_para_get(app, chr_no, 6);
			int sp_max_val = (int)(app.scr_hensu[418 + chr_no] + app.scr_hensu[554 + chr_no] + app.scr_hensu[730 + chr_no]);
			int sp_val = (int)app.scr_hensu[410 + chr_no];
			// Type 0 is a party member; the id passed is -(1 + chr_no), so character 0 gets -1.
			this.btl_chr_make(app, 0, hp_max_val, hp_val, sp_max_val, sp_val, atk_val, atk_base, def_val, def_base, ext_val, ext_base, agl_val, -(1 + chr_no), this.btl_ptn_start[chr_no], (int)app.scr_hensu[1040 + chr_no], 1, i, (int)app.scr_hensu[738 + chr_no], 0);
			this.jskill_chk(app, i);
			// Effect 82 returns 1 or 2, which picks flag bit 16 or bit 4 in btl_chr_flg3.
			kouka = this.soubi_kouka_chk(app, i, 82);
			if (kouka == 1)
			{
				app.btl_chr_flg3[i] |= 16;
			}
			else if (kouka == 2)
			{
				app.btl_chr_flg3[i] |= 4;
			}
			// Effect 18 fills HP and SP to their maximums and writes them back to scr_hensu, so
			// the stored values match the battle values.
			if (this.soubi_kouka_chk(app, i, 18) != 0)
			{
				app.btl_chr_hp[i] = (app.btl_chr_hp_write[i] = app.btl_chr_hp_max[i]);
				app.btl_chr_sp[i] = (app.btl_chr_sp_write[i] = app.btl_chr_sp_max[i]);
				this.sint_set2(app, app.scr_hensu, 394 + chr_no, 1115 + chr_no, (int)app.btl_chr_hp[i]);
				app.scr_hensu[410 + chr_no] = (short)app.btl_chr_sp[i];
			}
			kouka = this.soubi_kouka_chk(app, i, 19);
			if (kouka != 0)
			{
				this.para_all_up_set(app, i, kouka, 20);
			}
			// Scale shrinks by 0.0575 for each slot before slot 4, e.g. slot 0 gives 1.495 - 0.23
			// = 1.265 and slot 4 gives 1.495; character 2 uses a base of 2.4.
			if (chr_no == 2)
			{
				app.btl_chr_scale_kp[i, 0] = (app.btl_chr_scale[i, 0] = 2.4f - 0.0575f * (float)(5 - (i + 1)));
				app.btl_chr_scale_kp[i, 1] = (app.btl_chr_scale[i, 1] = 2.4f - 0.0575f * (float)(5 - (i + 1)));
			}
			else
			{
				app.btl_chr_scale_kp[i, 0] = (app.btl_chr_scale[i, 0] = 1.495f - 0.0575f * (float)(5 - (i + 1)));
				app.btl_chr_scale_kp[i, 1] = (app.btl_chr_scale[i, 1] = 1.495f - 0.0575f * (float)(5 - (i + 1)));
			}
			app.btl_chr_scale_kp[i, 2] = (app.btl_chr_scale[i, 2] = 1f);
		}
		// Built after the party loop with type 2, an HP of 9999999 and attack taken from
		// taihou_str_tbl.
		int taihou_atk = (int)this.taihou_str_tbl[(int)app.scr_hensu[743]];
		this.btl_chr_make(app, 2, 9999999, 9999999, 9999, 9999, taihou_atk, taihou_atk, 1, 1, 1, 1, 30, -1, -1, 0, 1, 0, 99, 0);
		this.btl_brain_set(app);
		app.battle_flg = true;
		work = 0;
		// scr_hensu[317] is the encounter id; now_monster_set runs only on a first attempt, so a
		// retry keeps the earlier group.
		work = (int)app.scr_hensu[317];
		int area_no = 0;
		if (app.btl_retry_flg == 0)
		{
			this.now_monster_set(app, work, 0);
		}
		this.monster_set(app, work);
		this.btl_mon_name_get(app, work);
		this.area_data_del(app, -1);
		work = 0;
		work2 = 0;
		app.wlong_emy_num = 0;
		work3 = 0;
		// Counts filled group slots (-1 is empty) into work2; a count of one triggers the
		// lone-enemy placement below.
		while (work3 < 4)
		{
			if ((int)app.now_monster_group_tbl[work3] != -1)
			{
				work2++;
			}
			work3++;
		}
		work3 = (work4 = 0);
		app.leader_kouka = -1;
		app.middle_emy_flg = false;
		app.leader_emy_flg = (app.emy_taru_iwa_flg = (app.emy_heni_flg = (app.big_emy_flg = false)));
		// Counter raised once per battle setup; it drives the variant chance and resets to 0 when
		// a variant appears.
		app.scr_hensu[1058]++;
		// work counts placed enemies and doubles as emy_idx; a slot skipped by continue does not
		// advance it, so enemy indexes stay dense.
		for (i = 0; i < 4; i++)
		{
			if ((int)app.now_monster_group_tbl[i] >= 0)
			{
				emy_idx = work;
				// Ids under 250 use a fixed table (when scr_hensu[276] is 0 and a table row is
				// set), random areas, or on a retry the saved areas; other ids use pos_ofs_tbl.
				if (app.scr_hensu[317] < 250)
				{
					if (app.btl_retry_flg == 0)
					{
						if (app.scr_hensu[276] == 0 && (int)app.btl_emy_pos_num >= 0)
						{
							if (app.emy_pos_set_area[(int)app.btl_emy_pos_num, i] == -1)
							{
								continue;
							}
							area_no = (int)app.emy_pos_set_area[(int)app.btl_emy_pos_num, i];
						}
						else
						{
							// Areas 5..13 form a 3x3 grid with column (area - 5) % 3 and row (area
							// - 5) / 3; monster_dat_tbl column 1 picks the rule, and each random
							// loop gives up after 200 tries.
							try_cnt = 0;
							if (this.area_free_chk(app, app.monster_dat_tbl[emy_idx][1], (int)((short)work2)) == 0)
							{
								continue;
							}
							// Within 5..10 only area 5 is column 0 and row 0, so this kind needs
							// areas 5 and 8 both free.
							if (app.monster_dat_tbl[emy_idx][1] == 4)
							{
								for (;;)
								{
									area_no = 5 + this.srnd(app) % 6;
									try_cnt++;
									if (try_cnt >= 200)
									{
										break;
									}
									if ((area_no - 5) % 3 == 0 && (area_no - 5) / 3 == 0 && this.area_chr_chk(app, area_no, 1) == 0)
									{
										if (this.area_chr_chk(app, area_no + 3, 1) == 0)
										{
											break;
										}
									}
								}
							}
							else if (app.monster_dat_tbl[emy_idx][1] == 3)
							{
								// Column 1 means area 6 or 9, and the area to its left (5 or 8)
								// must also be free.
								for (;;)
								{
									area_no = 5 + this.srnd(app) % 6;
									try_cnt++;
									if (try_cnt >= 200)
									{
										break;
									}
									if ((area_no - 5) % 3 == 1 && this.area_chr_chk(app, area_no, 1) == 0 && this.area_chr_chk(app, area_no - 1, 1) == 0)
									{
										break;
									}
								}
							}
							else if (work == 0)
							{
								area_no = 5 + this.srnd(app) % 2;
							}
							else if (app.monster_dat_tbl[emy_idx][1] == 1)
							{
								// Excluding column 2 and row 2 leaves areas 5, 6, 8 and 9; this
								// kind and the fallback use the same rule.
								for (;;)
								{
									area_no = 5 + this.srnd(app) % 9;
									try_cnt++;
									if (try_cnt >= 200)
									{
										break;
									}
									if ((area_no - 5) % 3 != 2 && (area_no - 5) / 3 != 2 && this.area_chr_chk(app, area_no, 1) == 0)
									{
										break;
									}
								}
							}
							else
							{
								for (;;)
								{
									area_no = 5 + this.srnd(app) % 9;
									try_cnt++;
									if (try_cnt >= 200)
									{
										break;
									}
									if ((area_no - 5) % 3 != 2 && (area_no - 5) / 3 != 2 && this.area_chr_chk(app, area_no, 1) == 0)
									{
										break;
									}
								}
							}
							// A lone enemy in slot 0 is moved to area 9, but it is still skipped
							// below if all 200 tries failed.
							if (work2 <= 1 && i == 0)
							{
								area_no = 9;
							}
							if (try_cnt >= 200)
							{
								continue;
							}
						}
					}
					else
					{
						if ((int)app.mon_set_area_tbl[emy_idx] < 0)
						{
							continue;
						}
						area_no = (int)app.mon_set_area_tbl[emy_idx];
					}
				}
				else
				{
					// Offsets leave out column 2, giving areas 5, 6, 8 and 9 for slots 0..3, the
					// only slots this loop reaches.
					int[] pos_ofs_tbl = new int[]
					{
						0,
						1,
						3,
						4,
						6,
						7
					};
					area_no = 5 + pos_ofs_tbl[i];
				}
				work4++;
				app.big_emy_flg2 = (app.big_emy_flg = false);
				app.mon_set_area_tbl[emy_idx] = (short)area_no;
				// Column 2 is a percent scale; id 999 uses it as is and others get 1.5 times, e.g.
				// 80 gives 0.8 or 1.2.
				if (app.scr_hensu[317] == 999 || (int)app.scr_hensu[317] == 999)
				{
					app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0] = (float)app.monster_dat_tbl[emy_idx][2] / 100f;
					app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1] = (float)app.monster_dat_tbl[emy_idx][2] / 100f;
				}
				else
				{
					app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0] = (float)app.monster_dat_tbl[emy_idx][2] * 1.5f / 100f;
					app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1] = (float)app.monster_dat_tbl[emy_idx][2] * 1.5f / 100f;
				}
				app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 2] = 1f;
				this.area_emy_idx_set(app, area_no, emy_idx + (int)app.btl_ply_max, app.monster_dat_tbl[emy_idx][1]);
				// Keep flags are cleared only on a first attempt, so a retry rebuilds the same
				// variants.
				if (app.btl_retry_flg == 0)
				{
					app.kp_small_emy_flg[emy_idx] = false;
					app.kp_big_emy_flg[emy_idx] = false;
					app.kp_leader_emy_flg[emy_idx] = false;
					app.kp_kachin_emy_flg[emy_idx] = false;
				}
				// When scr_flg[142] is 1 and scr_hensu[18] * 3 + scr_hensu[19] is 11, every enemy
				// gets flag bit 27 and its keep flag.
				if (app.scr_flg[142] == 1 && (int)(app.scr_hensu[18] * 3 + app.scr_hensu[19]) == 11)
				{
					app.btl_chr_flg2[emy_idx + (int)app.btl_ply_max] |= 134217728;
					app.kp_kachin_emy_flg[emy_idx] = true;
					app.emy_heni_flg = true;
				}
				else if (app.btl_esc_flg && this.player_num_get(app) >= 3 && (int)app.now_monster_group_tbl[i] != 999)
				{
					if (!variant_set_flg)
					{
						// With variant_rate at 0 the -1 check always passes and the % 30 roll
						// below succeeds only on 0, a 1 in 30 chance.
						int variant_rate = 0;
						bool big_flg = false;
						bool small_flg = false;
						if (variant_rate != -1)
						{
							if (app.btl_retry_flg == 0)
							{
								// Effect 85 gives a direct percent chance of a big variant.
								if ((int)(this.srnd(app) % 100) < this.soubi_kouka_chk(app, -1, 85))
								{
									big_flg = true;
								}
								// Once the counter is above 2 the chance is counter * 4 percent,
								// capped at 100, split evenly between big and small, e.g. a
								// counter of 10 gives 40%.
								if (!big_flg && app.scr_hensu[1058] > 2)
								{
									int variant_per = app.scr_hensu[1058] * 4;
									if (variant_per < 0)
									{
										app.scr_hensu[1058] = 0;
									}
									if (variant_per >= 100)
									{
										variant_per = 100;
									}
									if (this.srnd(app) % 100 < variant_per)
									{
										if (this.srnd(app) % 100 < 50)
										{
											big_flg = true;
										}
										else
										{
											small_flg = true;
										}
									}
								}
							}
							// On a retry only the keep flags can bring back a variant; on a first
							// attempt the 1 in 30 roll or a forced flag does.
							if (this.srnd(app) % 30 <= variant_rate && app.btl_retry_flg == 0 || (app.btl_retry_flg != 0 && (app.kp_big_emy_flg[emy_idx] || app.kp_small_emy_flg[emy_idx])) || big_flg || small_flg)
							{
								variant_set_flg = true;
								// A random variant is big 70% of the time unless small was forced;
								// a kept or forced big flag always wins.
								if ((this.srnd(app) % 100 < 70 && !app.kp_small_emy_flg[emy_idx] && !small_flg) || app.kp_big_emy_flg[emy_idx] || big_flg)
								{
									// A big variant lowers the short-cut counter by 5, sets flag
									// bit 22, tints red and grows by 1.1, or 1.2 for kinds other
									// than 1, 2 and 4.
									app.btl_short_cut_num -= 5;
									app.btl_chr_flg2[emy_idx + (int)app.btl_ply_max] |= 4194304;
									app.btl_chr_col[emy_idx + (int)app.btl_ply_max, 0] = 1f;
									app.btl_chr_col[emy_idx + (int)app.btl_ply_max, 1] = 0.1f;
									app.btl_chr_col[emy_idx + (int)app.btl_ply_max, 2] = 0.1f;
									if (app.monster_dat_tbl[emy_idx][1] == 1)
									{
										ref float scale_x = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
										scale_x *= 1.1f;
										ref float scale_y = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
										scale_y *= 1.1f;
									}
									else if (app.monster_dat_tbl[emy_idx][1] == 4)
									{
										ref float scale_x = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
										scale_x *= 1.1f;
										ref float scale_y = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
										scale_y *= 1.1f;
									}
									else if (app.monster_dat_tbl[emy_idx][1] == 2)
									{
										ref float scale_x = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
										scale_x *= 1.1f;
										ref float scale_y = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
										scale_y *= 1.1f;
									}
									else
									{
										ref float scale_x = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
										scale_x *= 1.2f;
										ref float scale_y = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
										scale_y *= 1.2f;
									}
									app.big_emy_flg = true;
									app.emy_heni_flg = true;
									app.kp_big_emy_flg[emy_idx] = true;
								}
								else
								{
									// A small variant sets flag bit 24, tints blue and shrinks to
									// 0.75.
									app.btl_chr_flg2[emy_idx + (int)app.btl_ply_max] |= 16777216;
									app.btl_chr_col[emy_idx + (int)app.btl_ply_max, 0] = 0.4f;
									app.btl_chr_col[emy_idx + (int)app.btl_ply_max, 1] = 0.4f;
									app.btl_chr_col[emy_idx + (int)app.btl_ply_max, 2] = 1f;
									ref float scale_x = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
									scale_x *= 0.75f;
									ref float scale_y = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
									scale_y *= 0.75f;
									app.kp_small_emy_flg[emy_idx] = true;
									app.emy_heni_flg = true;
								}
								app.scr_hensu[1058] = 0;
							}
						}
					}
				}
				// The kept scale is refreshed after any variant scaling.
				app.btl_chr_scale_kp[emy_idx + (int)app.btl_ply_max, 0] = app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
				app.btl_chr_scale_kp[emy_idx + (int)app.btl_ply_max, 1] = app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
				app.btl_chr_scale_kp[emy_idx + (int)app.btl_ply_max, 2] = app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 2];
				// work3 tracks the highest btl_emy_lv among placed enemies.
				if (work3 < (int)app.btl_emy_lv[work])
				{
					work3 = (int)app.btl_emy_lv[work];
				}
				work++;
			}
		}
		app.takara_num = 0;
		app.btl_short_cut_num += (short)(app.btl_ply_max - work);
		work = 0;
		i = 0;
		while (i < (int)app.btl_ply_max)
		{
			// Adds each party level plus one; integer division gives the average, e.g. stored
			// levels 9, 11 and 14 give 37 / 3 = 12.
			work += (int)app.scr_hensu[738 + (int)app.scr_hensu[269 + i]] + 1;
			i++;
		}
		app.btl_chr_lv_ave = (sbyte)(work / (int)app.btl_ply_max);
		app.btl_emy_max_lv = (sbyte)((int)((sbyte)(work3 * this.slv_late[(int)app.scr_flg[140]] / 100)));
		// With btl_esc_flg and bit 0 of sys_save[45], the margin of average level over the scaled
		// enemy level is added, e.g. 30 - 20 adds 10; otherwise the counter is zeroed.
		if (app.btl_esc_flg && (app.sys_save[45] & 1) != 0)
		{
			app.btl_short_cut_num += (short)(work / (int)((short)((int)app.btl_ply_max)) - work3 * this.slv_late[(int)app.scr_flg[140]] / 100);
		}
		else
		{
			app.btl_short_cut_num = 0;
		}
		app.fast_emy_num = 0;
		// Builds enemies in placement order; btl_chr_max - btl_ply_max is the number already
		// built, which is the next emy_idx.
		for (i = 0; i < 4; i++)
		{
			if ((int)app.now_monster_group_tbl[i] >= 0)
			{
				if ((int)app.mon_set_area_tbl[(int)(app.btl_chr_max - app.btl_ply_max)] >= 0)
				{
					emy_idx = (int)(app.btl_chr_max - app.btl_ply_max);
					emy_hp = app.monster_dat_tbl[emy_idx][6];
					emy_sp = app.monster_dat_tbl[emy_idx][7];
					emy_agl = app.monster_dat_tbl[emy_idx][12];
					area_no = (int)app.mon_set_area_tbl[emy_idx];
					work3 = app.monster_dat_tbl[emy_idx][1];
					// A lone enemy goes to area 9 unless its kind is 8.
					if (work2 <= 1 && i == 0 && work3 != 8)
					{
						area_no = 9;
					}
					// Bit 0 of column 21 multiplies HP and SP by ten.
					if ((app.monster_dat_tbl[emy_idx][21] & 1) != 0)
					{
						emy_hp *= 10;
						emy_sp *= 10;
					}
					// Every rate starts at 100 percent and is then scaled by the difficulty tables
					// for scr_flg[140].
					spd_late = (mdf_late = (def_late = (atk_late = (sp_late = 100))));
					int hp_per;
					int atk_per;
					int def_per;
					int ext_per;
					int ext2_per;
					int agl_per;
					hp_per = (atk_per = (def_per = (ext_per = (ext2_per = (agl_per = 100)))));
					hp_per = (int)this.emy_nanido_per_tbl[(int)((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : -1), (int)app.scr_flg[140], 0];
					atk_per = (int)this.emy_nanido_per_tbl[(int)((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : -1), (int)app.scr_flg[140], 1];
					def_per = (int)this.emy_nanido_per_tbl[(int)((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : -1), (int)app.scr_flg[140], 2];
					ext_per = (int)this.emy_nanido_per_tbl[(int)((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : -1), (int)app.scr_flg[140], 3];
					ext2_per = (int)this.emy_nanido_per_tbl[(int)((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : -1), (int)app.scr_flg[140], 4];
					agl_per = (int)this.emy_nanido_per_tbl[(int)((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : -1), (int)app.scr_flg[140], 5];
					sp_late = sp_late * this.game_lv_late[(int)app.scr_flg[140]] / 100;
					spd_late = spd_late * this.game_lv_spd_late[(int)app.scr_flg[140]] / 100;
					atk_late = atk_late * this.game_lv_late[(int)app.scr_flg[140]] / 100;
					def_late = def_late * this.game_lv_def_late[(int)app.scr_flg[140]] / 100;
					mdf_late = mdf_late * this.game_lv_def_late[(int)app.scr_flg[140]] / 100;
					mdf_late = mdf_late * 100 / 100;
					def_late = def_late * 100 / 100;
					// The mask covers both variant bits; the big variant doubles hp, atk and ext
					// and replaces the *_late values outright instead of multiplying them, and a
					// kind of 0 becomes 1 before btl_chr_make.
					if ((app.btl_chr_flg2[emy_idx + (int)app.btl_ply_max] & 20971520) != 0)
					{
						if ((app.btl_chr_flg2[emy_idx + (int)app.btl_ply_max] & 4194304) != 0)
						{
							hp_per = hp_per * 200 / 100;
							atk_per = atk_per * 200 / 100;
							def_per = def_per * 135 / 100;
							ext_per = ext_per * 200 / 100;
							ext2_per = ext2_per * 135 / 100;
							agl_per = agl_per * 75 / 100;
							sp_late = 200;
							spd_late = 75;
							atk_late = 200;
							def_late = 135;
							mdf_late = 200;
							if (work3 == 0)
							{
								work3 = 1;
							}
						}
						else
						{
							// A small variant trades defence (75%) for double agility.
							def_per = def_per * 75 / 100;
							ext2_per = ext2_per * 75 / 100;
							agl_per = agl_per * 200 / 100;
							def_late = 75;
							spd_late = 200;
						}
					}
					// Each point of scr_hensu[19] adds 8 to every rate.
					if ((int)app.scr_flg[142] == 1)
					{
						sp_late += (int)app.scr_hensu[19] * 8;
						spd_late += (int)app.scr_hensu[19] * 8;
						atk_late += (int)app.scr_hensu[19] * 8;
						def_late += (int)app.scr_hensu[19] * 8;
						mdf_late += (int)app.scr_hensu[19] * 8;
					}
					// Flag bit 27 writes -1 into the monster's defence column in monster_dat_tbl
					// itself, and sets atk_late to 10 when HP is at least 10.
					if ((app.btl_chr_flg2[emy_idx + (int)app.btl_ply_max] & 134217728) != 0)
					{
						app.monster_dat_tbl[emy_idx][9] = -1;
						if (emy_hp >= 10)
						{
							atk_late = 10;
						}
					}
					// Id 999 puts the rates back to 100, and an HP of 0 becomes 9999999.
					if ((int)app.scr_hensu[317] == 999 || (int)app.scr_hensu[317] == 999 || (int)app.scr_hensu[317] == 999 || (int)app.scr_hensu[317] == 999)
					{
						def_late = (atk_late = (spd_late = (sp_late = 100)));
						atk_late = 100;
						if (emy_hp == 0)
						{
							emy_hp = 9999999;
						}
					}
					// Encounter 253 with scr_flg[29] set replaces every percentage and rate with
					// very large values.
					if (app.scr_flg[29] != 0 && (int)app.scr_hensu[317] == 253)
					{
						agl_per = 1000000;
						hp_per = 2000000;
						def_per = 10000;
						ext2_per = 10000;
						atk_per = 100000;
						ext_per = 100000;
						sp_late = 1000000;
						spd_late = 1000000;
						atk_late = 2000000;
						def_late = 10000;
						mdf_late = 100000;
					}
					// A defence column of -1 resets the defence percentages to 100.
					if (app.monster_dat_tbl[emy_idx][9] == -1)
					{
						def_per = (ext2_per = (def_late = 100));
					}
					this.mon_zukan_set(app, (int)app.now_monster_group_tbl[i], 1);
					// A nonzero hanten_emy_chk mirrors the enemy by negating its x scale.
					if (this.hanten_emy_chk((app.monster_dat_tbl[emy_idx][0] >= 0) ? (app.monster_dat_tbl[emy_idx][0] & 255) : (-1)) != 0)
					{
						ref float scale_x = ref app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
						scale_x *= -1f;
					}
					app.btl_chr_scale_kp[emy_idx + (int)app.btl_ply_max, 0] = app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 0];
					app.btl_chr_scale_kp[emy_idx + (int)app.btl_ply_max, 1] = app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 1];
					app.btl_chr_scale_kp[emy_idx + (int)app.btl_ply_max, 2] = app.btl_chr_scale[emy_idx + (int)app.btl_ply_max, 2];
					// Each stat is base * percent / 100 with integer division, e.g. attack 50 at
					// 120% gives 60; base defence is passed as 0.
					this.btl_chr_make(app, 1, emy_hp * hp_per / 100, emy_hp * hp_per / 100, emy_sp * sp_late / 100, emy_sp * sp_late / 100, app.monster_dat_tbl[emy_idx][8] * atk_per / 100, app.monster_dat_tbl[emy_idx][8] * atk_per / 100, app.monster_dat_tbl[emy_idx][9] * def_per / 100, 0, app.monster_dat_tbl[emy_idx][10] * ext_per / 100, app.monster_dat_tbl[emy_idx][11] * ext2_per / 100, emy_agl * agl_per / 100, app.monster_dat_tbl[emy_idx][0], 0, 0, work3, area_no, 0, (int)app.monster_dat_tbl[emy_idx][21]);
					// The character just made sits at index btl_chr_max - 1.
					this.area_emy_idx_set(app, area_no, app.btl_chr_max - 1, app.monster_dat_tbl[emy_idx][1]);
					app.btl_emy_no[emy_idx] = (int)app.now_monster_group_tbl[i];
					// Column 20 is a 1-based skill set index; 0 means no skill table is set.
					work3 = app.monster_dat_tbl[emy_idx][20] - 1;
					if (app.monster_dat_tbl[emy_idx][20] != 0)
					{
						this.monster_skill_tbl_set(app, emy_idx, work3, 5);
					}
					app.btl_mst_thk[emy_idx] = (short)app.monster_dat_tbl[emy_idx][19];
					work3 = 0;
					// Walks the (threshold, value) pairs, rolling again for each pair, until a
					// roll falls under the threshold.
					while (true)
					{
						work4 = (int)this.btl_mon_tag_thk_tbl[(int)this.btl_mon_thk_tbl[(int)((int)app.btl_mst_thk[emy_idx])][0]][work3];
						if ((int)(this.srnd(app) % 100) < work4)
						{
							break;
						}
						work3 += 2;
					}
					app.btl_mst_tag_thk[emy_idx] = this.btl_mon_tag_thk_tbl[(int)this.btl_mon_thk_tbl[(int)((int)app.btl_mst_thk[emy_idx])][0]][work3 + 1];
					app.btl_mst_zoku[emy_idx] = (sbyte)app.monster_dat_tbl[emy_idx][13];
					this.jskill_chk(app, emy_idx + (int)app.btl_ply_max);
					app.btl_mst_max += (short)1;
					app.fast_emy_num += (short)1;
				}
			}
		}
		// Effect 50 weakens every enemy and sets work4 to 24, which the scr_flg[142] buff below
		// then receives.
		work = this.soubi_kouka_chk(app, -1, 50);
		work4 = 0;
		if (work != 0)
		{
			int chr_idx = (int)app.btl_ply_max;
			while (chr_idx < (int)app.btl_chr_max)
			{
				this.para_all_down_set(app, chr_idx, work, 100, 0, 0);
				work4 = 24;
				chr_idx++;
			}
		}
		// Condition value 1 raises every enemy by 25; value 4 turns each party member around by
		// mirroring its x scale.
		if (app.scr_flg[142] == 1)
		{
			if ((int)(app.scr_hensu[18] * 3 + app.scr_hensu[19]) == 1)
			{
				for (i = (int)app.btl_ply_max; i < (int)app.btl_chr_max; i++)
				{
					this.para_all_up_set(app, i, 25, work4);
				}
			}
			else if ((int)(app.scr_hensu[18] * 3 + app.scr_hensu[19]) == 4)
			{
				for (i = 0; i < (int)app.btl_ply_max; i++)
				{
					app.btl_chr_vector[i] = 1;
					this.M_postScale((int)app.scr_hensu[269 + i], app.btl_chr_scale[i, 0] * -1f, app.btl_chr_scale[i, 1], app.btl_chr_scale[i, 2]);
				}
			}
		}
		this.btl_chr_pos_set(app);
		this.obj_size_set(app);
		this.btl_cam_alpha_tra_reset(app, 0);
		this.que_tbl_fset(app, 0, 0, (int)app.btl_chr_max);
		// Start time is the mean agility of the first and last queued characters, e.g. 40 and 60
		// give 50, so every counter starts at 2500.
		app.btl_act_stn_time = (short)(((int)app.btl_chr_agl[(int)app.btl_act_que_tbl[0]] + (int)app.btl_chr_agl[(int)app.btl_act_que_tbl[(int)(app.btl_chr_max - 1)]]) / 2);
		for (i = 0; i < (int)app.btl_chr_max; i++)
		{
			app.btl_act_que_time_cnt[i] = (int)app.btl_act_stn_time * 50;
			// One srnd call per character moves the generator on before the opening roll.
			this.srnd(app);
		}
		// Preemptive when the 0..99 roll is below work (10 by default); surprise when it is below
		// work + work2, needing no big enemy and four or more players.
		i = this.srnd(app) % 100;
		if (app.btl_esc_flg && app.btl_retry_flg == 0 && (int)app.btl_short_cut_num < 16)
		{
			work = 10;
			work2 = 2;
			// Effect 2 sets work above the roll, forcing a preemptive attack.
			if ((int)(this.srnd(app) % 100) < this.soubi_kouka_chk(app, -1, 2))
			{
				work = i + 1;
			}
			// Mode 1 removes surprise, 2 forces preemptive, 3 blocks preemptive since no roll is
			// below 0, and 4 puts the roll at work + 1, e.g. 11 against a surprise band of 10..11.
			if ((int)app.symbol_sensei_flg == 1)
			{
				work2 = 0;
			}
			else if ((int)app.symbol_sensei_flg == 2)
			{
				work = i + 1;
			}
			else if ((int)app.symbol_sensei_flg == 3)
			{
				work = 0;
			}
			else if ((int)app.symbol_sensei_flg == 4)
			{
				i = work + 1;
			}
		}
		else
		{
			// With -200 no roll can reach either band, so the opening is normal.
			work = -200;
			work2 = 0;
		}
		// A retry repeats the earlier opening by moving the roll just under or just over work.
		if (app.btl_retry_flg != 0)
		{
			if (app.sensei_flg)
			{
				i = work - 1;
			}
			else if (app.fuiuchi_flg)
			{
				i = work + 1;
			}
		}
		if (i < work)
		{
			this.btl_que_tbl_set(app, 1);
			if (gameSystem.japan)
			{
				this.btl_msg_log_set(app, "", "先制攻撃！", 20);
			}
			else
			{
				this.btl_msg_log_set(app, "", "Preemptive attack!", 20);
			}
			app.sensei_flg = true;
		}
		else if (i < work + work2 && !app.big_emy_flg && this.player_num_get(app) >= 4)
		{
			this.btl_que_tbl_set(app, 2);
			if (gameSystem.japan)
			{
				this.btl_msg_log_set(app, "", "不意をつかれた！", 20);
			}
			else
			{
				this.btl_msg_log_set(app, "", "Surprise attack!", 20);
			}
			app.fuiuchi_flg = true;
		}
		else
		{
			this.btl_que_tbl_set(app, 0);
		}
		this.act_tbl_copy(app);
		for (i = 0; i < (int)app.btl_ply_max; i++)
		{
			// Effect 83 zeroes that member's action counter.
			if (this.soubi_kouka_chk(app, i, 83) != 0)
			{
				app.btl_act_que_time_cnt[i] = 0;
			}
			// A status bit in the mask, or HP under one fifth of max, requests animation 7, e.g.
			// below 100 for a max of 500.
			if ((app.btl_chr_stat[i] & 48896) != 0 || (int)app.btl_chr_hp[i] < (int)app.btl_chr_hp_max[i] / 5)
			{
				this.btl_animation_req((int)app.scr_hensu[269 + i], 7, 0f, 0);
			}
		}
		app.result_start_flg = false;
		app.btl_menu_move_time = 0;
		app.btl_pha = 0;
		// At 16 or more the battle resolves at once: every enemy is killed, bit 5 is cleared in
		// both flag arrays, the phase jumps to 5 and all reward rates are set to 1.
		if ((int)app.btl_short_cut_num >= 16)
		{
			this.btl_data_ini(app);
			for (i = (int)app.btl_ply_max; i < (int)app.btl_chr_max; i++)
			{
				this.btl_death_set(app, i, 1);
				app.btl_chr_flg[i] &= -33;
				app.btl_chr_flg3[i] &= -33;
			}
			app.btldeathTime = 0;
			shared_data.btl_scr_ofs_x = 0;
			shared_data.btl_scr_ofs_spd = 0;
			app.btl_pha = 5;
			this.btl_msg_log_clear(app);
			app.kibako_set_flg = false;
			app.kibako_open_flg = false;
			app.takara_num = 0;
			app.sftKeyChg2 = 0;
			app.get_gold_late2 = (app.get_exp_late = (app.get_gold_late = (app.get_exp_late2 = (app.get_gold_late2 = 1))));
		}
		app.sync_time = 80;
		app.command_ini_wait_time = 4;
		this.GSYS.res_unload_req_flg = 1;
		app.gamPha = 77;
		// Clears the full 960x640 screen to colour 0 before drawing the loading display.
		this.__setColor(app, 0);
		this._fillRect(0, 0, 960, 640);
		this.draw_now_loading(app, app.sysTim, this.icade_col_par_get());
	}

	/// <summary>
	/// Skips the entry slide when pha_btl_ini2 resolved the battle, and reuses the saved voice data
	/// on a retry.
	/// </summary>
	private void pha_btl_ini3(GameLib app)
	{
		int i;
		app.gamPha = KEY_DIR_20;
		if ((int)app.btl_short_cut_num < 16)
		{
			// Each party model is moved 5 units left and a transition back to its saved position
			// is requested, with a shared start wait of 8.
			app.btl_start_mov_wait = 8;
			for (i = 0; i < (int)app.btl_chr_max; i++)
			{
				if (i < (int)app.btl_ply_max)
				{
					if (this.GSYS.cobj_data_obj[(int)app.scr_hensu[269 + i]] != null)
					{
						Vector3 position = this.GSYS.cobj_data_obj[(int)app.scr_hensu[269 + i]].transform.position;
						this.GSYS.cobj_data_obj[(int)app.scr_hensu[269 + i]].transform.position = new Vector3(position.x - 5f, position.y, position.z);
						this.btl_chr_trans_req_set(app, i, position, 20f, (int)app.btl_start_mov_wait, 0);
					}
				}
			}
		}
		else
		{
			app.btl_start_mov_wait = 0;
		}
		if (app.btl_retry_flg == 0)
		{
			this.btl_voi_data_set(app, (int)app.scr_hensu[317]);
		}
		app.btl_in_voi_req_flg = false;
		// The entry voice request is raised only for a surprise attack.
		if (app.fuiuchi_flg)
		{
			app.btl_in_voi_req_flg = true;
		}
		app.btl_gcam_type = -1;
		app._up = new Vector3(0f, 1f, 0f);
		this.set_3d_camera(app, 0, 0, 0, 0);
		app.btl_start_mov = true;
		app.gcam_angle = 6f;
		app.gcam_angle_add = -0.01f;
		app.chr_move_flg = false;
		app.kp_ye_cam = new Vector3(0f, 0f, 0f);
		this.player_move_flg = 0;
		this.GSYS.btl_release_tex_flg2 = false;
		this.btl_chr_icade_reset(app);
		// The second Collect reclaims objects whose finalizers ran during
		// WaitForPendingFinalizers.
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();
		this.draw_now_loading(app, app.sysTim, this.icade_col_par_get());
		this.GSYS.res_unload_req_flg = 1;
		// The current bgm is saved in bk_bgm2 before the battle music replaces it.
		app.bk_bgm2 = shared_data.bgm_no;
		int num = this.btl_bgm_bos_tbl.GetLength(0);
		for (i = 0; i < num; i++)
		{
			if (this.btl_bgm_bos_tbl[i, 0] == (short)app.scr_hensu[317])
			{
				break;
			}
		}
		// i equals num only when no row matched the encounter id, which falls back to bgm 1.
		if (i < num)
		{
			this.bgm_req(app, (int)this.btl_bgm_bos_tbl[i, 1]);
			app.keep_bgm_no = (sbyte)this.btl_bgm_bos_tbl[i, 1];
		}
		else
		{
			this.bgm_req(app, 1);
			app.keep_bgm_no = 1;
		}
		app.now_loading_type = 0;
	}
}
