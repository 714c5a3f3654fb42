using System;
using UnityEngine;

// The values of the named constants the code uses. Each is fixed by a literal twin in the code
// (the same value written as a number where another place uses the name), except these, which
// have none and are guesses that keep the sequence they sit in: CON2_BTN3, CON2_FUT,
// CON2_GAMEOVER_BG, CON2_KAKINSHOP_FLG, CON2_KKN, CON2_MB, CON2_NAMEINPUT, CON2_NI,
// CON2_NODRAW_HALF_ALPHA, CON2_P, CON2_RSLT and CON2_SH (free bits of cptDrw), KEY_DIR_ASTER and
// KEY_DIR_MOVE (free bytes of sys_save), KEY_DIR_MAX (after KEY_DIR_ALL) and KEY_SENSOR_INIT (the
// ship's flag, beside the airship's scr_flg[58]).
public partial class gameSystem
{
	public const int CON2_BG = 0x00000001;
	public const int CON2_BG2 = 0x00000002;
	public const int CON2_BTN3 = 0x00200000;
	public const int CON2_EM = 0x10000000;
	public const int CON2_EM_P = 0x00002000;
	public const int CON2_FUT = 0x00000100;
	public const int CON2_GAMEOVER_BG = 0x01000000;
	public const int CON2_IM_P = 0x00000080;
	public const int CON2_KAKINSHOP_FLG = 0x00001000;
	public const int CON2_KKN = 0x00004000;
	public const int CON2_MB = 0x00040000;
	public const int CON2_MN = 0x00000020;
	public const int CON2_MS = 0x00000200;
	public const int CON2_MW = 0x00000008;
	public const int CON2_MX = 0x00000010;
	public const int CON2_NAMEINPUT = 0x00008000;
	public const int CON2_NI = 0x00000004;
	public const int CON2_NODRAW_HALF_ALPHA = 0x02000000;
	public const int CON2_P = 0x00000400;
	public const int CON2_RSLT = 0x00010000;
	public const int CON2_SH = 0x00000800;
	public const int DEF_KEY_MOVE = 0xC9;
	public const int GEN_CON2_CLRMSG = CON2_MW | CON2_MS;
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
	public const int KEY_DIR_ASTER = 47;
	public const int KEY_DIR_MAX = 61;
	public const int KEY_DIR_MENU = 44;
	public const int KEY_DIR_MOVE = 49;
	public const int KEY_DIR_SC_DN = 13;
	public const int KEY_LADDER = 24;
	public const int KEY_SENSOR_INIT = 57;
	public const int SYS_KEY_BUTTON_MOVE_END = 0x400;
	public const int SYS_KEY_BUTTON_OFF = 0x200;
}
