// Named values the first commit uses as `(int)ENUM.NAME`. Where a literal twin in the code fixes a
// value it is given; the others keep the order they sit in and say so.
public partial class gameSystem
{
	public enum SHOP_MODE
	{
		SHOP_MODE_BUY = 0,
		SHOP_MODE_SELL = 1,
		SBUY_MODE_BUY = 4,
		SBUY_MODE_SELL = 7,
		SHOP_MODE_GKKN_BUY = 8,
	}

	public enum SYS_KEY
	{
		SYS_KEY_UP1 = 12,
		SYS_KEY_DOWN1 = 13,
		SYS_KEY_NEXT = 14,
		SYS_KEY_SELECT_FINISH = 21,	// 2.cs:319 "to all-use" button; bit 21 sets max_use_mode 1 (3.cs:233, 1436)
		SYS_KEY_SELECT_USER1 = 20,	// 2.cs:337 "to single-use" button; bit 20 sets max_use_mode 0 (3.cs:233, 1433)
	}

	public enum KAKIN_ITEM_PARA
	{
		KAKIN_ITEM_PARA_3 = 3,
		KAKIN_ITEM_PARA_4 = 4,
	}

	public enum GAME_HENSU_2_E
	{
		AUT_REGEN03 = 39,	// scr_hensu[KEY_DIR_25 + genFlg - 1] at 3.cs:205 vs 2.cs:275
		EXCH_ITEM_CNT = 1233,
	}

	public enum ITEM_USE_MODE
	{
		ITEM_USE_MODE_IZM1 = 1,
		ITEM_USE_MODE_IZM2 = 2,
		ITEM_USE_MODE_IZM3 = 5,	// skill, one target: caster frame (2.cs:195)
		ITEM_USE_MODE_IZM4 = 6,	// skill, whole party: caster frame + yes/no (3.cs:1518, 1723)
		ITEM_USE_MODE_IZM5 = 2,	// item, whole party: yes/no like mode 6 (3.cs:269 vs 1518); same value as IZM2
	}

	public enum WINDOW_PARTS
	{
		WP_WHITE = 0,	// guess: keeps its place; also a font size at 2.cs:207
		WP_WHITE_I = 1,	// guess: keeps its place
		WP_SYS1 = 2,	// button base, as qOut = 2 at 2.cs:645/862
		WP_SYS2 = 39,	// item_list_draw2 x: 2 columns of 451+430 centred, as 10.cs:777 (69) and 8.cs:157 (86)
		SYS_BTL_SKILL_WP_R = 256,	// cursor frame, mode 11, as 9.cs:599
		SYS_BAT_ZKN_WP = 16384,	// selected bit with qIn 4, as 11.cs:72-73
	}

	public enum MENU_SEL_STR
	{
		MENU_SEL_STR_36 = 36,
		MENU_SEL_STR_56 = 56,
		MENU_SEL_STR_57 = 57,
		MENU_SEL_STR_63 = 63,
	}

	public enum GAME_PHASE
	{
		GAME_PHASE_MAIN = 13,	// map phase, case 13 (gameSystem.cs:3469)
		GAME_PHASE_DEM = 10,	// the other field phase tested with 13 (gameSystem.cs:68)
		GAME_PHASE_BTL = 34,	// battle, case 34 = KEY_DIR_20 (3.cs:1753)
	}

	public enum ITEM_STATUS
	{
		ITEM_STATUS_WP = 1,	// weapon: part24:801 & 1 -> ATK
		ITEM_STATUS_EQ_ANY = 2,	// armour: part24:727 & 3 -> ATK/DEF
		ITEM_STATUS_VARIETY_EQ1_2 = 4,	// guess: crystals show an equipped count, so one of 260 (4|256)
		ITEM_STATUS_AMFP_LIMIT = 4,	// AMFP|AMFPHP = 260 (2.cs:948 vs part24:915); split kept in order
		ITEM_STATUS_AMFPHP_LIMIT = 256,
	}

	public enum VALUE_MAX
	{
		VALUE_MAX_100 = 100,
	}

	public enum STAT_GAGE
	{
		STAT_GAGE_4 = 4,
	}

	public enum BTL_PHA
	{
		BTL_AC_IN,	// guess: no twin, keeps its place (0 = btl_pha at battle start, gameSystem2.cs:799)
		BTL_SLP_IN,	// guess: no twin, keeps its place
	}

	public enum FONT_SIZE
	{
		FONT_SIZE_18 = 18,
	}

	public enum ITEM_NO_EQUIP
	{
		ITEM_NO_V_EQUIP1_2 = 424,	// first crystal id (10.cs:206, part24:458)
	}

	public enum ITEM_NO_PROTECTOR
	{
		ITEM_NO_B_PROTECTOR = 354,
	}

	public enum ITEM_NO_WEAPON
	{
		ITEM_NO_B_WEAPON = 100,
	}

	public enum ITEM_NO_WORK
	{
		ITEM_NO_STOCK_MAX = 573,	// part24:421/427 (720 + n below 573, 600 + n - 573 above)
	}

	public enum ITM_HAVE_MAX
	{
		ITM_HAVE_MAX_NUM3 = 99,	// part24:230 greys a buy at held + pending >= 99
	}

	public enum Item_EX_Work4
	{
		ITEM_EX_WORK_4_1 = 41,	// guess: item effect 41 (KEY_DIR_27, repel, 3.cs:631), the no-target item
	}

	public enum MBC_IDX
	{
		MBC_IDX_PT_END = 100,	// guess: above the two-digit character numbers of 13.cs:1191
	}

	public enum V_ARRANGE_CHR
	{
		V_ARRANGE_CHR_NON = 9999,	// 3.cs:202-204 selEqu = 9999 once genCnt == selOpt
	}
}
