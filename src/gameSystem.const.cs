using System;
using UnityEngine;

public partial class gameSystem
{
	public const int CON2_BG = 0x00000001;	// 3.cs:2023 cptDrw |= 1 (menu top in phase 10)
	public const int CON2_BG2 = 0x00000002;	// inferred: cptDrw |= 2 each frame a sub-page is open (3.cs:1742) and after stat changes
	public const int CON2_BTN3 = 0x00200000;	// guess: free bit, no twin
	public const int CON2_EM = 0x10000000;	// 3.cs:189 mnuFlg 0x10000000 + genFlg vs 2.cs:252
	public const int CON2_EM_P = 0x00002000;	// skill use mnuFlg 0x2000 (3.cs:1472); EM_P|IM_P = 8320 (part24:31, gameSystem.cs:166)
	public const int CON2_FUT = 0x00000100;	// guess: free bit, no twin
	public const int CON2_GAMEOVER_BG = 0x01000000;	// guess: free bit, no twin
	public const int CON2_IM_P = 0x00000080;	// item use mnuFlg 0x80 (3.cs:155)
	public const int CON2_KAKINSHOP_FLG = 0x00001000;	// guess: 5.cs:62 kakin draw skipped on 0x1000
	public const int CON2_KKN = 0x00004000;	// guess: free bit, no twin
	public const int CON2_MB = 0x00040000;	// guess: free bit, no twin
	public const int CON2_MN = 0x00000020;	// 3.cs:122-124 mnuFlg = 0 clears cptDrw 0x20; 2.cs:149 ~1064
	public const int CON2_MS = 0x00000200;	// gameSystem.cs:3481 -521 = ~(MW|MS) on the effects that clear MW at 2.cs:84
	public const int CON2_MW = 0x00000008;	// 3.cs:1759/1954 cptDrw 8 off while a sub-page is open; gameSystem.cs:3481
	public const int CON2_MX = 0x00000010;	// sub-page open = mnuFlg KEY_DIR_2 (3.cs:1741/1955), drawn by menu_exec
	public const int CON2_NAMEINPUT = 0x00008000;	// guess: free bit, no twin
	public const int CON2_NI = 0x00000004;	// guess: free bit, no twin
	public const int CON2_NODRAW_HALF_ALPHA = 0x02000000;	// guess: free bit, no twin
	public const int CON2_P = 0x00000400;	// guess: 1024 sits with MW in 1064 (2.cs:149) and 5128 (gameSystem.cs:3532)
	public const int CON2_RSLT = 0x00010000;	// guess: free bit, no twin
	public const int CON2_SH = 0x00000800;	// guess: free bit, no twin
	public const int DEF_KEY_MOVE = 0xC9;	// joyCnt up|down|right|left = bits 0,3,6,7 (1225 = 0xC9|select)
	public const int GEN_CON2_CLRMSG = CON2_MW | CON2_MS;	// 520: gameSystem.cs:3481 cptDrw &= -521
	public const int KEY_DIR_11 = 25;
	public const int KEY_DIR_12 = 26;
	public const int KEY_DIR_13 = 27;
	public const int KEY_DIR_14 = 28;
	public const int KEY_DIR_15 = 29;
	public const int KEY_DIR_19 = 33;
	public const int KEY_DIR_20 = 34;
	public const int KEY_DIR_21 = 35;
	public const int KEY_DIR_22 = 36;
	public const int KEY_DIR_24 = 38;
	public const int KEY_DIR_25 = 39;
	public const int KEY_DIR_26 = 40;
	public const int KEY_DIR_27 = 41;
	public const int KEY_DIR_28 = 42;
	public const int KEY_DIR_3 = 17;
	public const int KEY_DIR_31 = 45;
	public const int KEY_DIR_4 = 18;
	public const int KEY_DIR_5 = 19;
	public const int KEY_DIR_7 = 21;
	public const int KEY_DIR_ALL = 60;
	public const int KEY_DIR_ANA_ALL = 50;
	public const int KEY_DIR_ANA_ALL2 = 51;
	public const int KEY_DIR_ANA_ALL3 = 52;
	public const int KEY_DIR_ASTER = 47;	// guess: free sys_save byte; ticket gacha msg next to SHARP 48 (5.cs:1066 vs 1083)
	public const int KEY_DIR_MAX = 61;	// guess: after KEY_DIR_ALL 60; 9.cs:615 stat column right of the x=10..60 arrow
	public const int KEY_DIR_MENU = 44;	// 8.cs:426-430 buttons 400 wide at m and 516 mirror about 480; 13.cs:562 line 480..524
	public const int KEY_DIR_MOVE = 49;	// guess: free sys_save byte next to the answer at [KEY_DIR_SHARP] (gameSystem.cs:705-711)
	public const int KEY_DIR_SC_DN = 13;
	public const int KEY_LADDER = 24;
	public const int KEY_SENSOR_INIT = 57;	// guess: ship flag, parallel of airship scr_flg[58] (gameSystem.cs:3947 vs 3960)
	public const int SYS_KEY_BUTTON_MOVE_END = 0x400;	// 3.cs:506-507 tested, then &= ~0x400
	public const int SYS_KEY_BUTTON_OFF = 0x200;	// 3.cs:490-491 tested, then &= ~0x200
}
