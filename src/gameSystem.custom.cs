using UnityEngine;

// Custom equipment (main-menu page 5, 7.cs/8.cs/9.cs/13.cs): the upgrade tables, the lists the
// page works on and the rules its steps ask for.
public partial class gameSystem
{
	// item numbers from here on are rebirths (row n - CUSTOM_REBIRTH_NUM of the rebirth table)
	private const int CUSTOM_REBIRTH_NUM = 10000;
	// the upgrades one item shows: keys keyStaCustomEquip + 1..3, their arrows + 5..7
	private const int CUSTOM_NEXT_MAX = 3;
	private const int WEP_EXP_STEP = 100;
	// materials (gameSystem.data.cs)
	private const int ITEM_IRON_ORE = 5;
	private const int ITEM_TANNED_HIDE = 6;
	private const int ITEM_REBIRTH_STONE = 7;
	// page 5's questions in menu_sel_str_tbl (8.cs)
	private const int CUSTOM_SEL_ARMOUR = 59;
	private const int CUSTOM_SEL_SLOT_ANS = 61;
	private const int CUSTOM_SEL_SLOT = 62;
	private const int CUSTOM_SEL_REBIRTH = 65;

	// The upgrade tables by kind (weapons, armour, rebirths): row i is item baseNum + i (a
	// rebirth: CUSTOM_REBIRTH_NUM + i), made from item baseNum + source (-1: not made; a
	// rebirth gives baseNum + rebirth), its extra slot of slotType (0: none).
	private CustomEquip[][] custom_equip_tbl;
	// what making the item of the same row uses up (null: nothing)
	private CustomMaterial[][] custom_material_tbl;
	// the upgrades of the item the page shows, in the order of its buttons
	private int[] custom_next_list = new int[CUSTOM_NEXT_MAX];

	partial void custom_tables_init()
	{
		custom_equip_tbl = new CustomEquip[][] {
			new CustomEquip[] {
				custom_row(100, -1, -1, 0),
				custom_row(100, 0, -1, SLOT_TYPE_ANY),
				custom_row(100, -1, -1, 0),
			},
			new CustomEquip[] {
				custom_row(354, -1, -1, 0),
				custom_row(354, 0, -1, 0),
				custom_row(354, 1, -1, 0),
			},
			new CustomEquip[] {
				custom_row(100, 2, 3, 0),
			},
		};
		custom_material_tbl = new CustomMaterial[][] {
			new CustomMaterial[] {
				null,
				custom_material(new int[] { ITEM_IRON_ORE }, new int[] { 2 }),
			},
			new CustomMaterial[] {
				null,
				custom_material(new int[] { ITEM_TANNED_HIDE }, new int[] { 2 }),
				custom_material(new int[] { ITEM_TANNED_HIDE, ITEM_IRON_ORE }, new int[] { 2, 3 }),
			},
			new CustomMaterial[] {
				custom_material(new int[] { ITEM_REBIRTH_STONE }, new int[] { 1 }),
			},
		};
		// the slot types the crystal list filters by (7.cs selUse), the crystals' elements
		wep_para_use_tbl = new int[] { SLOT_TYPE_ZOKU + 1, SLOT_TYPE_ZOKU + 2, SLOT_TYPE_ZOKU + 3 };
		custom_sel_str_set(KEY_DIR_19, "どのメンバーの武器を錬成しますか？", "Whose weapon will you fortify?", null, null);
		custom_sel_str_set(CUSTOM_SEL_ARMOUR, "所持している防具を錬成しますか？", "Fortify the armor you hold?", new string[] { "決定" }, new string[] { "OK" });
		custom_sel_str_set(KEY_DIR_20, "どのメンバーの武器のスロットを変更しますか？", "Change the slots of whose weapon?", null, null);
		custom_sel_str_set(KEY_DIR_MOVE, "どのメンバーの武器をお気に入りにしますか？", "Whose weapons will you mark as favorites?", null, null);
		custom_sel_str_set(USER_KEY_BUTTON_MAX, "錬成しますか？", "Fortify?", new string[] { "いいえ", "はい" }, new string[] { "No", "Yes" });
		custom_sel_str_set(CUSTOM_SEL_REBIRTH, "転生させますか？", "Transmigrate?", new string[] { "いいえ", "はい" }, new string[] { "No", "Yes" });
		custom_sel_str_set(CUSTOM_SEL_SLOT, "どのスロットに設定しますか？", "Set it in which slot?", null, null);
		custom_sel_str_set(KEY_DIR_23, "どのスロットの効果を削除しますか？", "Delete the effect of which slot?", null, null);
		custom_sel_str_set(CUSTOM_SEL_SLOT_ANS, null, null, new string[] { "スロット２", "スロット３", "スロット４" }, new string[] { "Slot 2", "Slot 3", "Slot 4" });
	}

	private static CustomEquip custom_row(int base_num, int source, int rebirth, int slot_type)
	{
		CustomEquip c;

		c = new CustomEquip();
		c.baseNum = base_num;
		c.source = source;
		c.rebirth = rebirth;
		c.slotType = slot_type;
		return c;
	}

	private static CustomMaterial custom_material(int[] num, int[] cnt)
	{
		CustomMaterial m;

		m = new CustomMaterial();
		m.num = num;
		m.cnt = cnt;
		return m;
	}

	// a question of page 5 (null: kept) and its answers
	private void custom_sel_str_set(int idx, string msg, string e_msg, string[] ans, string[] e_ans)
	{
		if (msg != null)
		{
			menu_sel_str_tbl[idx] = new string[] { msg };
			e_menu_sel_str_tbl[idx] = new string[] { e_msg };
		}
		if (ans != null)
		{
			menu_sel_ans_str_tbl[idx] = ans;
			e_menu_sel_ans_str_tbl[idx] = e_ans;
		}
	}

	// Page 5: the four kinds of work (two in the workshop preview, phase 201), the party as the
	// answers of the member questions.
	private void menu_custom_init(GameLib app)
	{
		int i;
		string[] names;
		string[] e_names;

		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 0;
		app.show_chr = 0;
		app.selGrp = 0;
		app.selEqu = 0;
		app.selSys = 0;
		app.selOpt = 0;
		app.selOptSta = 0;
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		keyStaMenuGrpSel = KEY_DIR_14;
		keyCntMenuGrpSel = 4;
		keyStaMenuChrSel = 14;
		keyStaCustomEquip = 14;
		keyCntMenuChrSel = getKeyCntMenuChrSel(app, app.selGrp);
		// no item shown yet (the slots' page, selEqu 2 too, shows none)
		nowCtrlCustomEquip = custom_row((int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON, -1, -1, 0);
		nextIdxCustomEquip = nowCtrlCustomEquip;
		names = new string[app.player_max];
		e_names = new string[app.player_max];
		for (i = 0; i < app.player_max; i++)
		{
			names[i] = chr_name_tbl[app.scr_hensu[269 + i]];
			e_names[i] = e_chr_name_tbl[app.scr_hensu[269 + i]];
		}
		custom_sel_str_set(KEY_DIR_19, null, null, names, e_names);
		custom_sel_str_set(KEY_DIR_20, null, null, names, e_names);
		custom_sel_str_set(KEY_DIR_MOVE, null, null, names, e_names);
		sel_ctrl_init(app, 1, app.show_chr, keyCntMenuChrSel);
		app.sub_cock_draw_cancel_flg = 1;
		app.menu_title = japan ? "カスタム" : "Custom";
		menu_flick_init(app);
		page_window_touch_init(app);
		add_menu(menu_custom_ctrl, menu_custom_draw, menu_custom_ret);
	}

	// the answers of a kind's member question: the party, armour one list for all
	private int getKeyCntMenuChrSel(GameLib app, int grp)
	{
		if (grp == 1)
		{
			return 1;
		}
		return app.player_max;
	}

	// The item shown at the centre of the page, its upgrades as the buttons beside it; as the
	// source (the item chosen from the list), it is the one the work is done on.
	private void setupCustomEquip(GameLib app, int item_num, int list_num, int chr, bool is_source)
	{
		int rec;
		int base_num;

		if (is_source)
		{
			selSourceItemNum = item_num;
			selSourceListNum = list_num;
			selSourceCharNum = chr;
			selSourceAtkLvAdd = 0;
			rec = getParaNumHaveItem(app, list_num);
			if (rec != -1)
			{
				selSourceAtkLvAdd = get_wep_param(app, rec, 1);
			}
		}
		base_num = (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON;
		if (item_num >= (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR)
		{
			base_num = (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR;
		}
		nowCtrlCustomEquip = custom_row(base_num, item_num - base_num, -1, 0);
		nextIdxCustomEquip = getClassSourceCustomEquip(item_num);
		if (nextIdxCustomEquip == null)
		{
			nextIdxCustomEquip = custom_row(base_num, -1, -1, 0);
		}
		keyCntCustomEquip = 1 + custom_next_list_make(item_num, custom_next_list);
		selIdxCustomEquip = 0;
		actSelBaseButtom = false;
	}

	// the upgrades of an item into list: their item numbers (rebirths from CUSTOM_REBIRTH_NUM)
	private int custom_next_list_make(int item_num, int[] list)
	{
		int kind;
		int i;
		int cnt;
		CustomEquip c;

		cnt = 0;
		for (kind = 0; kind < custom_equip_tbl.Length; kind++)
		{
			for (i = 0; i < custom_equip_tbl[kind].Length && cnt < CUSTOM_NEXT_MAX; i++)
			{
				c = custom_equip_tbl[kind][i];
				if (c.source != -1 && c.baseNum + c.source == item_num)
				{
					list[cnt] = c.rebirth != -1 ? CUSTOM_REBIRTH_NUM + i : c.baseNum + i;
					cnt++;
				}
			}
		}
		return cnt;
	}

	// the kind (weapon 0, armour 1, rebirth 2, none -1) of an item number, and its row
	private int custom_tbl_idx(int item_num, ref int kind)
	{
		kind = -1;
		if (item_num >= CUSTOM_REBIRTH_NUM)
		{
			kind = 2;
			return item_num - CUSTOM_REBIRTH_NUM;
		}
		if (item_num >= (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR && item_num < (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2)
		{
			kind = 1;
			return item_num - (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR;
		}
		if (item_num >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON && item_num < (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR)
		{
			kind = 0;
			return item_num - (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON;
		}
		return -1;
	}

	// the row of the table that makes an item (null: in no table)
	private CustomEquip getClassSourceCustomEquip(int item_num)
	{
		int kind;
		int idx;

		kind = -1;
		idx = custom_tbl_idx(item_num, ref kind);
		if (kind == -1 || idx >= custom_equip_tbl[kind].Length)
		{
			return null;
		}
		return custom_equip_tbl[kind][idx];
	}

	// a rebirth's row is read for the item it takes (source) as well as the one it gives: the
	// same row
	private CustomEquip getClassDestCustomEquip(int item_num)
	{
		return getClassSourceCustomEquip(item_num);
	}

	private CustomMaterial getClassCustomMaterial(int item_num)
	{
		int kind;
		int idx;

		kind = -1;
		idx = custom_tbl_idx(item_num, ref kind);
		if (kind == -1 || idx >= custom_material_tbl[kind].Length)
		{
			return null;
		}
		return custom_material_tbl[kind][idx];
	}

	// the upgrades from source to dest, back along the rows (0: dest isn't made from source)
	private int getCntCustomEquip(int source, int dest)
	{
		int cnt;
		int num;
		CustomEquip c;

		cnt = 0;
		num = dest;
		while (num != source)
		{
			c = getClassSourceCustomEquip(num);
			if (c == null || c.source == -1)
			{
				return 0;
			}
			num = c.baseNum + c.source;
			cnt++;
		}
		return cnt;
	}

	// what the upgrades from source to dest add to the first slot (type 0) and to the extra
	// slot of dest's slotType (type 1): a level an upgrade
	private int getSlotAddCustomEquip(int type, int source, int dest)
	{
		CustomEquip c;

		c = getClassSourceCustomEquip(dest);
		if (c == null || (type == 1 && c.slotType == 0))
		{
			return 0;
		}
		return getCntCustomEquip(source, dest);
	}

	// Which of slots 1-3 of a weapon record holds slot_type (0 for slot 1); make: else the first
	// empty one, given that type. -1: none.
	private int getSubSlotNumCustomEquip(GameLib app, int rec, int slot_type, bool make)
	{
		int i;

		for (i = 1; i < 4; i++)
		{
			if (get_wep_param(app, rec, 10 + i) == slot_type)
			{
				return i - 1;
			}
		}
		if (make)
		{
			for (i = 1; i < 4; i++)
			{
				if (get_wep_param(app, rec, 10 + i) == 0)
				{
					set_wep_param(app, rec, 10 + i, slot_type);
					return i - 1;
				}
			}
		}
		return -1;
	}

	private void addParaCustomEquip(GameLib app, int rec, int para, int add, int max)
	{
		int val;

		val = get_wep_param(app, rec, para) + add;
		if (val > max)
		{
			val = max;
		}
		set_wep_param(app, rec, para, val);
	}

	// the item a rebirth number gives, relative to base_num (-1: not a rebirth)
	private int getItemRebirth(int item_num, int base_num)
	{
		CustomEquip c;

		if (item_num < CUSTOM_REBIRTH_NUM)
		{
			return -1;
		}
		c = getClassSourceCustomEquip(item_num);
		if (c == null || c.rebirth == -1)
		{
			return -1;
		}
		return base_num + c.rebirth;
	}

	// an item's parameter from the tables: 0 its attack (weapons) or defence (armour)
	private int getItemPara(GameLib app, int item_num, int para)
	{
		if (item_num >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON && item_num < (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR)
		{
			return wep_str_tbl[item_num - (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON];
		}
		if (item_num >= (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR && item_num < (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2)
		{
			return amr_def_tbl[item_num - (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR];
		}
		return 0;
	}

	// button idx of the page: 0 the item shown, 1.. its upgrades (-1: none)
	private int getNowCtrlItemNumCustomEquip(int idx)
	{
		if (idx == 0)
		{
			return nowCtrlCustomEquip.baseNum + nowCtrlCustomEquip.source;
		}
		if (idx < keyCntCustomEquip)
		{
			return custom_next_list[idx - 1];
		}
		return -1;
	}

	// where arrow idx leads: 0 the item the one shown is made from, 1.. the upgrade of that
	// button (a rebirth: the item it gives)
	private int getNextItemNumCustomEquip(int idx)
	{
		int num;

		if (idx == 0)
		{
			return nextIdxCustomEquip.baseNum + nextIdxCustomEquip.source;
		}
		num = getNowCtrlItemNumCustomEquip(idx);
		if (num >= CUSTOM_REBIRTH_NUM)
		{
			num = getItemRebirth(num, nowCtrlCustomEquip.baseNum);
		}
		return num;
	}

	// whether upgrade button idx (0 the first) has upgrades of its own to go on to
	private bool isNextIdxCustomEquip(int idx)
	{
		int num;

		num = getNextItemNumCustomEquip(idx + 1);
		if (num < 0)
		{
			return false;
		}
		return custom_next_list_make(num, new int[CUSTOM_NEXT_MAX]) > 0;
	}

	// whether the source is made into item_num by one upgrade (only such can be done)
	private bool isAfterCustomEquip(int item_num)
	{
		CustomEquip c;

		c = getClassSourceCustomEquip(item_num);
		return c != null && c.source != -1 && c.baseNum + c.source == selSourceItemNum;
	}

	// a button (materials: their list) is grey when it can't be done from the source
	private bool isGrayButtomCustomEquip(int item_num, bool material)
	{
		if (!material && item_num == selSourceItemNum)
		{
			return false;
		}
		return !isAfterCustomEquip(item_num);
	}

	// the chosen upgrade can be done: its materials are held
	private bool isActCustomEquip(GameLib app)
	{
		return custom_material_have(app, selDestItemNum);
	}

	private bool custom_material_have(GameLib app, int item_num)
	{
		int i;
		CustomMaterial m;

		m = getClassCustomMaterial(item_num);
		if (m == null)
		{
			return true;
		}
		for (i = 0; i < m.num.Length; i++)
		{
			if (m.num[i] != -1 && get_have_item_num(app, m.num[i], 0) < m.cnt[i])
			{
				return false;
			}
		}
		return true;
	}

	// a favourite (locked) weapon is not worked on
	private bool isLockCustomEquip(GameLib app, int list_num)
	{
		return get_wep_param(app, getParaNumHaveItem(app, list_num), 14) != 0;
	}

	// whether the materials of one of an item's upgrades are held
	private bool isThereMaterialCustomEquip(GameLib app, int item_num)
	{
		int i;
		int cnt;
		int[] list;

		list = new int[CUSTOM_NEXT_MAX];
		cnt = custom_next_list_make(item_num, list);
		for (i = 0; i < cnt; i++)
		{
			if (custom_material_have(app, list[i]))
			{
				return true;
			}
		}
		return false;
	}

	// whether an item is in an upgrade table
	private bool isThereTableCustomEquip(GameLib app, int item_num)
	{
		return getClassSourceCustomEquip(item_num) != null;
	}

	// The materials of an upgrade as a list: the items, the counts it uses.
	private void setListMaterialCustomEquip(int item_num, ref int list_max, ref short[] list, ref int[] cnt_list)
	{
		int i;
		CustomMaterial m;

		list_max = 0;
		m = getClassCustomMaterial(item_num);
		if (m == null)
		{
			return;
		}
		for (i = 0; i < m.num.Length; i++)
		{
			if (m.num[i] != -1)
			{
				list[list_max] = (short)m.num[i];
				cnt_list[list_max] = m.cnt[i];
				list_max++;
			}
		}
	}

	// the materials of the upgrade done are used up
	private void deleteMaterialItem(GameLib app)
	{
		int i;
		CustomMaterial m;

		m = getClassCustomMaterial(selDestItemNum);
		if (m == null)
		{
			return;
		}
		for (i = 0; i < m.num.Length; i++)
		{
			if (m.num[i] != -1)
			{
				app.item_chk_cnt = m.cnt[i];
				item_chk(app, m.num[i], 0);
			}
		}
	}

	// A weapon list entry (150 + c: the one character c has equipped, else a stock entry): its
	// item number, its record.
	private int getItemNumHaveWepList(GameLib app, int list_num)
	{
		if (list_num >= 150)
		{
			return app.scr_hensu[514 + list_num - 150];
		}
		return (app.scr_hensu[1700 + list_num] & 0xff) + (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON;
	}

	// an armour list entry (9990 + c: the one character c wears, else the item)
	private int getItemNumHaveAmrList(GameLib app, int list_num)
	{
		if (list_num >= 9990)
		{
			return app.scr_hensu[522 + list_num - 9990];
		}
		return list_num;
	}

	// the weapon record of a list entry; armour has none (-1)
	private int getParaNumHaveItem(GameLib app, int list_num)
	{
		if (app.selGrp == 1)
		{
			return -1;
		}
		return getParaNumHaveWepList(app, list_num);
	}

	// the record of a weapon list entry (as getItemNumHaveWepList)
	private int getParaNumHaveWepList(GameLib app, int list_num)
	{
		if (list_num >= 150)
		{
			return app.scr_hensu[1694 + list_num - 150];
		}
		return (app.scr_hensu[1700 + list_num] >> 8) & 0xff;
	}

	private void setHaveWepList(GameLib app, int list_num, int wep_idx, int rec)
	{
		app.scr_hensu[1700 + list_num] = rec << 8 | wep_idx;
	}

	// the weapons page 5 lists for character chr: the one equipped, then the stock
	private void wep_list_set(GameLib app, int chr)
	{
		int i;

		app.have_item_list_max = 0;
		if (chr >= 0 && app.scr_hensu[514 + chr] >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON)
		{
			app.have_item_list[app.have_item_list_max++] = (short)(150 + chr);
		}
		for (i = 0; i < WEP_STOCK_MAX; i++)
		{
			if ((app.scr_hensu[1700 + i] >> 8) != 0)
			{
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	}

	// What can go into the slots of a weapon: the crystals held (of slot_type, 0 all), then 9999
	// to delete a slot's effect.
	private void wep_list_set2(GameLib app, int chr, short list_num, int slot_type)
	{
		int item;

		app.mnuMax = 0;
		for (item = (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2; item < (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX; item++)
		{
			if (get_have_item_num(app, item, 1) > 0 && (slot_type == 0 || getSlotTypeFromSlotTypeAddItem(item) == slot_type))
			{
				app.shop_item_list[app.mnuMax++] = (short)item;
			}
		}
		app.shop_item_list[app.mnuMax++] = 9999;
	}

	private void wep_list_set3(GameLib app, int chr, short list_num)
	{
		wep_list_set2(app, chr, list_num, 0);
	}

	// mode 0: stock entry list_num is emptied; mode 1: the stock is closed up
	private void del_have_wep_item_list(GameLib app, int list_num, int mode)
	{
		int i;
		int j;

		if (mode == 0)
		{
			app.scr_hensu[1700 + list_num] = 0;
			return;
		}
		j = 0;
		for (i = 0; i < WEP_STOCK_MAX; i++)
		{
			if ((app.scr_hensu[1700 + i] >> 8) != 0)
			{
				app.scr_hensu[1700 + j] = app.scr_hensu[1700 + i];
				j++;
			}
		}
		for (; j < WEP_STOCK_MAX; j++)
		{
			app.scr_hensu[1700 + j] = 0;
		}
	}

	// the slot type a crystal sets in a weapon slot: its element's (-1: not a crystal)
	public static int getSlotTypeFromSlotTypeAddItem(int item)
	{
		if (item < (int)ITEM_NO_EQUIP.ITEM_NO_V_EQUIP1_2 || item >= (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX)
		{
			return -1;
		}
		return SLOT_TYPE_ZOKU + item_dat_tbl[item][1];
	}

	// what a listed weapon's +level adds to its ATK (every caller asks for mode 2)
	private int get_have_wep_atk(GameLib app, int list_num, int mode)
	{
		return get_wep_param(app, getParaNumHaveWepList(app, list_num), 1);
	}

	// the experience the next level of character chr's weapon takes, add_lv levels on
	private int get_equ_wep_next_exp(GameLib app, int chr, int add_lv)
	{
		return get_have_wep_next_exp(app, (short)(150 + chr), add_lv);
	}

	// the same for a stock weapon
	private int get_have_wep_next_exp(GameLib app, short list_num, int add_lv)
	{
		return (get_wep_param(app, getParaNumHaveWepList(app, list_num), 1) + add_lv + 1) * WEP_EXP_STEP;
	}

	// the shop the workshop preview was started from, back (shop.cs)
	private void shop_menu_make(GameLib app, int mode, int shop_no)
	{
		shop_open(app, mode, shop_no);
	}

}
