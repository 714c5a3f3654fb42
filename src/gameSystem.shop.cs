using System;
using UnityEngine;

// The paid shop (main-menu page 11, and the title's Review), drawn by 5.cs kakin_menu_draw: its
// top list, buying items with points in the item shop, the tower draws, buying points and
// restoring them at the store, the review page; the item shop itself (cock_wrt's CON2_SH
// screen); the points (kakin_hensu); sharing (6.cs twitter_ctrl).
public partial class gameSystem
{
	// the record the points are kept in
	private const int KAKIN_RECORD = 6;
	// the top list's entries: items, towers, buy points, refresh points, review
	private const int KAKIN_MENU_MAX = 5;
	// points can't be bought at or above this many (5.cs greys the entry)
	private const int KAKIN_BUY_LIMIT = 15000;
	// the towers: pages of gatya_category_tbl[GATYA_GRP, page] (5.cs reads row 1), rarities, tries
	// of the eleven-try, frames of the draw before its prize shows
	private const int GATYA_GRP = 1;
	private const int GATYA_TOWER_MAX = 3;
	private const int GATYA_RARE_MAX = 4;
	private const int GATYA_RENZOKU_NUM = 11;
	private const int GATYA_EFE_TIME = 30;
	// from this rarity name on (gatya_rare_str_tbl) a prize is worth sharing (6.cs modes 1-3)
	private const int GATYA_SHARE_RARE = 3;
	// the item shop: entries a page; a coin is worth this much gold
	private const int SHOP_PAGE_NUM = 6;
	private const int SHOP_COIN_RATE = 10;

	private string store_review_url = "https://store.example/apps/details?id=com.example.game";

	// yes and no, shown the other way round (5.cs reads them at 1 - i): Yes on top, so selAsk 0
	// is yes
	private string[] ask_str = { "いいえ", "は　い" };
	private string[] e_ask_str = { "No", "Yes" };

	// what the paid shop sells: item, price in points, (unread), how many a set, how many may be
	// held (2.cs: a set can be bought while fewer are held)
	public static int[,] kakin_item_para = {
		{ TICKET_ITEM, 30, 0, 1, 99 },
		{ 0, 10, 0, 5, 99 },
		{ 2, 20, 0, 3, 50 },
	};

	// an item's price in gold, -1 not sold (nor bought back); it sells for half
	private int[] item_price_tbl = item_price_tbl_make(new int[][] {
		new int[] { 0, 10 }, new int[] { 1, 50 }, new int[] { 2, 30 }, new int[] { 3, 20 },
		new int[] { 100, 100 }, new int[] { 101, 300 }, new int[] { 102, 80 }, new int[] { 103, 250 },
		new int[] { 354, 60 }, new int[] { 355, 150 }, new int[] { 356, 400 },
		new int[] { 424, 500 }, new int[] { 425, 500 }, new int[] { 426, 800 },
	});

	// the goods of the shops the game's scripts open (shop_no): 0 for gold, 1 for coins
	private int[][] shop_item_tbl = {
		new int[] { 0, 1, 2, 3, 100, 102, 354, 355 },
		new int[] { 424, 425, 426 },
	};

	// The towers by page (row GATYA_GRP; row 0 the same): category 2 the Dream Tower (tickets,
	// weapons), 1 the Crystal Tower (points, armour and crystals), 0 the Weapon Tower (points).
	// The tables below are by page too (5.cs's selOpt).
	private int[,] gatya_category_tbl = { { 2, 1, 0 }, { 2, 1, 0 } };
	// a try: tickets, (unread), points; [3] the Crystal Tower's points (5.cs reads it there)
	private int[] gatya_price_tbl = { 1, 150, 100, 150 };
	// eleven tries: tickets, the Weapon Tower's points, the Crystal Tower's points
	private int[] gatya_10_price_tbl = { 10, 1000, 1500 };
	// [0] the odds of each rarity (percent), [1] (unread), [2] the odds of each sub-slot level
	// (gatya_op_lv_tbl), [3] the Crystal Tower's rarity odds (5.cs reads them there)
	private int[][][] gatya_rare_tbl = {
		new int[][] { new int[] { 60, 30, 9, 1 }, new int[] { 50, 30, 15, 5 }, new int[] { 50, 30, 15, 5 } },
		new int[][] { new int[] { 60, 30, 9, 1 }, new int[] { 50, 30, 15, 5 }, new int[] { 50, 30, 15, 5 } },
		new int[][] { new int[] { 70, 25, 5 }, new int[] { 100, 0, 0 }, new int[] { 50, 35, 15 } },
		new int[][] { new int[] { 60, 30, 9, 1 }, new int[] { 50, 30, 15, 5 }, new int[] { 50, 30, 15, 5 } },
	};
	// a weapon won: its +ATK and its sub-slots by rarity, a sub-slot's levels
	private int[][] gatya_atk_tbl = { new int[] { 0, 2, 5, 10 }, new int[] { 0, 0, 0, 0 }, new int[] { 3, 6, 12, 20 } };
	private int[][] gatya_op_num_tbl = { new int[] { 0, 1, 1, 2 }, new int[] { 0, 0, 0, 0 }, new int[] { 1, 1, 2, 3 } };
	private int[][] gatya_op_lv_tbl = { new int[] { 1, 2, 3 }, new int[] { 1, 1, 1 }, new int[] { 1, 2, 4 } };
	// what each tower gives, by rarity
	private int[][][] gatya_item_tbl = {
		new int[][] { new int[] { 100, 102 }, new int[] { 101 }, new int[] { 103 }, new int[] { 101, 103 } },
		new int[][] { new int[] { 354, 424 }, new int[] { 355, 425 }, new int[] { 356 }, new int[] { 426 } },
		new int[][] { new int[] { 100, 102 }, new int[] { 101, 103 }, new int[] { 101 }, new int[] { 103 } },
	};

	// the Details page of each kind of tower
	private string[] gatya_help = {
		"【武器の塔】",
		"ＦＡＰを使って塔に挑戦し、武器を手に入れます。",
		"武器にはレア度に応じた強さ（ＡＴＫ）とサブスロットが付与されます。",
		"１１回挑戦は、１０回分のＦＡＰで挑戦できます。",
		"武器がいっぱいのときは挑戦できません。",
	};
	private string[] e_gatya_help = {
		"[Tower of Weapons]",
		"Use FRP to try the Tower and obtain a weapon.",
		"Weapons come with strength (ATK) and sub-slots by their rarity.",
		"Eleven tries cost the FRP of ten.",
		"You can't try while your weapons are full.",
	};
	private string[] gatya_ace_help = {
		"【結晶石の塔】",
		"ＦＡＰを使って塔に挑戦し、防具や結晶石を手に入れます。",
		"１１回挑戦は、１０回分のＦＡＰで挑戦できます。",
	};
	private string[] e_gatya_ace_help = {
		"[Tower of Crystals]",
		"Use FRP to try the Tower and obtain armor and Crystals.",
		"Eleven tries cost the FRP of ten.",
	};
	private string[] gatya_free_help = {
		"【夢の塔】",
		"ドリームチケットを使って塔に挑戦し、武器を手に入れます。",
		"ドリームチケット１０枚で１１回挑戦できます。",
		"武器がいっぱいのときは挑戦できません。",
	};
	private string[] e_gatya_free_help = {
		"[Tower of Dreams]",
		"Use Dream Tickets to try the Tower and obtain a weapon.",
		"10 Dream Tickets give 11 tries.",
		"You can't try while your weapons are full.",
	};

	// the game before the item shop, put back when its purchases are not kept
	private sbyte[] kakin_bak_flg;
	private int[] kakin_bak_hensu;
	private int[] kakin_bak_point;
	// the draw under way: frames of its effect, what each try gave (a stock entry, or an item)
	// and its rarity, how many tries, the prize shown
	private int gatya_wait;
	private int[] gatya_get_entry = new int[GATYA_RENZOKU_NUM];
	private int[] gatya_get_rare = new int[GATYA_RENZOKU_NUM];
	private int gatya_get_num;
	private int gatya_get_idx;
	// the item shop open: its shop_no; the quantity drums {x, y, w, h, number x, number y} by id
	private int shop_open_no;
	private int[][] dram_area_tbl = new int[DRAM_MAX][];

	private static int[] item_price_tbl_make(int[][] prices)
	{
		int[] tbl;
		int i;

		tbl = new int[ITEM_TBL_MAX];
		for (i = 0; i < tbl.Length; i++)
		{
			tbl[i] = -1;
		}
		for (i = 0; i < prices.Length; i++)
		{
			tbl[prices[i][0]] = prices[i][1];
		}
		return tbl;
	}

	partial void shop_tables_init()
	{
		gatya_rare_str_tbl = new string[] { "ノーマル", "レア", "ハイレア", "スーパーレア", "ウルトラレア" };
		e_gatya_rare_str_tbl = new string[] { "Normal", "Rare", "High Rare", "Super Rare", "Ultra Rare" };
		// the item shop's last question; the towers' answers (their question lines are 5.cs's own)
		menu_sel_str_tbl[KEY_DIR_4] = new string[] { "購入しますか？" };
		e_menu_sel_str_tbl[KEY_DIR_4] = new string[] { "Purchase?" };
		menu_sel_ans_str_tbl[KEY_DIR_4] = new string[] { "やめる", "購入する" };
		e_menu_sel_ans_str_tbl[KEY_DIR_4] = new string[] { "Cancel", "Purchase" };
		menu_sel_ans_str_tbl[KEY_DIR_ASTER] = new string[] { "やめる", "挑戦する" };
		e_menu_sel_ans_str_tbl[KEY_DIR_ASTER] = new string[] { "Cancel", "Try" };
		menu_sel_ans_str_tbl[KEY_DIR_SHARP] = menu_sel_ans_str_tbl[KEY_DIR_ASTER];
		e_menu_sel_ans_str_tbl[KEY_DIR_SHARP] = e_menu_sel_ans_str_tbl[KEY_DIR_ASTER];
		menu_sel_ans_str_tbl[KEY_DIR_26] = menu_sel_ans_str_tbl[KEY_DIR_ASTER];
		e_menu_sel_ans_str_tbl[KEY_DIR_26] = e_menu_sel_ans_str_tbl[KEY_DIR_ASTER];
	}

	// ---- the paid shop ----

	// Main-menu page 11: the shop over the menu (its screen is cock_wrt's CON2_KKN layer), on
	// its top list (the notice first, once).
	private void menu_kakin_init(GameLib app)
	{
		app.kakin_shop_flg = 1;
		app.mnuFlg |= CON2_KKN;
		app.menu_title = japan ? "ショップ" : "Shop";
		add_menu(kakin_chk_ctrl, menu_layer_draw, kakin_page_ret);
		kakin_top_back(app);
	}

	// A page drawn by its cock_wrt layer (CON2_KKN, CON2_SH) has nothing more to draw.
	private void menu_layer_draw(GameLib app)
	{
	}

	// the shop closes (cancel on its top list): the menu's top screen again
	private void kakin_page_ret(GameLib app)
	{
		app.kakin_shop_flg = 0;
		app.kakin_gatya_flg = 0;
		app.mnuFlg &= ~CON2_KKN;
		app.cptDrw &= ~CON2_KKN;
		menu_ret_cancel_flg = 0;
		menu_page_ret(app);
	}

	// The shop again after the save it asked for (3.cs brings it back with the entry grp):
	// the towers, the store (buy or refresh points), the review page, or the top list.
	private void kakin_sel_ctrl_init(GameLib app, int grp)
	{
		int point;

		app.mnuFlg = CON2_MN | KEY_DIR_2;
		app.scr_hensu[7] = 1;
		menu_kakin_init(app);
		if (grp == 1)
		{
			gatya_init(app);
		}
		else if (grp == 2)
		{
			if (Store.purchase())
			{
				kakin_point_update(app);
				dialog(app, japan ? "ＦＡＰを購入しました。" : "FRP purchased.");
			}
			else
			{
				dialog(app, japan ? "ＦＡＰの購入は完了しませんでした。" : "The purchase of FRP was not completed.");
			}
		}
		else if (grp == 3)
		{
			point = sint_get(app, app.kakin_hensu, 0);
			kakin_point_update(app);
			if (sint_get(app, app.kakin_hensu, 0) != point)
			{
				dialog(app, japan ? "ＦＡＰ情報を更新しました。" : "FRP data refreshed.");
			}
			else
			{
				dialog(app, japan ? "未反映のＦＡＰはありませんでした。" : "There was no new FRP.");
			}
		}
		else if (grp == 5)
		{
			kakin_web_view_open(app);
		}
	}

	// One frame of the shop: phase 81 (the title's Review) and the menu page call it.
	private void kakin_chk_ctrl(GameLib app)
	{
		if (app.selSys == 0)
		{
			kakin_top_ctrl(app);
		}
		else if (app.selGrp == 0)
		{
			kakin_buy_ctrl(app);
		}
		else if (app.selGrp == 1)
		{
			gatya_ctrl(app);
		}
		else if (app.selGrp == 2 || app.selGrp == 3)
		{
			kakin_store_ctrl(app);
		}
		else if (app.selGrp == 4)
		{
			kakin_web_view_ctrl(app);
		}
		else
		{
			kakin_review_ctrl(app);
		}
		// cancel is the shop's own but on its top list, where it closes the page (3.cs)
		menu_ret_cancel_flg = (app.kakin_shop_flg == 1 && app.selSys != 0) ? 1 : 0;
	}

	private void kakin_top_back(GameLib app)
	{
		app.selSys = 0;
		app.selItm = 0;
		sel_ctrl_init(app, 0, app.selGrp, KAKIN_MENU_MAX);
	}

	// A choice of two: keys 14 and 15 (a tap chooses), cur moved by move_keys.
	// The answer chosen, -1 none yet, -2 cancel.
	private int kakin_ans_ctrl(GameLib app, ref int cur, long move_keys)
	{
		int idx;

		if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			return -2;
		}
		idx = get_tap_key_idx(app.joyTrg, 14, 2);
		if ((app.joyCnt & 1225L) == 0 && idx >= 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			cur = idx;
			return idx;
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			return cur;
		}
		if ((app.joyTrg & move_keys) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			cur ^= 1;
		}
		return -1;
	}

	// the notice (once: sys_save[KEY_DIR_ASTER]), then the list (keys 14-18, a tap chooses)
	private void kakin_top_ctrl(GameLib app)
	{
		int idx;

		if (app.sys_save[KEY_DIR_ASTER] == 0)
		{
			if ((app.joyTrg & (_KEY_DIR_SELECT | 1L << 14)) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				app.sys_save[KEY_DIR_ASTER] = 1;
				data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
			}
			return;
		}
		idx = get_tap_key_idx(app.joyTrg, 14, KAKIN_MENU_MAX);
		if ((app.joyCnt & 1225L) == 0 && idx >= 0)
		{
			app.selGrp = idx;
			sel_ctrl_init(app, 0, idx, KAKIN_MENU_MAX);
			kakin_top_decide(app);
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			kakin_top_decide(app);
		}
		else
		{
			app.selGrp = sel_ctrl(app);
		}
	}

	private void kakin_top_decide(GameLib app)
	{
		// points can't be bought over the limit (the notice says so)
		if (app.selGrp == 2 && sint_get(app, app.kakin_hensu, 0) >= KAKIN_BUY_LIMIT)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.selAsk = 0;
		app.selItm = 0;
		if (app.selGrp == 1)
		{
			kakin_save_jump(app, 0);
			return;
		}
		app.selSys = 1;
		if (app.selGrp == 0)
		{
			kakin_bak_flg = (sbyte[])app.scr_flg.Clone();
			kakin_bak_hensu = (int[])app.scr_hensu.Clone();
			kakin_bak_point = (int[])app.kakin_hensu.Clone();
		}
		else if (app.selGrp == 4)
		{
			app.selGrp = 5;
		}
	}

	// To the save screen; once it closes 3.cs brings the shop back where it was (selEqu,
	// selUse, selSubMnu keep selSys, selGrp, selAsk) and kakin_sel_ctrl_init goes on.
	private void kakin_save_jump(GameLib app, int review)
	{
		app.selEqu = app.selSys;
		app.selUse = app.selGrp;
		app.selSubMnu = app.selAsk;
		if (review != 0)
		{
			app.review_flg = 1;
		}
		else
		{
			app.kakin_jump_flg = 1;
		}
		app.kakin_shop_flg = 3;
		menu_ret_cancel_flg = 0;
		kill_menu();
		menu_save_init(app);
	}

	// Buying items: the notice, then "Purchase items" (the item shop) or "Finish shopping";
	// what was bought is kept by a save (selItm 5), or all put back (selItm 6).
	private void kakin_buy_ctrl(GameLib app)
	{
		int ans;

		if (app.selItm == 0)
		{
			if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				kakin_top_back(app);
			}
			else if ((app.joyTrg & (_KEY_DIR_SELECT | 1L << 14)) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				app.selItm = 1;
				app.selAsk = 0;
			}
		}
		else if (app.selItm == 1)
		{
			ans = kakin_ans_ctrl(app, ref app.selAsk, 9L);
			if (ans == 0)
			{
				app.kakin_shop_flg = 2;
				app.selItm = 2;
				shop_open(app, (int)SHOP_MODE.SHOP_MODE_GKKN_BUY, 0);
			}
			else if (ans != -1)
			{
				if (sint_get(app, app.kakin_hensu, 0) != sint_get(app, kakin_bak_point, 0))
				{
					app.selItm = 5;
					app.selAsk = 0;
				}
				else
				{
					kakin_top_back(app);
				}
			}
		}
		else if (app.selItm == 5)
		{
			ans = kakin_ans_ctrl(app, ref app.selAsk, 9L);
			if (ans == 0)
			{
				data_idx_save_short(app, app.kakin_hensu, KAKIN_RECORD, 0, app.kakin_hensu.Length);
				kakin_point_update(app);
				kakin_save_jump(app, 0);
			}
			else if (ans == 1)
			{
				Array.Copy(kakin_bak_flg, app.scr_flg, kakin_bak_flg.Length);
				Array.Copy(kakin_bak_hensu, app.scr_hensu, kakin_bak_hensu.Length);
				Array.Copy(kakin_bak_point, app.kakin_hensu, kakin_bak_point.Length);
				app.selItm = 6;
			}
			else if (ans == -2)
			{
				app.selItm = 1;
			}
		}
		else if (app.selItm == 6)
		{
			if ((app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1 | 1L << 14)) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				app.selItm = 1;
				app.selAsk = 0;
			}
		}
	}

	// buying points (selGrp 2) or refreshing them (3): yes saves first, then the store
	private void kakin_store_ctrl(GameLib app)
	{
		int ans;

		ans = kakin_ans_ctrl(app, ref app.selAsk, 9L);
		if (ans == 0)
		{
			kakin_save_jump(app, 0);
		}
		else if (ans != -1)
		{
			kakin_top_back(app);
		}
	}

	// The review page: "Write a review" opens the store page (from the menu after a save),
	// "Return" goes back.
	private void kakin_review_ctrl(GameLib app)
	{
		int ans;

		ans = kakin_ans_ctrl(app, ref app.selAsk, 9L);
		if (ans == 0)
		{
			if (app.title_jump != 0)
			{
				kakin_web_view_open(app);
			}
			else
			{
				kakin_save_jump(app, 1);
			}
		}
		else if (ans != -1)
		{
			kakin_web_view_close(app);
		}
	}

	// the store page in the browser (the web stand-in), selGrp 4 its screen
	private void kakin_web_view_open(GameLib app)
	{
		app.selSys = 1;
		app.selGrp = 4;
		Application.OpenURL(store_review_url);
	}

	private void kakin_web_view_ctrl(GameLib app)
	{
		if ((app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1 | 1L << 14)) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			kakin_web_view_close(app);
		}
	}

	// back to the title (its menu set up anew), or to the shop's list
	private void kakin_web_view_close(GameLib app)
	{
		if (app.title_jump != 0)
		{
			app.gamPha = 6;
			return;
		}
		app.selGrp = 4;
		kakin_top_back(app);
	}

	// The store page's screen (selGrp 4): the page is open in the browser; Return (key 14).
	private void web_view_ctrl_draw(GameLib app)
	{
		window_draw(app, 6, 130, 948, 62, 4, 1, 100);
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		drawStringCenter(japan ? "ストアのページを開きました。" : "The store page has been opened.", 480, 146);
		draw_win_cur_area(app, 138, 320, 684, 80, KEY_DIR_2 | 0x4000, 4, 100, 14);
		__setColor(app, 0xffff00);
		drawString_sub(app, japan ? "戻る" : "Return", 480, 348, 9);
	}

	// ---- the points ----

	// Points change by add and are saved at once, as the title and the field do; then any the
	// store holds come in.
	private void kakin_point_add(GameLib app, int add)
	{
		sint_add(app, app.kakin_hensu, 0, add);
		data_idx_save_short(app, app.kakin_hensu, KAKIN_RECORD, 0, app.kakin_hensu.Length);
		kakin_point_update(app);
	}

	// Points bought at the store and not in the game yet are added and saved.
	private void kakin_point_update(GameLib app)
	{
		int add;

		add = Store.restore();
		if (add <= 0)
		{
			return;
		}
		sint_add(app, app.kakin_hensu, 0, add);
		data_idx_save_short(app, app.kakin_hensu, KAKIN_RECORD, 0, app.kakin_hensu.Length);
	}

	// ---- the towers ----

	// the tower list, on the first page
	private void gatya_init(GameLib app)
	{
		app.selSys = 1;
		app.selGrp = 1;
		app.selItm = 0;
		app.itemIdxSta = 0;
		app.selCurSubPos = 0;
		app.selBtl = 0;
		app.genFlg = 0;
		app.genCnt = 0;
		menu_flick_init(app);
		page_window_touch_init(app);
		gatya_page_set(app);
	}

	// the tower of the page shown: its tables' row, tickets (flag 1) or points (2), weapons
	// (mode 0) or armour and crystals (1)
	private void gatya_page_set(GameLib app)
	{
		int cat;

		app.selOpt = app.itemIdxSta;
		cat = gatya_category_tbl[GATYA_GRP, app.itemIdxSta];
		app.kakin_gatya_flg = cat == 2 ? 1 : 2;
		app.kakin_gatya_mode = cat == 1 ? 1 : 0;
	}

	// the tower screens by selItm: 0 the list, 1 and 9 the question, 5 the draw, 6 weapons
	// full, 3 Details, 4 the odds
	private void gatya_ctrl(GameLib app)
	{
		if (app.selItm == 1 || app.selItm == 9)
		{
			gatya_ask_ctrl(app);
		}
		else if (app.selItm == 5)
		{
			gatya_result_ctrl(app);
		}
		else if (app.selItm == 6 || app.selItm == 3)
		{
			if ((app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1 | 1L << 14)) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				app.selItm = 0;
			}
		}
		else if (app.selItm == 4)
		{
			gatya_odds_ctrl(app);
		}
		else
		{
			gatya_list_ctrl(app);
		}
	}

	// A slide to the page before (dir -1) or after (1) of max, going round at the ends.
	private void gatya_page_move(GameLib app, int dir, int max)
	{
		snd_req_sub(app, KEY_DIR_8, 1);
		if (dir < 0 && app.itemIdxSta > 0 || dir > 0 && app.itemIdxSta < max - 1)
		{
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = -dir;
		}
		else
		{
			menu_flick_set(app, dir < 0 ? max - 1 : 0, app.itemIdxSta, 1, 1);
		}
	}

	// The pages of max: a drag, the page tabs, the arrows (keys 12, 13). 0 when none of them
	// took the input, 2 on the frame a slide ends (on its page).
	private int gatya_page_ctrl(GameLib app, int max)
	{
		int res;

		res = menu_flick_chk(app, app.itemIdxSta, max - 1);
		if (res == 2)
		{
			menu_flick_set(app, 0, app.itemIdxSta, 1, 1);
		}
		else if (res == 3)
		{
			menu_flick_set(app, max - 1, app.itemIdxSta, 1, 1);
		}
		else if (res == 0)
		{
			res = page_window_touch_ctrl(app, 480, KEY_DIR_9, KEY_DIR_14, KEY_DIR_22, max, app.itemIdxSta);
			if (res > 0 && res - 1 != app.itemIdxSta)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				menu_flick_set(app, res - 1, app.itemIdxSta, 1, 0);
			}
			else if (res > 0)
			{
				page_window_touch_init(app);
			}
			else if ((app.joyTrg & _KEY_DIR_SC_UP) != 0)
			{
				gatya_page_move(app, -1, max);
				res = 1;
			}
			else if ((app.joyTrg & _KEY_DIR_SC_DN) != 0)
			{
				gatya_page_move(app, 1, max);
				res = 1;
			}
		}
		if (menu_flick_ctrl(app, ref app.itemIdxSta, 1) != 0)
		{
			if (app.menu_flick_jump_idx >= 0)
			{
				app.itemIdxSta = app.menu_flick_jump_idx;
				app.menu_flick_jump_idx = -1;
			}
			page_window_touch_init(app);
			return 2;
		}
		return res;
	}

	// The list: a tower a page; its two buttons (keys 14, 15: one try, eleven), the tabs above
	// (keys 16, 17: Details, the odds), the cursor over them (selCurSubPos 0, 1, 2 the tabs).
	private void gatya_list_ctrl(GameLib app)
	{
		int res;
		int idx;

		res = gatya_page_ctrl(app, GATYA_TOWER_MAX);
		if (res == 2)
		{
			gatya_page_set(app);
		}
		if (res != 0 || app.menu_pos_spd_x != 0)
		{
			return;
		}
		idx = get_tap_key_idx(app.joyTrg, 14, 4);
		if ((app.joyCnt & 1225L) == 0 && idx >= 0)
		{
			if (idx < 2)
			{
				app.selCurSubPos = idx;
			}
			else
			{
				app.selCurSubPos = 2;
				app.selBtl = idx - 2;
			}
			gatya_decide(app);
		}
		else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.kakin_gatya_flg = 0;
			app.kakin_gatya_mode = 0;
			app.itemIdxSta = 0;
			kakin_top_back(app);
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			gatya_decide(app);
		}
		else if ((app.joyTrg & 9L) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			app.selCurSubPos = (app.selCurSubPos + ((app.joyTrg & 1L) != 0 ? 2 : 1)) % 3;
		}
		else if ((app.joyTrg & 0xC0L) != 0)
		{
			if (app.selCurSubPos == 2)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selBtl ^= 1;
			}
			else
			{
				gatya_page_move(app, (app.joyTrg & 0x80L) != 0 ? -1 : 1, GATYA_TOWER_MAX);
			}
		}
	}

	private void gatya_decide(GameLib app)
	{
		snd_req_sub(app, KEY_DIR_9, 1);
		if (app.selCurSubPos != 2)
		{
			app.gatya_renzoku_flg = app.selCurSubPos;
			if (gatya_chk(app) != 0)
			{
				// the question: with tickets selItm 1 and genFlg, with points selItm 9 (5.cs)
				app.genFlg = app.kakin_gatya_flg == 1 ? 1 : 0;
				app.selItm = app.genFlg != 0 ? 1 : 9;
				app.selEqu = 0;
			}
		}
		else if (app.selBtl == 0)
		{
			app.selItm = 3;
		}
		else
		{
			gatya_odds_make(app);
			app.selItm = 4;
		}
	}

	private int gatya_num(GameLib app)
	{
		return app.gatya_renzoku_flg != 0 ? GATYA_RENZOKU_NUM : 1;
	}

	// tickets or points the try asks
	private int gatya_cost(GameLib app)
	{
		if (app.kakin_gatya_flg == 1)
		{
			return app.gatya_renzoku_flg != 0 ? gatya_10_price_tbl[0] : gatya_price_tbl[0];
		}
		if (app.kakin_gatya_mode == 0)
		{
			return app.gatya_renzoku_flg != 0 ? gatya_10_price_tbl[1] : gatya_price_tbl[app.selOpt];
		}
		return app.gatya_renzoku_flg != 0 ? gatya_10_price_tbl[2] : gatya_price_tbl[3];
	}

	// Nonzero: the try can be made. Refused with the weapons full (selItm 6) or without the
	// tickets or points (a message).
	private int gatya_chk(GameLib app)
	{
		if (app.kakin_gatya_mode == 0 && get_have_wep_num(app) + gatya_num(app) > get_now_wep_have_max(app))
		{
			app.selItm = 6;
			return 0;
		}
		if (app.kakin_gatya_flg == 1 && get_have_item_num(app, TICKET_ITEM, 0) < gatya_cost(app))
		{
			dialog(app, japan ? "ドリームチケットが足りません。" : "Not enough Dream Tickets.");
			return 0;
		}
		if (app.kakin_gatya_flg != 1 && sint_get(app, app.kakin_hensu, 0) < gatya_cost(app))
		{
			dialog(app, japan ? "ＦＡＰが足りません。" : "Not enough FRP.");
			return 0;
		}
		return 1;
	}

	// the question (selEqu: 0 cancel, 1 try)
	private void gatya_ask_ctrl(GameLib app)
	{
		int ans;

		ans = kakin_ans_ctrl(app, ref app.selEqu, 0xC0L);
		if (ans == 1)
		{
			gatya_exec(app);
		}
		else if (ans != -1)
		{
			app.selItm = 0;
			app.genFlg = 0;
		}
	}

	// The tries: paid, then each gives its prize; the draw shows them (selItm 5).
	private void gatya_exec(GameLib app)
	{
		int i;
		int ibs;

		if (app.kakin_gatya_flg == 1)
		{
			app.item_chk_cnt = gatya_cost(app);
			item_chk(app, TICKET_ITEM, 0);
		}
		else
		{
			kakin_point_add(app, -gatya_cost(app));
		}
		// the names of paid prizes start a rarity higher (5.cs)
		ibs = app.kakin_gatya_flg != 1 ? 1 : 0;
		gatya_get_num = gatya_num(app);
		app.gatya_rare_cnt = 0;
		for (i = 0; i < gatya_get_num; i++)
		{
			gatya_one(app, i);
			if (gatya_get_rare[i] + ibs >= GATYA_SHARE_RARE)
			{
				app.gatya_rare_cnt++;
			}
		}
		gatya_get_idx = 0;
		gatya_prize_set(app);
		app.selItm = 5;
		app.genFlg = 0;
		app.genCnt = 0;
		gatya_wait = 0;
	}

	// an entry of odds (percent) chosen at random
	private int gatya_roll(GameLib app, int[] odds)
	{
		int r;
		int i;

		r = srnd(app) % 100;
		for (i = 0; i < odds.Length - 1; i++)
		{
			r -= odds[i];
			if (r < 0)
			{
				break;
			}
		}
		return i;
	}

	// Try no: its rarity, an item of it; a weapon gets its +ATK and sub-slots (any crystal,
	// their levels rolled) and goes to the stock.
	private void gatya_one(GameLib app, int no)
	{
		int rare;
		int[] items;
		int item;
		int rec;
		int i;

		if (app.kakin_gatya_mode != 0)
		{
			rare = gatya_roll(app, gatya_rare_tbl[3][app.selOpt]);
		}
		else
		{
			rare = gatya_roll(app, gatya_rare_tbl[0][app.selOpt]);
		}
		items = gatya_item_tbl[app.selOpt][rare];
		item = items[srnd(app) % items.Length];
		gatya_get_rare[no] = rare;
		if (app.kakin_gatya_mode != 0)
		{
			item_chk(app, item, 1);
			gatya_get_entry[no] = item;
			return;
		}
		rec = wep_rec_new(app);
		set_wep_param(app, rec, 1, gatya_atk_tbl[app.selOpt][rare]);
		for (i = 0; i < gatya_op_num_tbl[app.selOpt][rare]; i++)
		{
			set_wep_param(app, rec, 10 + i, SLOT_TYPE_ANY);
			set_wep_param(app, rec, 2 + i, gatya_op_lv_tbl[app.selOpt][gatya_roll(app, gatya_rare_tbl[2][app.selOpt])]);
		}
		gatya_get_entry[no] = wep_stock_free(app);
		wep_stock_add(app, rec, item);
	}

	// The prize the draw shows, a try at a time: a weapon (its stock entry in selUse, its name
	// and +ATK), or an item (a line, generate_data[0] of them).
	private void gatya_prize_set(GameLib app)
	{
		int entry;

		entry = gatya_get_entry[gatya_get_idx];
		app.gatya_rare = gatya_get_rare[gatya_get_idx];
		if (app.kakin_gatya_mode != 0)
		{
			app.code_put_work_str[0] = japan ? item_nam_tbl[entry] : e_item_nam_tbl[entry];
			app.generate_data[0] = 1;
			return;
		}
		app.selUse = entry;
		app.code_put_work_str[0] = get_have_wep_name_code(app, entry, 0);
	}

	// The draw: its effect (genCnt 0: Skip, key 18), the prizes one by one (1), then
	// "continue?" (2, selPos: 0 no, 1 yes).
	private void gatya_result_ctrl(GameLib app)
	{
		int ans;

		if (app.genCnt == 0)
		{
			gatya_wait++;
			if (gatya_wait >= GATYA_EFE_TIME || (app.joyTrg & (_KEY_DIR_SELECT | 1L << 18)) != 0)
			{
				app.genCnt = 1;
			}
			return;
		}
		if (app.genCnt == 1)
		{
			if ((app.joyTrg & (_KEY_DIR_SELECT | 1L << 14)) == 0)
			{
				return;
			}
			snd_req_sub(app, KEY_DIR_9, 1);
			if (gatya_get_idx + 1 < gatya_get_num)
			{
				gatya_get_idx++;
				gatya_prize_set(app);
				return;
			}
			app.genCnt = 2;
			app.selPos = 0;
			gatya_share_req(app);
			return;
		}
		ans = kakin_ans_ctrl(app, ref app.selPos, 0xC0L);
		if (ans == 1 && gatya_chk(app) != 0)
		{
			gatya_exec(app);
		}
		else if (ans != -1)
		{
			if (app.selItm == 5)
			{
				app.selItm = 0;
			}
			app.genCnt = 0;
		}
	}

	// A prize worth sharing (6.cs modes 1, 2 by its rarity name; 3 for eleven tries) is offered
	// to share, when sharing is on (the menu's share button, sys_save[72]).
	private void gatya_share_req(GameLib app)
	{
		int rare;

		if (app.sys_save[72] == 0)
		{
			return;
		}
		rare = app.gatya_rare + (app.kakin_gatya_flg != 1 ? 1 : 0);
		if (gatya_get_num == 1 && rare >= GATYA_SHARE_RARE)
		{
			twitter_req(app, rare - GATYA_SHARE_RARE + 1);
		}
		else if (gatya_get_num > 1 && app.gatya_rare_cnt > 0)
		{
			twitter_req(app, 3);
		}
	}

	// The odds of the tower shown (selEqu keeps its page, itemIdxSta becomes the odds page):
	// how many items of each rarity (shop_price_list) and which (have_item_list: at rarity * 20,
	// or every 7th for the Crystal Tower, as 5.cs reads them).
	private void gatya_odds_make(GameLib app)
	{
		int i;
		int j;
		int pos;
		int[] items;
		int cat;

		app.selEqu = app.itemIdxSta;
		cat = gatya_category_tbl[GATYA_GRP, app.selEqu];
		pos = 0;
		for (i = 0; i < GATYA_RARE_MAX; i++)
		{
			items = gatya_item_tbl[app.selOpt][i];
			app.shop_price_list[i] = items.Length;
			for (j = 0; j < items.Length; j++)
			{
				if (cat == 1)
				{
					app.have_item_list[(pos + j) * 7] = (short)items[j];
				}
				else
				{
					app.have_item_list[i * KEY_DIR_6 + j] = (short)items[j];
				}
			}
			pos += items.Length;
		}
		app.mnuMax = cat == 1 ? 1 : 2;
		app.itemIdxSta = 0;
		menu_flick_init(app);
		page_window_touch_init(app);
	}

	private void gatya_odds_ctrl(GameLib app)
	{
		if (app.menu_pos_spd_x == 0 && (app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1)) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.itemIdxSta = app.selEqu;
			app.selItm = 0;
			menu_flick_init(app);
			page_window_touch_init(app);
			gatya_page_set(app);
			return;
		}
		if (app.mnuMax > 1 && gatya_page_ctrl(app, app.mnuMax) == 0 && (app.joyTrg & 0xC0L) != 0)
		{
			gatya_page_move(app, (app.joyTrg & 0x80L) != 0 ? -1 : 1, app.mnuMax);
		}
	}

	// ---- the item shop ----

	// Weapons: with no item, those in the stock; of item's kind, mode 0 all held (the stock and
	// those on), mode 1 those in the stock.
	private int get_have_wep_num(GameLib app, int item = 0, int mode = 0)
	{
		int e;
		int chr;
		int num;

		num = 0;
		for (e = 0; e < WEP_STOCK_MAX; e++)
		{
			if ((app.scr_hensu[1700 + e] >> 8) == 0)
			{
				continue;
			}
			if (item < (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON || (app.scr_hensu[1700 + e] & 255) + (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON == item)
			{
				num++;
			}
		}
		if (item >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON && mode == 0)
		{
			for (chr = 0; chr < CHR_MAX; chr++)
			{
				if (app.scr_hensu[514 + chr] == item)
				{
					num++;
				}
			}
		}
		return num;
	}

	// the weapons the stock holds
	private int get_now_wep_have_max(GameLib app)
	{
		return WEP_STOCK_MAX;
	}

	// The item shop over the menu (the screen is cock_wrt's CON2_SH layer): mode a SHOP_MODE,
	// shop_no the goods (shop_item_tbl) of a shop for gold or coins.
	private void shop_open(GameLib app, int mode, int shop_no)
	{
		app.shop_mode = mode;
		shop_open_no = shop_no;
		app.shop_sell_type = (mode == (int)SHOP_MODE.SHOP_MODE_SELL || mode == (int)SHOP_MODE.SBUY_MODE_SELL) ? 1 : 0;
		app.shop_sel_flg = 0;
		app.shop_all_price = 0;
		app.menu_csr = 0;
		app.menu_idx_start = 0;
		shop_list_make(app);
		menu_flick_init(app);
		page_window_touch_init(app);
		app.mnuFlg |= CON2_SH | KEY_DIR_2;
		add_menu(shop_ctrl, menu_layer_draw, shop_page_ret);
	}

	// The goods and their prices: the paid shop's (kakin_item_para), a shop's, or what is held
	// to sell (but weapons); the cursor kept on the list.
	private void shop_list_make(GameLib app)
	{
		int i;
		int item;
		int price;

		app.mnuMax = 0;
		if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY)
		{
			for (i = 0; i < kakin_item_para.GetLength(0); i++)
			{
				shop_list_add(app, kakin_item_para[i, 0], kakin_item_para[i, 1]);
			}
		}
		else if (app.shop_sell_type == 0)
		{
			for (i = 0; i < shop_item_tbl[shop_open_no].Length; i++)
			{
				item = shop_item_tbl[shop_open_no][i];
				price = item_price_tbl[item];
				if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY)
				{
					price /= SHOP_COIN_RATE;
				}
				shop_list_add(app, item, price);
			}
		}
		else
		{
			for (item = 0; item < (int)ITEM_NO_WORK.ITEM_NO_STOCK_MAX; item++)
			{
				if (item >= (int)ITEM_NO_WEAPON.ITEM_NO_B_WEAPON && item < (int)ITEM_NO_PROTECTOR.ITEM_NO_B_PROTECTOR || get_have_item_num(app, item, 1) <= 0)
				{
					continue;
				}
				price = item_price_tbl[item] / 2;
				if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL)
				{
					price /= SHOP_COIN_RATE;
				}
				shop_list_add(app, item, item_price_tbl[item] < 0 ? -1 : price);
			}
		}
		if (app.menu_csr >= app.mnuMax)
		{
			app.menu_csr = Math.Max(app.mnuMax - 1, 0);
		}
		app.menu_idx_start = app.menu_csr / SHOP_PAGE_NUM * SHOP_PAGE_NUM;
	}

	private void shop_list_add(GameLib app, int item, int price)
	{
		app.shop_item_list[app.mnuMax] = (short)item;
		app.shop_price_list[app.mnuMax] = price;
		app.shop_buy_num_list[app.mnuMax] = 0;
		app.menu_one_page_data[app.mnuMax] = japan ? item_nam_tbl[item] : e_item_nam_tbl[item];
		app.mnuMax++;
	}

	// The item shop by shop_sel_flg: 0 the list, 1 how many (the drum), 11 the last question,
	// 7-14 done.
	private void shop_ctrl(GameLib app)
	{
		if (app.shop_sel_flg == 0)
		{
			shop_list_ctrl(app);
		}
		else if (app.shop_sel_flg < 7)
		{
			shop_num_ctrl(app);
		}
		else if (app.shop_sel_flg == 11)
		{
			shop_ask_ctrl(app);
		}
		else if ((app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1 | 1L << (int)SYS_KEY.SYS_KEY_NEXT)) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.shop_sel_flg = 0;
			app.shop_all_price = 0;
			shop_list_make(app);
		}
		// cancel on the list closes the shop (3.cs), elsewhere it is the shop's own
		menu_ret_cancel_flg = app.shop_sel_flg != 0 ? 1 : 0;
	}

	// The list, 6 a page (menu_list_ctrl: keys 14-19 the cells); key 34 to the workshop (2.cs
	// draws it for the coin shops).
	private void shop_list_ctrl(GameLib app)
	{
		if ((app.joyTrg & _KEY_DIR_20) != 0 && (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL && app.shop_sell_type == 1))
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			kill_menu();
			setupPhaCustom(app, app.shop_mode, shop_open_no);
			// the menu flags kept for the way back (returnPhaCustom) still draw the shop
			changePhaCustom(app);
			app.mnuFlg &= ~CON2_SH;
			app.cptDrw &= ~CON2_SH;
			return;
		}
		if (menu_list_ctrl(app, ref app.menu_csr, ref app.menu_idx_start, app.mnuMax, SHOP_PAGE_NUM / 2, 2) != 0)
		{
			shop_item_decide(app);
		}
	}

	// the entry under the cursor, one at first; nothing if even one can't be had
	private void shop_item_decide(GameLib app)
	{
		if (app.mnuMax <= 0)
		{
			return;
		}
		app.shop_all_price = 0;
		app.shop_buy_num_list[app.menu_csr] = 0;
		if (app.shop_price_list[app.menu_csr] < 0 || shop_step_chk(app) == 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.itemIdxSta = 1;
		shop_num_set(app);
		app.shop_sel_flg = 1;
	}

	// how many of the item one step gives: a set of the paid shop's, otherwise one
	private int shop_set_num(GameLib app)
	{
		if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY)
		{
			return kakin_item_para[app.menu_csr, (int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_3];
		}
		return 1;
	}

	// Nonzero: one more step of the entry under the cursor can be had, as the shop's screen asks
	// (the money for it, the most that may be held, what there is to sell).
	private int shop_step_chk(GameLib app)
	{
		int csr;
		int item;
		int set;
		int price;
		int buy;

		csr = app.menu_csr;
		item = app.shop_item_list[csr];
		set = shop_set_num(app);
		price = app.shop_price_list[csr];
		buy = app.shop_buy_num_list[csr];
		if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_BUY)
		{
			if (sint_cmp(app, app.scr_hensu, 308, app.shop_all_price + price * set) < 0)
			{
				return 0;
			}
			if ((item_dat_tbl[item][0] & (int)ITEM_STATUS.ITEM_STATUS_WP) != 0)
			{
				return get_have_wep_num(app) + buy + set <= get_now_wep_have_max(app) ? 1 : 0;
			}
			return get_have_item_num(app, item, 0) + buy + set <= (int)ITM_HAVE_MAX.ITM_HAVE_MAX_NUM3 ? 1 : 0;
		}
		if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY)
		{
			if (sint_cmp2(app, app.scr_hensu, 255, (int)GAME_HENSU_2_E.EXCH_ITEM_CNT, app.shop_all_price + price * set) < 0)
			{
				return 0;
			}
			return get_have_item_num(app, item, 0) + buy + set <= (int)ITM_HAVE_MAX.ITM_HAVE_MAX_NUM3 ? 1 : 0;
		}
		if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY)
		{
			if (sint_get(app, app.kakin_hensu, 0) < app.shop_all_price + price)
			{
				return 0;
			}
			return get_have_item_num(app, item, 0) + buy < kakin_item_para[csr, (int)KAKIN_ITEM_PARA.KAKIN_ITEM_PARA_4] ? 1 : 0;
		}
		return get_have_item_num(app, item, 1) - (buy + set) >= 0 ? 1 : 0;
	}

	// the steps on the drum (itemIdxSta): the items and the price they come to
	private void shop_num_set(GameLib app)
	{
		app.shop_buy_num_list[app.menu_csr] = app.itemIdxSta * shop_set_num(app);
		app.shop_all_price = app.itemIdxSta * app.shop_price_list[app.menu_csr];
	}

	// How many: up/down (or the drum's rows, keys DRAM_KEY + 0, 2) a step, right/left ten; the
	// number itself (key DRAM_KEY + 1) or select asks; Cancel (key 14) goes back to the list.
	private void shop_num_ctrl(GameLib app)
	{
		int row;
		int add;
		int num;

		row = get_tap_key_idx(app.joyTrg, DRAM_KEY, 3);
		if ((app.joyTrg & (_KEY_DIR_SOFT1 | 1L << 14)) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.shop_buy_num_list[app.menu_csr] = 0;
			app.shop_all_price = 0;
			app.shop_sel_flg = 0;
			return;
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || row == 1)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.shop_sel_flg = 11;
			app.selAsk = 1;
			return;
		}
		add = 0;
		if ((app.joyTrg & 1L) != 0 || row == 0)
		{
			add = 1;
		}
		else if ((app.joyTrg & 8L) != 0 || row == 2)
		{
			add = -1;
		}
		else if ((app.joyTrg & 0x40L) != 0)
		{
			add = 10;
		}
		else if ((app.joyTrg & 0x80L) != 0)
		{
			add = -10;
		}
		num = app.itemIdxSta;
		for (; add > 0 && shop_step_chk(app) != 0; add--)
		{
			app.itemIdxSta++;
			shop_num_set(app);
		}
		for (; add < 0 && app.itemIdxSta > 1; add++)
		{
			app.itemIdxSta--;
			shop_num_set(app);
		}
		if (app.itemIdxSta != num)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
		}
	}

	// the last question (selAsk: 0 cancel, 1 yes): yes makes the deal, cancel goes back to the
	// drum
	private void shop_ask_ctrl(GameLib app)
	{
		int ans;

		ans = kakin_ans_ctrl(app, ref app.selAsk, 0xC0L);
		if (ans == 1)
		{
			shop_exec(app);
		}
		else if (ans != -1)
		{
			app.shop_sel_flg = 1;
		}
	}

	// The deal: gold, coins or points paid (or got) and the items got (or given); shop_sel_flg
	// the message of it (2.cs: 7, 14 bought, 13, 10 exchanged, 8 sold).
	private void shop_exec(GameLib app)
	{
		int item;
		int num;
		int i;

		item = app.shop_item_list[app.menu_csr];
		num = app.shop_buy_num_list[app.menu_csr];
		if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL || app.shop_mode == (int)SHOP_MODE.SBUY_MODE_SELL)
		{
			app.item_chk_cnt = num;
			item_chk(app, item, 0);
			if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_SELL)
			{
				sint_add(app, app.scr_hensu, 308, app.shop_all_price);
				app.shop_sel_flg = 8;
			}
			else
			{
				sint_add2(app, app.scr_hensu, 255, (int)GAME_HENSU_2_E.EXCH_ITEM_CNT, app.shop_all_price);
				app.shop_sel_flg = 10;
			}
			return;
		}
		if (app.shop_mode == (int)SHOP_MODE.SHOP_MODE_GKKN_BUY)
		{
			sint_add(app, app.kakin_hensu, 0, -app.shop_all_price);
			app.shop_sel_flg = 14;
		}
		else if (app.shop_mode == (int)SHOP_MODE.SBUY_MODE_BUY)
		{
			sint_add2(app, app.scr_hensu, 255, (int)GAME_HENSU_2_E.EXCH_ITEM_CNT, -app.shop_all_price);
			app.shop_sel_flg = 13;
		}
		else
		{
			sint_add(app, app.scr_hensu, 308, -app.shop_all_price);
			app.shop_sel_flg = 7;
		}
		for (i = 0; i < num; i++)
		{
			item_chk(app, item, 1);
		}
	}

	// the shop closes: back to the paid shop's "Purchase items" when it came from there
	private void shop_page_ret(GameLib app)
	{
		app.mnuFlg &= ~CON2_SH;
		app.cptDrw &= ~CON2_SH;
		app.shop_sel_flg = 0;
		menu_ret_cancel_flg = 0;
		kill_menu();
		if (app.kakin_shop_flg == 2)
		{
			app.kakin_shop_flg = 1;
			app.selItm = 1;
			app.selAsk = 0;
		}
	}

	// A quantity drum's window (x, y, w, h) and where the number under its cursor is drawn
	// (num_x its right end, num_y), by drum id.
	private void dram_area_set(int dram_id, int x, int y, int w, int h, int num_x, int num_y)
	{
		dram_area_tbl[dram_id] = new int[] { x, y, w, h, num_x, num_y };
	}

	// The drum of numbers from num_min up (num kept there), its window at x, y: num under the
	// cursor, the next above and the one before below, a row each over the drum's area, the rows
	// touch keys DRAM_KEY + 0..2; digits the widest number.
	private void dram_roll_item_draw(GameLib app, int dram_id, int x, int y, ref int num, int num_min, int digits)
	{
		int[] area;
		int row_h;
		int row;
		int n;
		int ry;

		if (num < num_min)
		{
			num = num_min;
		}
		area = dram_area_tbl[dram_id];
		row_h = area[3] / 3;
		window_draw(app, x, y, area[2], area[3], 1, 5, 100);
		for (row = 0; row < 3; row++)
		{
			n = num + 1 - row;
			ry = area[5] + (row - 1) * row_h;
			sys_key_req(DRAM_KEY + row, area[0], ry - row_h / 2, area[2], row_h, 1, 2);
			if (n < num_min)
			{
				continue;
			}
			__setColor(app, row == 1 ? 0xffff00 : 0x808080);
			draw_kazu_str_sub(app, n, 1, area[4] + digits * 12, ry - 12, 1, 8, 2);
		}
		__setColor(app, 0xffffff);
	}

	// ---- sharing ----

	// a share offer (6.cs twitter_ctrl, twitter_draw): 0 from the menu, 1-3 a tower's prize,
	// 4-7 the milestones
	private void twitter_req(GameLib app, int mode)
	{
		twitter_req_mode = mode;
		twitter_req_stat = 1;
		twitter_req_time = 0;
	}
}
