/*
 * Holds the game's table fields: the analytics question and the intro message with their labels,
 * each in Japanese and again in English under an e_ name, and the loading-stage rows; every field
 * here without a value stays null until assigned.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// The analytics question, one string per line, in the same order as its English text in
	/// e_analytics_qes_msg_str.
	/// </summary>
	private string[] analytics_qes_msg_str = {
		"このゲームは改善のため",
		"プレイ状況の統計を送ることができます。",
		"送信してもよろしいですか？",
		"個人を特定する情報は送りません。",
		"詳しくは次のページをご覧ください。",
	};
	/// <summary>
	/// The answer labels in the order of the sys_save answer that analytics_setting reads: 0 send,
	/// 1 don't.
	/// </summary>
	private string[] analytics_qes_str = { "送信する", "送信しない" };
	private int[][] bt_map_kousei_dat;
	private int[] bup00_ptn;
	private int[] bup01_ptn;
	private int[] bup02_ptn;
	private int[] bup03_ptn;
	private int[] bup04_ptn;
	private int[] charBusupPosion;
	private string[] e_analytics_qes_msg_str = {
		"To improve this game,",
		"it can send statistics about how it is played.",
		"May it send them?",
		"Nothing that identifies you is sent.",
		"The page below tells more.",
	};
	private string[] e_analytics_qes_str = { "Send", "Don't send" };
	private SetumeiWinTbl[] e_JpnSetumeiWinTbl;
	private string[] e_shokai_msg_str = {
		"Welcome",
		"",
		"Set out into a world of swords and magic.",
		"Tap the screen or press select to go on.",
		"The button at the lower right opens the menu.",
	};
	private int[] e_tougijyou_level_tbl;
	// loading stages a row walks one a frame (get_res_mode); 4 ends the row
	private sbyte[][] get_res_mode_tbl = {
		new sbyte[] { 1, 2, 3, 7, 9, 4 },
		new sbyte[] { 1, 2, 8, 7, 9, 4 },
	};
	private SetumeiWinTbl[] JpnSetumeiWinTbl;
	private int[] kumo03_ptn;
	private int[][][] map_emy_bonus_tbl;
	private int[] map_escape_ex_idx_tbl;
	private int[][] map_escape_ex_tbl;
	private string[][] pre_response_tbl;
	/// <summary>
	/// The Japanese intro, line for line with e_shokai_msg_str.
	/// </summary>
	private string[] shokai_msg_str = {
		"ようこそ",
		"",
		"剣と魔法の世界へ出発しましょう。",
		"画面をタップするか決定キーで進みます。",
		"メニューは右下のボタンで開きます。",
	};
	private int[] sys01_ptn;
	private int[] title_new_ptn;
	private int[] tougijyou_level_tbl;
	private SetumeiWinCtrl[] workSetumeiWinCtrl;
	private int[] zoku_name_tbl;
}
