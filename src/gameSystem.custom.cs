using System;
using UnityEngine;

public partial class gameSystem
{
	private void addParaCustomEquip(GameLib app, int p1, int p2, int p3, int p4)
	{
		// pending: issue 7
	}

	private void del_have_wep_item_list(GameLib app, int p1, int p2)
	{
		// pending: issue 7
	}

	private void deleteMaterialItem(GameLib app)
	{
		// pending: issue 7
	}

	private int get_equ_wep_next_exp(GameLib app, int p1, int p2)
	{
		// pending: issue 7
		return default;
	}

	private int get_have_wep_atk(GameLib app, int p1, int p2)
	{
		// pending: issue 7
		return default;
	}

	private int get_have_wep_next_exp(GameLib app, short p1, int p2)
	{
		// pending: issue 7
		return default;
	}

	private CustomMaterial getClassCustomMaterial(int p0)
	{
		// pending: issue 7
		return default;
	}

	private CustomEquip getClassDestCustomEquip(int p0)
	{
		// pending: issue 7
		return default;
	}

	private CustomEquip getClassSourceCustomEquip(int p0)
	{
		// pending: issue 7
		return default;
	}

	private int getCntCustomEquip(int p0, int p1)
	{
		// pending: issue 7
		return default;
	}

	private int getItemNumHaveAmrList(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private int getItemNumHaveWepList(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private int getItemPara(GameLib app, int p1, int p2)
	{
		// pending: issue 7
		return default;
	}

	private int getItemRebirth(int p0, int p1)
	{
		// pending: issue 7
		return default;
	}

	private int getKeyCntMenuChrSel(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private int getNextItemNumCustomEquip(int p0)
	{
		// pending: issue 7
		return default;
	}

	private int getNowCtrlItemNumCustomEquip(int p0)
	{
		// pending: issue 7
		return default;
	}

	private int getParaNumHaveItem(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private int getSlotAddCustomEquip(int p0, int p1, int p2)
	{
		// pending: issue 7
		return default;
	}

	public static int getSlotTypeFromSlotTypeAddItem(int p0)
	{
		// pending: issue 7
		return default;
	}

	private int getSubSlotNumCustomEquip(GameLib app, int p1, int p2, bool p3)
	{
		// pending: issue 7
		return default;
	}

	private bool isActCustomEquip(GameLib app)
	{
		// pending: issue 7
		return default;
	}

	private bool isAfterCustomEquip(int p0)
	{
		// pending: issue 7
		return default;
	}

	private bool isGrayButtomCustomEquip(int p0, bool p1)
	{
		// pending: issue 7
		return default;
	}

	private bool isLockCustomEquip(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private bool isNextIdxCustomEquip(int p0)
	{
		// pending: issue 7
		return default;
	}

	private bool isThereMaterialCustomEquip(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private bool isThereTableCustomEquip(GameLib app, int p1)
	{
		// pending: issue 7
		return default;
	}

	private void menu_custom_init(GameLib app)
	{
		// pending: issue 7
	}

	private void setHaveWepList(GameLib app, int p1, int p2, int p3)
	{
		// pending: issue 7
	}

	private void setListMaterialCustomEquip(int p0, ref int p1, ref short[] p2, ref int[] p3)
	{
		// pending: issue 7
	}

	private void setupCustomEquip(GameLib app, int p1, int p2, int p3, bool p4)
	{
		// pending: issue 7
	}

	private void shop_menu_make(GameLib app, int p1, int p2)
	{
		// pending: issue 7
	}

	private void wep_list_set(GameLib app, int p1)
	{
		// pending: issue 7
	}

	private void wep_list_set2(GameLib app, int p1, short p2, int p3)
	{
		// pending: issue 7
	}

	private void wep_list_set3(GameLib app, int p1, short p2)
	{
		// pending: issue 7
	}

}
