/*
 * Runs three jobs for the game: a dialog that asks the player to share progress as a tweet,
 * step-by-step map loading, and downloading extra data files. The dialog is a state machine in
 * twitter_req_stat. Each call to twitter_ctrl advances it and twitter_draw renders it. Choosing to
 * tweet awards points, may record a flag in sys_save, and opens a tweet intent URL built by
 * twitter_url_req; daily_chk limits the general share bonus to once per day.
 * coroutine_map_res_read spreads map setup over many frames. The download coroutines fetch a
 * header file and then a body file, reporting through data_download_end_flg and
 * data_download_progress_add, which down_file_write and ver_file_write set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class gameSystem {
    /// <summary>
    /// Key codes and masks used below: KEY_DIR_29 and KEY_DIR_30 are passed to analytics_send_idx
    /// as indices, and SYS_KEY_BUTTON_ON is passed to data_idx_save when sys_save is written.
    /// </summary>
    public const int KEY_DIR_SC_UP = 0x00c;
    public const int KEY_DIR_1 = 0x00f;
    public const int KEY_DIR_2 = 0x010;
    public const int KEY_DIR_6 = 0x014;
    public const int KEY_DIR_8 = 0x016;
    public const int KEY_DIR_9 = 0x017;
    public const int KEY_DIR_10 = 0x018;
    public const int KEY_DIR_16 = 0x01e;
    public const int KEY_DIR_17 = 0x01f;
    public const int KEY_DIR_18 = 0x020;
    public const int KEY_DIR_23 = 0x025;
    public const int KEY_DIR_29 = 0x02b;
    public const int KEY_DIR_30 = 0x02c;
    public const int KEY_DIR_SHARP = 0x030;
    public const int KEY_DIR_ANA_ALL4 = 0x035;
    /// <summary>
    /// These two are bit masks, not indices: twitter_ctrl ANDs them with app.joyTrg to detect a
    /// fresh press.
    /// </summary>
    public const long _KEY_DIR_SELECT = 0x00000400;
    public const long _KEY_DIR_SOFT1 = 0x00000100;
    public const int SYS_KEY_BUTTON_ON = 0x100;
    public const int USER_KEY_BUTTON_MAX = 0x040;
    public const int KEY_ALL_WORK_IDX = 0x078;

    /// <summary>
    /// Pixel size of the drawing area; coroutine_map_res_read divides these by the 60-pixel map
    /// cell, rounding up, to get how many cells cover the screen.
    /// </summary>
    private int screen_width;
    private int screen_height;
    /// <summary>
    /// Map-loading phase: when it is 1 on entry, coroutine_map_res_read reloads images and fonts;
    /// the coroutine sets it to 2 once that part is passed and to 0 when loading finishes.
    /// </summary>
    public sbyte coroutine_pha = 0;

	private string sdcard_path;						 // SDカードパス
	private string mem_path;						// メモリパス

	private string dl_fname;						// DL接頭辞

	/// <summary>
	/// Value 1 makes downloads use sdcard_path; any other value uses mem_path.
	/// </summary>
	private byte storage_mode;							// ストレージモード 0:内蔵 1:SD
	private short data_download_idx = 0;				// データダウンロードindex
	/// <summary>
	/// Result code shared by the download coroutines and the two write helpers: 1 after a
	/// successful write, 2 after a network error or a version file that is not 16 bytes, 3 after a
	/// failed write; the coroutines clear it to 0 between stages.
	/// </summary>
	private short data_download_end_flg = 0;			// ダウンロード完了フラグ
	private short data_download_progress_add = 0;		// ダウンロードプログレス

    /// <summary>
    /// Selects the dialog text and reward: 0 for the general share prompt, 1 or 2 for a single item
    /// result, 3 for a count of rare results, 4 to 7 for four damage tiers.
    /// </summary>
    private int twitter_req_mode;						// ツイッター起動モード
    /// <summary>
    /// 0 idle, 1 window opening, 2 waiting for a choice.
    /// </summary>
    private int twitter_req_stat = 0;					// ツイッターステータス
    /// <summary>
    /// Counts twitter_ctrl calls during state 1; at 5 the window reaches full size and state 2
    /// begins.
    /// </summary>
    private int twitter_req_time;						// ツイッター待ち時間
    /// <summary>
    /// 0 is the cancel button and 1 the tweet button, matching str_tbl in twitter_draw.
    /// </summary>
    private int twitter_sel_idx = 0;					// ツイッター選択肢

    private static SHARED_DATA shared_data;

    /// <summary>
    /// Order of file numbers to download; data_download_idx is the position in it.
    /// </summary>
    private short[] data_download_tbl;
	/// <summary>
	/// Per file number, which split part comes next; data_download_sub_tbl[file, part] turns it
	/// into the part number used in file names.
	/// </summary>
	private short[] data_download_sub_idx;
	private short[,] data_download_sub_tbl;
    /// <summary>
    /// Indexed by the map index in scr_hensu[260]; an entry whose first value is not 9999 makes map
    /// loading clear scr_hensu[268].
    /// </summary>
    private short[][] map_escape_tbl;
    /// <summary>
    /// Per file number, how many parts it is split into; a value above 1 switches
    /// coroutine_data_download to split naming.
    /// </summary>
    private short[] sub_download_file_tbl;
    /// <summary>
    /// Per file number, the extension of an unsplit body file.
    /// </summary>
    private string[] download_file_ext_tbl;
    /// <summary>
    /// Item names read at twitter_req_mode + 2, so modes 1 and 2 read entries 3 and 4; the e_ table
    /// holds the English text.
    /// </summary>
    private string[] gatya_rare_str_tbl;
    private string[] e_gatya_rare_str_tbl;

    /// <summary>
    /// When true, Japanese text, Japanese script files and the Japanese share link are used;
    /// otherwise English.
    /// </summary>
    public static bool japan;

    /// <summary>
    /// Map names indexed by scr_hensu[260], used in the share text.
    /// </summary>
    static private string[] map_str;
    static private string[] e_map_str;

    //ツイッター処理
    private void twitter_ctrl(GameLib app) {
        // push marks a direct press on one of the two buttons; end_flg becomes 1 to close the
        // dialog and 2 to close and tweet.
        int push = 0;
        int end_flg = 0;
        string result;
        // Damage amounts and point rewards for modes 4 to 7, indexed by mode - 4; kingaku uses
        // full-width digits for the Japanese text.
        string[] kingaku = {"１０００００００","５０００００００","１００００００００","２００００００００"};
        string[] e_kingaku = {"10000000","50000000","100000000","200000000"};
        int[] kakin_add_pt = {5,10,15,20};

        //メニュー外ではキー表示を止める
        if (app.mnuFlg == 0) {
            shared_data.key_spr_not_draw = 1;
        }

        switch (twitter_req_stat) {
        case 1:
            // The window opens over five calls, and twitter_draw scales it by twitter_req_time.
            twitter_req_time += 1;
            if (twitter_req_time >= 5)
                twitter_req_stat = 2;
            break;
        case 2:
            // A direct button press counts only when none of the keys in the joyCnt mask are held;
            // get_sc_key_idx turns the pressed bit into the button index, and push then acts like
            // Select.
            if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 49152L) != 0) {
                twitter_sel_idx = get_sc_key_idx(app.joyTrg & 49152L);
                push = 1;
            }

            // Soft key 1 closes without tweeting, whichever button is highlighted.
            if ((app.joyTrg & _KEY_DIR_SOFT1) != 0) {        //ソフト１
                snd_req_sub(app, 23, 1);
                end_flg = 1;
            } else if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || push == 1) {    //Select
                // Select or a direct press closes the dialog; only the tweet button, index 1, goes
                // on to post.
                snd_req_sub(app, 23, 1);
                end_flg = 1;
                if (twitter_sel_idx != 0) {        //ツイッター
                    end_flg = 2;
                }
            } else if ((app.joyCnt & 192L) != 0) {        //上、下
                // Up or down toggles between the two buttons: (0+1)&1 = 1 and (1+1)&1 = 0.
                snd_req_sub(app, 22, 1);
                twitter_sel_idx = (twitter_sel_idx + 1) & 1;
            }

            if (end_flg >= 1) {
                // Returning to 0 stops this state machine and makes twitter_draw draw nothing.
                twitter_req_stat = 0;
                // Restores the key sprites hidden on entry, again only outside the menu.
                if (app.mnuFlg == 0) {
                    shared_data.key_spr_not_draw = 0;
                }

                if (end_flg == 2) {
                    if (twitter_req_mode == 0) {
                        // daily_chk with mode 1 also stores today's date, so the 10 points come at
                        // most once per calendar day, while analytics and the tweet happen every
                        // time.
                        if (daily_chk(app, 1) != 0) {
                            kakin_point_add(app, 10);
                        }
                        analytics_send_idx(app, KEY_DIR_29, 1);

                        if (japan) {
                            // The map name is taken from map_str at the current map index
                            // scr_hensu[260].
                            result = string.Format("【フェアリーエレメンツ】ただいま{0}を冒険中！", map_str[app.scr_hensu[260]]);
                            twitter_url_req(app, result, "皆もKEMCOの超豪華『無料』ファンタジーRPG「フェアリーエレメンツ」で遊ぼう！ #PRIRITEC #フェアリーエレメンツ ");
                        } else {
                            result = string.Format("Now playing {0}!", e_map_str[app.scr_hensu[260]]);
                            twitter_url_req(app, result, "Play PRIRITEC's FREE fantasy RPG 'Fairy Elements'! #PRIRITEC #Fairy Elements ");
                        }

                    } else if (twitter_req_mode == 1 || twitter_req_mode == 2) {
                        analytics_send_idx(app, KEY_DIR_30, 1);
                        // Modes 1 and 2 award 10 points on every tweet, with no daily limit.
                        kakin_point_add(app, 10);

                        if (japan) {
                            // twitter_req_mode - 1 + 2 + 1 equals mode + 2: mode 1 reads entry 3
                            // and mode 2 reads entry 4.
                            result = string.Format("【フェアリーエレメンツ】塔への挑戦で{0}を獲得したよ！",gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
                            twitter_url_req(app, result, "皆もKEMCOの超豪華『無料』ファンタジーRPG「フェアリーエレメンツ」で遊ぼう！ #PRIRITEC #フェアリーエレメンツ ");
                        } else {
                            result = string.Format("Gained {0} in a Tower!", e_gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
                            twitter_url_req(app, result, "Play PRIRITEC's FREE fantasy RPG 'Fairy Elements'! #PRIRITEC #Fairy Elements ");
                        }

                    } else if (twitter_req_mode == 3) {
                        // The reward scales with the count: 3 rare results give 30 points, the
                        // same figure twitter_draw shows.
                        kakin_point_add(app, 10 * app.gatya_rare_cnt);

                        if (japan) {
                            result = string.Format("【フェアリーエレメンツ】塔への挑戦でSUPER RARE以上が{0}回当たったよ！", get_str_large_num(app, app.gatya_rare_cnt, 1));
                            twitter_url_req(app, result, "皆もKEMCOの超豪華『無料』ファンタジーRPG「フェアリーエレメンツ」で遊ぼう！ #PRIRITEC #フェアリーエレメンツ ");
                        } else {
                            result = string.Format("Gained precious items {0} times!", get_str_large_num(app, app.gatya_rare_cnt, 1));
                            twitter_url_req(app, result, "Play PRIRITEC's FREE fantasy RPG 'Fairy Elements'! #PRIRITEC #Fairy Elements ");
                        }

                    } else if (twitter_req_mode >= 4 && twitter_req_mode <= 7) {
                        // scr_flg[223] to [226] get 2 when the tweet is sent and 0 on cancel;
                        // example: mode 6 sets scr_flg[225], adds 15 points, and sets
                        // sys_save[79].
                        app.scr_flg[223 + twitter_req_mode - 4] = 2;
                        kakin_point_add(app, kakin_add_pt[twitter_req_mode - 4]);

                        // Marks this tier in sys_save[77] to [80] and writes sys_save at once with
                        // data_idx_save.
                        app.sys_save[77 + twitter_req_mode - 4] = 1;
                        data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);

                        if (japan) {
                            result = string.Format("【フェアリーエレメンツ】億千万の帰郷で受付嬢に{0}のダメージを与えたよ！", kingaku[twitter_req_mode - 4]);
                            twitter_url_req(app, result, "皆もKEMCOの超豪華『無料』ファンタジーRPG「フェアリーエレメンツ」で遊ぼう！ #PRIRITEC #フェアリーエレメンツ ");
                        } else {
                            result = string.Format("{0} damage against Maidame Curie in Infinite Homecoming!", e_kingaku[twitter_req_mode - 4]);
                            twitter_url_req(app, result, "Play PRIRITEC's FREE fantasy RPG 'Fairy Elements'! #PRIRITEC #Fairy Elements ");
                        }
                    }

                } else {
                    if (twitter_req_mode >= 4 && twitter_req_mode <= 7) {
                        // On cancel the tier flag is set to 0 instead of 2.
                        app.scr_flg[223 + twitter_req_mode - 4] = 0;
                    }
                }

            }
            break;
        }
        // Runs after every state, including 0: all input fields are zeroed, so code that reads
        // them after this call sees no key presses.
        app.joy = app.joyTrg = app.joyOld = app.joyCnt = app.joyCntPad = app.joyCntPadCnt = app.joy_wait = app.joy_mem = app.joyNowTrg = app.joyPad = 0L;
    }

    //ツイッター表示
    private void twitter_draw(GameLib app) {
        // Button labels indexed by twitter_sel_idx: 0 cancel, 1 tweet.
        string[] str_tbl = {"やめる","つぶやく"};
        string[] kingaku = {"１０００００００","５０００００００","１００００００００","２００００００００"};
        string[] e_str_tbl = {"Cancel","Tweet"};
        string[] e_kingaku = {"10000000","50000000","100000000","200000000"};
        int[] kakin_add_pt = {5,10,15,20};

        switch (twitter_req_stat) {
        case 1:
            // Covers the whole 960x640 screen with a fill before the window is drawn.
            fillRectRGB(0, 0, 960, 640, unchecked((int)0xb2000000), 0, 1);
            // While opening, the window grows from the centre (480, 283) by twitter_req_time * 20
            // percent: at time 2 it is 287 wide at x 337 and 112 high at y 227; at 5 it matches
            // the full window at (121, 143, 718, 280).
            if (twitter_req_time < 5)
                window_draw(app,480-359*twitter_req_time*20/100,283-140*twitter_req_time*20/100, 718*twitter_req_time*20/100, 280*twitter_req_time*20/100, 0x80, 2, 100);
            else
                window_draw(app,121,143, 718, 280, 0x80, 2, 100);
            break;
        case 2:
            fillRectRGB(0, 0, 960, 640, unchecked((int)0xb2000000), 0, 1);
            window_draw(app,121,143, 718, 280, 0x80, 2, 100);

            __setColor(app, 16777215);
            setShadowColor(app, 0);

            // Body text starts at y 172, and every line is placed at a fixed offset from it.
            int add_y = 172;
            if (twitter_req_mode == 0) {
                if (japan) {
                    drawString_sub(app, "ツイッターで冒険の内容を皆とシェアしてみませんか？", 480, add_y, 9);
                    drawString_sub(app, "メニューからのツイートで、貴重なアイテムの購入に", 480, add_y + 60, 9);
                    drawString_sub(app, "使えるＦＡＰが１日１０ポイントもらえます！", 480, add_y + 90, 9);
                } else {
                    drawString_sub(app, "Share your progress through the adventure on Twitter!", 480, add_y, 9);
                    drawString_sub(app, "By tweeting from the menu, you can get 10 FRP a day!", 480, add_y + 60, 9);
                    drawString_sub(app, "FRP can be used to purchase precious items!", 480, add_y + 90, 9);
                }

            } else if (twitter_req_mode == 1 || twitter_req_mode == 2) {
                if (japan) {
                    drawString_sub(app, "おめでとうございます！", 480, add_y, 9);
                    // Uses the same mode + 2 index as the tweet text in twitter_ctrl.
                    string result = string.Format("{0}を獲得しました！", gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
                    drawString_sub(app, result, 480, add_y + 30, 9);
                    drawString_sub(app, "結果をツイートすることで、貴重アイテムの購入に", 480, add_y + 90, 9);
                    drawString_sub(app, "使えるＦＡＰが１０ポイントもらえます！", 480, add_y + 120, 9);
                } else {
                    drawString_sub(app, "Congratulations!", 480, add_y, 9);
                    string result = string.Format("{0} gained!", e_gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
                    drawString_sub(app, result, 480, add_y + 30, 9);
                    drawString_sub(app, "Tweet your result to get 10 FRP!", 480, add_y + 90, 9);
                    drawString_sub(app, "FRP can be used to purchase precious items!", 480, add_y + 120, 9);
                }

            } else if (twitter_req_mode == 3) {
                if (japan) {
                    drawString_sub(app, "おめでとうございます！", 480, add_y, 9);
                    string result = string.Format("ＳＵＰＥＲ ＲＡＲＥ以上が合わせて{0}回、当たりました！", get_str_large_num(app,app.gatya_rare_cnt,1));
                    drawString_sub(app, result, 480, add_y + 30, 9);
                    drawString_sub(app, "結果をツイートすることで、貴重アイテムの購入に", 480, add_y + 90, 9);
                    // The points shown are gatya_rare_cnt * 10, the amount twitter_ctrl adds.
                    result = string.Format("使えるＦＡＰが{0}ポイントもらえます！", get_str_large_num(app, app.gatya_rare_cnt * 10, 1));
                    drawString_sub(app, result, 480, add_y + 120, 9);
                } else {
                    drawString_sub(app, "Congratulations!", 480, add_y, 9);
                    string result = string.Format("You have gained super rare or higher items {0} times!", get_str_large_num(app, app.gatya_rare_cnt, 1));
                    drawString_sub(app, result, 480, add_y + 30, 9);
                    result = string.Format("Tweet your result to get {0} FRP!", get_str_large_num(app,app.gatya_rare_cnt * 10, 1));
                    drawString_sub(app, result, 480, add_y + 90, 9);
                    result = "FRP can be used to purchase precious items!";
                    drawString_sub(app, result, 480, add_y + 120, 9);
                }

            }

            // The footer and the two buttons are drawn for every mode.
            if (japan) {
                drawString_sub(app, "※ツイッター連携を使用しない場合、オプション画面で", 480, add_y + 180, 9);
                drawString_sub(app, "設定を切り替えられます。", 480, add_y + 210, 9);
            } else {
                drawString_sub(app, "※ If you have not used 'Link to Twitter', you can", 480, add_y + 180, 9);
                drawString_sub(app, "change your settings from the options screen.", 480, add_y + 210, 9);
            }


            for (int i = 0; i < 2; i++) {
                __setColor(app, 16777215);
                int sel_win_flg = 0;
                int sel_win_type = 16;
                int sel_win_alpha = 100;
                // The chosen button is highlighted only when sys_save[31] is non-zero; it then
                // gets flag 4, the extra type bit and a different text colour.
                if (i == twitter_sel_idx && app.sys_save[31] != 0) {
                    sel_win_flg = 4;
                    sel_win_type |= 16384;
                    __setColor(app, 16776960);
                }
                // Buttons are 310 wide on a 312 step, at x 170 and 482; labels are drawn at x 325
                // and 637, the centres of the buttons.
                draw_win_cur_area(app,170 + i * 312, 426, 310, 70, sel_win_type, sel_win_flg, sel_win_alpha, 14 + i);
                if (japan) {
                    drawString_sub(app, str_tbl[i], 325 + i * 312, 450, 9);
                } else {
                    drawString_sub(app, e_str_tbl[i], 325 + i * 312, 450, 9);
                }
            }

            menu_ckpt_item_draw(app, 0, 872, 546, 2, 0, 8);
            break;
        }
    }

    //ツイート先呼び出し
    private void twitter_url_req(GameLib app, params string[] para) {
        // The escaped text goes into the text parameter of the tweet intent URL.
        string base_url = "https://twitter.com/intent/tweet?&text={0}";
        System.Text.StringBuilder para_str = new System.Text.StringBuilder();

        // Each part is URL-escaped, and parts are joined by %0a, an escaped line feed; example:
        // parts "A" and "B" give A%0aB.
        for (int i = 0; i < para.Length; i++) {
            if (i > 0) {
                para_str.Append("%0a");
            }
            para_str.Append(WWW.EscapeURL(para[i]));
        }
        // The share link is appended right after the last part with no separator; the language
        // picks which link.
        if (japan) {
            para_str.Append(WWW.EscapeURL("http://share.example/j/jm7VR"));
        } else {
            para_str.Append(WWW.EscapeURL("http://share.example/j/em7VR"));
        }

        string twurl = string.Format(base_url, para_str.ToString());

        // Hands the finished URL to the platform, which opens it with the device's default
        // handler.
        Application.OpenURL(twurl);
    }

    //日付チェック
    private int daily_chk(GameLib app, int mode) {

        // Returns 1 when no date is stored or the stored date is at least a day before now,
        // otherwise 0; when mode is non-zero, a result of 1 also stores today's date and saves.
        int yy = 0, mm = 0, dd = 0;
        int ret = 0;
        System.DateTime dt = System.DateTime.Now;

        yy = dt.Year;
        mm = dt.Month;
        dd = dt.Day;


        // The stored year is two bytes at sys_save[73], the month is at [75] and the day at [76];
        // a year of 0 means no date has been stored yet.
        int i_year = bdat_get(app, app.sys_save, 73, 2);
        int i_month = app.sys_save[75];
        int i_date = app.sys_save[76];

        if (i_year != 0) {
            System.DateTime pt = new System.DateTime(i_year, i_month, i_date);
            // The stored date stands for midnight and dt includes the time, so any later calendar
            // day gives Days >= 1: stored 5th and now the 6th at 00:10 gives 1 day 10 minutes, so
            // Days is 1; the same day gives 0.
            if ((dt - pt).Days >= 1) {
                ret = 1;
            }
        } else {
            ret = 1;
        }

        // Mode 0 only checks; twitter_ctrl passes 1, so the check and the claim happen together.
        if (ret != 0 && mode != 0) {
            // The year is masked to 16 bits to fit the two-byte field; month and day each fit in
            // one signed byte.
            bdat_set(app, app.sys_save, 73, (short)(yy & 65535), 2);
            app.sys_save[75] = (sbyte)mm;
            app.sys_save[76] = (sbyte)dd;
            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
        }

        return ret;
    }

    //マップリソース読み込み
    public IEnumerator coroutine_map_res_read(GameLib app) {
        // Every step below is followed by this same sequence of collect, wait for finalizers,
        // collect and UnloadUnusedAssets, then a one-frame yield, so loading is spread over frames
        // and memory from each step is released before the next one allocates.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        // Images and fonts are reloaded only in phase 1; any other phase goes straight to map data
        // setup.
        if (coroutine_pha == 1) {
            //マップが変わった場合は画像を読み直す
            if (app.fldNum != app.scr_hensu[299] || app.plaNum != app.scr_hensu[300]) {
                // Cells needed to cover the screen, rounded up: a 960x640 screen gives (960+59)/60
                // = 16 across and (640+59)/60 = 11 down.
                app.map_put_size_x = (short)((screen_width + 59) / 60);
                app.map_put_size_y = (short)((screen_height + 59) / 60);
                app.map_cel_size = 60;
                app.map_cel_line_x = (short)((screen_width + 59) / 60);
                // A field number of 0 or below gets 24-pixel mini-map cells and later
                // char_font_set(32); other fields get 48 and 64.
                if (app.scr_hensu[299] <= 0) {
                    app.mini_map_put_size_x = 24;
                    app.mini_map_put_size_y = 24;
                } else {
                    app.mini_map_put_size_x = 48;
                    app.mini_map_put_size_y = 48;
                }
                mov_yuka_chk_init(app);
                app.enco_chk_flg = 0;
                // Loads the map images for field scr_hensu[299] and place scr_hensu[300].
                gctrl_map_png_set(app, app.scr_hensu[299], app.scr_hensu[300]);

                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                Resources.UnloadUnusedAssets();
                yield return 0;

                map_emy_tbl_get(app, app.scr_hensu[299], app.scr_hensu[300]);
                // fldNum and plaNum record which map is loaded, so a later call for the same map
                // skips this block.
                app.fldNum = (sbyte)app.scr_hensu[299];
                app.plaNum = (sbyte)app.scr_hensu[300];

                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                Resources.UnloadUnusedAssets();
                yield return 0;

                if (app.scr_hensu[299] <= 0) {
                    char_font_set(app, 32);
                } else {
                    char_font_set(app, 64);
                }
                app.map_op_del_flg = false;
            } else if (app.map_op_del_flg) {
                if (app.scr_hensu[299] <= 0) {
                    char_font_set(app, 32);
                } else {
                    char_font_set(app, 64);
                }
                app.map_op_del_flg = false;
            }

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;

            image_ptn_set_name_png(app, "set", 0, null, -1, 2, 120);

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;

            image_ptn_set_name_png(app, "set1", 12, null, -1, 20, 120);

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;

            map_chr_img_set2(app, app.scr_hensu[299]);

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return 0;
        }

        // mapNum packs field and place as field * 4 + place: field 2 and place 1 give 9.
        coroutine_pha = 2;
        app.mapNum = (app.scr_hensu[299] << 2) + app.scr_hensu[300];
        gctrl_gchr_init(app);
        gchr_init(app);

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        //スクリプト読み込み（共通＋フィールド別）
        string scr_prefix = japan ? "mstr" : "emstr";
        // Script data is the common file 000 followed by the field's file (field + 1), appended at
        // scr_size; example: field 2 in Japanese reads mstr_000 and then mstr_003.
        string scr_fname = string.Format("{0}_{1:D3}", scr_prefix, 0);
        int scr_size = file_read(scr_fname, app.scr_data, 0, app.scr_data.Length);

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        scr_fname = string.Format("{0}_{1:D3}", scr_prefix, app.scr_hensu[299] + 1);
        scr_size += file_read(scr_fname, app.scr_data, scr_size, app.scr_data.Length);
        // scr_init receives the combined size of both files.
        scr_init(app, 0, scr_size);

        app.scr_hensu[0] = 3;
        effect_work_init();
        app.air_ship_ofy = 0;
        app.air_ship_addy = 0;
        // Flag 62 on a field of 0 or below sets the 96 offset, clears flags 62 and 58, takes
        // scr_flg[37] from airship_typ_get, and plays the effect when scr_flg[53] is 3.
        if (app.scr_flg[62] != 0 && app.scr_hensu[299] <= 0) {
            app.air_ship_ofy = 96;
            app.scr_flg[62] = 0;
            app.scr_flg[37] = (sbyte)airship_typ_get(app);
            app.scr_flg[58] = 0;
            if (app.scr_flg[53] == 3) {
                efe_set(app, 11, 4, 9998, 9998, 0);
                app.scr_flg[53] = 0;
            }
        }
        // When continuing, values 2 and 5 in scr_flg[37] keep the 96 offset, and a non-zero
        // scr_flg[60] sets map_name_cancel.
        if (app.continue_flg != 0) {
            if (app.scr_flg[37] == 2 || app.scr_flg[37] == 5) {
                app.air_ship_ofy = 96;
            }
            if (app.scr_flg[60] != 0) {
                app.map_name_cancel = 1;
            }
        }

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        // A fresh entry clears scr_hensu[100] to [119] but keeps the first two when
        // niku_reset_cancel_flg is set; that flag is cleared near the end of this coroutine.
        if (app.continue_flg == 0) {
            for (int i = 0; i < 20; i++) {
                if (app.niku_reset_cancel_flg != 0 && i < 2) {
                    continue;
                }
                app.scr_hensu[100 + i] = 0;
            }
            app.encounter_init_flg = 1;
            app.scr_hensu[763] = 0;
            sp_chr_init(app);
        } else if (app.scr_hensu[310] == 0 && app.scr_hensu[1094] == 0 && app.scr_hensu[1106] >= 0 && app.scr_hensu[1106] + 1 < 5) {
            app.scr_hensu[310] = (short)(srnd(app) % 4 + 1);
        }

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        app.scr_hensu[261] = 0;
        app.mnuFlg = 0;
        app.selMnu = 0;
        app.map_rewrite_flg = 1;
        app.joy_wait = 8L;
        app.map_effect_mode = 0;
        app.null_parts_map_num = app.scr_hensu[299];

        int pla_idx = app.scr_hensu[300];
        app.OldmapNum = app.mapNum;
        // Only the low 4 bits of the place number select the map tables: place 18 uses table 2.
        pla_idx &= 15;
        gctrl_map_ptn_tbl_get(app, app.scr_hensu[299], pla_idx);
        map_ex_ptn_tbl_get(app, app.scr_hensu[299], pla_idx);
        app.scr_min_x = app.scr_min_y = 0;
        // Scroll limits in pixels, the map size in cells times 60.
        app.scr_max_x = app.map_size_x * 60;
        app.scr_max_y = app.map_size_y * 60;

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        short cel_w = (short)((screen_width + 59) / 60);
        short cel_h = (short)((screen_height + 59) / 60);
        // When scr_hensu[290] is zero, one view covers the screen; otherwise two views each take
        // half the width and half the cells rounded up (16 cells give 8 per view), and the second
        // starts at x = screen_width / 2.
        if (app.scr_hensu[290] == 0) {
            gctrl_v2_scr_data_set(app, 0, app.scr_hensu[3701], 0, 0, cel_w, cel_h, screen_width, screen_height);
            gctrl_v2_scr_stop_set(app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
        } else {
            //画面２分割
            v2_scr_cnt_set(app, 1);
            gctrl_v2_scr_data_set(app, 0, 0, 0, 0, (cel_w + 1) / 2, cel_h, screen_width / 2, screen_height);
            gctrl_v2_scr_stop_set(app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
            gctrl_v2_scr_data_set(app, 1, 1, screen_width / 2, 0, (cel_w + 1) / 2, cel_h, screen_width / 2, screen_height);
            gctrl_v2_scr_stop_set(app, 1, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y);
        }
        gctrl_v2_scr_push(app, 0);
        gctrl_map_height_get(app, app.scr_hensu[299], pla_idx);

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        gctrl_map_stop_get(app, app.scr_hensu[299], pla_idx);
        gctrl_map_worp_get(app, app.scr_hensu[299], pla_idx);

        app.map_scroll_hosei_flg = 1;
        emy_data_init(app, 0);
        emy_pos_area_init(app);
        // scr_flg[60] becomes scr_flg[59]: 0 stays 0, 1 gives 1, any other value gives 3, and [60]
        // is then cleared.
        if (app.scr_flg[60] == 0) {
            app.scr_flg[59] = 0;
        } else {
            if (app.scr_flg[60] == 1) {
                app.scr_flg[59] = 1;
            } else {
                app.scr_flg[59] = 3;
            }
            app.scr_flg[60] = 0;
        }

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        app.scr_btl_field = -1;
        map_name_chk(app, app.scr_hensu[260]);
        map_name_floor_chk(app, app.scr_hensu[260]);
        if (app.scr_flg[53] >= 2) {
            efe_set(app, 11, 4, 9998, 9998, 0);
            app.scr_flg[53] = 0;
        }
        // scr_hensu[260] indexes map_escape_tbl here, so it must be within the table.
        if (map_escape_tbl[app.scr_hensu[260]][0] != 9999) {
            app.scr_hensu[268] = 0;
        }
        app.niku_reset_cancel_flg = 0;
        btl_wait_jyoken_reset(app);
        btl_eve_work_init(app);
        cock_half_wait_init(app);
        map_top_obj_init(app);
        // Phase 0 marks loading as finished; no yield follows the final cleanup.
        coroutine_pha = 0;

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        // Clamps scr_hensu[1094] and [1096] to at least 0.
        if (app.scr_hensu[1094] < 0) {
            app.scr_hensu[1094] = 0;
        }
        if (app.scr_hensu[1096] < 0) {
            app.scr_hensu[1096] = 0;
        }
    }

    //追加データダウンロード
    public IEnumerator coroutine_data_download(GameLib app) {
        string url = "http://downloads.example/apk_files/AD01070010/";
        // file_no is the file number at the current download position; the path is chosen by
        // storage_mode.
        string path = (storage_mode == 1) ? sdcard_path : mem_path;
        int file_no = data_download_tbl[data_download_idx];
        string fname;
        string local_fname;
        WWW www;

        // Split files use an X prefix with a two-digit part number: part 5 of file 3 is stored as
        // X05data03_hs.bin. The file's own header is fetched only before its first part.
        if (sub_download_file_tbl[file_no] > 1) {
            //分割ファイルは最初にヘッダを取得
            if (data_download_sub_idx[file_no] == 0) {
                // {1, 2:d2} pads the file number to two digits, so file 3 gives 03; the remote
                // name starts with dl_fname and the local name with "data".
                fname = string.Format("{0}{1, 2:d2}_hs.bin", dl_fname, file_no);
                local_fname = string.Format("{0}{1, 2:d2}_hs.bin", "data", file_no);
                www = new WWW(url + fname);
                yield return www;
                if (www.error == null) {
                    down_file_write(path + local_fname, www.bytes);
                } else {
                    data_download_end_flg = 2;
                }
                www.Dispose();
                www = null;
                // Anything other than a successful write (1) ends the coroutine and leaves 2 or 3
                // for the caller; on success the flag is cleared before the next stage.
                if (data_download_end_flg != 1) {
                    yield break;
                }
                data_download_end_flg = 0;
            }
            int sub_no = data_download_sub_tbl[file_no, data_download_sub_idx[file_no]];
            fname = string.Format("X{0, 2:d2}{1}{2, 2:d2}_hs.bin", sub_no, dl_fname, file_no);
            local_fname = string.Format("X{0, 2:d2}{1}{2, 2:d2}_hs.bin", sub_no, "data", file_no);
        } else {
            fname = string.Format("{0}{1, 2:d2}_hs.bin", dl_fname, file_no);
            local_fname = string.Format("{0}{1, 2:d2}_hs.bin", "data", file_no);
        }

        // First stage: the _hs.bin header for this file or part.
        www = new WWW(url + fname);
        yield return www;
        if (www.error == null) {
            down_file_write(path + local_fname, www.bytes);
            // The body is requested only once the header is written; a failed header write leads
            // to the branch that sets 3.
            if (data_download_end_flg == 1) {
                data_download_end_flg = 0;
                //本体ファイル
                if (sub_download_file_tbl[file_no] > 1) {
                    int sub_no = data_download_sub_tbl[file_no, data_download_sub_idx[file_no]];
                    fname = string.Format("X{0, 2:d2}{1}{2, 2:d2}.bin", sub_no, dl_fname, file_no);
                    local_fname = string.Format("X{0, 2:d2}{1}{2, 2:d2}.bin", sub_no, "data", file_no);
                } else {
                    // An unsplit body takes its extension from download_file_ext_tbl; the body of
                    // a split part is always .bin.
                    fname = string.Format("{0}{1, 2:d2}.{2}", dl_fname, file_no, download_file_ext_tbl[file_no]);
                    local_fname = string.Format("{0}{1, 2:d2}.{2}", "data", file_no, download_file_ext_tbl[file_no]);
                }
                www.Dispose();
                www = new WWW(url + fname);
                // Polls once per frame and publishes progress as a percent while no error is
                // reported.
                while (!www.isDone) {
                    if (www.error == null) {
                        data_download_progress_add = (short)(www.progress * 100f);
                    }
                    yield return 0;
                }
                if (www.error == null) {
                    data_download_progress_add = (short)(www.progress * 100f);
                }
                yield return www;
                if (www.error == null) {
                    // Progress shows 100 for one frame before the file is written.
                    data_download_progress_add = 100;
                    yield return 0;
                    down_file_write(path + local_fname, www.bytes);
                } else {
                    data_download_end_flg = 2;
                    data_download_progress_add = 0;
                }
            } else {
                // The header write failed, so the body is not requested.
                data_download_end_flg = 3;
                data_download_progress_add = 0;
            }
        } else {
            data_download_end_flg = 2;
            data_download_progress_add = 0;
        }
        // Disposes whichever request is still held.
        www.Dispose();
        www = null;
    }

    //バージョンチェック
    public IEnumerator coroutine_data_chk(GameLib app) {
        string url = "http://downloads.example/apk_files/AD01070010/";
        // Uses data_download_idx itself as the file number, not the entry in data_download_tbl.
        string fname = string.Format("{0}{1, 2:d2}_hs.bin", dl_fname, data_download_idx);
        string local_fname = string.Format("{0}{1, 2:d2}_hs.bin", "data", data_download_idx);

        WWW www = new WWW(url + fname);
        while (!www.isDone) {
            if (www.error == null) {
                data_download_progress_add = (short)(www.progress * 100f);
            }
            yield return 0;
        }
        if (www.error == null) {
            data_download_progress_add = (short)(www.progress * 100f);
        }
        yield return www;
        if (www.error == null) {
            data_download_progress_add = 100;
            yield return 0;
            string path = (storage_mode == 1) ? sdcard_path : mem_path;
            // A version file must be exactly 16 bytes; anything else is reported as 2 and not
            // written.
            if (www.bytes.Length == 16) {
                ver_file_write(path + local_fname, www.bytes);
            } else {
                data_download_end_flg = 2;
                data_download_progress_add = 0;
            }
        } else {
            data_download_end_flg = 2;
            data_download_progress_add = 0;
        }
        www.Dispose();
        www = null;
    }

    //ダウンロードファイル書き込み
    private void down_file_write(string path, byte[] data) {
        // Overwrites any existing file; the flag becomes 1 on success and 3 on any exception.
        try {
            System.IO.File.WriteAllBytes(path, data);
            data_download_end_flg = 1;
        } catch (System.Exception) {
            data_download_end_flg = 3;
        }
    }

    //バージョンファイル書き込み（内容が違う時のみ）
    private void ver_file_write(string path, byte[] data) {
        // Writes the new 16 bytes only when the stored file differs; old_data stays null when the
        // read fails, and the catch uses that to tell a failed read from a failed write.
        byte[] old_data = null;
        try {
            old_data = System.IO.File.ReadAllBytes(path);
            int i = 0;
            // i becomes 9999 at the first differing byte or when the old file is longer than 16
            // bytes; the i >= 16 test keeps data from being indexed past its 16 bytes.
            for (; i < old_data.Length; i++) {
                if (i >= 16 || old_data[i] != data[i]) {
                    i = 9999;
                    break;
                }
            }
            // An old file shorter than the new data is also rewritten; an identical 16-byte file
            // leaves i at 16 and is not touched.
            if (old_data.Length < data.Length) {
                i = 9999;
            }
            // The flag is set to 1 before the write, so a write that throws reaches the catch with
            // old_data set and becomes 3.
            data_download_end_flg = 1;
            if (i == 9999) {
                System.IO.File.WriteAllBytes(path, data);
            }
        } catch (System.Exception) {
            // Any read failure takes this branch, not only a missing file.
            if (old_data == null) {
                //ファイルが無い場合は新規作成
                try {
                    System.IO.File.WriteAllBytes(path, data);
                    data_download_end_flg = 1;
                } catch (System.Exception) {
                    data_download_end_flg = 3;
                }
            } else {
                data_download_end_flg = 3;
            }
        }
    }

}
