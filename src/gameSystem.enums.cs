// Named values the code uses as `(int)ENUM.NAME`. Each is fixed by a literal twin in the code (the
// same value written as a number where another place uses the name), except these, which have
// none and are guesses that keep the place they sit in: WP_WHITE and WP_WHITE_I, the split of 260
// into ITEM_STATUS_AMFP_LIMIT and ITEM_STATUS_AMFPHP_LIMIT (and ITEM_STATUS_VARIETY_EQ1_2 as one
// of its bits), BTL_AC_IN and BTL_SLP_IN, ITEM_EX_WORK_4_1 and MBC_IDX_PT_END.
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
		SYS_KEY_SELECT_FINISH = 21,	// the "to all-use" button; sets max_use_mode 1
		SYS_KEY_SELECT_USER1 = 20,	// the "to single-use" button; sets max_use_mode 0
	}

	public enum KAKIN_ITEM_PARA
	{
		KAKIN_ITEM_PARA_3 = 3,
		KAKIN_ITEM_PARA_4 = 4,
	}

	public enum GAME_HENSU_2_E
	{
		AUT_REGEN03 = 39,	// the first auto-recovery gauge, scr_hensu[KEY_DIR_25]
		EXCH_ITEM_CNT = 1233,
	}

	public enum ITEM_USE_MODE
	{
		ITEM_USE_MODE_IZM1 = 1,
		ITEM_USE_MODE_IZM2 = 2,
		ITEM_USE_MODE_IZM3 = 5,	// skill, one target
		ITEM_USE_MODE_IZM4 = 6,	// skill, whole party
		ITEM_USE_MODE_IZM5 = 2,	// item, whole party: the same value as IZM2
	}

	public enum WINDOW_PARTS
	{
		WP_WHITE = 0,
		WP_WHITE_I = 1,
		WP_SYS1 = 2,	// button base
		WP_SYS2 = 39,	// the x of item_list_draw2's two columns
		SYS_BTL_SKILL_WP_R = 256,	// cursor frame
		SYS_BAT_ZKN_WP = 16384,	// the selected button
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
		GAME_PHASE_MAIN = 13,	// the map
		GAME_PHASE_DEM = 10,	// the other field phase
		GAME_PHASE_BTL = 34,	// the battle
	}

	public enum ITEM_STATUS
	{
		ITEM_STATUS_WP = 1,	// weapon: ATK
		ITEM_STATUS_EQ_ANY = 2,	// armour: ATK/DEF
		ITEM_STATUS_VARIETY_EQ1_2 = 4,	// crystals: an equipped count
		ITEM_STATUS_AMFP_LIMIT = 4,	// with AMFPHP 260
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
		BTL_AC_IN,	// btl_pha at the battle's start
		BTL_SLP_IN,
	}

	public enum FONT_SIZE
	{
		FONT_SIZE_18 = 18,
	}

	public enum ITEM_NO_EQUIP
	{
		ITEM_NO_V_EQUIP1_2 = 424,	// the first crystal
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
		ITEM_NO_STOCK_MAX = 573,	// counts at scr_flg[720 + n] below it, at 600 + n - 573 above
	}

	public enum ITM_HAVE_MAX
	{
		ITM_HAVE_MAX_NUM3 = 99,	// a buy is greyed at held + pending >= 99
	}

	public enum Item_EX_Work4
	{
		ITEM_EX_WORK_4_1 = 41,	// item effect 41 (repel), the no-target item
	}

	public enum MBC_IDX
	{
		MBC_IDX_PT_END = 100,	// above the two-digit character numbers
	}

	public enum V_ARRANGE_CHR
	{
		V_ARRANGE_CHR_NON = 9999,	// selEqu once genCnt == selOpt
	}
}
