using System;
using UnityEngine;

// The game's data tables in their plainest working form: the game's own data is not in the
// project, so each table holds a few entries of its own and plain placeholder rows where the
// code reads an index that has none. Each Japanese table has its English twin (e_...).
public partial class gameSystem
{
	// Areas (scr_hensu[260]): 0 Alden (town), 1 the world (world 1), 2 Mossy Cave, 3 Brightwater
	// (town), 29 the arena the menu's arena question warps to. Fields (scr_hensu[299],
	// the map loaded): 0 the world map, 1 Alden, 2 Mossy Cave, 3 Brightwater, 29 the arena.
	// Areas and fields 4-28 are placeholder rows.
	private const int AREA_MAX = KEY_DIR_15 + 1;
	private const int ITEM_TBL_MAX = 600;	// 0-99 items, 100-353 weapons, 354-423 armour, 424-572 crystals, 573-599 tickets
	private const int WEP_TBL_MAX = 254;
	private const int AMR_TBL_MAX = 70;
	private const int ACE_TBL_MAX = 149;

	// characters by id (scr_hensu[269 + party slot])
	private static string[] chr_name_tbl = { "レオン", "ミア", "ガント", "セラ", "ロッド", "アイビー" };
	private static string[] e_chr_name_tbl = { "Leon", "Mia", "Gant", "Sera", "Rod", "Ivy" };

	// a new game's characters: level (kept less one, shown + 1), max HP, max MP, STR,
	// VIT, INT, SPD, weapon, armour
	private static int[][] chr_init_tbl = {
		new int[] { 0, 60, 12, 10, 8, 5, 7, 100, 355 },
		new int[] { 0, 45, 24, 6, 6, 11, 9, 102, 354 },
		new int[] { 0, 80, 4, 13, 11, 3, 4, 103, 356 },
		new int[] { 0, 50, 20, 7, 7, 10, 8, 102, 354 },
		new int[] { 0, 55, 10, 9, 9, 6, 12, 101, 355 },
		new int[] { 0, 48, 26, 5, 6, 12, 10, 102, 354 },
	};

	// the new game's party (-1 an empty slot), gold and items: {item, count}
	private static int[] new_game_party_tbl = { 0, 1, -1, -1, -1 };
	private const int NEW_GAME_GOLD = 200;
	private static int[][] new_game_item_tbl = {
		new int[] { 0, 3 },
		new int[] { 2, 1 },
		new int[] { 424, 2 },
	};

	// where a new game starts: field, place, area, x, y (cells)
	private static int[] new_game_pos_tbl = { 1, 0, 0, 7, 8 };

	// items 0-3, weapons 100-103, armour 354-356, crystals 424-426, ticket 599: the rest are
	// placeholder rows
	private static string[] item_nam_src = { "やくそう", "上やくそう", "まほうの水", "けものよけの鈴", "いやしの霧", "鉄鉱石", "なめし革", "転生の石" };
	private static string[] e_item_nam_src = { "Herb", "Big Herb", "Magic Water", "Beast Bell", "Healing Mist", "Iron Ore", "Tanned Hide", "Rebirth Stone" };
	private static string[] wep_nam_src = { "ショートソード", "ロングソード", "かしの杖", "ハンドアックス" };
	private static string[] e_wep_nam_src = { "Short Sword", "Long Sword", "Oak Staff", "Hand Axe" };
	private static string[] amr_nam_src = { "布のローブ", "革のベスト", "くさりかたびら" };
	private static string[] e_amr_nam_src = { "Cloth Robe", "Leather Vest", "Chain Mail" };
	private static string[] ace_nam_src = { "火のクリスタル", "氷のクリスタル", "癒しのクリスタル" };
	private static string[] e_ace_nam_src = { "Fire Crystal", "Ice Crystal", "Healing Crystal" };
	private const int TICKET_ITEM = 599;
	private const string TICKET_NAM = "ドリームチケット";
	private const string E_TICKET_NAM = "Dream Ticket";
	private const string NO_ITEM_NAM = "-";

	// two lines per item
	private static string[] item_setumei_src = {
		"ＨＰを少し回復する。", "",
		"ＨＰを回復する。", "",
		"ＭＰを少し回復する。", "",
		"しばらく敵が寄ってこない。", "",
		"全員のＨＰを回復する。", "",
		"武器や防具の錬成に使う。", "",
		"防具の錬成に使う。", "",
		"武器を転生させる。", "",
	};
	private static string[] e_item_setumei_src = {
		"Restores a little HP.", "",
		"Restores HP.", "",
		"Restores a little MP.", "",
		"Keeps monsters away for a while.", "",
		"Restores the whole party's HP.", "",
		"Used to fortify weapons and armor.", "",
		"Used to fortify armor.", "",
		"Transmigrates a weapon.", "",
	};

	// item_dat_tbl rows: status (ITEM_STATUS bits; 16 usable, 4096 usable on the field),
	// element, effect (3.cs: 1-10 heal HP (7 the whole party), 11-16 heal MP, 41 keeps monsters away)
	private static int[][] item_dat_src = {
		new int[] { 16 | 4096, 0, 1 },
		new int[] { 16 | 4096, 0, 2 },
		new int[] { 16 | 4096, 0, 11 },
		new int[] { 16 | 4096, 0, 41 },
		new int[] { 16 | 4096, 0, 7 },
		new int[] { 0, 0, 0 },
		new int[] { 0, 0, 0 },
		new int[] { 0, 0, 0 },
	};
	public static int[] wep_str_tbl = new int[WEP_TBL_MAX];
	private static int[] wep_str_src = { 8, 15, 5, 12 };
	private static int[] wep_zoku_src = { 0, 0, 2, 0 };
	private static short[] amr_def_src = { 3, 6, 12 };
	// crystals: element, and ace_use_skill_type_tbl rows {skill type, level}
	private static int[] ace_zoku_src = { 1, 2, 3 };
	private static byte[][] ace_skill_src = {
		new byte[] { 1, 1 },
		new byte[] { 2, 1 },
		new byte[] { 3, 1 },
	};

	private static string[] map_str_src = tbl_pad(new string[] { "アルデンの町", "エルドマーク", "苔むした洞窟", "ブライトウォーター" }, "闘技場", NO_ITEM_NAM);
	private static string[] e_map_str_src = tbl_pad(new string[] { "Alden", "Eldmark", "Mossy Cave", "Brightwater" }, "Arena", NO_ITEM_NAM);

	// by area: escape target {field, x, y, world} (-1: no escape), the world map cell the town
	// warp lands on (0, 0: not a town), the same for the ship and the airship
	private static short[] no_escape = { -1, 0, 0, -1 };
	private static int[] no_jump_pos = { 0, 0 };
	private static short[][] map_escape_src = tbl_pad(new short[][] {
		no_escape,
		no_escape,
		new short[] { 0, 6, 5, 1 },
		no_escape,
	}, no_escape, no_escape);
	private int[][] map_jump_pos_tbl = tbl_pad(new int[][] {
		new int[] { 5, 3 },
		no_jump_pos,
		no_jump_pos,
		new int[] { 19, 11 },
	}, no_jump_pos, no_jump_pos);
	private int[][] ship_jump_pos_tbl = tbl_pad(new int[][] {
		new int[] { 2, 3 },
		no_jump_pos,
		no_jump_pos,
		new int[] { 19, 12 },
	}, no_jump_pos, no_jump_pos);
	private int[][] air_ship_jump_pos_tbl = tbl_pad(new int[][] {
		new int[] { 5, 3 },
		no_jump_pos,
		no_jump_pos,
		new int[] { 19, 11 },
	}, no_jump_pos, no_jump_pos);
	// by world: its towns (areas), in the order of the warp list
	private int[][] mini_map_town_point = {
		new int[] { },
		new int[] { 0, 3 },
	};

	// by field: area, music, steps between encounters (0: none); its encounter groups
	// (scr_hensu[317])
	private static int[][] map_info_tbl = tbl_pad(new int[][] {
		new int[] { 1, 2, 10 },
		new int[] { 0, 3, 0 },
		new int[] { 2, 4, 8 },
		new int[] { 3, 3, 0 },
	}, new int[] { KEY_DIR_15, 5, 0 }, new int[] { 0, 0, 0 });
	private static int[][] map_emy_src = tbl_pad(new int[][] {
		new int[] { 1, 2 },
		new int[] { },
		new int[] { 3, 4 },
		new int[] { },
	}, new int[] { }, new int[] { });
	// by field, the monsters standing on the map (a row of emy_pos_set_area each, at most 8):
	// {x, y (cells), group (scr_hensu[317]), the battle place (5-13) of each of the group's four
	// (-1 none)}; the cave's orc and its skeleton with a bat keep to the way in
	private static int[][][] map_emy_pos_src = tbl_pad(new int[][][] {
		new int[][] { },
		new int[][] { },
		new int[][] {
			new int[] { 8, 9, 4, 9, -1, -1, -1 },
			new int[] { 5, 9, 3, 5, 6, -1, -1 },
		},
		new int[][] { },
	}, new int[][] { }, new int[][] { });

	// by field, the event cells (map_eve, the stand-in script's events, gameSystem.script.cs):
	// {x, y (cells), event}
	private static int[][][] map_eve_src = tbl_pad(new int[][][] {
		new int[][] { },
		new int[][] {
			new int[] { 9, 3, EVE_SHOP_BUY },	// the shop counter before the house at (9, 2)
			new int[] { 10, 3, EVE_SHOP_SELL },
			new int[] { 6, 6, EVE_QUEST },	// a villager by the well
		},
		new int[][] {
			new int[] { 10, 1, EVE_SHRINE },	// the shrine at the end of the cave
		},
		new int[][] { },
	}, new int[][] {
		new int[] { 6, 16, EVE_EXCHANGE },	// the exchange booth
		new int[] { 9, 13, EVE_ARENA },	// the gate to the arena's battles
		new int[] { 5, 16, EVE_EXCHANGE_SELL },	// the booth's other cell
		new int[] { 10, 16, EVE_ARENA_EXIT },	// the way out, beside the way in
	}, new int[][] { });

	// By field, a character a cell: '.' ground, ',' floor, '#' wall, '~' water, '^' mountain,
	// 'h' house, 'w' well, a letter or '>' an entrance (map_worp_src).
	private static string[] town_cel_src = {
		"################",
		"#,,,,,,,,,,,,,,#",
		"#,,h,,,,,h,,,,,#",
		"#,,,,,,,,,,,,,,#",
		"#,,,,,,ww,,,,,,#",
		"#,,,,,,ww,,,,,,#",
		"#,,,,,,,,,,,,,,#",
		"#,,h,,,,,,,,h,,#",
		"#,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,#",
		"#######>>#######",
	};
	private static string[] room_cel_src = {
		"####################",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"#,,,,,,,,,,,,,,,,,,#",
		"####################",
	};
	private static string[][] map_cel_src = tbl_pad(new string[][] {
		new string[] {
			"~~~~~~~~~~~~~~~~~~~~~~~~",
			"~~....^^^^......~~~~~~~~",
			"~.......^^........~~~~~~",
			"~...A.............~~~~~~",
			"~.....C...........~~..~~",
			"~......~~~.........^...~",
			"~.....~~~~~......^^^...~",
			"~......~~.........^^...~",
			"~..................^...~",
			"~...........~~.........~",
			"~....^^.....~~~....B...~",
			"~...^^^..........~~....~",
			"~.................~~...~",
			"~~......~~~~..........~~",
			"~~~~~~~~~~~~~~~~~~~~~~~~",
		},
		town_cel_src,
		new string[] {
			"################",
			"#,,,,#,,,,,,,,,#",
			"#,##,#,######,,#",
			"#,#,,,,,,,,,,#,#",
			"#,#,######,#,#,#",
			"#,,,#,,,,#,#,,,#",
			"###,#,##,#,###,#",
			"#,,,#,,#,,,#,,,#",
			"#,######,###,###",
			"#,,,,,,,,,,,,,,#",
			"#######>########",
		},
		town_cel_src,
	}, room_cel_src, room_cel_src);
	private const string MAP_CEL_WALK = ".,ABC>";

	// by field, the entrances: {x, y, field, place, x, y, facing} (cells; facing 0 down, 1 left,
	// 2 right, 3 up)
	private static int[][][] map_worp_src = tbl_pad(new int[][][] {
		new int[][] {
			new int[] { 4, 3, 1, 0, 7, 9, 3 },
			new int[] { 6, 4, 2, 0, 7, 9, 3 },
			new int[] { 19, 10, 3, 0, 7, 9, 3 },
		},
		new int[][] {
			new int[] { 7, 10, 0, 0, 4, 4, 0 },
			new int[] { 8, 10, 0, 0, 4, 4, 0 },
		},
		new int[][] {
			new int[] { 7, 10, 0, 0, 6, 5, 0 },
		},
		new int[][] {
			new int[] { 7, 10, 0, 0, 19, 11, 0 },
			new int[] { 8, 10, 0, 0, 19, 11, 0 },
		},
	}, new int[][] { }, new int[][] { });

	// the prologue: the first scroll, then (from a script) the second, [colour index, text]
	private string[] prologue_str = {
		"遠い昔、世界は四つの精霊に守られていた。",
		"火と水、風と大地。",
		"精霊の力は人々の暮らしを支え、",
		"国々は長い平和の中にあった。",
		"だがある年、精霊の声がふいに途絶えた。",
		"作物は枯れ、海は荒れ、魔物が野にあふれた。",
		"アルデンの町に暮らす若者レオンは、",
		"ひとつの夢を見る。",
	};
	private string[] e_prologue_str = {
		"Long ago, four spirits watched over the world:",
		"fire and water, wind and earth.",
		"Their power kept the people's lives,",
		"and the lands knew a long peace.",
		"Then one year the spirits fell silent.",
		"Crops withered, the seas raged, and monsters roamed.",
		"In the town of Alden, a young man named Leon",
		"had a dream.",
	};
	private string[][] prologue2_str = {
		new string[] { "0", "精霊の声を取り戻すために、" },
		new string[] { "1", "旅が始まる。" },
	};
	private string[][] e_prologue2_str = {
		new string[] { "0", "To bring back the voices of the spirits," },
		new string[] { "1", "a journey begins." },
	};
	// by prologue, its pictures: {picture, from, for (genCnt / 2), x, y, mode (0: whole screen)}
	private int[][][] prologue_img_tbl = {
		new int[][] {
			new int[] { 40, 0, 160, 480, 320, 0 },
			new int[] { -1, 160, 0, 0, 0, 0 },
			new int[] { 41, 200, 220, 480, 320, 0 },
		},
	};
	private int[] col_tbl = { 0xffffff, 0xffff00, 0x00ffff, 0xff8899 };

	partial void field_tables_init()
	{
		int i;

		item_nam_tbl = item_str_tbl_make(item_nam_src, wep_nam_src, amr_nam_src, ace_nam_src, TICKET_NAM);
		e_item_nam_tbl = item_str_tbl_make(e_item_nam_src, e_wep_nam_src, e_amr_nam_src, e_ace_nam_src, E_TICKET_NAM);
		item_setumei_tbl = new string[ITEM_TBL_MAX * 2];
		e_item_setumei_tbl = new string[ITEM_TBL_MAX * 2];
		for (i = 0; i < item_setumei_tbl.Length; i++)
		{
			item_setumei_tbl[i] = i < item_setumei_src.Length ? item_setumei_src[i] : string.Empty;
			e_item_setumei_tbl[i] = i < e_item_setumei_src.Length ? e_item_setumei_src[i] : string.Empty;
		}
		item_dat_tbl = new int[ITEM_TBL_MAX][];
		amr_def_tbl = new short[AMR_TBL_MAX];
		ace_use_skill_type_tbl = new byte[ACE_TBL_MAX][];
		for (i = 0; i < ITEM_TBL_MAX; i++)
		{
			item_dat_tbl[i] = new int[3];
		}
		for (i = 0; i < ACE_TBL_MAX; i++)
		{
			ace_use_skill_type_tbl[i] = new byte[2];
		}
		for (i = 0; i < item_dat_src.Length; i++)
		{
			item_dat_tbl[i] = item_dat_src[i];
		}
		for (i = 0; i < wep_str_src.Length; i++)
		{
			item_dat_tbl[100 + i] = new int[] { (int)ITEM_STATUS.ITEM_STATUS_WP, wep_zoku_src[i], 0 };
			wep_str_tbl[i] = wep_str_src[i];
		}
		for (i = 0; i < amr_def_src.Length; i++)
		{
			item_dat_tbl[354 + i] = new int[] { (int)ITEM_STATUS.ITEM_STATUS_EQ_ANY, 0, 0 };
			amr_def_tbl[i] = amr_def_src[i];
		}
		for (i = 0; i < ace_skill_src.Length; i++)
		{
			item_dat_tbl[424 + i] = new int[] { (int)ITEM_STATUS.ITEM_STATUS_VARIETY_EQ1_2, ace_zoku_src[i], 0 };
			ace_use_skill_type_tbl[i] = ace_skill_src[i];
		}
		map_str = map_str_src;
		e_map_str = e_map_str_src;
		map_escape_tbl = map_escape_src;
	}

	// an area's or a field's table: its rows, then fill up to the arena's row, which is last
	private static T[] tbl_pad<T>(T[] rows, T arena, T fill)
	{
		T[] tbl;
		int i;

		tbl = new T[AREA_MAX];
		for (i = 0; i < AREA_MAX; i++)
		{
			tbl[i] = i < rows.Length ? rows[i] : fill;
		}
		tbl[AREA_MAX - 1] = arena;
		return tbl;
	}

	// the item names of all four ranges and the ticket, "-" where there is no item
	private string[] item_str_tbl_make(string[] items, string[] weapons, string[] armours, string[] crystals, string ticket)
	{
		string[] tbl;
		int i;

		tbl = new string[ITEM_TBL_MAX];
		for (i = 0; i < ITEM_TBL_MAX; i++)
		{
			tbl[i] = NO_ITEM_NAM;
		}
		Array.Copy(items, 0, tbl, 0, items.Length);
		Array.Copy(weapons, 0, tbl, 100, weapons.Length);
		Array.Copy(armours, 0, tbl, 354, armours.Length);
		Array.Copy(crystals, 0, tbl, 424, crystals.Length);
		tbl[TICKET_ITEM] = ticket;
		return tbl;
	}

	private string get_chr_name(GameLib app, int chr)
	{
		if (japan)
		{
			return chr_name_tbl[chr];
		}
		return e_chr_name_tbl[chr];
	}

	private string get_map_name(GameLib app, int area)
	{
		if (japan)
		{
			return map_str[area];
		}
		return e_map_str[area];
	}
}
