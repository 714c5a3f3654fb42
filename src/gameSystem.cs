/*
 * Runs one frame of the game and draws it, driven by the integer phase app.gamPha and, inside
 * several phases, by the sub-state app.gamMod. The frame goes through fixed gates first: a
 * one-time init frame, forced black-clear frames, a modal dialog and a table-driven
 * resource-loading sequence (app.get_res_mode). Each gate ends the frame early while it is active.
 * When none of them is active, the frame clocks advance and a large switch runs the current phase:
 * boot and save loading, first-run notice and analytics prompt, data download and verification,
 * logo, title menu, new-game mode choice, prologue, field, battle hand-offs, world map warp and
 * sub-menus. Many phases set app.gamPha to a follow-on value and use goto case, so an init step
 * and the first frame of its running phase happen in the same call. After the switch, soft-key
 * labels are refreshed only when a change was requested through sftKeyChg and sftKeyChg2, where -1
 * means no request.
 */
using System;
using System.IO;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Called once per frame with the shared app state. Nothing is returned; every effect goes
    /// through fields on app, shared_data and this class, so the order of the blocks below is part
    /// of the contract. The early returns skip the phase switch and also the soft-label and pad
    /// checks at the end.
    /// </summary>
    private void paint_sub(GameLib app)
    {
        // msg_show_flg counts down one per frame while positive. Only after it has reached zero is
        // msg_skip_wait forced back to 5, so message skipping stays held off while messages are
        // being shown.
        if (msg_show_flg > 0)
        {
            msg_show_flg--;
        }
        else
        {
            msg_skip_wait = 5;
        }
        // The very first call only marks init_flg and returns, so no drawing or input handling
        // happens until the second frame.
        if (app.init_flg == 0)
        {
            app.init_flg = 1;
            return ;
        }
        // While back_draw_cnt is positive, each frame is spent only on clearing the full 960x640
        // area to black, and one count is used up per frame. For example, a count of 3 gives three
        // blank frames before normal processing resumes.
        if (back_draw_cnt > 0)
        {
            __setColor(app, 0);
            _fillRect(0, 0, 960, 640);
            back_draw_cnt--;
            return ;
        }
        // A nonzero result from game_center_ctrl takes over the frame, so input is not polled and
        // no phase runs.
        if (game_center_ctrl(app) != 0)
        {
            return ;
        }
        // The font is reset every frame before any phase draws text. Phases that change it, such
        // as the title's contact button, set it back themselves.
        setFont(0, KEY_DIR_10);
        // key_proc fills the joy fields (joyTrg, joyCnt, joy, joyPad). These are tested by the
        // dialog code and by every phase below, so it must run before them.
        key_proc(app);
        if (app.keep_data_chk_start != 0)
        {
            chr_soubi_keep(app);
        }
        zoom_normal_flg = 0;
        // The dialog is modal: while dialogFlg is set, the dialog is drawn, its close input is
        // checked, and the frame always returns before the phase switch and the soft-label update
        // at the end.
        if (app.dialogFlg != 0)
        {
            dialog(app, "rewrite");
            // Input bits in mask 33792 close the dialog. Closing clears both sub-strings and the
            // colour counters, asks for a map redraw, sets joy_wait to 5, and sets sysTim back to
            // diaTim.
            if ((app.joyTrg & 33792L) != 0)
            {
                // In phase KEY_DIR_SC_DN or 10, not_flip_cnt is set to 2 when the dialog closes.
                if (app.gamPha == KEY_DIR_SC_DN || app.gamPha == 10)
                {
                    app.not_flip_cnt = 2;
                }
                app.diaSubStr = string.Empty;
                for (int aaa = 0; aaa < 2; aaa++)
                {
                    app.dia_sub_str[aaa] = string.Empty;
                }
                app.dia_sub_str_col_num = 0;
                app.dia_str_col_num = 0;
                app.map_rewrite_flg = 1;
                app.dialogFlg = 0;
                app.dialog_disp_flg = 0;
                app.joy_wait = 5;
                app.sysTim = app.diaTim;
                // Bit 524288 of mnuFlg selects the restore path that reopens a selection over
                // player_max entries with fixed KEY_DIR_7 right-key labels. The other path
                // restores the saved soft keys and plays the KEY_DIR_9 sound.
                if ((app.mnuFlg & 524288) != 0)
                {
                    app.sftKeyChg = app.sftKeyNum;
                    app.sftKeyNum = 0;
                    app.sftKeyChg2 = KEY_DIR_7;
                    app.sftKeyNum2 = KEY_DIR_7;
                    sel_ctrl_init(app, 2, app.selUse, app.player_max);
                    drag_ctrl_wait_set(0, 5);
                }
                else
                {
                    app.sftKeyChg = app.sftKeyNum;
                    app.sftKeyNum = 0;
                    app.sftKeyChg2 = app.sftKeyNum2;
                    app.sftKeyNum2 = 0;
                    drag_ctrl_wait_set(0, 5);
                    snd_req_sub(app, KEY_DIR_9, 1);
                    // When a dialog closes during item or skill use, this decides whether use can
                    // continue. does_not_use_item set to 1 keeps the use state and reopens the
                    // target selection. If it stays 0, the use state is cleared further below.
                    // Modes other than 1, 2, 5, 6 and 7 always fall through to clearing.
                    if (app.item_use_mode != 0)
                    {
                        int does_not_use_item = 0;
                        // Item modes 1, 2 and 7 continue only while get_have_item_num still
                        // reports the item as held. Mode 2 reopens the selection with 2 entries,
                        // and the other two reopen it with player_max entries.
                        if (app.item_use_mode == 1 || app.item_use_mode == 2 || app.item_use_mode == 7)
                        {
                            if (get_have_item_num(app, app.use_item_num, 0) != 0)
                            {
                                does_not_use_item = 1;
                                if (app.item_use_mode == 2)
                                {
                                    sel_ctrl_init(app, 1, app.selUse, 2);
                                }
                                else
                                {
                                    sel_ctrl_init(app, 1, app.selUse, app.player_max);
                                }
                            }
                        }
                        else
                        {
                            if (app.item_use_mode == 5 || app.item_use_mode == 6)
                            {
                                // For skill modes 5 and 6, the shown character (looked up through
                                // scr_hensu[269 + show_chr]) must have chr_para_get field 6 above
                                // zero and none of the bits in mask 295936 set in its
                                // scr_hensu[1040 + id] word. Otherwise use stops.
                                if (chr_para_get(app, app.scr_hensu[269 + app.show_chr], 6) <= 0 || (app.scr_hensu[1040 + app.scr_hensu[269 + app.show_chr]] & 295936) != 0)
                                {
                                    does_not_use_item = 0;
                                }
                                else
                                {
                                    // The user's value in scr_hensu[410 + use_item_chr] must be at
                                    // least the cost from ace_shouhi_sp_get for this skill. For
                                    // example, a value of 12 against a cost of 12 continues, and
                                    // 11 against 12 stops.
                                    if (app.scr_hensu[410 + app.use_item_chr] >= ace_shouhi_sp_get(app, btl_narabi_idx_get(app, app.use_item_chr), skill_data_tbl[app.use_item_num][0], app.use_item_num))
                                    {
                                        does_not_use_item = 1;
                                        if (app.item_use_mode == 6)
                                        {
                                            sel_ctrl_init(app, 1, app.selUse, 2);
                                        }
                                        else
                                        {
                                            sel_ctrl_init(app, 1, app.selUse, app.player_max);
                                        }
                                    }
                                }
                            }
                        }
                        // Clearing the use state: -8321 equals ~8320, so this removes bits 128 and
                        // 8192 from mnuFlg and leaves the other bits as they are. The item,
                        // character and mode fields return to their idle values of -1, -1 and 0.
                        if (does_not_use_item == 0)
                        {
                            app.mnuFlg = app.mnuFlg & -8321;
                            app.use_item_num = -1;
                            app.use_item_chr = -1;
                            app.item_use_mode = 0;
                            app.use_item_wait_cnt = 0;
                            // With an empty held-item list, selSys goes back to 0 so no menu entry
                            // points into an empty list.
                            if (app.have_item_list_max <= 0)
                            {
                                app.selSys = 0;
                            }
                            app.sub_cock_draw_cancel_flg = 0;
                        }
                    }
                }
            }
            return ;
        }
        // Table-driven loading sequence. Each frame runs one entry of get_res_mode_tbl row
        // get_res_mode-1 (mode 2 uses row 1) at index get_res_mode_idx. sysTim is frozen and
        // curTim counts frames instead, and the frame always returns before the phase switch.
        if (app.get_res_mode != 0)
        {
            shared_data.sys_window_flg = KEY_DIR_18;
            // The entry value picks the step. 1 restarts the gauge and sets curTim from sysTim. 2,
            // 3, 7 and 9 move draw_gage_len through 90, 180, 270 and 360. 3 also sets fonts 1 and
            // 2. 8 waits for the coroutine. 4 is the terminal entry.
            sbyte cur_pha = get_res_mode_tbl[app.get_res_mode - 1][app.get_res_mode_idx];
            switch (cur_pha)
            {
                case 5:
                    break;
                case 6:
                    break;
                case 1:
                    app.curTim = app.sysTim;
                    app.draw_gage_len = 0;
                    break;
                case 2:
                    app.draw_gage_len = 90;
                    break;
                case 3:
                    // Before fonts are set, check_free_size must pass with 409600. On failure
                    // err_code becomes 2 and the frame returns before the index or curTim moves.
                    if (check_free_size(app, 409600) == 0)
                    {
                        shared_data.err_code = 2;
                        return ;
                    }
                    char_font_set(app, 1);
                    char_font_set(app, 2);
                    app.datIni = 1;
                    app.draw_gage_len = 180;
                    break;
                case 7:
                    app.draw_gage_len = 270;
                    break;
                case 9:
                    app.draw_gage_len = 360;
                    break;
                case 8:
                    // While coroutine_pha is 1, the index is stepped back one. The index never
                    // steps past an entry of 4, so when the 8 was reached by stepping, the entry
                    // before it is not 4. The increment below therefore restores the index and the
                    // same 8 entry runs again next frame.
                    if (coroutine_pha == 1)
                    {
                        app.get_res_mode_idx--;
                    }
                    break;
                case 10:
                    break;
            }
            // The index advances after every entry except 4. A 4 entry therefore holds the
            // sequence until the exit test below succeeds.
            if (get_res_mode_tbl[app.get_res_mode - 1][app.get_res_mode_idx] != 4)
            {
                app.get_res_mode_idx++;
            }
            // Mode 1 leaves the screen as drawn. Other modes clear it each frame, to white when
            // scr_flg[101] is 2 and to black otherwise, and draw the loading indicator only when
            // scr_flg[101] is 0.
            if (app.get_res_mode != 1)
            {
                if (app.scr_flg[101] == 2)
                {
                    __setColor(app, 0xffffff);
                }
                else
                {
                    __setColor(app, 0);
                }
                _fillRect(0, 0, 960, 640);
                if (app.scr_flg[101] == 0)
                {
                    draw_now_loading(app, app.curTim, icade_col_par_get_sub(1, app.curTim));
                }
            }
            // Exit needs the 4 entry and curTim matching sysTim modulo 8. sysTim is then set to
            // curTim, so time spent loading is added to sysTim without changing sysTim % 8. For
            // example, with sysTim 100 and curTim 103, the loop continues until curTim is 108, and
            // sysTim becomes 108.
            if (get_res_mode_tbl[app.get_res_mode - 1][app.get_res_mode_idx] == 4 && app.sysTim % 8 == app.curTim % 8)
            {
                app.get_res_mode = 0;
                app.get_res_mode_idx = 0;
                // Clears bit 32 of sys_window_flg when loading ends and keeps the other bits.
                shared_data.sys_window_flg = shared_data.sys_window_flg & ~32;
                app.sysTim = app.curTim;
            }
            app.curTim++;
            return ;
        }
        // Normal frame clock. curTim and curTim2 are 3-step animation counters at half and quarter
        // speed. For example, sysTim 7 gives curTim = 3 % 3 = 0 and curTim2 = 1 % 3 = 1.
        app.sysTim++;
        app.curTim = app.sysTim / 2 % 3;
        app.curTim2 = app.sysTim / 4 % 3;
        app.key_pad_chg_draw = 0;
        // While pad_chg_wait is positive, touch positions and the next-move target are cleared
        // every frame and the count runs down by one.
        if (app.pad_chg_wait != 0)
        {
            touch_pos_clr();
            ply_next_pos_init(app);
            app.pad_chg_wait--;
        }
        // Only when no request is pending (twitter_req_stat is 0), scripts are unlocked, no script
        // message wait is active, and scr_flg[227] was raised, at most one of twitter_req 4 to 7
        // is made. The first one in order whose sys_save slot 77 to 80 is still 0 and whose
        // scr_flg 223 to 226 is 1 wins. scr_flg[227] is cleared even if none qualified.
        if (twitter_req_stat == 0 && !Scr_lock_chk(app) && app.scr_msg_wait == 0 && app.scr_flg[227] == 1)
        {
            if (app.sys_save[77] == 0 && app.scr_flg[223] == 1)
            {
                twitter_req(app, 4);
            }
            else
            {
                if (app.sys_save[78] == 0 && app.scr_flg[224] == 1)
                {
                    twitter_req(app, 5);
                }
                else
                {
                    if (app.sys_save[79] == 0 && app.scr_flg[225] == 1)
                    {
                        twitter_req(app, 6);
                    }
                    else
                    {
                        if (app.sys_save[80] == 0 && app.scr_flg[226] == 1)
                        {
                            twitter_req(app, 7);
                        }
                    }
                }
            }
            app.scr_flg[227] = 0;
        }
        else
        {
            // While a request is pending, twitter_ctrl is called each frame instead, and new
            // trigger flags wait.
            if (twitter_req_stat != 0)
            {
                twitter_ctrl(app);
            }
        }
        // Main phase dispatch. A phase that sets gamPha here runs its new phase on the next frame,
        // unless it jumps with goto case.
        switch (app.gamPha)
        {
            // Boot phase. Both soft labels are blanked and their change requests set to -1, the
            // screen is cleared, and then one gamMod step runs per frame.
            case 0:
                _setSoftLabel(app, 0, string.Empty);
                app.sftKeyChg = -1;
                app.sftKeyNum = 0;
                _setSoftLabel(app, 1, string.Empty);
                app.sftKeyChg2 = -1;
                app.sftKeyNum2 = 0;
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                __setColor(app, 0xffffff);
                switch (app.gamMod)
                {
                    case 0:
                        // First boot step. If free file space is zero, err_code becomes 1 and the
                        // boot stops here, but only when no earlier error is already recorded.
                        shared_data.sys_window_flg = 2;
                        if (shared_data.err_code == 0 && file_free_size(app) == 0)
                        {
                            shared_data.err_code = 1;
                            return ;
                        }
                        app.gamMod = KEY_DIR_6;
                        break;
                    case 20:
                        // Opens the record store. Any err_code it sets stops the boot on this
                        // step.
                        _initRecordStore(app);
                        if (shared_data.err_code != 0)
                        {
                            return ;
                        }
                        app.gamMod = 3;
                        break;
                    case 3:
                        // Reads the system save into any_buff first. When gamIniFlg is set or the
                        // first byte is 0, the real sys_save is not loaded and every script, temp
                        // and purchase variable array is zeroed: scr_flg 2000, scr_hensu 6000,
                        // tmp_hensu 5 x 121 = 605 entries.
                        data_idx_load(app, app.any_buff, 0, app.sys_save.Length);
                        if (app.gamIniFlg || app.any_buff[0] == 0)
                        {
                            app.gamIniFlg = false;
                            for (int aaa = 0; aaa < 2000; aaa++)
                            {
                                app.scr_flg[aaa] = 0;
                            }
                            for (int aaa = 0; aaa < 6000; aaa++)
                            {
                                app.scr_hensu[aaa] = 0;
                            }
                            for (int bbb = 0; bbb < 5; bbb++)
                            {
                                for (int ccc = 0; ccc < 121; ccc++)
                                {
                                    app.tmp_hensu[bbb * 121 + ccc] = 0;
                                }
                            }
                            for (int aaa = 0; aaa < app.kakin_hensu.Length; aaa++)
                            {
                                app.kakin_hensu[aaa] = 0;
                            }
                            app.gamMod = 1;
                            snd_vol_chg(app);
                        }
                        else
                        {
                            data_idx_load(app, app.sys_save, 0, app.sys_save.Length);
                            snd_vol_chg(app);
                            // Two 16-bit values are rebuilt little-endian from byte pairs 200/201
                            // and 202/203. For example, bytes 0x34 and 0x12 give 0x1234.
                            key_pos_chg((app.sys_save[201] & 0xFF) << 8 | app.sys_save[200] & 0xFF, (app.sys_save[203] & 0xFF) << 8 | app.sys_save[202] & 0xFF);
                            // The four 32-bit random seeds live at byte offsets 110, 114, 118 and
                            // 122. Masking with 4294967295 keeps only the low 32 bits of each
                            // long.
                            long seed_x = bdat_get(app, app.sys_save, 110, 4) & 4294967295L;
                            long seed_y = bdat_get(app, app.sys_save, 114, 4) & 4294967295L;
                            long seed_z = bdat_get(app, app.sys_save, 118, 4) & 4294967295L;
                            long seed_w = bdat_get(app, app.sys_save, 122, 4) & 4294967295L;
                            // All four seeds zero means no seed was ever stored. A fresh one is
                            // made from the current millisecond plus 1, giving 1 to 1000 so the
                            // seed argument is never 0, written back into the save, and saved at
                            // once.
                            if (seed_x == 0 && seed_y == 0 && seed_z == 0 && seed_w == 0)
                            {
                                set_seed(app, 1, System.DateTime.Now.Millisecond + 1);
                                bdat_set(app, app.sys_save, 110, (int)(app.srnd_x[1] & 4294967295L), 4);
                                bdat_set(app, app.sys_save, 114, (int)(app.srnd_y[1] & 4294967295L), 4);
                                bdat_set(app, app.sys_save, 118, (int)(app.srnd_z[1] & 4294967295L), 4);
                                bdat_set(app, app.sys_save, 122, (int)(app.srnd_w[1] & 4294967295L), 4);
                                data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                            }
                            else
                            {
                                set_seed(app, 1, seed_x, seed_y, seed_z, seed_w);
                            }
                            // sys_save[0] decides whether step 1 runs. Step 1 sets it to 1 and
                            // saves, so later boots go straight to step 2.
                            if (app.sys_save[0] == 0)
                            {
                                app.gamMod = 1;
                            }
                            else
                            {
                                app.gamMod = 2;
                            }
                        }
                        app.gage_disp_flg = 1;
                        break;
                    case 1:
                        if (app.sys_save[0] != 1)
                        {
                            app.sys_save[0] = 1;
                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                        }
                        app.gamMod = 2;
                        break;
                    case 2:
                        // Starts loading sequence 1 with the gauge at zero. The next phase depends
                        // on sys_save[KEY_DIR_MOVE]: 0 sends a first run to the notice screen
                        // (78), and any other value goes to the download manager (60). Phase 111
                        // writes 1 there once the analytics choice is made.
                        app.get_res_mode = 1;
                        app.get_res_mode_idx = 0;
                        app.draw_gage_len = 0;
                        if (app.sys_save[KEY_DIR_MOVE] == 0)
                        {
                            app.gamPha = 78;
                        }
                        else
                        {
                            app.gamPha = 60;
                        }
                        app.gage_disp_flg = 0;
                        app.fade_cnt = -1;
                        shared_data.key_spr_not_draw = 1;
                        analytics_setting(app);
                        // The iCade button table is initialised only when icade_btn_data_init_chk
                        // asks for it. The joystick work data is always set.
                        if (icade_btn_data_init_chk())
                        {
                            icade_btn_data_init();
                        }
                        icade_joy_data_work_set();
                        // sys_save[101] holds the saved iCade on/off choice. The cursor is reset
                        // after it is applied.
                        if (app.sys_save[101] != 0)
                        {
                            icade_active = true;
                        }
                        else
                        {
                            icade_active = false;
                        }
                        icade_key_csr_init();
                        break;
                }
                break;
            // Init for the first-run notice. It records the Unity clock for the 3-second delay,
            // then falls straight into 79 in the same frame.
            case 78:
                _setSoftLabel(app, 0, string.Empty);
                app.sftKeyChg = -1;
                app.sftKeyNum = 0;
                app.time_f = UnityEngine.Time.time;
                app.gamPha = 79;
                app.genCnt = 0;
                app.gamIniFlg2 = false;
                goto case 79;
            case 79:
            {
                // Two gradient bands of 160 px meet at win_y + 160, the colour peaking at the
                // join, and the framed window is drawn over them.
                int win_x = KEY_DIR_ANA_ALL;
                int win_y = 160;
                fillRectGradationRGB(win_x + KEY_DIR_4, win_y, 824, 160, 0xff432e, 0, 100, 100, 0);
                fillRectGradationRGB(win_x + KEY_DIR_4, win_y + 160, 824, 160, 0, 0xff432e, 100, 100, 0);
                window_draw(app, win_x, win_y, 860, 320, 1, 5, 100);
                __setColor(app, 0xffff00);
                setShadowColor(app, 0);
                int tmp_msg_len = 0;
                if (japan)
                {
                    drawString_sub(app, shokai_msg_str[0], 480, 186, 9);
                    tmp_msg_len = shokai_msg_str.Length;
                }
                else
                {
                    drawString_sub(app, e_shokai_msg_str[0], 480, 186, 9);
                    tmp_msg_len = e_shokai_msg_str.Length;
                }
                for (int aaa = 1; aaa < tmp_msg_len; aaa++)
                {
                    __setColor(app, 0xffffff);
                    if (aaa >= 10)
                    {
                        __setColor(app, 0xff432e);
                    }
                    if (japan)
                    {
                        drawString_sub(app, shokai_msg_str[aaa], 480, 154 + aaa * KEY_DIR_22, 9);
                    }
                    else
                    {
                        drawString_sub(app, e_shokai_msg_str[aaa], 480, 154 + aaa * KEY_DIR_22, 9);
                    }
                }
                // For the first 3 seconds of Unity time nothing responds, so the notice cannot be
                // skipped at once.
                if (UnityEngine.Time.time - app.time_f >= 3)
                {
                    if (app.genCnt == 0)
                    {
                        // A full-screen touch key (14) is registered and the prompt marker bobs
                        // through y 400 to 404 with sysTim / 4 % 5. For example, sysTim 13 gives y
                        // 403.
                        sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
                        draw_ptn(app, 214, 850, 400 + app.sysTim / 4 % 5);
                        // Input bits in mask 17408 start a 5-frame fade-out by setting genCnt to
                        // 5.
                        if ((app.joyTrg & 17408L) != 0)
                        {
                            app.genCnt = 5;
                        }
                    }
                    else
                    {
                        // Fade-out value 255 * (5 - genCnt) / 5 is masked to 8 bits and shifted by
                        // KEY_DIR_10. genCnt 5 gives 0, 4 gives 51 and 1 gives 204. When genCnt
                        // reaches 0 the phase becomes 110.
                        fillRectRGB(0, 0, 960, 640, 0 | (255 * (5 - app.genCnt) / 5 & 255) << KEY_DIR_10, 0, 1);
                        app.genCnt--;
                        if (app.genCnt == 0)
                        {
                            app.gamPha = 110;
                        }
                    }
                }
                break;
            }
            // Init for the analytics question. genFlg 1 with genCnt 5 makes phase 111 start with a
            // 5-frame fade-in, and the selection opens on entry 0 of 2.
            case 110:
                _setSoftLabel(app, 0, string.Empty);
                app.sftKeyChg = -1;
                app.sftKeyNum = 0;
                app.gamPha = 111;
                app.genFlg = 1;
                app.genCnt = 5;
                app.selAsk = 0;
                sel_ctrl_init(app, 0, app.selAsk, 2);
                goto case 111;
            case 111:
            {
                // scr becomes 1 when a choice is confirmed this frame, by tapping the already
                // selected button, by a tap while in genFlg 2, or by the select key in genFlg 0.
                int scr = 0;
                long pos_key = 0;
                int win_x = -screen_ofx;
                int win_y = 0;
                int wx = screen_width;
                int height = 640;
                fillRectGradationRGB(win_x + KEY_DIR_8, win_y, wx - KEY_DIR_30, height / 2, 0xff432e, 0, 100, 100, 0);
                fillRectGradationRGB(win_x + KEY_DIR_8, win_y + height / 2, wx - KEY_DIR_30, height / 2, 0, 0xff432e, 100, 100, 0);
                window_draw(app, win_x, win_y, wx, height, 1, 5, 100);
                int wip_y = KEY_DIR_ANA_ALL;
                int msg_h = KEY_DIR_22;
                __setColor(app, 0xffffff);
                setShadowColor(app, 0);
                int msg_max = 0;
                if (japan)
                {
                    msg_max = analytics_qes_msg_str.Length;
                }
                else
                {
                    msg_max = e_analytics_qes_msg_str.Length;
                }
                for (int aaa = 0; aaa < msg_max; aaa++)
                {
                    if (japan)
                    {
                        drawString_sub(app, analytics_qes_msg_str[aaa], 480, wip_y + aaa * msg_h, 9);
                    }
                    else
                    {
                        drawString_sub(app, e_analytics_qes_msg_str[aaa], 480, wip_y + aaa * msg_h, 9);
                    }
                }
                // The link line sits five message rows below the text. Its touch area (key
                // KEY_DIR_10) is the string width plus 10 px padding each side and starts 4 px
                // above the text. For example, a 300 px string gives a 320 px area at x (960 -
                // 320) / 2 = 320.
                int ly = wip_y + msg_h * 5;
                int bc = 10;
                int hc = 4;
                int sx = get_str_width(analytics_privacy_url);
                wx = sx + bc * 2;
                height = msg_h;
                win_x = (960 - wx) / 2;
                win_y = ly - hc;
                sys_key_req(KEY_DIR_10, win_x, win_y, wx, height, 1, 2);
                __setColor(app, 0x00ffff);
                drawString_sub(app, analytics_privacy_url, 480, ly, 9);
                // Underline under the link: string width, 2 px high (hc / 2 with hc 4), 4 px below
                // the text height.
                wx = sx;
                height = hc / 2;
                hc = 4;
                win_x = (960 - wx) / 2;
                win_y = ly + str_getHeight() + hc;
                _fillRect(win_x, win_y, wx, height);
                // Two option buttons 684 x 60 at y 460 and 460 + 60 + KEY_DIR_6. The selected one
                // is highlighted only in genFlg 0 or after confirmation (genFlg 3 and up), when
                // bit 0x100000 is added to its style.
                for (int aaa = 0; aaa < app.selMax; aaa++)
                {
                    int c = KEY_DIR_2;
                    int c2 = 0;
                    __setColor(app, 0xffffff);
                    if (aaa == app.selAsk)
                    {
                        if (app.genFlg == 0 || app.genFlg >= 3)
                        {
                            c = 0x4010;
                            if (app.genFlg >= 3)
                            {
                                c |= 0x100000;
                            }
                            __setColor(app, 0xffff00);
                            c2 = 4;
                        }
                    }
                    // Touch keys 14 and 15 are registered only when genCnt is 0. During a fade,
                    // pos_key stays 0 and the buttons cannot be tapped.
                    if (app.genCnt == 0)
                    {
                        pos_key = 14 + aaa;
                    }
                    wx = 684;
                    height = 60;
                    win_x = (960 - wx) / 2;
                    win_y = 460 + aaa * (height + KEY_DIR_6);
                    draw_win_cur_area(app, win_x, win_y, wx, height, c, c2, 100, pos_key);
                    if (japan)
                    {
                        drawString_sub(app, analytics_qes_str[aaa], win_x + wx / 2, win_y + height / 2 - 10, 9);
                    }
                    else
                    {
                        drawString_sub(app, e_analytics_qes_str[aaa], win_x + wx / 2, win_y + height / 2 - 10, 9);
                    }
                }
                if (app.genCnt == 0)
                {
                    // A tap (mask 49152 while none of mask 1225 is held) picks button
                    // get_sc_key_idx. Tapping the already selected button confirms. Tapping the
                    // other one only moves the selection, except in genFlg 2, where it also
                    // confirms.
                    if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 49152L) != 0)
                    {
                        int bak_selAsk = app.selAsk;
                        app.selAsk = get_sc_key_idx(app.joyTrg & 49152L);
                        if (bak_selAsk == app.selAsk)
                        {
                            scr = 1;
                        }
                        else
                        {
                            snd_req_sub(app, KEY_DIR_8, 1);
                            sel_ctrl_init(app, 0, app.selAsk, app.selMax);
                            if (app.genFlg == 2)
                            {
                                scr = 1;
                            }
                        }
                    }
                    // The select key confirms only in the normal selection state, genFlg 0.
                    if ((app.joyTrg & _KEY_DIR_SELECT) != 0 && app.genFlg == 0)
                    {
                        scr = 1;
                    }
                    // sys_save[KEY_DIR_SHARP] stores the answer (0 for the first button, 1 for the
                    // second), and KEY_DIR_MOVE is set to 1 so later boots skip this screen. Both
                    // are saved before analytics_setting reads them. genFlg 3 starts the confirm
                    // flash and genCnt 5 the later fade-out.
                    if (scr != 0)
                    {
                        snd_req_sub(app, KEY_DIR_9, 1);
                        if (app.selAsk == 0)
                        {
                            app.sys_save[KEY_DIR_SHARP] = 0;
                        }
                        else
                        {
                            app.sys_save[KEY_DIR_SHARP] = 1;
                        }
                        app.sys_save[KEY_DIR_MOVE] = 1;
                        data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                        app.genCnt = 5;
                        analytics_setting(app);
                        app.genFlg = 3;
                    }
                    else
                    {
                        // Input bit 16777216 opens the privacy link through Unity's OpenURL and
                        // leaves the screen state unchanged.
                        if ((app.joyTrg & 16777216L) != 0)
                        {
                            UnityEngine.Application.OpenURL(analytics_privacy_url);
                        }
                        else
                        {
                            // genFlg 2 is the state right after the fade-in: the first key press
                            // picks an option directly, bit 1 choosing the first button and bit 8
                            // the second. Only then does the normal cursor state (genFlg 0) start.
                            if (app.genFlg == 2)
                            {
                                if ((app.joyTrg & 1L) != 0)
                                {
                                    app.selAsk = 0;
                                    app.genFlg = 0;
                                }
                                else
                                {
                                    if ((app.joyTrg & 8L) != 0)
                                    {
                                        app.selAsk = 1;
                                        app.genFlg = 0;
                                    }
                                }
                                if (app.genFlg == 0)
                                {
                                    snd_req_sub(app, KEY_DIR_8, 1);
                                    sel_ctrl_init(app, 0, app.selAsk, 2);
                                }
                            }
                            else
                            {
                                if (app.genFlg == 0)
                                {
                                    app.selAsk = sel_ctrl(app);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Fade-in: 255 * genCnt / 5 runs 255, 204, 153, 102, 51 as genCnt counts 5 to
                    // 1. Then genFlg 2 opens input.
                    if (app.genFlg == 1)
                    {
                        fillRectRGB(0, 0, 960, 640, 0 | (255 * app.genCnt / 5 & 255) << KEY_DIR_10, 0, 1);
                        app.genCnt--;
                        if (app.genCnt == 0)
                        {
                            app.genFlg = 2;
                        }
                    }
                    else
                    {
                        // After confirmation, genFlg counts up from 3 each frame while the choice
                        // is drawn highlighted. Once it reaches KEY_DIR_2 it drops to 0, and the
                        // next frames run the fade-out below with genCnt still 5.
                        if (app.genFlg >= 3)
                        {
                            app.genFlg++;
                            if (app.genFlg >= KEY_DIR_2)
                            {
                                app.genFlg = 0;
                            }
                        }
                        else
                        {
                            // Fade-out using 255 * (5 - genCnt) / 5. At genCnt 0 the flow moves on
                            // to the download manager, phase 60.
                            fillRectRGB(0, 0, 960, 640, 0 | (255 * (5 - app.genCnt) / 5 & 255) << KEY_DIR_10, 0, 1);
                            app.genCnt--;
                            if (app.genCnt == 0)
                            {
                                app.gamPha = 60;
                            }
                        }
                    }
                }
                break;
            }
            // Download manager init. It starts the plugin, sets the names used in messages, clears
            // the fade and leaves no coroutine request pending (-1), then falls into 61.
            case 60:
                app.gamMod = KEY_DIR_8;
                app.gamPha = 61;
                Binding.exe_plugin_init();
                dl_fname = "data";
                dl_all_size = 130;
                app.fade_cnt = 0;
                coroutine_make_flg_req = -1;
                goto case 61;
            case 61:
            {
                // States that set fade_end_flg also get init_start_draw and the fade overlay after
                // the gamMod switch.
                int fade_end_flg = 0;
                int cur_y_res = 0;
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                int gamMod = app.gamMod;
                switch (gamMod)
                {
                    // Fade transition: after 5 frames the state switches to gamModNext. A pending
                    // coroutine request is applied only at that moment, so work queued with the
                    // fade starts when it ends. gamModNext equal to KEY_DIR_20 leaves the manager
                    // for phase 2 instead.
                    case 33:
                        fade_end_flg = 1;
                        app.fade_cnt++;
                        if (app.fade_cnt >= 5)
                        {
                            if (app.gamModNext == KEY_DIR_20)
                            {
                                app.gamPha = 2;
                            }
                            else
                            {
                                app.gamMod = app.gamModNext;
                                if (coroutine_make_flg_req >= 0)
                                {
                                    coroutine_make_flg = coroutine_make_flg_req;
                                    coroutine_make_flg_req = -1;
                                }
                            }
                            fade_end_flg = 0;
                        }
                        break;
                    // Resets the download counters and the per-file queue before detection.
                    case 22:
                        fade_end_flg = 1;
                        data_download_idx = 0;
                        data_download_max = 0;
                        data_download_retry_cnt = 0;
                        data_download_progress = 0;
                        data_download_progress_add = 0;
                        data_download_hash_chk_flg = 0;
                        for (int aaa = 0; aaa < sub_download_file_tbl.Length; aaa++)
                        {
                            data_download_tbl[aaa] = 0;
                        }
                        app.gamMod = KEY_DIR_9;
                        break;
                    // Looks for existing data in both places: bit 1 means found on the SD path,
                    // bit 2 means found in internal memory. data_exist_flg is not reset per file,
                    // so the bits build up over all files, and the scan stops once both are seen.
                    case 23:
                    {
                        fade_end_flg = 1;
                        int data_exist_flg = 0;
                        for (int aaa = 0; aaa < sub_download_file_tbl.Length; aaa++)
                        {
                            // Files are named data + two-digit index + the extension from the
                            // table, with a data + index + _hs.bin partner. For example, index 3
                            // gives data03 and data03_hs.bin.
                            string data_file_name = ("data" + aaa.ToString("d2" ) + "." + download_file_ext_tbl[aaa]);
                            string data_chk_file_name = ("data" + aaa.ToString("d2" ) + "_hs.bin");
                            if (sdcard_path != null)
                            {
                                if (File.Exists(sdcard_path + data_file_name) || File.Exists(sdcard_path + data_chk_file_name))
                                {
                                    data_exist_flg = data_exist_flg | 1;
                                }
                            }
                            if (File.Exists(mem_path + data_file_name) || File.Exists(mem_path + data_chk_file_name))
                            {
                                data_exist_flg = data_exist_flg | 2;
                            }
                            // Split files, where the table count is above 1, also count their
                            // parts, named X + part + data + index. For example, part 1 of file 3
                            // is X01data03.bin.
                            if (sub_download_file_tbl[aaa] > 1 && data_exist_flg != 3)
                            {
                                for (int bbb = 0; bbb < sub_download_file_tbl[aaa]; bbb++)
                                {
                                    data_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + ".bin");
                                    data_chk_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + "_hs.bin");
                                    if (sdcard_path != null)
                                    {
                                        if (File.Exists(sdcard_path + data_file_name) || File.Exists(sdcard_path + data_chk_file_name))
                                        {
                                            data_exist_flg = data_exist_flg | 1;
                                        }
                                    }
                                    if (File.Exists(mem_path + data_file_name) || File.Exists(mem_path + data_chk_file_name))
                                    {
                                        data_exist_flg = data_exist_flg | 2;
                                    }
                                }
                            }
                            if (data_exist_flg == 3)
                            {
                                break;
                            }
                        }
                        if (data_exist_flg != 3)
                        {
                            // No data anywhere: after a fade, the first-download prompt is
                            // offered. It has 3 choices if Binding reports the SD card readable,
                            // else 2, and sdcard_path is filled in from Binding when it was still
                            // null.
                            if (data_exist_flg == 0)
                            {
                                app.gamModNext = KEY_DIR_12;
                                app.gamMod = KEY_DIR_19;
                                app.selAsk = 0;
                                int selMax_tmp = 3;
                                if (!Binding.sdcard_read_chk())
                                {
                                    selMax_tmp = 2;
                                }
                                else
                                {
                                    if (sdcard_path == null)
                                    {
                                        sdcard_path = Binding.sdcard_path;
                                    }
                                }
                                sel_ctrl_init(app, 0, app.selAsk, selMax_tmp);
                            }
                            else
                            {
                                // Data in one place only: storage_mode 1 means the SD copy is
                                // used. If the 4-byte value at KEY_DIR_19 is not 1, the version
                                // check (coroutine 4) is queued behind a fade. The version-check
                                // and download states write that 1 once every file finishes.
                                if ((data_exist_flg & 1) != 0)
                                {
                                    storage_mode = 1;
                                }
                                else
                                {
                                    storage_mode = 0;
                                }
                                if (bdat_get(app, app.sys_save, KEY_DIR_19, 4) != 1)
                                {
                                    app.gamModNext = KEY_DIR_18;
                                    app.gamMod = KEY_DIR_19;
                                    coroutine_make_flg_req = 4;
                                }
                                else
                                {
                                    app.gamMod = KEY_DIR_11;
                                }
                            }
                        }
                        else
                        {
                            // Data in both places: after a fade, the user is asked which copy to
                            // delete, with 3 choices.
                            app.gamModNext = KEY_DIR_10;
                            app.gamMod = KEY_DIR_19;
                            app.selAsk = 0;
                            sel_ctrl_init(app, 0, app.selAsk, 3);
                        }
                        break;
                    }
                    // Duplicate-data prompt. Choice 0 keeps the SD copy (mode 1) and deletes from
                    // internal memory. Choice 1 keeps internal memory and deletes from the SD
                    // path. The last choice deletes nothing and uses internal memory.
                    case 24:
                    {
                        string storage_path;
                        __setColor(app, 0xffffff);
                        if (japan)
                        {
                            drawStringCenter("外部データが本体と外部ストレージの両方に存在します。", 480, 100);
                            drawStringCenter("容量削減のために、片方を削除することをおすすめします。", 480, 128);
                            drawStringCenter("データが削除されるまで、時間がかかる場合があります。", 480, 156);
                            drawStringCenter("キャンセル時は本体のデータを使用します。", 480, 184);
                        }
                        else
                        {
                            drawStringCenter("Data exists both in internal memory and on external storage.", 480, 100);
                            drawStringCenter("In order to free up storage, we recommend deleting one of the copies.", 480, 128);
                            drawStringCenter("It may take a short while to delete the data.", 480, 156);
                            drawStringCenter("If you cancel, the data on the internal memory will be used.", 480, 184);
                        }
                        for (int aaa = 0; aaa < app.selMax; aaa++)
                        {
                            int c = KEY_DIR_18;
                            int c2 = 1;
                            __setColor(app, 0xffffff);
                            if (aaa == app.selAsk)
                            {
                                c = 0x4040;
                                __setColor(app, 0xffff00);
                                setHutiColor(app, 0);
                                c2 |= 4;
                            }
                            draw_win_cur_area(app, 138, 238 + aaa * KEY_ALL_WORK_IDX, 684, 80, c, 14 + aaa);
                            if (japan)
                            {
                                drawString_sub(app, res_del_str[aaa], 480, 266 + aaa * KEY_ALL_WORK_IDX, c2);
                            }
                            else
                            {
                                drawString_sub(app, e_res_del_str[aaa], 480, 266 + aaa * KEY_ALL_WORK_IDX, c2);
                            }
                        }
                        // Same tap rule as elsewhere, over mask 114688 for up to three buttons. A
                        // tap on the selected button sets cur_y_res, which acts like the select
                        // key below.
                        if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 114688L) != 0)
                        {
                            int bak_selAsk = app.selAsk;
                            app.selAsk = get_sc_key_idx(app.joyTrg & 114688L);
                            if (bak_selAsk == app.selAsk)
                            {
                                cur_y_res = 1;
                            }
                            else
                            {
                                snd_req_sub(app, KEY_DIR_8, 1);
                                sel_ctrl_init(app, 0, app.selAsk, app.selMax);
                            }
                        }
                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || cur_y_res != 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            if (app.selAsk == app.selMax - 1)
                            {
                                storage_mode = 0;
                            }
                            else
                            {
                                if (app.selAsk == 0)
                                {
                                    storage_mode = 1;
                                    storage_path = mem_path;
                                }
                                else
                                {
                                    storage_mode = 0;
                                    storage_path = sdcard_path;
                                }
                                // Every whole file, hash file and split part is deleted from the
                                // chosen path. Each File.Delete has its own empty catch, so one
                                // failure does not stop the rest.
                                for (int aaa = 0; aaa < sub_download_file_tbl.Length; aaa++)
                                {
                                    string data_file_name = ("data" + aaa.ToString("d2" ) + "." + download_file_ext_tbl[aaa]);
                                    string data_chk_file_name = ("data" + aaa.ToString("d2" ) + "_hs.bin");
                                    try
                                    {
                                        File.Delete(storage_path + data_file_name);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    try
                                    {
                                        File.Delete(storage_path + data_chk_file_name);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    if (sub_download_file_tbl[aaa] > 1)
                                    {
                                        for (int bbb = 0; bbb < sub_download_file_tbl[aaa]; bbb++)
                                        {
                                            data_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + ".bin");
                                            data_chk_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + "_hs.bin");
                                            try
                                            {
                                                File.Delete(storage_path + data_file_name);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            try
                                            {
                                                File.Delete(storage_path + data_chk_file_name);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                            // The next step follows the same rule as detection: version check
                            // (coroutine 4) unless the KEY_DIR_19 completion value is already 1.
                            if (bdat_get(app, app.sys_save, KEY_DIR_19, 4) != 1)
                            {
                                app.gamMod = KEY_DIR_18;
                                coroutine_make_flg = 4;
                            }
                            else
                            {
                                app.gamMod = KEY_DIR_11;
                            }
                        }
                        else
                        {
                            app.selAsk = sel_ctrl(app);
                        }
                        break;
                    }
                    // Version-check progress screen with an (index + 1 / file count) label and a
                    // 560 px bar.
                    case 32:
                    {
                        string str;
                        __setColor(app, 0xffffff);
                        if (japan)
                        {
                            str = string.Format( "外部データのバージョンをチェックしています。({0}/{1})", data_download_idx + 1, sub_download_file_tbl.Length );
                        }
                        else
                        {
                            str = string.Format( "Checking version of external data... ({0}/{1})", data_download_idx + 1, sub_download_file_tbl.Length );
                        }
                        drawStringCenter(str, 480, 240);
                        // Bar fill in 1/65536 units. For example, with 4 files and 200 progress
                        // points, 200 * 65536 / 400 = 32768, and db_len = 32768 * 560 / 65536 =
                        // 280, so the right 280 px are blacked out. The product stays within int
                        // while the progress sum times 65536 does, which holds up to 32767 points.
                        int res_dat = (data_download_progress + data_download_progress_add) * 65536 / (sub_download_file_tbl.Length * 100);
                        fillRectGradationRGB(200, 300, 560, KEY_DIR_ANA_ALL, 0x1c55, 0x54fe, 100, 100, 1);
                        int db_len = res_dat * 560 / 65536;
                        if (db_len < 560)
                        {
                            __setColor(app, 0);
                            _fillRect(200 + db_len, 300, 560 - db_len, KEY_DIR_ANA_ALL);
                        }
                        window_draw3(app, 195, 295, 570, 60, 2048);
                        // data_download_end_flg is set by the coroutine. 1 means the current file
                        // checked out: move to the next file, or record completion and save when
                        // all are done.
                        if (data_download_end_flg != 0)
                        {
                            data_download_progress_add = 0;
                            if (data_download_end_flg == 1)
                            {
                                data_download_progress += 100;
                                data_download_idx++;
                                data_download_retry_cnt = 0;
                                if (data_download_idx >= sub_download_file_tbl.Length)
                                {
                                    app.gamMod = KEY_DIR_11;
                                    bdat_set(app, app.sys_save, KEY_DIR_19, 1, 4);
                                    data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                                }
                                else
                                {
                                    coroutine_make_flg = 4;
                                }
                                data_download_end_flg = 0;
                            }
                            else
                            {
                                // Any other nonzero result blocks this frame for 3 seconds before
                                // retrying. The count starts at 0, so the fourth failure in a row
                                // (count 4 > 3) ends in state KEY_DIR_16, where the error screen
                                // is shown.
                                System.Threading.Thread.Sleep(3000);
                                data_download_retry_cnt++;
                                if (data_download_retry_cnt > 3)
                                {
                                    app.gamMod = KEY_DIR_16;
                                }
                                else
                                {
                                    coroutine_make_flg = 4;
                                    data_download_end_flg = 0;
                                }
                            }
                        }
                        break;
                    }
                    // Verifies the chosen storage with chk_md5 against each _hs.bin file and
                    // builds the download queue: data_download_tbl holds the failing file indexes,
                    // and data_download_sub_tbl the failing parts of each split file.
                    case 25:
                    {
                        string storage_path;
                        if (storage_mode == 1)
                        {
                            storage_path = sdcard_path;
                        }
                        else
                        {
                            storage_path = mem_path;
                        }
                        data_download_idx = 0;
                        data_download_max = 0;
                        data_download_retry_cnt = 0;
                        data_download_progress = 0;
                        data_download_progress_add = 0;
                        for (int aaa = 0; aaa < sub_download_file_tbl.Length; aaa++)
                        {
                            string data_file_name;
                            string data_chk_file_name;
                            data_download_tbl[aaa] = 0;
                            data_download_sub_idx[aaa] = 0;
                            data_file_name = ("data" + aaa.ToString("d2" ) + "." + download_file_ext_tbl[aaa]);
                            data_chk_file_name = ("data" + aaa.ToString("d2" ) + "_hs.bin");
                            if (!chk_md5(storage_path + data_file_name, storage_path + data_chk_file_name))
                            {
                                data_download_tbl[data_download_max] = (short)aaa;
                                data_download_sub_max[aaa] = 0;
                                if (sub_download_file_tbl[aaa] > 1)
                                {
                                    for (int bbb = 0; bbb < sub_download_file_tbl[aaa]; bbb++)
                                    {
                                        data_download_sub_tbl[aaa, bbb] = 0;
                                        data_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + ".bin");
                                        data_chk_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + "_hs.bin");
                                        if (!chk_md5(storage_path + data_file_name, storage_path + data_chk_file_name))
                                        {
                                            // A failing part is queued for this file, and the
                                            // post-increment grows the file's part count at the
                                            // same time.
                                            data_download_sub_tbl[aaa, data_download_sub_max[aaa]++] = (short)bbb;
                                        }
                                    }
                                    // No failing part but a failing whole file. If the whole file
                                    // exists, part 0 is queued again. If it does not exist, the
                                    // parts are joined into it with sub_download_file_make.
                                    if (data_download_sub_max[aaa] == 0)
                                    {
                                        data_file_name = ("data" + aaa.ToString("d2" ) + "." + download_file_ext_tbl[aaa]);
                                        if (File.Exists(storage_path + data_file_name))
                                        {
                                            data_download_sub_tbl[aaa, data_download_sub_max[aaa]++] = 0;
                                        }
                                        else
                                        {
                                            // A failed join goes to the error state at once. A
                                            // successful join cancels this file's queue slot
                                            // (decrement, then the shared increment below), and
                                            // aaa-- makes the loop check the same index again
                                            // against the newly joined file.
                                            if (sub_download_file_make(storage_path, (short)aaa) != 0)
                                            {
                                                app.gamMod = KEY_DIR_16;
                                                data_download_end_flg = 3;
                                                return ;
                                            }
                                            data_download_max--;
                                            aaa--;
                                        }
                                    }
                                }
                                data_download_max++;
                            }
                            else
                            {
                                // The file passes the check, so leftover split parts are deleted
                                // from the chosen path, with failures ignored.
                                if (sub_download_file_tbl[aaa] > 1)
                                {
                                    for (int bbb = 0; bbb < sub_download_file_tbl[aaa]; bbb++)
                                    {
                                        data_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + ".bin");
                                        data_chk_file_name = ("X" + bbb.ToString("d2" ) + "data" + aaa.ToString("d2" ) + "_hs.bin");
                                        if (File.Exists(storage_path + data_file_name))
                                        {
                                            try
                                            {
                                                File.Delete(storage_path + data_file_name);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        if (File.Exists(storage_path + data_chk_file_name))
                                        {
                                            try
                                            {
                                                File.Delete(storage_path + data_chk_file_name);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Nothing to fetch: both branches go to phase 9 and end the plugin. The
                        // only difference is that a finished fade (fade_cnt 5 or more) is
                        // restarted from 0.
                        if (data_download_max == 0)
                        {
                            if (app.fade_cnt >= 5)
                            {
                                app.gamPha = 9;
                                app.fade_cnt = 0;
                                fade_end_flg = 1;
                            }
                            else
                            {
                                app.gamPha = 9;
                                fade_end_flg = 1;
                            }
                            Binding.exe_plugin_end();
                        }
                        else
                        {
                            // Files to fetch: the redownload prompt opens, directly if a fade has
                            // already completed, else behind the 33 fade. Its selection starts on
                            // entry 0 of 2.
                            if (app.fade_cnt >= 5)
                            {
                                app.gamMod = KEY_DIR_13;
                            }
                            else
                            {
                                app.gamModNext = KEY_DIR_13;
                                app.gamMod = KEY_DIR_19;
                                fade_end_flg = 1;
                            }
                            app.selAsk = 0;
                            sel_ctrl_init(app, 0, app.selAsk, 2);
                        }
                        break;
                    }
                    case 26:
                    {
                        string str;
                        __setColor(app, 0xffffff);
                        // hj is 1 when only 2 choices exist (no readable SD card). The text then
                        // moves 60 px less far up, the buttons move 60 px down, and the button
                        // strings start one entry later, so the SD option text is skipped.
                        int hj = 0;
                        if (app.selMax == 2)
                        {
                            hj = 1;
                        }
                        int all_mb_fx = KEY_DIR_6;
                        if (japan)
                        {
                            drawStringCenter("アプリに必要なデータをダウンロードします。", 480, 100 - all_mb_fx - 60 * (1 - hj));
                        }
                        else
                        {
                            drawStringCenter("The necessary data for the app will be downloaded.", 480, 100 - 60 * (1 - hj));
                        }
                        if (japan)
                        {
                            str = string.Format( "約{0}MBのデータがダウンロードされますので、", dl_all_size );
                            drawStringCenter(str, 480, 128 - all_mb_fx - 60 * (1 - hj));
                            drawStringCenter("容量を十分に確保し、通信状況のよい環境で実行するようお願いします。", 480, 156 - all_mb_fx - 60 * (1 - hj));
                            drawStringCenter("また、Wi-Fi環境でのご利用を推奨します。", 480, 184 - all_mb_fx - 60 * (1 - hj));
                        }
                        else
                        {
                            str = string.Format( "Approximately {0}MB of data will be downloaded.", dl_all_size );
                            drawStringCenter(str, 480, 128 - 60 * (1 - hj));
                            drawStringCenter("Please make sure you have enough space, and a good network connection.", 480, 156 - 60 * (1 - hj));
                        }
                        if (japan)
                        {
                            drawStringCenter("通信環境によって、ダウンロード完了までしばらく時間がかかります。", 480, 200 - 60 * (1 - hj));
                            drawStringCenter("外部ストレージが何らかの理由で利用できない際、", 480, 228 - 60 * (1 - hj));
                            drawStringCenter("データが端末本体に保存される場合があります。", 480, SYS_KEY_BUTTON_ON - 60 * (1 - hj));
                        }
                        else
                        {
                            drawStringCenter("Depending on your connection, the download may take some time.", 480, 200 - 60 * (1 - hj));
                            drawStringCenter("If external storage cannot be used for some reason, the data", 480, 228 - 60 * (1 - hj));
                            drawStringCenter("may be saved to the device's internal storage.", 480, SYS_KEY_BUTTON_ON - 60 * (1 - hj));
                        }
                        // wheong stays 0 and only adds to the y sums. For example, with hj 1,
                        // button 0 sits at y 298.
                        int wheong = 0;
                        for (int aaa = 0; aaa < app.selMax; aaa++)
                        {
                            int c = KEY_DIR_18;
                            int c2 = 1;
                            __setColor(app, 0xffffff);
                            if (aaa == app.selAsk)
                            {
                                c = 0x4040;
                                __setColor(app, 0xffff00);
                                setHutiColor(app, 0);
                                c2 |= 4;
                            }
                            draw_win_cur_area(app, 138, 238 + hj * 60 + aaa * KEY_ALL_WORK_IDX + wheong, 684, 80, c, 14 + aaa);
                            if (japan)
                            {
                                drawString_sub(app, res_down_str[hj + aaa], 480, 238 + hj * 60 + KEY_DIR_14 + aaa * KEY_ALL_WORK_IDX + wheong, c2);
                            }
                            else
                            {
                                drawString_sub(app, e_res_down_str[hj + aaa], 480, 238 + hj * 60 + KEY_DIR_14 + aaa * KEY_ALL_WORK_IDX + wheong, c2);
                            }
                        }
                        if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 114688L) != 0)
                        {
                            int bak_selAsk = app.selAsk;
                            app.selAsk = get_sc_key_idx(app.joyTrg & 114688L);
                            if (bak_selAsk == app.selAsk)
                            {
                                cur_y_res = 1;
                            }
                            else
                            {
                                snd_req_sub(app, KEY_DIR_8, 1);
                                sel_ctrl_init(app, 0, app.selAsk, app.selMax);
                            }
                        }
                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || cur_y_res != 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            app.gamMod = KEY_DIR_14;
                            // Accepting queues everything: every file index goes into the queue
                            // and every part of each split file is listed. The queue is built
                            // before the cancel test, so a cancel also leaves it filled.
                            for (int aaa = 0; aaa < sub_download_file_tbl.Length; aaa++)
                            {
                                data_download_tbl[data_download_max] = (short)aaa;
                                data_download_sub_max[aaa] = 0;
                                if (sub_download_file_tbl[aaa] > 1)
                                {
                                    for (int bbb = 0; bbb < sub_download_file_tbl[aaa]; bbb++)
                                    {
                                        data_download_sub_tbl[aaa, data_download_sub_max[aaa]++] = (short)bbb;
                                    }
                                }
                                data_download_max++;
                            }
                            if (app.selAsk == app.selMax - 1)
                            {
                                app.gamMod = KEY_DIR_15;
                            }
                            else
                            {
                                // Storage choice: with 3 buttons the first means SD (mode 1), and
                                // with 2 buttons the first means internal memory. The second of
                                // three also means internal memory.
                                if (app.selAsk == 0)
                                {
                                    if (app.selMax == 2)
                                    {
                                        storage_mode = 0;
                                    }
                                    else
                                    {
                                        storage_mode = 1;
                                    }
                                }
                                else
                                {
                                    storage_mode = 0;
                                }
                                // Coroutine request 3 starts the download of the first queued
                                // item. The result flag and partial progress are cleared first, so
                                // no earlier result is mistaken for this one.
                                coroutine_make_flg = 3;
                                data_download_end_flg = 0;
                                data_download_progress_add = 0;
                            }
                        }
                        else
                        {
                            app.selAsk = sel_ctrl(app);
                        }
                        break;
                    }
                    // Shown after a failed verification. The first button starts a full redownload
                    // with coroutine 3, and the second leads to the quit state.
                    case 27:
                    {
                        __setColor(app, 0xffffff);
                        if (japan)
                        {
                            drawStringCenter("データが破損しているか、見つからない。", 480, 128);
                            drawStringCenter("又は古いデータが存在します。", 480, 156);
                            drawStringCenter("データの再ダウンロードを行う必要があります。", 480, 184);
                        }
                        else
                        {
                            drawStringCenter("The data is corrupted, or cannot be found.", 480, 128);
                            drawStringCenter("Alternatively, old data may exist.", 480, 156);
                            drawStringCenter("It is necessary to re-download the data.", 480, 184);
                        }
                        int wheong = 0;
                        for (int aaa = 0; aaa < 2; aaa++)
                        {
                            int c = KEY_DIR_18;
                            int c2 = 1;
                            __setColor(app, 0xffffff);
                            if (aaa == app.selAsk)
                            {
                                c = 0x4040;
                                __setColor(app, 0xffff00);
                                setHutiColor(app, 0);
                                c2 |= 4;
                            }
                            draw_win_cur_area(app, 138, 270 + aaa * KEY_ALL_WORK_IDX + wheong, 684, 80, c, 14 + aaa);
                            if (japan)
                            {
                                drawString_sub(app, res_redown_str[aaa], 480, 298 + aaa * KEY_ALL_WORK_IDX + wheong, c2);
                            }
                            else
                            {
                                drawString_sub(app, e_res_redown_str[aaa], 480, 298 + aaa * KEY_ALL_WORK_IDX + wheong, c2);
                            }
                        }
                        if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 49152L) != 0)
                        {
                            int bak_selAsk = app.selAsk;
                            app.selAsk = get_sc_key_idx(app.joyTrg & 49152L);
                            if (bak_selAsk == app.selAsk)
                            {
                                cur_y_res = 1;
                            }
                            else
                            {
                                snd_req_sub(app, KEY_DIR_8, 1);
                                sel_ctrl_init(app, 0, app.selAsk, app.selMax);
                            }
                        }
                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || cur_y_res != 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            if (app.selAsk == 1)
                            {
                                app.gamMod = KEY_DIR_15;
                            }
                            else
                            {
                                app.gamMod = KEY_DIR_14;
                                coroutine_make_flg = 3;
                                data_download_end_flg = 0;
                                data_download_progress_add = 0;
                            }
                        }
                        else
                        {
                            app.selAsk = sel_ctrl(app);
                        }
                        break;
                    }
                    // Download progress. The label and bar use totals from
                    // get_all_data_download_max and get_all_data_download_idx, which count parts
                    // as well as whole files.
                    case 28:
                    {
                        string str;
                        int res_dat_max = get_all_data_download_max();
                        int i2 = get_all_data_download_idx(1) + 1;
                        if (japan)
                        {
                            str = string.Format( "ファイルをダウンロードしています。({0}/{1})", i2, res_dat_max );
                        }
                        else
                        {
                            str = string.Format( "Downloading file(s). ({0}/{1})", i2, res_dat_max );
                        }
                        __setColor(app, 0xffffff);
                        drawStringCenter(str, 480, 240);
                        int res_dat = (data_download_progress + data_download_progress_add) * 65536 / (res_dat_max * 100);
                        fillRectGradationRGB(200, 300, 560, KEY_DIR_ANA_ALL, 0x1c55, 0x54fe, 100, 100, 1);
                        int db_len = res_dat * 560 / 65536;
                        if (db_len < 560)
                        {
                            __setColor(app, 0);
                            _fillRect(200 + db_len, 300, 560 - db_len, KEY_DIR_ANA_ALL);
                        }
                        window_draw3(app, 195, 295, 570, 60, 2048);
                        if (data_download_end_flg != 0)
                        {
                            string data_file_name;
                            string data_chk_file_name;
                            data_download_progress_add = 0;
                            string storage_path;
                            if (storage_mode == 1)
                            {
                                storage_path = sdcard_path;
                            }
                            else
                            {
                                storage_path = mem_path;
                            }
                            // The name being checked is a part while the current file is split and
                            // still has parts left. Otherwise it is the whole file. For example,
                            // file 3 with next queued part 5 gives X05data03.bin and
                            // X05data03_hs.bin.
                            if (sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1 && data_download_sub_idx[data_download_tbl[data_download_idx]] < data_download_sub_max[data_download_tbl[data_download_idx]])
                            {
                                data_file_name = ("X" + data_download_sub_tbl[data_download_tbl[data_download_idx], data_download_sub_idx[data_download_tbl[data_download_idx]]].ToString("d2" ) + "data" + data_download_tbl[data_download_idx].ToString("d2" ) + ".bin");
                                data_chk_file_name = ("X" + data_download_sub_tbl[data_download_tbl[data_download_idx], data_download_sub_idx[data_download_tbl[data_download_idx]]].ToString("d2" ) + "data" + data_download_tbl[data_download_idx].ToString("d2" ) + "_hs.bin");
                            }
                            else
                            {
                                data_file_name = ("data" + data_download_tbl[data_download_idx].ToString("d2" ) + "." + download_file_ext_tbl[data_download_tbl[data_download_idx]]);
                                data_chk_file_name = ("data" + data_download_tbl[data_download_idx].ToString("d2" ) + "_hs.bin");
                            }
                            // Success needs both the coroutine's result of 1 and a passing hash
                            // check of the file just written.
                            if (data_download_end_flg == 1 && chk_md5(storage_path + data_file_name, storage_path + data_chk_file_name))
                            {
                                int done_cnt;
                                data_download_retry_cnt = 0;
                                // Part success: progress grows by 100 and the part index moves on.
                                // After the last part, the parts are joined into the whole file,
                                // and break leaves the result flag set so the next frame checks
                                // the joined file.
                                if (sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1 && data_download_sub_idx[data_download_tbl[data_download_idx]] < data_download_sub_max[data_download_tbl[data_download_idx]])
                                {
                                    data_download_progress += 100;
                                    data_download_sub_idx[data_download_tbl[data_download_idx]]++;
                                    if (data_download_sub_idx[data_download_tbl[data_download_idx]] >= data_download_sub_max[data_download_tbl[data_download_idx]])
                                    {
                                        if (sub_download_file_make(storage_path, data_download_tbl[data_download_idx]) != 0)
                                        {
                                            app.gamMod = KEY_DIR_16;
                                            data_download_end_flg = 3;
                                        }
                                        break;
                                    }
                                    done_cnt = get_all_data_download_idx(0);
                                }
                                else
                                {
                                    // Whole-file success for a file that had parts: the parts are
                                    // deleted and the part index steps back by one. A plain file
                                    // adds 100 progress here instead. Either way the queue moves
                                    // to the next file.
                                    if (data_download_sub_idx[data_download_tbl[data_download_idx]] != 0)
                                    {
                                        for (int aaa = 0; aaa < sub_download_file_tbl[data_download_tbl[data_download_idx]]; aaa++)
                                        {
                                            data_file_name = ("X" + aaa.ToString("d2" ) + "data" + data_download_tbl[data_download_idx].ToString("d2" ) + ".bin");
                                            data_chk_file_name = ("X" + aaa.ToString("d2" ) + "data" + data_download_tbl[data_download_idx].ToString("d2" ) + "_hs.bin");
                                            if (File.Exists(storage_path + data_file_name))
                                            {
                                                try
                                                {
                                                    File.Delete(storage_path + data_file_name);
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            if (File.Exists(storage_path + data_chk_file_name))
                                            {
                                                try
                                                {
                                                    File.Delete(storage_path + data_chk_file_name);
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }
                                        data_download_sub_idx[data_download_tbl[data_download_idx]]--;
                                    }
                                    else
                                    {
                                        data_download_progress += 100;
                                    }
                                    data_download_idx++;
                                    done_cnt = get_all_data_download_idx(0);
                                    // The next split file's part index starts at 0. The guard
                                    // skips this once everything is done, so the queue is not read
                                    // past its end.
                                    if (done_cnt < res_dat_max && sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1)
                                    {
                                        data_download_sub_idx[data_download_tbl[data_download_idx]] = 0;
                                    }
                                }
                                // All items done: the completion value is written at KEY_DIR_19
                                // and saved, and the manager moves to KEY_DIR_17. Otherwise
                                // coroutine 3 fetches the next item.
                                if (done_cnt >= res_dat_max)
                                {
                                    app.gamMod = KEY_DIR_17;
                                    bdat_set(app, app.sys_save, KEY_DIR_19, 1, 4);
                                    data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                                }
                                else
                                {
                                    coroutine_make_flg = 3;
                                }
                                data_download_end_flg = 0;
                            }
                            else
                            {
                                // A joined file that fails its check cannot be fixed by retrying
                                // the join, so the retry count jumps to 3 and the increment below
                                // sends it straight to the error state.
                                if (sub_download_file_tbl[data_download_tbl[data_download_idx]] > 1 && data_download_sub_idx[data_download_tbl[data_download_idx]] >= data_download_sub_max[data_download_tbl[data_download_idx]])
                                {
                                    data_download_retry_cnt = 3;
                                }
                                System.Threading.Thread.Sleep(3000);
                                data_download_retry_cnt++;
                                if (data_download_retry_cnt > 3)
                                {
                                    app.gamMod = KEY_DIR_16;
                                }
                                else
                                {
                                    coroutine_make_flg = 3;
                                    data_download_end_flg = 0;
                                }
                            }
                        }
                        break;
                    }
                    // Error and cancel screens share one layout: error text when gamMod equals
                    // KEY_DIR_16, cancel text otherwise. The single Quit button (mask 17408) ends
                    // the plugin and sets system_kill_flg.
                    case 29:
                    case 30:
                        __setColor(app, 0xffffff);
                        if (app.gamMod == KEY_DIR_16)
                        {
                            if (japan)
                            {
                                drawStringCenter("エラーが発生しました。", 480, 100);
                                drawStringCenter("外部ストレージもしくは本体に充分な空き容量があるか、", 480, 128);
                                drawStringCenter("また通信状態が良好であるかご確認ください。", 480, 156);
                            }
                            else
                            {
                                drawStringCenter("An error has occurred.", 480, 100);
                                drawStringCenter("Please check that you have enough free space on external or", 480, 128);
                                drawStringCenter("internal storage, and that you have a good network connection.", 480, 156);
                            }
                        }
                        else
                        {
                            if (japan)
                            {
                                drawStringCenter("キャンセルしました。アプリを終了します。", 480, 240);
                            }
                            else
                            {
                                drawStringCenter("Canceled. The app will now quit.", 480, 240);
                            }
                        }
                        __setColor(app, 0xffff00);
                        setHutiColor(app, 0);
                        draw_win_cur_area(app, 138, 380, 684, 80, 0x4040, 14);
                        if (japan)
                        {
                            drawString_sub(app, "終了", 480, 408, 5);
                        }
                        else
                        {
                            drawString_sub(app, "Quit", 480, 408, 5);
                        }
                        if ((app.joyTrg & 17408L) != 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            Binding.exe_plugin_end();
                            Glb.Wk.system_kill_flg = 1;
                            return ;
                        }
                        break;
                    // Completion screen. Its button goes to phase 9 with fade_cnt -1, which the
                    // increment in phase 9 brings to 0 on its first frame, and the plugin is
                    // ended.
                    case 31:
                        __setColor(app, 0xffffff);
                        if (japan)
                        {
                            drawStringCenter("データのダウンロードが終了しました。", 480, 240);
                        }
                        else
                        {
                            drawStringCenter("Data download complete.", 480, 240);
                        }
                        __setColor(app, 0xffff00);
                        setHutiColor(app, 0);
                        draw_win_cur_area(app, 138, 380, 684, 80, 0x4040, 14);
                        if (japan)
                        {
                            drawString_sub(app, "ゲームを始める", 480, 408, 5);
                        }
                        else
                        {
                            drawString_sub(app, "Start the game", 480, 408, 5);
                        }
                        if ((app.joyTrg & 17408L) != 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            app.gamPha = 9;
                            app.fade_cnt = -1;
                            Binding.exe_plugin_end();
                        }
                        break;
                }
                // States that requested it get init_start_draw plus a black fade of 255 * fade_cnt
                // / 5. For example, fade_cnt 2 gives 102.
                if (fade_end_flg != 0)
                {
                    init_start_draw();
                    if (app.fade_cnt > 0)
                    {
                        fillRectRGB(0, 0, 960, 640, 0 | (255 * app.fade_cnt / 5 & 255) << KEY_DIR_10, 0, 1);
                    }
                }
                break;
            }
            // Short fade step before the logo: fonts are set up (char_font_set 128) when fade_cnt
            // is 0 on entry, and after 5 frames the phase becomes 2.
            case 9:
            {
                int fade_flg = 1;
                if (app.fade_cnt == 0)
                {
                    char_font_set(app, 128);
                }
                app.fade_cnt++;
                if (app.fade_cnt >= 5)
                {
                    app.gamPha = 2;
                    fade_flg = 0;
                }
                if (fade_flg != 0)
                {
                    init_start_draw();
                    if (app.fade_cnt > 0)
                    {
                        fillRectRGB(0, 0, 960, 640, 0 | (255 * app.fade_cnt / 5 & 255) << KEY_DIR_10, 0, 1);
                    }
                }
                break;
            }
            // Logo init. It clears the quick-save cache, builds the version string from Binding,
            // finishes the start screen, and falls into 3.
            case 2:
                game_q_save_data = -1;
                _setSoftLabel(app, 0, string.Empty);
                app.sftKeyChg = -1;
                app.sftKeyNum = 0;
                app.logo_idx = 0;
                app.fade_cnt = 0;
                ver_str = "Ver:" + Binding.ver_str_get();
                init_start_end();
                goto case 3;
            case 3:
            {
                // The logo table has one entry, so logo_idx must be 0 here. Image slot 1 is
                // loaded, its display time taken from logo_cnt_tim, and phase 4 starts fully faded
                // (fade_cnt 5).
                int[] logo_img_tbl = new int[] { 1 };
                image_ptn_set_name_png(app, "set", 1, null, -1, logo_img_tbl[app.logo_idx], KEY_ALL_WORK_IDX);
                app.logo_cnt = logo_cnt_tim[app.logo_idx];
                app.fade_cnt = 5;
                app.gamPha = 4;
                break;
            }
            case 4:
                __setColor(app, 0xffffff);
                _fillRect(0, 0, 960, 640);
                clip_enable_flg = false;
                // Clipping is turned off so the 1136 px wide image can start at (960 - 1136) / 2 =
                // -88 and stay centred. It is scaled to 1136 x 640 from its real size and clipping
                // is restored right after.
                SprReqSubF(shared_data.all_img[1], (960 - 1136) / 2, 0, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(1), 640 / (float) Iget_image_height(1), 0, -1, 0, 100, 100);
                clip_enable_flg = true;
                fillRectRGB(0, 0, 960, 640, 0 | (255 * app.fade_cnt / 5 & 255) << KEY_DIR_10, 0, 1);
                i3d_flush(app);
                // When the count runs out, the next phase comes from logo_pha_chg. When that phase
                // is 5 (title), a small counter in sys_save[KEY_DIR_23] is stepped and saved, and
                // the analytics event is sent with the version string, plus a when crack_flg is
                // nonzero.
                if (app.logo_cnt == 0)
                {
                    app.gamPha = logo_pha_chg[app.logo_idx];
                    app.logo_idx++;
                    if (app.gamPha == 5)
                    {
                        // Values 0 to 2 cycle 0, 2, 1, 0 over successive passes. Values above 2
                        // are left alone and not saved.
                        if (app.sys_save[KEY_DIR_23] <= 2)
                        {
                            if (app.sys_save[KEY_DIR_23] == 0)
                            {
                                app.sys_save[KEY_DIR_23] = 2;
                            }
                            else
                            {
                                app.sys_save[KEY_DIR_23]--;
                            }
                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                        }
                        __setColor(app, 0);
                        _fillRect(0, 0, 960, 640);
                        app.gamPha = 5;
                        app.genCnt = 0;
                        string tmp = string.Empty;
                        if (shared_data.crack_flg != 0)
                        {
                            tmp += "a";
                        }
                        analytics_send_idx(app, KEY_DIR_25, ver_str + tmp, 1);
                    }
                }
                else
                {
                    // On the first counted frame, before any countdown, battle materials and
                    // sys_save[KEY_DIR_29] character models are loaded. Without shadow_use_flg,
                    // each loaded model also gets a shadow model at index KEY_DIR_SHARP + i
                    // attached as its shadow child.
                    if (app.logo_cnt == logo_cnt_tim[app.logo_idx])
                    {
                        btl_chr_material_load();
                        app.def_chr_obj_num = app.sys_save[KEY_DIR_29];
                        for (int iiii = 0; iiii < app.sys_save[KEY_DIR_29]; iiii++)
                        {
                            GSYS.fbx_data_read(iiii, "cha/cha0" + iiii);
                            if( !app.shadow_use_flg && GSYS.cobj_data_obj[ iiii ] != null )
                            {
                                GSYS.fbx_data_read( KEY_DIR_SHARP + iiii, "cha/S" );
                                GSYS.obj_parent_set( iiii, KEY_DIR_SHARP + iiii, "shadow" );
                            }
                        }
                    }
                    sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
                    // A tap skips only once the fade-in is done (fade_cnt 0): the count jumps to
                    // 5, leaving just the fade-out.
                    if (app.fade_cnt == 0 && (app.joyTrg & 17408L) != 0)
                    {
                        app.logo_cnt = 5;
                    }
                    // While more than 5 frames remain, the fade-in runs down. In the last 5 the
                    // fade-out builds up, reaching 5 exactly as logo_cnt hits 0.
                    app.logo_cnt--;
                    if (app.logo_cnt < 5)
                    {
                        app.fade_cnt++;
                    }
                    else
                    {
                        if (app.fade_cnt != 0)
                        {
                            app.fade_cnt--;
                        }
                    }
                }
                break;
            // Shortcut to the page jump: it releases the news window and goes straight to 102
            // without showing prompt 101.
            case 100:
                news_window_release();
                app.gamPha = 102;
                goto case 102;
            // Page prompt over the background image, with a three-line border drawn inset by 1 px
            // each. It has two buttons: the first opens the page (selNum marker 2) and the second
            // returns (marker 3).
            case 101:
            {
                clip_enable_flg = false;
                SprReqSubF(shared_data.all_img[2], (960 - 1136) / 2, (640 - 768) / 2, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(2), 768 / (float) Iget_image_height(2), 0, -1, 0, 100, 100);
                clip_enable_flg = true;
                int win_w = 700;
                int win_h = 250;
                int win_x = (960 - win_w) / 2;
                int win_y = 640 - win_h - KEY_DIR_2;
                fillRectRGB(win_x, win_y, win_w, win_h, -2147192900, 0, 1);
                __setColor(app, 2434341);
                _drawRect(win_x, win_y, win_w, win_h);
                __setColor(app, 13618653);
                _drawRect(win_x + 1, win_y + 1, win_w - 2, win_h - 2);
                __setColor(app, 7828625);
                _drawRect(win_x + 2, win_y + 2, win_w - 4, win_h - 4);
                int wip_y = win_y + KEY_DIR_2;
                int msg_h = KEY_DIR_16;
                __setColor(app, 0xffffff);
                setHutiColor(app, 0);
                if (japan)
                {
                    drawString_sub(app, "KEMCOのFacebookページを「いいね！」して", 480, wip_y, 5);
                    drawString_sub(app, "最新情報やセール情報をゲット！", 480, wip_y + msg_h, 5);
                }
                else
                {
                    drawString_sub(app, "Like the PRIRITEC Facebook page for all the", 480, wip_y, 5);
                    drawString_sub(app, "latest info, and news of sales!", 480, wip_y + msg_h, 5);
                }
                int wx = 660;
                int wy = 80;
                int sx = (960 - wx) / 2;
                int sy = win_y + 76;
                int h = 90;
                for (int aaa = 0; aaa < 2; aaa++)
                {
                    int c = 1;
                    if (app.selNum == aaa)
                    {
                        c = 0x4010;
                    }
                    draw_win_cur_area(app, sx, sy + aaa * h, wx, wy, c, 14 + aaa);
                    __setColor(app, 0xffffff);
                    int c2 = 1;
                    if (app.selNum == aaa)
                    {
                        __setColor(app, 0xffff00);
                        setHutiColor(app, 0);
                        c2 |= 4;
                    }
                    if (aaa == 0)
                    {
                        if (japan)
                        {
                            drawString_sub(app, "KEMCOのFacebookページへ", 480, sy + aaa * h + (wy - KEY_DIR_10) / 2, c2);
                        }
                        else
                        {
                            drawString_sub(app, "Go to the PRIRITEC Facebook page.", 480, sy + aaa * h + (wy - KEY_DIR_10) / 2, c2);
                        }
                    }
                    else
                    {
                        if (japan)
                        {
                            drawString_sub(app, "戻る", 480, sy + aaa * h + (wy - KEY_DIR_10) / 2, c2);
                        }
                        else
                        {
                            drawString_sub(app, "Return", 480, sy + aaa * h + (wy - KEY_DIR_10) / 2, c2);
                        }
                    }
                }
                shared_data.key_spr_not_draw = 1;
                cock_waku_draw(app, 0);
                int key_on_flg = 0;
                // A tap on the selected button acts as confirm, and a tap on the other one only
                // moves the selection with a sound. Soft key 1 always means return. Without a tap
                // or key, sel_ctrl moves the cursor.
                if ((app.joyTrg & tap_key_get(14, 2)) != 0)
                {
                    int k = get_tap_key_idx(app.joyTrg, 14, 2);
                    if (k == app.selNum)
                    {
                        key_on_flg = 1;
                        if (app.selNum == 0)
                        {
                            app.selNum = 2;
                        }
                        else
                        {
                            app.selNum = 3;
                        }
                    }
                    else
                    {
                        app.selNum = k;
                        snd_req_sub(app, KEY_DIR_8, 1);
                    }
                }
                else
                {
                    if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
                    {
                        key_on_flg = 1;
                        app.selNum = 3;
                    }
                    else
                    {
                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                        {
                            key_on_flg = 1;
                            if (app.selNum == 0)
                            {
                                app.selNum = 2;
                            }
                            else
                            {
                                app.selNum = 3;
                            }
                        }
                        else
                        {
                            sel_ctrl(app);
                        }
                    }
                }
                // Confirm: marker 2 goes to the page jump (102), and anything else goes back to
                // the title init (5).
                if (key_on_flg != 0)
                {
                    snd_req_sub(app, KEY_DIR_9, 1);
                    if (app.selNum == 2)
                    {
                        app.gamPha = 102;
                    }
                    else
                    {
                        app.gamPha = 5;
                    }
                }
                break;
            }
            // Opens the page with an app link and a web fallback, chosen by the japan flag. gamPha
            // is set to 5 first, so the title reloads on the next frame.
            case 102:
                app.gamPha = 5;
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                if (japan)
                {
                    string jp_url1 = "fb://profile/100000000000001";
                    string jp_url2 = "http://www.facebook.com/publisher.japan";
                    jump_web_page2(jp_url1, jp_url2);
                }
                else
                {
                    string global_url1 = "fb://profile/100000000000002";
                    string global_url2 = "http://www.facebook.com/publisher.global";
                    jump_web_page2(global_url1, global_url2);
                }
                break;
            // Contact path: the news window is released, otoiawase_req is issued, and the title
            // (7) is re-entered with otoiawase_wait 8. That hides the contact button and drops
            // input for 8 frames.
            case 106:
                news_window_release();
                app.gamPha = 107;
                goto case 107;
            case 107:
                app.gamPha = 7;
                otoiawase_wait = 8;
                otoiawase_req();
                goto case 7;
            // Title init. It restores state after play: a recorded spend count is added back into
            // kakin_hensu[0], saved and refreshed, and assets are reloaded if map_op_del_flg is
            // set.
            case 5:
                if (app.map_op_del_flg)
                {
                    if (app.btl_shouhi_agp_num != 0)
                    {
                        sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
                        data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
                        kakin_point_update(app);
                        app.btl_shouhi_agp_num = 0;
                    }
                    image_ptn_set_name_png(app, "set1", KEY_DIR_25, null, -1, KEY_DIR_11, KEY_ALL_WORK_IDX);
                    image_ptn_set_name_png(app, "set", KEY_DIR_30, sys01_ptn, 320, 5, KEY_ALL_WORK_IDX);
                    menu_bup_img_reset(app);
                    app_image_load();
                    app.map_op_del_flg = false;
                }
                game_q_save_data = -1;
                // The purchase variables are reloaded from save slot 6 (kakin_hensu length times 2
                // in size), and title input starts with joy_wait 6 and no triggers.
                data_idx_load_short(app, app.kakin_hensu, 6, app.kakin_hensu.Length * 2);
                shared_data.sys_window_flg = 4;
                app.joy_wait = 6;
                app.joyTrg = 0;
                app.selOpt = 0;
                app.selOptSta = 0;
                snd_stop(app, 0);
                snd_stop(app, 1);
                // Field, battle and map resources are released, and the battle flag, map and place
                // numbers and play timers are reset. A later new game or load therefore starts
                // from a blank state.
                delete_eve_field_map_tbl(app);
                ctl_img_free(app);
                btl_chr_img_init(app);
                map_chr_img_free(app);
                btl_voi_all_release();
                GSYS.game_btl_flg = false;
                app.fldNum = -1;
                app.plaNum = -1;
                app.startGameTime = app.suspendTime = 0;
                app.cur_col = 0;
                app.clr_save_flg = 0;
                if (icade_btn_data_init_chk())
                {
                    icade_btn_data_init();
                }
                icade_joy_data_work_set();
                // The title needs check_free_size to pass with 307200. On failure err_code 2 is
                // set and the frame returns before the title images load.
                if (check_free_size(app, 307200) == 0)
                {
                    shared_data.err_code = 2;
                    return ;
                }
                app.keep_data_chk_start = 0;
                image_ptn_set_name_png(app, "set", 1, title_new_ptn, 349, 0, KEY_ALL_WORK_IDX);
                image_ptn_set_name_png(app, "set", 2, null, -1, 3, KEY_ALL_WORK_IDX);
                image_ptn_set_name_png(app, "set", 9, kumo03_ptn, 354, 7, KEY_ALL_WORK_IDX);
                image_ptn_set_name_png(app, "set", 3, null, -1, 10, KEY_ALL_WORK_IDX);
                image_ptn_set_name_png(app, "set", 10, null, -1, 8, KEY_ALL_WORK_IDX);
                app.title_bg_cnt = 0;
                app.title_bg_cnt2 = 0;
                app.title_bg_add = 0x7fff;
                app.title_bg_add_hugo = 1;
                draw_title_init(app);
                app.logo_cnt = 0;
                app.fade_cnt = 5;
                // layer_zoom entries 1 to 6 are reset to 1, and entry 0 is left as it is.
                for (int aaa = 1; aaa < 7; aaa++)
                {
                    layer_zoom[aaa] = 1;
                }
                app.bk_layer_zoom = 0;
                app.game_load_flg = 0;
                app.kakin_shop_flg = 0;
                app.review_flg = 0;
                app.kakin_jump_flg = 0;
                menu_ret_cancel_flg = 0;
                chr_draw_scale_half_flg = 0;
                back_enable_flg = 1;
                cock_half_wait_init(app);
                // Forced garbage collection after the releases, then a long list of per-session
                // flags is reset before falling into 6.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                app.now_loading_type = 0;
                app.menu_pos_add_x = 0;
                app.menu_pos_spd_x = 0;
                app.soft_key_ret_hide = 0;
                app.zukan_jump_flg = 0;
                app.kakin_gatya_flg = 0;
                menu_work_init();
                app.tougijyou_next_flg = 0;
                app.zenmetu_bonus_item_cnt = 0;
                app.symbol_enc_bonus_mode = -1;
                goto case 6;
            // Title menu setup. It decides which entries are enabled and where the cursor starts,
            // then falls into 7.
            case 6:
            {
                game_q_save_flg = 1;
                game_q_save_data = -1;
                int sel_num = 0;
                int selwork = 0;
                app.ttlDsp = 0;
                app.worpWalk = 0;
                app.mini_map_wait = 0;
                app.mini_map_pos = 255;
                int jjj = 0;
                save_item_make(app);
                // If any of the 5 save slots has a nonzero first byte, Load Game is enabled and
                // becomes the default choice (2). A quick save overrides this and makes Continue
                // (1) the default.
                for (int aaa = 0; aaa < 5; aaa++)
                {
                    if (app.sav_tmp_dat[aaa][0] != 0)
                    {
                        jjj = 1;
                        break;
                    }
                }
                if (jjj != 0)
                {
                    app.ttlDsp = 1;
                    selwork = 2;
                    sel_num = 2;
                }
                sel_ctrl_init(app, 0, selwork, 6);
                if (quick_save_chk(app) != 0)
                {
                    app.selNum = 1;
                    sel_num = 1;
                }
                if (app.sys_save[101] != 0)
                {
                    icade_active = true;
                }
                else
                {
                    icade_active = false;
                }
                icade_key_csr_init();
                app.endFlg = 0;
                app.genFlg = 0;
                app.genCnt = 0;
                app.sftKeyChg = 0;
                app.sftKeyChg2 = 0;
                app.taiken_save_flg = 0;
                app.efe_wait_pha = 0;
                app.efe_wait_worp_x = -1;
                app.debComIdx = 0;
                app.bk_bgm = 0;
                app.bk_gamPha = 6;
                app.gamPha = 7;
                app.keep_data_chk_start = 0;
                shared_data.sys_window_flg = KEY_DIR_2;
                shared_data.key_spr_not_draw = 1;
                app.menu_act_time = 0;
                gctrl_game_init(app);
                app.review_flg = 0;
                movie_loop_cnt = UnityEngine.Time.realtimeSinceStartup;
                app.mnuFlg = 0;
                app.efe_end_next_pha = 0;
                // Item roll list: with a quick save it is 0 to 6, seven entries. Without one,
                // entry 1 is left out, giving six, and a nonzero sel_num is forced to 1. crack_flg
                // nonzero drops the last entry in either case.
                if (quick_save_chk(app) != 0)
                {
                    for (int aaa = 0; aaa < 7; aaa++)
                    {
                        app.have_item_list[aaa] = (short) aaa;
                    }
                    app.have_item_list_max = 7;
                    if (shared_data.crack_flg != 0)
                    {
                        app.have_item_list_max--;
                    }
                }
                else
                {
                    app.have_item_list[0] = 0;
                    app.have_item_list[1] = 2;
                    app.have_item_list[2] = 3;
                    app.have_item_list[3] = 4;
                    app.have_item_list[4] = 5;
                    app.have_item_list[5] = 6;
                    app.have_item_list_max = 6;
                    if (sel_num != 0)
                    {
                        sel_num = 1;
                    }
                    if (shared_data.crack_flg != 0)
                    {
                        app.have_item_list_max--;
                    }
                }
                app.itemIdxSta = 0;
                app.itemIdx = 0;
                // The roll gets sel_num - 2 as its start: no saves gives -2, and saves or a quick
                // save give -1.
                dram_roll_init(0, 1, 300, 262, app.have_item_list, null, null, 300, 60, ref app.have_item_list_max, 5, sel_num - 2, 2);
                daily_bonus_flg = 0;
                goto case 7;
            }
            // Title menu frame. It draws the title, handles the buttons and runs the fades.
            // game_q_save_data -1 means the quick-save state must be checked again, and is set by
            // phases 2, 5 and 6.
            case 7:
            {
                if (game_q_save_data == -1)
                {
                    game_q_save_data = 0;
                    if (quick_save_chk(app) != 0)
                    {
                        game_q_save_data = 1;
                    }
                }
                shared_data.enable_vol = 1;
                app.ttl_btl_flg = false;
                app.btl_jump = app.title_jump = 0;
                app.kakin_jump_flg = 0;
                app.sync_time = 90;
                int cwk1 = 0;
                bgm_req(app, 0);
                app.selNum = icade_key_csr_get(app.selNum);
                __setColor(app, 0x0c0037);
                draw_title(app);
                i3d_flush(app);
                __setColor(app, 0xffff00);
                setHutiColor(app, 0);
                // logo_cnt -1 means the menu is showing. Before that, a full-screen tap area waits
                // for select, and cwk1 keeps that same press from also choosing a menu entry.
                if (app.logo_cnt == -1)
                {
                    // crack_flg nonzero lays out three buttons without Review. Otherwise four
                    // buttons are drawn, Review included.
                    if (shared_data.crack_flg == 0)
                    {
                        if (japan)
                        {
                            draw_ptn_key(app, "ヘルプ", KEY_DIR_18, 514, KEY_DIR_1, 4, app.selNum);
                            draw_ptn_key(app, "オプション", 264, 514, KEY_DIR_3, 3, app.selNum);
                            draw_ptn_key(app, "レビュー", 496, 514, KEY_DIR_5, 5, app.selNum);
                            draw_ptn_key(app, "バトル", 728, 514, KEY_DIR_6, 6, app.selNum);
                        }
                        else
                        {
                            draw_ptn_key(app, "Help", KEY_DIR_18, 514, KEY_DIR_1, 4, app.selNum );
                            draw_ptn_key(app, "Options", 264, 514, KEY_DIR_3, 3, app.selNum );
                            draw_ptn_key(app, "Review", 496, 514, KEY_DIR_5, 5, app.selNum );
                            draw_ptn_key(app, "Battles", 728, 514, KEY_DIR_6, 6, app.selNum );
                        }
                    }
                    else
                    {
                        if (japan)
                        {
                            draw_ptn_key(app, "ヘルプ", KEY_DIR_18, 515, KEY_DIR_1, 4, app.selNum );
                            draw_ptn_key(app, "オプション", 347, 515, KEY_DIR_3, 3, app.selNum );
                            draw_ptn_key(app, "バトル", 662, 515, KEY_DIR_6, 6, app.selNum );
                        }
                        else
                        {
                            draw_ptn_key(app, "Help", KEY_DIR_18, 515, KEY_DIR_1, 4, app.selNum );
                            draw_ptn_key(app, "Options", 347, 515, KEY_DIR_3, 3, app.selNum );
                            draw_ptn_key(app, "Battles", 662, 515, KEY_DIR_6, 6, app.selNum );
                        }
                    }
                    if (japan)
                    {
                        // draw_ptn_key2 gets 1 as its last argument for entries with nothing
                        // behind them: Continue without a quick save, Load Game without saves.
                        draw_ptn_key2(app, "コンティニュー", KEY_DIR_18, 395, KEY_DIR_12, 1, app.selNum, game_q_save_data != 0 ? 0 : 1);
                        draw_ptn_key(app, "ニューゲーム", 347, 395, 14, 0, app.selNum );
                        draw_ptn_key2(app, "ロードゲーム", 662, 395, KEY_DIR_2, 2, app.selNum, app.ttlDsp != 0 ? 0 : 1);
                    }
                    else
                    {
                        draw_ptn_key2(app, "Continue", KEY_DIR_18, 395, KEY_DIR_12, 1, app.selNum, game_q_save_data != 0 ? 0 : 1 );
                        draw_ptn_key(app, "New Game", 347, 395, 14, 0, app.selNum );
                        draw_ptn_key2(app, "Load Game", 662, 395, KEY_DIR_2, 2, app.selNum, app.ttlDsp != 0 ? 0 : 1 );
                    }
                    if (app.fade_cnt == 0)
                    {
                        news_window_ctrl();
                    }
                    int wx;
                    int wy;
                    int sx;
                    int sx2;
                    // The contact button is drawn only when otoiawase_wait is 0. While that count
                    // runs, input is cleared each frame instead.
                    if (otoiawase_wait == 0)
                    {
                        wx = 220;
                        wy = KEY_DIR_26;
                        sx = screen_ofx + (960 - (wx + 4 + KEY_DIR_1));
                        sx2 = 2 - screen_ofy;
                        int c = KEY_DIR_2;
                        int c2 = 0;
                        __setColor(app, 0xffffff);
                        setShadowColor(app, 0);
                        if (app.selNum == 7 && app.sys_save[KEY_DIR_17] != 0)
                        {
                            c = 0x4010;
                            c2 = 4;
                            __setColor(app, 0xffff00);
                        }
                        sys_key_req_num_tag(7, 1);
                        draw_win_cur_area(app, sx, sx2, wx, wy, c, c2, 100, KEY_LADDER);
                        setFont(0, KEY_DIR_4);
                        if (japan)
                        {
                            drawString_sub(app, "攻略／お問い合わせ", sx + wx / 2, sx2 + (wy - font_size) / 2 - 2, 9);
                        }
                        else
                        {
                            drawString_sub(app, "Contact us", sx + wx / 2, sx2 + (wy - font_size) / 2 - 2, 9);
                        }
                        setFont(0, KEY_DIR_10);
                    }
                    else
                    {
                        otoiawase_wait--;
                        app.joyTrg = 0;
                    }
                    // Top-left image button from image slot 10 with touch key KEY_DIR_11. It
                    // pulses through icade_col_par_get only when it is the iCade cursor target
                    // (selNum 8 with sys_save[KEY_DIR_17] set).
                    wx = 180;
                    wy = KEY_DIR_26;
                    sx = KEY_DIR_5 - screen_ofx;
                    sx2 = 2 - screen_ofy;
                    __setColor(app, 0xffffff);
                    setShadowColor(app, 0);
                    int wick_on_flg = 100;
                    if (app.selNum == 8 && app.sys_save[KEY_DIR_17] != 0)
                    {
                        wick_on_flg = icade_col_par_get();
                        __setColor(app, 0xffff00);
                    }
                    sys_key_req_num_tag(8, 1);
                    SprReqSub(shared_data.all_img[10], sx, sx2, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0, 100, wick_on_flg);
                    sys_key_req(KEY_DIR_11, sx, sx2, 150, KEY_DIR_ANA_ALL, 1, 2);
                }
                else
                {
                    cwk1 = 1;
                    sys_key_req(10, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
                    if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                    {
                        app.logo_cnt = -1;
                    }
                }
                bool title_sel_done = false;
                // Menu input is taken only while no menu animation runs. && binds tighter than ||,
                // so endFlg alone is enough, while a key press also needs no fade and the menu
                // already showing.
                if (app.menu_act_time == 0)
                {
                    if (app.endFlg != 0 || (app.joyTrg & 69189632L) != 0 && app.fade_cnt == 0 && cwk1 == 0)
                    {
                        if (daily_bonus_flg == 0)
                        {
                            // c codes the outcome: 0 confirm, 1 cursor moved with a sound, 2
                            // disabled entry, which does nothing. Each key bit sets selNum to its
                            // entry, and bit 67108864 stands for Continue.
                            int c = 0;
                            if ((app.joyTrg & _KEY_DIR_0) != 0)
                            {
                                if (app.selNum != 0)
                                {
                                    app.selNum = 0;
                                    shared_data._selNum = 0;
                                    c = 1;
                                }
                            }
                            else
                            {
                                if ((app.joyTrg & _KEY_DIR_1) != 0)
                                {
                                    if (app.selNum != 4)
                                    {
                                        app.selNum = 4;
                                        shared_data._selNum = 4;
                                        c = 1;
                                    }
                                }
                                else
                                {
                                    if ((app.joyTrg & _KEY_DIR_2) != 0)
                                    {
                                        if (app.selNum != 2)
                                        {
                                            app.selNum = 2;
                                            shared_data._selNum = 2;
                                            c = 1;
                                        }
                                        if (app.ttlDsp == 0)
                                        {
                                            c = 2;
                                        }
                                    }
                                    else
                                    {
                                        if ((app.joyTrg & _KEY_DIR_3) != 0)
                                        {
                                            if (app.selNum != 3)
                                            {
                                                app.selNum = 3;
                                                shared_data._selNum = 3;
                                                c = 1;
                                            }
                                        }
                                        else
                                        {
                                            if ((app.joyTrg & _KEY_DIR_5) != 0)
                                            {
                                                if (app.selNum != 5)
                                                {
                                                    app.selNum = 5;
                                                    shared_data._selNum = 5;
                                                    c = 1;
                                                }
                                            }
                                            else
                                            {
                                                if ((app.joyTrg & _KEY_DIR_6) != 0)
                                                {
                                                    if (app.selNum != 6)
                                                    {
                                                        app.selNum = 6;
                                                        shared_data._selNum = 6;
                                                        c = 1;
                                                    }
                                                }
                                                else
                                                {
                                                    if ((app.joyTrg & 67108864L) != 0)
                                                    {
                                                        if (app.selNum != 1)
                                                        {
                                                            app.selNum = 1;
                                                            shared_data._selNum = 1;
                                                            c = 1;
                                                        }
                                                        if (game_q_save_data == 0)
                                                        {
                                                            c = 2;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // In touch mode a press that moved the cursor also confirms at once.
                            if (touch_mode != 0 && c == 1)
                            {
                                c = 0;
                            }
                            if (c == 0)
                            {
                                news_window_release();
                                _setSoftLabel(app, 1, string.Empty);
                                app.sftKeyChg2 = -1;
                                app.sftKeyNum2 = 0;
                                _setSoftLabel(app, 0, string.Empty);
                                app.sftKeyChg = -1;
                                app.sftKeyNum = 0;
                                app.joy_wait = 2;
                                snd_req_sub(app, KEY_DIR_9, 1);
                                app.continue_flg = 0;
                                app.con_mst_flg = 0;
                                app.worpFlg = 0;
                                app.efe_draw_flg = 0;
                                // Continue loads the quick save with game_load 3 after stopping
                                // sound and freeing the five title images. It returns at once with
                                // not_flip_cnt 2.
                                if (app.selNum == 1)
                                {
                                    bgm_stop(app);
                                    snd_stop(app, 0);
                                    image_delete(app, 1);
                                    image_delete(app, 2);
                                    image_delete(app, 9);
                                    image_delete(app, 3);
                                    image_delete(app, 10);
                                    game_load(app, 3);
                                    app.not_flip_cnt = 2;
                                    return ;
                                }
                                // The other entries go to their phases: 3 options, 4 help (14), 2
                                // load, 5 review (80), 6 battle list (82). Entry 0 opens the
                                // difficulty choice (57) with its cursor on 1 of 2.
                                if (app.selNum == 3)
                                {
                                    app.sftKeyChg = 0;
                                    app.selOpt = 0;
                                    app.selOptSta = 0;
                                    app.gamPha = KEY_DIR_3;
                                    app.selMnu = 8;
                                    app.title_jump = 1;
                                    app.selSys = app.selGrp = 4;
                                }
                                else
                                {
                                    if (app.selNum == 4)
                                    {
                                        app.help_idx = app.help_sub_idx = 0;
                                        app.help_idx_sta = 0;
                                        app.sftKeyChg = 0;
                                        app.selMnu = 8;
                                        app.gamPha = 14;
                                        app.title_jump = 1;
                                        app.selSys = app.selGrp = 3;
                                    }
                                    else
                                    {
                                        if (app.selNum == 2)
                                        {
                                            app.gamPha = KEY_DIR_6;
                                            app.selMnu = 8;
                                            app.title_jump = 1;
                                            app.selSys = app.selGrp = 1;
                                        }
                                        else
                                        {
                                            if (app.selNum == 5)
                                            {
                                                app.gamPha = 80;
                                                app.title_jump = 1;
                                            }
                                            else
                                            {
                                                if (app.selNum == 6)
                                                {
                                                    app.gamPha = 82;
                                                    app.selMnu = 8;
                                                    app.title_jump = 1;
                                                    app.selSys = app.selGrp = 1;
                                                }
                                                else
                                                {
                                                    app.gamPha = 57;
                                                    app.sftKeyChg = 3;
                                                    icade_key_csr_init();
                                                    sel_ctrl_init(app, 1, 1, 2);
                                                    app.genFlg = 0;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (c == 1)
                                {
                                    snd_req_sub(app, KEY_DIR_8, 1);
                                }
                            }
                            title_sel_done = true;
                        }
                    }
                }
                // Without a menu choice, once the fade is over, bit 16777216 or select on entry 7
                // opens contact (106), and bit 33554432 or select on entry 8 opens the page (100).
                // Neither works during a daily bonus.
                if (!title_sel_done)
                {
                    if (app.fade_cnt == 0)
                    {
                        if (app.gamPha == 7)
                        {
                            if ((app.joyTrg & 16777216L) != 0 || app.selNum == 7 && (app.joyTrg & _KEY_DIR_SELECT) != 0 && daily_bonus_flg == 0)
                            {
                                snd_req_sub(app, KEY_DIR_9, 1);
                                app.gamPha = 106;
                            }
                            else
                            {
                                if ((app.joyTrg & 33554432L) != 0 || app.selNum == 8 && (app.joyTrg & _KEY_DIR_SELECT) != 0 && daily_bonus_flg == 0)
                                {
                                    snd_req_sub(app, KEY_DIR_9, 1);
                                    app.gamPha = 100;
                                }
                            }
                        }
                        snd_on_off_chk(app);
                    }
                    // Positive fade_cnt fades in, from 255 * fade_cnt / 5 down to 0. A negative
                    // count fades out using 5 + fade_cnt, and on reaching 0 it is parked at 9999.
                    if (app.fade_cnt != 0)
                    {
                        if (app.fade_cnt > 0)
                        {
                            str_canvas_flush();
                            fillRectRGB(0, 0, 960, 640, 0 | (255 * app.fade_cnt / 5 & 255) << KEY_DIR_10, 0, 1);
                            i3d_flush(app);
                            app.fade_cnt--;
                        }
                        else
                        {
                            str_canvas_flush();
                            fillRectRGB(0, 0, 960, 640, 0 | (255 * (5 + app.fade_cnt) / 5 & 255) << KEY_DIR_10, 0, 1);
                            i3d_flush(app);
                            app.fade_cnt++;
                            if (app.fade_cnt == 0)
                            {
                                app.fade_cnt = 9999;
                            }
                        }
                    }
                }
                // While a menu animation is active, the shared title back-drawing runs instead of
                // input.
                if (app.menu_act_time != 0)
                {
                    title_menu_back(app);
                    title_menu_back_end(app);
                }
                break;
            }
            // Difficulty choice. Entry 0 is the easier mode and entry 2 the harder one, as the
            // help lines describe. genFlg 0 waits for a choice, and a confirm sets genFlg 1, which
            // the next frame turns into the new game.
            case 57:
            {
                bgm_req(app, 0);
                app.selNum = icade_key_csr_get(app.selNum);
                __setColor(app, 0x0c0037);
                draw_title(app);
                if (japan)
                {
                    draw_ptn_key_sub(app, "さくさく", 142, 385, 202, 72, 14, 0, app.selNum, 0);
                }
                else
                {
                    draw_ptn_key_sub(app, "Snappy", 142, 385, 202, 72, 14, 0, app.selNum, 0);
                }
                if (japan)
                {
                    draw_ptn_key_sub(app, "じっくり", 592, 385, 202, 72, KEY_DIR_2, 2, app.selNum, 0);
                }
                else
                {
                    draw_ptn_key_sub(app, "Deep", 592, 385, 202, 72, KEY_DIR_2, 2, app.selNum, 0);
                }
                fillRectRGB(-screen_ofx, 480 + screen_ofy, screen_width, 160, -872415232, -1, 1);
                __setColor(app, 0xfff726);
                if (japan)
                {
                    drawStringCenter("ゲームモードを選択してください。", 480, 490 + screen_ofy);
                }
                else
                {
                    drawStringCenter("Please select the game mode.", 480, 490 + screen_ofy);
                }
                __setColor(app, 0xffffff);
                if (japan)
                {
                    drawStringCenter("さくさく: 敵の難易度は低めなので、ＲＰＧ初心者におすすめ！", 480, 535 + screen_ofy);
                }
                else
                {
                    drawStringCenter("Snappy: enemies are fairly easy to defeat. Great for RPG beginners!", 480, 535 + screen_ofy);
                }
                __setColor(app, 0xff8899);
                if (japan)
                {
                    drawStringCenter("じっくり: 敵は強くヒトクセ有り！\u3000戦闘をジックリ、プレイ！", 480, 580 + screen_ofy);
                }
                else
                {
                    drawStringCenter("Deep: enemies are strong, and pretty awkward! Plan battles carefully!", 480, 580 + screen_ofy);
                }
                // Mask 245760 covers the key bits checked here. Once genFlg is set, this block
                // runs even without input, so the game starts one frame after the confirm sound.
                if ((app.joyTrg & 245760L) != 0 || app.genFlg != 0)
                {
                    int c = 0;
                    if (app.genFlg == 0)
                    {
                        if ((app.joyTrg & _KEY_DIR_0) != 0)
                        {
                            if (app.selNum != 0)
                            {
                                app.selNum = 0;
                                shared_data._selNum = 0;
                                c = 1;
                            }
                        }
                        else
                        {
                            if ((app.joyTrg & _KEY_DIR_2) != 0 && app.selNum != 2)
                            {
                                app.selNum = 2;
                                shared_data._selNum = 2;
                                c = 1;
                            }
                        }
                        if (touch_mode != 0 && c == 1)
                        {
                            c = 0;
                        }
                    }
                    if (c == 0)
                    {
                        if (app.genFlg == 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            app.genFlg = 1;
                            app.sftKeyChg = 0;
                        }
                        else
                        {
                            // New game: the title images are freed and game data is set up. The
                            // chosen entry (0 or 2) is stored in scr_flg[140] and
                            // sys_save[KEY_DIR_11], saved and reported to analytics. The prologue
                            // then starts at phase KEY_DIR_29 with proPha 1 and its images.
                            snd_stop(app, 0);
                            image_delete(app, 1);
                            app.sync_time = KEY_DIR_ALL;
                            image_delete(app, 2);
                            image_delete(app, 9);
                            image_delete(app, 3);
                            image_delete(app, 10);
                            __setColor(app, 0);
                            _fillRect(0, 0, 960, 640);
                            game_data_init(app);
                            app.scr_flg[140] = (sbyte)app.selNum;
                            app.sys_save[KEY_DIR_11] = app.scr_flg[140];
                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                            analytics_gameLV_change(app, app.selNum, 0, 0);
                            app.map_name_idx = app.scr_hensu[260];
                            app.map_name_cancel = 0;
                            app.battle_flg = false;
                            app.jskl_set_flg = false;
                            app.sftKeyChg = 0;
                            app.gamPha = KEY_DIR_29;
                            prologue_img_set(app, 0);
                            app.pro_fill_ht = 320;
                            app.proPha = 1;
                            app.genCnt = 0;
                            app.genFlg = 0;
                            app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
                            app.startGameTime = currentTimeMillis();
                            app.suspendTime = 0;
                            msg_rireki_init(app);
                        }
                    }
                    else
                    {
                        if (c == 1)
                        {
                            snd_req_sub(app, KEY_DIR_8, 1);
                        }
                    }
                }
                else
                {
                    // Soft key 1 goes back to the title setup (6) without starting a game.
                    if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
                    {
                        snd_req_sub(app, KEY_DIR_9, 1);
                        app.gamPha = 6;
                        app.sftKeyChg = 0;
                    }
                }
                cock_waku_draw(app, 0);
                break;
            }
            // Prologue entry that starts at proPha 1. Phase 43 runs its frames.
            case 42:
                app.gamPha = KEY_DIR_29;
                app.proPha = 1;
                goto case 43;
            case 43:
            {
                // The draw scale flag is turned off for the prologue and restored at the end of
                // the case, so it applies to this phase only.
                int joy_bai_flg_bak_ri = draw_pos_bai_flg;
                draw_pos_bai_flg = 0;
                snd_on_off_chk(app);
                __setColor(app, 0x0c063a);
                _fillRect(0, 0, 960, 640);
                sys_key_req(10, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
                // The prologue timer genCnt moves KEY_DIR_2 per frame while select is held and 1
                // otherwise, plus 1 extra in proPha 6. Holding select speeds up both images and
                // text.
                if ((app.joy & _KEY_DIR_SELECT) != 0 || (app.joyPad & _KEY_DIR_SELECT) != 0)
                {
                    app.genCnt += KEY_DIR_2;
                }
                else
                {
                    app.genCnt++;
                    if (app.proPha == 6)
                    {
                        app.genCnt++;
                    }
                }
                switch (app.proPha)
                {
                    case 1:
                        bgm_req(app, 0);
                        app.proPha = 2;
                        goto case 2;
                    case 2:
                        app.genCnt = 0;
                        app.pro_str_idx = -9;
                        app.proPha = 3;
                        goto case 3;
                    case 3:
                        __setColor(app, 0xffffff);
                        // Each entry in prologue_img_tbl[0] gives a start time in genCnt / 2 ticks
                        // [1], a length [2], a position [3], [4] and a mode [5]. An entry whose
                        // [0] is -1 is a gap with no image.
                        if (app.pro_img_pha_idx < prologue_img_tbl[0].Length)
                        {
                            if (app.genCnt / 2 >= prologue_img_tbl[0][app.pro_img_pha_idx][1])
                            {
                                app.pro_img_old_idx = app.pro_img_idx;
                                if (prologue_img_tbl[0][app.pro_img_pha_idx][0] != -1)
                                {
                                    app.pro_img_idx = app.pro_img_pha_idx;
                                    app.pro_img_pha_idx++;
                                }
                                else
                                {
                                    app.pro_img_idx = -1;
                                    app.pro_img_pha_idx++;
                                }
                            }
                            // The previous image keeps drawing while the current one starts, so a
                            // fade-out can overlap the next fade-in. Only indexes below KEY_DIR_1
                            // are drawn.
                            if (app.pro_img_old_idx >= 0 && app.pro_img_old_idx < KEY_DIR_1)
                            {
                                int i2 = app.genCnt / 2 - prologue_img_tbl[0][app.pro_img_old_idx][1];
                                if (i2 < prologue_img_tbl[0][app.pro_img_old_idx][2])
                                {
                                    // Opacity ramps up 3 per tick for the first KEY_DIR_19 ticks,
                                    // then stays at 100 until the last KEY_DIR_19 ticks, where it
                                    // drops 3 per tick. For example, tick 10 gives 30 when 10 is
                                    // below KEY_DIR_19.
                                    int op_par = 100;
                                    if (i2 < KEY_DIR_19)
                                    {
                                        op_par = i2 * 3;
                                    }
                                    else
                                    {
                                        if (i2 > prologue_img_tbl[0][app.pro_img_old_idx][2] - KEY_DIR_19)
                                        {
                                            op_par -= (i2 - (prologue_img_tbl[0][app.pro_img_old_idx][2] - KEY_DIR_19)) * 3;
                                        }
                                    }
                                    if (op_par > 0)
                                    {
                                        // Mode 0 scales the image to 1136 x 768 and treats [3],
                                        // [4] as its centre, subtracting 568 and 384. Other modes
                                        // draw at native size centred on [3], [4].
                                        if (prologue_img_tbl[0][app.pro_img_old_idx][5] == 0)
                                        {
                                            int ldx = prologue_img_tbl[0][app.pro_img_old_idx][3] - 568;
                                            int ldy = prologue_img_tbl[0][app.pro_img_old_idx][4] - 384;
                                            SprReqSubF(shared_data.all_img[60 + app.pro_img_old_idx], ldx, ldy, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(60 + app.pro_img_old_idx), 768 / (float) Iget_image_height(60 + app.pro_img_old_idx), 0, -1, 0, op_par, 100);
                                        }
                                        else
                                        {
                                            int ldx = prologue_img_tbl[0][app.pro_img_old_idx][3] - Iget_image_width(60 + app.pro_img_old_idx) / 2;
                                            int ldy = prologue_img_tbl[0][app.pro_img_old_idx][4] - Iget_image_height(60 + app.pro_img_old_idx) / 2;
                                            SprReqSub(shared_data.all_img[60 + app.pro_img_old_idx], ldx, ldy, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0, op_par, 100);
                                        }
                                    }
                                }
                            }
                            if (app.pro_img_idx >= 0 && app.pro_img_idx < KEY_DIR_1)
                            {
                                int i2 = app.genCnt / 2 - prologue_img_tbl[0][app.pro_img_idx][1];
                                if (i2 < prologue_img_tbl[0][app.pro_img_idx][2])
                                {
                                    int op_par = 100;
                                    if (i2 < KEY_DIR_19)
                                    {
                                        op_par = i2 * 3;
                                    }
                                    else
                                    {
                                        if (i2 > prologue_img_tbl[0][app.pro_img_idx][2] - KEY_DIR_19)
                                        {
                                            op_par -= (i2 - (prologue_img_tbl[0][app.pro_img_idx][2] - KEY_DIR_19)) * 3;
                                        }
                                    }
                                    if (op_par > 0)
                                    {
                                        if (prologue_img_tbl[0][app.pro_img_idx][5] == 0)
                                        {
                                            int ldx = prologue_img_tbl[0][app.pro_img_idx][3] - 568;
                                            int ldy = prologue_img_tbl[0][app.pro_img_idx][4] - 384;
                                            SprReqSubF(shared_data.all_img[60 + app.pro_img_idx], ldx, ldy, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(60 + app.pro_img_idx), 768 / (float) Iget_image_height(60 + app.pro_img_idx), 0, -1, 0, op_par, 100);
                                        }
                                        else
                                        {
                                            int ldx = prologue_img_tbl[0][app.pro_img_idx][3] - Iget_image_width(60 + app.pro_img_idx) / 2;
                                            int ldy = prologue_img_tbl[0][app.pro_img_idx][4] - Iget_image_height(60 + app.pro_img_idx) / 2;
                                            SprReqSub(shared_data.all_img[60 + app.pro_img_idx], ldx, ldy, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0, op_par, 100);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // After the last entry only the previous image is finished, so its
                            // fade-out completes.
                            if (app.pro_img_old_idx >= 0)
                            {
                                int i2 = app.genCnt / 2 - prologue_img_tbl[0][app.pro_img_old_idx][1];
                                if (i2 < prologue_img_tbl[0][app.pro_img_old_idx][2])
                                {
                                    int op_par = 100;
                                    if (i2 < KEY_DIR_19)
                                    {
                                        op_par = i2 * 3;
                                    }
                                    else
                                    {
                                        if (i2 > prologue_img_tbl[0][app.pro_img_old_idx][2] - KEY_DIR_19)
                                        {
                                            op_par -= (i2 - (prologue_img_tbl[0][app.pro_img_old_idx][2] - KEY_DIR_19)) * 3;
                                        }
                                    }
                                    if (op_par > 0)
                                    {
                                        if (prologue_img_tbl[0][app.pro_img_old_idx][5] == 0)
                                        {
                                            int ldx = prologue_img_tbl[0][app.pro_img_old_idx][3] - 568;
                                            int ldy = prologue_img_tbl[0][app.pro_img_old_idx][4] - 384;
                                            SprReqSubF(shared_data.all_img[60 + app.pro_img_old_idx], ldx, ldy, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(60 + app.pro_img_old_idx), 768 / (float) Iget_image_height(60 + app.pro_img_old_idx), 0, -1, 0, op_par, 100);
                                        }
                                        else
                                        {
                                            int ldx = prologue_img_tbl[0][app.pro_img_old_idx][3] - Iget_image_width(60 + app.pro_img_old_idx) / 2;
                                            int ldy = prologue_img_tbl[0][app.pro_img_old_idx][4] - Iget_image_height(60 + app.pro_img_old_idx) / 2;
                                            SprReqSub(shared_data.all_img[60 + app.pro_img_old_idx], ldx, ldy, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0, op_par, 100);
                                        }
                                    }
                                }
                            }
                        }
                        setClipPush();
                        setClip(0, 115, 960, 429);
                        __setColor(app, 0xffffff);
                        setHutiColor(app, 0);
                        // pro_str_idx starts at -9, so the first line enters at the bottom row.
                        // The index steps every KEY_DIR_12 ticks. For example, the step to -8
                        // comes at tick KEY_DIR_12.
                        if (app.genCnt / 2 >= (app.pro_str_idx + 10) * KEY_DIR_12)
                        {
                            app.pro_str_idx++;
                        }
                        if (japan)
                        {
                            for (int i = 0; i < 9; i++)
                            {
                                if (i + app.pro_str_idx >= 0 && i + app.pro_str_idx < prologue_str.Length)
                                {
                                    // Nine rows are drawn inside the 115 to 544 clip. The y value
                                    // (USER_KEY_BUTTON_MAX + row * KEY_DIR_12 - tick % KEY_DIR_12)
                                    // * 2 moves text smoothly up between steps.
                                    drawString_sub(app, prologue_str[i + app.pro_str_idx], 480, (USER_KEY_BUTTON_MAX + i * KEY_DIR_12 - app.genCnt / 2 % KEY_DIR_12) * 2, 1);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 9; i++)
                            {
                                if (i + app.pro_str_idx >= 0 && i + app.pro_str_idx < e_prologue_str.Length)
                                {
                                    drawString_sub(app, e_prologue_str[i + app.pro_str_idx], 480, (USER_KEY_BUTTON_MAX + i * KEY_DIR_12 - app.genCnt / 2 % KEY_DIR_12) * 2, 1);
                                }
                            }
                        }
                        setClipPop();
                        // Once the text has scrolled 8 rows past its last line plus KEY_DIR_16
                        // ticks, effect 14 starts and proPha 4 waits for it.
                        if (japan && app.genCnt / 2 > (prologue_str.Length + 8) * KEY_DIR_12 + KEY_DIR_16 || !japan && app.genCnt / 2 > (e_prologue_str.Length + 8) * KEY_DIR_12 + KEY_DIR_16)
                        {
                            app.proPha = 4;
                            efe_set(app, 14, 10, 2, 0, 0);
                        }
                        break;
                    // When the effect reports bit 128 (done), image 1 is freed, sound stops and
                    // the game moves to the resource-loading phase 11.
                    case 4:
                        disp_efe_ctrl(app);
                        if ((app.efe_draw_flg & 128) != 0)
                        {
                            __setColor(app, 0);
                            _fillRect(0, 0, 960, 640);
                            image_delete(app, 1);
                            app.gamPha = 11;
                            app.efe_draw_flg = 0;
                            snd_stop(app, 0);
                            app.sftKeyChg = 0;
                        }
                        else
                        {
                            efe_draw(app);
                        }
                        break;
                    // Second prologue over background image 1, with BGM 8 and effect
                    // KEY_DIR_SC_DN. It is timed on genCnt directly rather than genCnt / 2.
                    case 0:
                        bgm_req(app, 8);
                        app.proPha = 5;
                        app.pro_fill_ht = KEY_DIR_26;
                        efe_set(app, KEY_DIR_SC_DN, 10, 0, 0, 0);
                        goto case 5;
                    case 5:
                        SprReqSubF(shared_data.all_img[1], (960 - 1136) / 2, (640 - 768) / 2, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(1), 768 / (float) Iget_image_height(1), 0, -1, 0, 100, 100);
                        disp_efe_ctrl(app);
                        if ((app.efe_draw_flg & 128) != 0)
                        {
                            app.genCnt = 0;
                            app.pro_str_idx = -9;
                            app.proPha = 6;
                        }
                        else
                        {
                            efe_draw(app);
                        }
                        break;
                    case 6:
                        SprReqSubF(shared_data.all_img[1], (960 - 1136) / 2, (640 - 768) / 2, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(1), 768 / (float) Iget_image_height(1), 0, -1, 0, 100, 100);
                        setClipPush();
                        setClip(0, 115, 960, 429);
                        if (app.genCnt >= (app.pro_str_idx + 10) * KEY_DIR_12)
                        {
                            app.pro_str_idx++;
                        }
                        for (int i = 0; i < 9; i++)
                        {
                            if (japan && i + app.pro_str_idx < 0 || i + app.pro_str_idx >= prologue2_str.Length)
                            {
                                continue;
                            }
                            if (!japan && i + app.pro_str_idx < 0 || i + app.pro_str_idx >= e_prologue2_str.Length)
                            {
                                continue;
                            }
                            if (japan)
                            {
                                // Each line holds a colour index in [0], parsed as an integer into
                                // col_tbl, and the text in [1].
                                int col_idx = int.Parse(prologue2_str[i + app.pro_str_idx][0]);
                                __setColor(app, col_tbl[col_idx]);
                                drawString_sub(app, prologue2_str[i + app.pro_str_idx][1], 480, (USER_KEY_BUTTON_MAX + i * KEY_DIR_12 - app.genCnt % KEY_DIR_12) * 2, 1);
                            }
                            else
                            {
                                int col_idx = int.Parse(e_prologue2_str[i + app.pro_str_idx][0]);
                                __setColor(app, col_tbl[col_idx]);
                                drawString_sub(app, e_prologue2_str[i + app.pro_str_idx][1], 480, (USER_KEY_BUTTON_MAX + i * KEY_DIR_12 - app.genCnt % KEY_DIR_12) * 2, 1);
                            }
                        }
                        setClipPop();
                        if (japan && app.genCnt > (prologue2_str.Length + 8) * KEY_DIR_12 + KEY_DIR_16 || !japan && app.genCnt > (e_prologue2_str.Length + 8) * KEY_DIR_12 + KEY_DIR_16)
                        {
                            app.proPha = 7;
                            efe_set(app, 14, 10, 0, 0, 0);
                        }
                        break;
                    // At the end of the second prologue the effect runs out and the title init (5)
                    // follows, not the field.
                    case 7:
                        SprReqSubF(shared_data.all_img[1], (960 - 1136) / 2, (640 - 768) / 2, -1, -1, -1, -1, 0, 0, 1136 / (float) Iget_image_width(1), 768 / (float) Iget_image_height(1), 0, -1, 0, 100, 100);
                        disp_efe_ctrl(app);
                        if ((app.efe_draw_flg & 128) != 0)
                        {
                            __setColor(app, 0);
                            _fillRect(0, 0, 960, 640);
                            image_delete(app, 1);
                            app.gamPha = 5;
                            app.efe_draw_flg = 0;
                            snd_stop(app, 0);
                            app.sftKeyChg = 0;
                        }
                        else
                        {
                            efe_draw(app);
                        }
                        break;
                    // Direct end without the effect, with the same clean-up as proPha 4.
                    case 8:
                        __setColor(app, 0);
                        _fillRect(0, 0, 960, 640);
                        image_delete(app, 1);
                        app.gamPha = 11;
                        app.efe_draw_flg = 0;
                        snd_stop(app, 0);
                        app.sftKeyChg = 0;
                        break;
                }
                draw_pos_bai_flg = joy_bai_flg_bak_ri;
                break;
            }
            // Two-page notice after the game is cleared. credit_idx picks the page, and genCnt,
            // when positive, blocks input until it counts down.
            case 44:
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                msg_window_draw2(app, -screen_ofx, -screen_ofy, 0, screen_height);
                setFont(0, KEY_DIR_10);
                __setColor(app, 0xffffff);
                if (app.credit_idx == 0)
                {
                    if (japan)
                    {
                        drawStringCenter("クリアデータをセーブすると「◆」マークがつきます。", 480, 160);
                        drawStringCenter("「◆」マークのついたセーブデータをロードすると、", 480, 190);
                        drawStringCenter("ラストボスイベント直前の状態から始まります。", 480, 220);
                        drawStringCenter("ラストボスを倒した後に出てくる選択肢で「アルマを斬らない」を", 480, 250);
                        drawStringCenter("選択すると新しいストーリーが始まります。", 480, 280);
                        __setColor(app, 0x00ffff);
                        drawStringCenter("■■■新しいストーリーでの追加要素■■■", 480, 340);
                        __setColor(app, 0xffffff);
                        drawStringCenter("闘技場の交換所に新たな交換アイテムの追加", 480, 400);
                        drawStringCenter("ストーリーを進めてゆくことにより特殊な町が開放", 480, 430);
                        drawStringCenter("特殊な町に特殊な闘技場などやりこみ施設が開放", 480, 460);
                        drawStringCenter("\u3000", 480, 430);
                        drawStringCenter(" ", 480, 460);
                        drawStringCenter(" ", 480, 490);
                        drawStringCenter(" ", 480, 520);
                    }
                    else
                    {
                        drawStringCenter("When you save completed game data, a ◆ mark will be shown next to the data.", 480, 160);
                        drawStringCenter("If you load data with a ◆ mark, you can ", 480, 190);
                        drawStringCenter("start playing from a state just before the last boss event.", 480, 220);
                        drawStringCenter("If you choose 'Don't cut Alma down' from the options displayed", 480, 250);
                        drawStringCenter("after defeating the final boss, a new story will begin.", 480, 280);
                        __setColor(app, 0x00ffff);
                        drawStringCenter("■■■ Extra elements in the new story ■■■", 480, 340);
                        __setColor(app, 0xffffff);
                        drawStringCenter("Extra exchange items in the Exchange Booth in the Arena!", 480, 400);
                        drawStringCenter("As you go through the story, special towns opened up!", 480, 430);
                        drawStringCenter("In special towns, extra achievements opened up, such as special Arenas!", 480, 460);
                        drawStringCenter("\u3000", 480, 430);
                        drawStringCenter(" ", 480, 460);
                        drawStringCenter(" ", 480, 490);
                        drawStringCenter(" ", 480, 520);
                    }
                }
                else
                {
                    if (japan)
                    {
                        __setColor(app, 0xffff00);
                        drawStringCenter("クリアデータをセーブする際の注意事項", 480, 100);
                        __setColor(app, 0xffffff);
                        drawStringCenter("新しいストーリーを進めていくと", 480, 160);
                        drawStringCenter("ノーマルエンディングを見る機会がなくなってしまいます。", 480, 190);
                        drawStringCenter("ノーマルエンディングはキャラ別とノーマルエンディングの４種が", 480, 220);
                        drawStringCenter("用意されておりますので、クリアデータをセーブする際は ", 480, 250);
                        drawStringCenter("クリア前のセーブデータを残しつつ", 480, 280);
                        drawStringCenter("クリアデータをセーブすることをお勧めします。 ", 480, 310);
                        drawStringCenter("それではクリアデータをセーブする画面へ移行します。", 480, 400);
                        drawStringCenter(" ", 480, 580);
                    }
                    else
                    {
                        __setColor(app, 0xffff00);
                        drawStringCenter("Please be aware of the following when saving completed game data", 480, 100);
                        __setColor(app, 0xffffff);
                        drawStringCenter("As you go through the new story,", 480, 160);
                        drawStringCenter("you will lose the chance to see the normal ending.", 480, 190);
                        drawStringCenter("The normal ending has the standard ending and four individual character endings.", 480, 220);
                        drawStringCenter("When you save completed game data, we recommend saving", 480, 250);
                        drawStringCenter("while also leaving saved data from before", 480, 280);
                        drawStringCenter("you completed the game. ", 480, 310);
                        drawStringCenter("Anyway, you will now be taken to the completed game data save screen.", 480, 400);
                        drawStringCenter(" ", 480, 580);
                    }
                }
                // The prompt marker bobs through five positions with sysTim / 4 % 5.
                draw_ptn(app, 214, 894 + screen_ofx, 480 + screen_ofy + 104 - KEY_DIR_SC_UP + app.sysTim / 4 % 5);
                sys_key_req(10, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
                if (app.genCnt > 0)
                {
                    app.genCnt--;
                }
                else
                {
                    if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                    {
                        snd_req_sub(app, KEY_DIR_9, 1);
                        app.credit_idx++;
                        // The second press moves to the save screen in clear-save mode, builds the
                        // clear data and sets sys_save[KEY_DIR_5] to 1 with an immediate save.
                        if (app.credit_idx == 2)
                        {
                            app.gamPha = KEY_DIR_10;
                            app.clr_save_flg = 1;
                            app.title_jump = 1;
                            clear_save_make(app);
                            app.sys_save[KEY_DIR_5] = 1;
                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                            app.sftKeyChg = 9;
                        }
                    }
                }
                break;
            // Load menu. Entry 82 marks it as opened from the battle list. Both entries initialise
            // and fall into 21.
            case 82:
                menu_load_init(app);
                app.ttl_btl_flg = true;
                goto case 21;
            case 20:
                menu_load_init(app);
                goto case 21;
            case 21:
                draw_title(app);
                menu_load_ctrl(app);
                // Drawing happens only while the menu control has left gamPha at KEY_DIR_7. A
                // control step that switches phase skips the draw that frame.
                if (app.gamPha == KEY_DIR_7)
                {
                    title_menu_back(app);
                    if (app.menu_act_time != 0 || app.title_menu_end_flg == 0)
                    {
                        menu_load_draw(app);
                    }
                    title_menu_back_end(app);
                    if (app.title_jump != 0)
                    {
                        cock_waku_draw(app, 0);
                    }
                }
                break;
            // Save menu, the same pattern with phase KEY_DIR_11. The frame border is drawn for
            // title, clear-save and trial-save entries.
            case 24:
                menu_save_init(app);
                goto case 25;
            case 25:
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                menu_save_ctrl(app);
                if (app.gamPha == KEY_DIR_11)
                {
                    title_menu_back(app);
                    if (app.menu_act_time != 0 || app.title_menu_end_flg == 0)
                    {
                        menu_save_draw(app);
                    }
                    title_menu_back_end(app);
                    if (app.title_jump != 0 || app.clr_save_flg != 0 || app.taiken_save_flg != 0)
                    {
                        cock_waku_draw(app, 0);
                    }
                }
                break;
            // Moving into the field: images and battle resources are freed, loading sequence 2 is
            // set up, and coroutine 1 is requested. Phase KEY_DIR_SC_UP follows.
            case 11:
                ctl_img_free(app);
                btl_chr_img_init(app);
                btl_voi_all_release();
                map_chr_img_free(app);
                image_delete(app, KEY_DIR_ANA_ALL);
                image_delete(app, KEY_DIR_ANA_ALL2);
                image_delete(app, 57);
                image_delete(app, 11);
                image_delete(app, KEY_DIR_MOVE);
                // A continued game that did not have scr_flg[60] set needs the post-warp effect:
                // efe_wait_pha 2.
                if (app.continue_flg != 0 && app.scr_flg[60] == 0)
                {
                    app.worpWalk = 0;
                    app.efe_wait_pha = 2;
                }
                app.get_res_mode = 2;
                app.get_res_mode_idx = 0;
                app.draw_gage_len = 0;
                app.gamPha = KEY_DIR_SC_UP;
                app.sftKeyChg = 0;
                app.bk_sftKeyChg = app.bk_sftKeyChg2 = -1;
                app.niku_reset_cancel_flg = 0;
                shared_data.key_spr_not_draw = 0;
                app.sub_cock_draw_cancel_flg = 0;
                app.game_load_flg = 0;
                layer_zoom[1] = 1;
                // Two GC passes around the finalizer wait, so objects freed by finalizers are
                // collected too.
                GSYS.res_unload_req_flg = 1;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                key_buf_clear();
                if (app.scr_flg[101] == 2)
                {
                    __setColor(app, 0xffffff);
                }
                else
                {
                    __setColor(app, 0);
                }
                _fillRect(0, 0, 960, 640);
                coroutine_make_flg = 1;
                break;
            // Loading screen until the coroutine finishes (coroutine_pha and coroutine_make_flg
            // both 0). The field phase KEY_DIR_SC_DN then starts.
            case 12:
                layer_zoom[1] = 1;
                if (app.scr_flg[101] == 2)
                {
                    __setColor(app, 0xffffff);
                }
                else
                {
                    __setColor(app, 0);
                }
                _fillRect(0, 0, 960, 640);
                if (app.scr_flg[101] == 0)
                {
                    draw_now_loading(app, app.sysTim, icade_col_par_get());
                }
                if (coroutine_pha == 0 && coroutine_make_flg == 0)
                {
                    GSYS.route_ctrl_init(1);
                    zoom_tx = zoom_ty = -1;
                    app.gamPha = KEY_DIR_SC_DN;
                    app.scr_flg[KEY_DIR_14] = KEY_DIR_2;
                    app.scr_flg[63] = 0;
                    app.now_loading_type = 0;
                    // Movement settings: a 4-step cel_move_cnt with the base table for
                    // scr_hensu[299] nonzero or when scr_flg[KEY_DIR_23] is 2. Otherwise 6 steps
                    // with the world table.
                    if (app.scr_hensu[299] == 0)
                    {
                        if (app.scr_flg[KEY_DIR_23] == 2)
                        {
                            cel_move_cnt = 4;
                            nuru_chk_tbl = nuru_chk_tbl_base;
                        }
                        else
                        {
                            cel_move_cnt = 6;
                            nuru_chk_tbl = nuru_chk_tbl_world;
                        }
                    }
                    else
                    {
                        cel_move_cnt = 4;
                        nuru_chk_tbl = nuru_chk_tbl_base;
                    }
                    map_bgm_req_set(app);
                    wep_work_err_chk(app);
                }
                shared_data.sys_window_flg = KEY_DIR_2;
                break;
            // Battle phases pass straight to their handlers. 32 also resets route and zoom
            // targets.
            case 32:
                pha_btl_ini(app);
                GSYS.route_ctrl_init(1);
                zoom_tx = zoom_ty = -1;
                ply_next_pos_init(app);
                break;
            case 49:
                pha_btl_retry_ini(app);
                break;
            case 33:
                pha_btl_ini_map(app);
                break;
            case 52:
                pha_btl_ini_map2(app);
                break;
            // Spends six frames on the loading screen (ply_fbx_load_idx 1 to 6), then moves to the
            // next battle init step (76).
            case 75:
                GSYS.game_btl_flg = true;
                char_font_set(app, KEY_DIR_2);
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                draw_now_loading(app, app.sysTim, icade_col_par_get());
                app.ply_fbx_load_idx++;
                if (app.ply_fbx_load_idx >= 6)
                {
                    app.gamPha = 76;
                    app.ply_fbx_load_idx = 0;
                }
                break;
            case 76:
                pha_btl_ini2(app);
                break;
            case 77:
                pha_btl_ini3(app);
                break;
            case 34:
                pha_btl(app);
                break;
            // Field main frame. sync_time is set by state: 90 in menus or with cptDrw bits 5128,
            // 60 with scripts locked or waiting, KEY_DIR_ALL otherwise.
            case 13:
                player_move_flg = 0;
                shared_data.sys_window_flg |= KEY_DIR_2;
                snd_on_off_chk(app);
                app.sync_time = KEY_DIR_ALL;
                // With the message history open, the script does not run. Capture flags are
                // updated from msgFlg instead.
                if (app.rireki_disp_flg != 0)
                {
                    app.cptDrw |= app.msgFlg;
                    if ((app.efe_draw_flg & 127) == 2 || (app.efe_draw_flg & 127) == 3 || (app.efe_draw_flg & 127) == 1 || shared_data.effect_req_cnt > app.tefe_lock_cnt && app.gamPha != KEY_DIR_MAX)
                    {
                        if (!app.mov_next_flg)
                        {
                            // -521 equals ~520, so bits 8 and 512 of cptDrw are cleared during the
                            // listed effect states unless mov_next_flg is set.
                            app.cptDrw &= -521;
                        }
                    }
                    // Script message wait 2 stores a positive uin_cnt in uin_cnt_copy and zeroes
                    // uin_cnt. Waits 3 and 4 clear the capture drawing.
                    if (app.scr_msg_wait == 2)
                    {
                        if (app.uin_cnt > 0)
                        {
                            app.uin_cnt_copy = app.uin_cnt;
                        }
                        app.uin_cnt = 0;
                    }
                    if (app.scr_msg_wait == 3 || app.scr_msg_wait == 4)
                    {
                        cptDraw_clr(app, app.bup_not_clr);
                    }
                }
                else
                {
                    // Route movement runs only when the field is free: no script lock, no message
                    // wait, no effect running unless it has ended (bit 128), and no menu flags.
                    // Otherwise the route and move target are reset, so the player stops.
                    if (!Scr_lock_chk(app) && app.scr_msg_wait == 0 && (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0) && app.mnuFlg == 0)
                    {
                        GSYS.route_ctrl_exec();
                        if (app.sys_save[KEY_DIR_17] == 0)
                        {
                            app.key_pad_chg_draw = 1;
                        }
                        if (app.heal_auto_pha != 0 || app.libra_mode_flg != 0)
                        {
                            GSYS.route_ctrl_init(1);
                            ply_next_pos_init(app);
                            zoom_tx = zoom_ty = -1;
                        }
                    }
                    else
                    {
                        GSYS.route_ctrl_init(1);
                        ply_next_pos_init(app);
                    }
                    // run_scr may load a game. If so, the flag is cleared and the rest of the
                    // frame's field work is skipped.
                    run_scr(app);
                    if (app.game_load_flg != 0)
                    {
                        app.game_load_flg = 0;
                        break;
                    }
                    if (app.mnuFlg != 0 || (app.cptDrw & 5128) != 0)
                    {
                        app.sync_time = 90;
                    }
                    else
                    {
                        if (Scr_lock_chk(app) || app.scr_msg_wait != 0)
                        {
                            app.sync_time = 60;
                        }
                    }
                }
                paint_scr(app);
                game_end_chk(app);
                // cock_half_wait counts idle frames up to KEY_DIR_26 while no movement input
                // exists. Any direction, iCade move or pending target resets it to 0.
                if (player_move_flg == 0 && shared_data.key_deg == -1 && !icade_move_key_on())
                {
                    if (app.cock_half_wait < KEY_DIR_26)
                    {
                        app.cock_half_wait++;
                    }
                }
                else
                {
                    if (shared_data.key_deg != -1 || icade_move_key_on() || app.ply_next_pos_x >= 0 || app.ply_next_pos_y >= 0)
                    {
                        app.cock_half_wait = 0;
                    }
                }
                break;
            case 47:
                pha_btl_end_ini(app);
                break;
            case 37:
                pha_btl_end(app);
                break;
            // Return from battle. genCnt, when positive, first spends frames on the loading
            // screen. Then map images and fonts are restored, and the field phase KEY_DIR_SC_DN
            // resumes with a redraw.
            case 71:
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                if (app.genCnt > 0)
                {
                    app.genCnt--;
                    draw_now_loading(app, app.sysTim, icade_col_par_get());
                    break;
                }
                map_chr_img_set(app, app.scr_hensu[299]);
                if (app.map_op_del_flg)
                {
                    if (app.scr_hensu[299] <= 0)
                    {
                        char_font_set(app, KEY_DIR_18);
                    }
                    else
                    {
                        char_font_set(app, USER_KEY_BUTTON_MAX);
                    }
                    app.map_op_del_flg = false;
                }
                // A pending effect from scr_hensu[261] (value 2) or scr_flg[159] triggers effect
                // KEY_DIR_SC_DN. The 261 value is cleared only when flag 159 was not the cause.
                if (app.scr_hensu[261] == 2 || app.scr_flg[159] != 0)
                {
                    if (app.scr_flg[159] == 0)
                    {
                        app.scr_hensu[261] = 0;
                    }
                    efe_set(app, KEY_DIR_SC_DN, 5, 0, 0, 0);
                }
                app.mnuFlg = 0;
                app.selMnu = 0;
                app.map_rewrite_flg = 1;
                app.gamPha = KEY_DIR_SC_DN;
                app.bk_gamPha = KEY_DIR_SC_DN;
                shared_data.sys_window_flg = shared_data.sys_window_flg & ~32;
                shared_data.key_spr_not_draw = 0;
                if (app.bk_layer_zoom != 0)
                {
                    layer_zoom[1] = app.bk_layer_zoom;
                    app.bk_layer_zoom = 0;
                }
                key_buf_clear();
                // Same spend refund as the title init: the count is added to kakin_hensu[0], saved
                // and reset.
                if (app.btl_shouhi_agp_num != 0)
                {
                    sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
                    data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
                    kakin_point_update(app);
                    app.btl_shouhi_agp_num = 0;
                }
                app.tougijyou_next_flg = 0;
                // Unless the player escaped, the battled map enemy is removed. When none remain
                // and the all-defeated flag is set, a bonus row is picked.
                if (app.btl_emy_pos_num != -1 && !app.ply_escape_flg)
                {
                    emy_pop_kill(app, app.btl_emy_pos_num);
                    app.btl_emy_pos_num = -1;
                    if (chk_flg_on_senmetu(app) > 0 && get_emy_pop_cnt(app) == 0 && chk_flg_on_senmetu(app) != 0)
                    {
                        int bonus_idx = chk_flg_on_senmetu(app);
                        // Flag value 1 means choose at random with chk_flg_rnd_senmetu. If that
                        // gives 0, 100 is used, which becomes row 0 below.
                        if (bonus_idx == 1)
                        {
                            chk_flg_rnd_senmetu(app, map_emy_bonus_tbl[app.scr_hensu[299]].Length);
                            bonus_idx = chk_flg_on_senmetu(app);
                            if (bonus_idx == 0)
                            {
                                bonus_idx = 100;
                            }
                        }
                        // Values of 100 and up select row value - 100, clamped to the last row.
                        // For example, 103 with only 2 rows gives row 1. Each item is given with
                        // item_chk and recorded in zenmetu_bonus_item. Values 2 to 99 give
                        // nothing.
                        if (bonus_idx >= 100)
                        {
                            bonus_idx -= 100;
                            app.zenmetu_bonus_item_cnt = 0;
                            if (map_emy_bonus_tbl[app.scr_hensu[299]].Length <= bonus_idx)
                            {
                                bonus_idx = map_emy_bonus_tbl[app.scr_hensu[299]].Length - 1;
                            }
                            for (int aaa = 0; aaa < map_emy_bonus_tbl[app.scr_hensu[299]][bonus_idx].Length; aaa++)
                            {
                                item_chk(app, map_emy_bonus_tbl[app.scr_hensu[299]][bonus_idx][aaa], 1);
                                app.zenmetu_bonus_item[app.zenmetu_bonus_item_cnt] = map_emy_bonus_tbl[app.scr_hensu[299]][bonus_idx][aaa];
                                app.zenmetu_bonus_item_cnt++;
                            }
                            app.sftKeyChg = 0;
                            app.genCnt = 5;
                        }
                        chk_flg_set_senmetu(app, 0);
                        app.scr_flg[159] = 0;
                    }
                    // The enemy state is saved and the remaining count stored in
                    // scr_hensu[KEY_DIR_24], even when no bonus applied.
                    emy_data_save(app);
                    app.scr_hensu[KEY_DIR_24] = (short)get_emy_pop_cnt(app);
                }
                app.symbol_enc_bonus_mode = -1;
                app.scr_flg[142] = 0;
                // scr_hensu[317] at 250 sets not_flip_cnt to 1.
                if (app.scr_hensu[317] == 250)
                {
                    app.not_flip_cnt = 1;
                }
                break;
            // Game-over init: phase KEY_DIR_25 with cleared soft keys and queues, then straight
            // into the handler.
            case 38:
                app.gamPha = KEY_DIR_25;
                app.genCnt = 0;
                app.sftKeyChg = 0;
                app.sftKeyChg2 = 0;
                app.q_active = 0;
                app.q_active2 = 0;
                goto case 39;
            case 39:
                pha_btl_game_over(app);
                break;
            // World-map menu init. selOdr 0 offers warps (on the world, scr_hensu[299] <= 0), 1
            // offers escape (in other maps), and -1 disables the action.
            case 40:
                app.gamPha = KEY_DIR_27;
                app.sftKeyChg2 = 0;
                app.sftKeyChg = 3;
                app.map_name_pha = 0;
                if (all_warp_use_chk(app) == 0)
                {
                    app.sftKeyChg2 = 0;
                }
                app.player_max = (sbyte)player_num_get(app);
                app.selCurPos = app.show_chr = 0;
                world_map_show_init(app);
                shared_data.key_spr_not_draw = 1;
                app.selEqu = 0;
                app.genCnt = 0;
                app.selOpt = 0;
                app.selMnu = 0;
                app.warp_cur = 0;
                if (app.scr_hensu[299] <= 0)
                {
                    app.selOdr = 0;
                }
                else
                {
                    app.selOdr = 1;
                }
                // Disabled on the world when scr_hensu[SYS_KEY_BUTTON_ON] is set, and elsewhere
                // when the map has no escape target (map_escape_tbl[...][0] below 0) or
                // scr_hensu[264] is set.
                if (app.scr_hensu[299] <= 0 && app.scr_hensu[SYS_KEY_BUTTON_ON] != 0 || app.scr_hensu[299] > 0 && (map_escape_tbl[app.scr_hensu[260]][0] < 0 || app.scr_hensu[264] != 0))
                {
                    app.selOdr = -1;
                }
                break;
            // World-map menu frame. selMnu 0 is the map view, and selMnu 1 the warp list or escape
            // confirm. Input is read only while no effect runs.
            case 41:
            {
                app.sync_time = 90;
                snd_on_off_chk(app);
                // Event characters are animated unless flagged with bit KEY_DIR_SHARP.
                for (int aaa = 0; aaa < app.eveChrCnt; aaa++)
                {
                    if (app.gchr_flg[aaa] != 0 && (app.gchr_flg[aaa] & KEY_DIR_SHARP) == 0)
                    {
                        gchr_cnt_ctrl(app, aaa);
                    }
                }
                paint_scr(app);
                world_map_show(app);
                cock_waku_draw(app, 0);
                if (app.efe_draw_flg == 0)
                {
                    int touch_on = 0;
                    // Soft key 1 backs out one level: from the map it runs the exit effect back to
                    // bk_gamPha, from the list it closes the list, and from a warp confirm it
                    // returns to the list.
                    if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
                    {
                        if (app.selMnu == 0)
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            efe_set(app, 14, 5, 0, 0, 0);
                            app.efe_end_next_pha = (short)app.bk_gamPha;
                            app.sync_time = KEY_DIR_ALL;
                        }
                        else
                        {
                            snd_req_sub(app, KEY_DIR_9, 1);
                            if (app.genFlg == 0)
                            {
                                app.selMnu = 0;
                                app.mnuFlg = 0;
                            }
                            else
                            {
                                app.genFlg = 0;
                            }
                        }
                    }
                    else
                    {
                        if (app.selMnu == 0)
                        {
                            // Select opens the action: for warps, menu flag 1048576 is set and a
                            // warp list of up to 700 entries is built with warp_list_make and
                            // shown in the roll.
                            if (app.selOdr >= 0 && (app.joyTrg & 17408L) != 0)
                            {
                                snd_req_sub(app, KEY_DIR_9, 1);
                                app.selMnu = 1;
                                app.selAsk = 1;
                                if (app.selOdr == 0)
                                {
                                    app.mnuFlg = 1048576;
                                    get_now_world(app);
                                    for (int aaa = 0; aaa < 700; aaa++)
                                    {
                                        app.shop_item_list[aaa] = 0;
                                    }
                                    app.warp_cur = 0;
                                    app.mnuMax = (short)warp_list_make(app, app.shop_item_list, 0);
                                    dram_roll_init(0, 1, 300, 262, app.shop_item_list, app.menu_one_page_data, null, 300, 60, ref app.mnuMax, 5, -2, 2);
                                }
                            }
                        }
                        else
                        {
                            if (app.selMnu == 1)
                            {
                                if (app.selOdr == 0)
                                {
                                    if (app.genFlg == 0)
                                    {
                                        // In the list, select on a real entry opens a yes/no
                                        // confirm on that warp. Select beyond mnuMax resets the
                                        // list cursor.
                                        app.selOpt = dram_item_list_ctrl(app, 0, app.joyCnt);
                                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                                        {
                                            if (app.selOpt < app.mnuMax)
                                            {
                                                snd_req_sub(app, KEY_DIR_9, 1);
                                                app.genFlg = 1;
                                                app.selAsk = 1;
                                                app.warp_cur = (short)app.selOpt;
                                            }
                                            else
                                            {
                                                app.selOpt = 0;
                                                drag_button_idx_chk2(0, -2);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Confirm: choice 0 returns to the list, and the other
                                        // starts effect 14, whose end performs the warp. Mask 192
                                        // flips between the two with selAsk + 1 & 1.
                                        if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 49152L) != 0)
                                        {
                                            app.selAsk = get_sc_key_idx(app.joyTrg & 49152L);
                                            touch_on = 1;
                                        }
                                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || touch_on != 0)
                                        {
                                            snd_req_sub(app, KEY_DIR_9, 1);
                                            if (app.selAsk == 0)
                                            {
                                                app.genFlg = 0;
                                            }
                                            else
                                            {
                                                efe_set(app, 14, 10, 0, 0, 0);
                                                app.sftKeyChg = 0;
                                            }
                                        }
                                        else
                                        {
                                            if ((app.joyCnt & 192L) != 0)
                                            {
                                                app.selAsk = app.selAsk + 1 & 1;
                                                snd_req_sub(app, KEY_DIR_8, 1);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Escape confirm: choice 1 schedules escape with efe_wait_set
                                    // 4, and choice 0 returns to the map view.
                                    if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 49152L) != 0)
                                    {
                                        app.selAsk = get_sc_key_idx(app.joyTrg & 49152L);
                                        touch_on = 1;
                                    }
                                    if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || touch_on != 0)
                                    {
                                        snd_req_sub(app, KEY_DIR_9, 1);
                                        if (app.selAsk == 1)
                                        {
                                            efe_wait_set(app, 4);
                                        }
                                        else
                                        {
                                            app.selMnu = 0;
                                        }
                                    }
                                    else
                                    {
                                        if ((app.joyTrg & 192L) != 0)
                                        {
                                            app.selAsk = app.selAsk + 1 & 1;
                                            snd_req_sub(app, KEY_DIR_8, 1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    disp_efe_ctrl(app);
                    // A negative efe_end_next_pha means the exit effect has moved on: image 1 is
                    // freed and the field soft keys and menu cursors are restored.
                    if (app.efe_end_next_pha < 0)
                    {
                        image_delete(app, 1);
                        shared_data.key_spr_not_draw = 0;
                        app.sftKeyChg = 2;
                        app.sftKeyChg2 = 5;
                        app.selEqu = 0;
                        app.genCnt = 0;
                        app.selOpt = 0;
                        app.selMnu = 0;
                        app.selSys = 0;
                        app.selGrp = 0;
                    }
                    // When an effect ends (bit 128), ending effect KEY_DIR_SC_DN is just cleared.
                    // Other effects carry out the chosen warp or escape.
                    if ((app.efe_draw_flg & 128) != 0)
                    {
                        if ((app.efe_draw_flg & 127) == KEY_DIR_SC_DN)
                        {
                            app.efe_draw_flg = 0;
                        }
                        else
                        {
                            if (app.selOdr == 0)
                            {
                                app.mnuFlg = 0;
                                image_delete(app, 1);
                                image_delete(app, 2);
                                // The warp target is the list entry under the cursor. It is
                                // searched in the world's town list, and town_idx ends equal to
                                // town_max when it is not found.
                                int warp_idx = app.shop_item_list[app.warp_cur];
                                int world = get_now_world(app);
                                short[] town_list = new short[mini_map_town_point[world].Length];
                                int town_max = warp_list_make(app, town_list, 1);
                                int town_idx;
                                for (town_idx = 0; town_idx < town_max; town_idx++)
                                {
                                    if (town_list[town_idx] == warp_idx)
                                    {
                                        break;
                                    }
                                }
                                app.gamPha = 11;
                                app.worpMuki = 3;
                                app.scr_hensu[260] = (short)get_now_world(app);
                                app.worpMap = get_now_world(app) << 2;
                                app.worpFlg = 2;
                                // A found town with a nonzero jump tile uses that tile times 60 as
                                // pixels. For example, tile (12, 7) gives (720, 420). Otherwise
                                // the player's current position is kept. worpMap holds the world
                                // number shifted left by 2.
                                if (town_idx < town_max && map_jump_pos_tbl[warp_idx][0] != 0 && map_jump_pos_tbl[warp_idx][1] != 0)
                                {
                                    app.worpPosX = map_jump_pos_tbl[warp_idx][0] * 60;
                                    app.worpPosY = map_jump_pos_tbl[warp_idx][1] * 60;
                                }
                                else
                                {
                                    app.worpPosX = app.gchr_x[app.plyIdx];
                                    app.worpPosY = app.gchr_y[app.plyIdx];
                                }
                                app.scr_hensu[6] = 6;
                                efe_set(app, KEY_DIR_SC_DN, 10, 0, 0, 0);
                                app.map_effect_mode = 2;
                                // With the ship active (scr_flg[KEY_SENSOR_INIT] or
                                // scr_flg[KEY_DIR_23] at 1), the player, character 1 and the saved
                                // ship position all move to the ship tile of the target.
                                if (app.scr_flg[KEY_SENSOR_INIT] != 0 || app.scr_flg[KEY_DIR_23] == 1)
                                {
                                    app.scr_flg[KEY_DIR_25] = 3;
                                    app.scr_flg[KEY_SENSOR_INIT] = 1;
                                    short ship_pos = (short)(ship_jump_pos_tbl[warp_idx][0] * 60);
                                    app.gchr_x[app.plyIdx] = ship_pos;
                                    app.gchr_x[1] = ship_pos;
                                    app.scr_hensu[253] = ship_pos;
                                    ship_pos = (short)(ship_jump_pos_tbl[warp_idx][1] * 60);
                                    app.gchr_y[app.plyIdx] = ship_pos;
                                    app.gchr_y[1] = ship_pos;
                                    app.scr_hensu[254] = ship_pos;
                                }
                                // The same applies to the airship, for scr_flg[58] or
                                // scr_flg[KEY_DIR_23] 2 to 4: character 2 and scr_hensu[93] and
                                // [94] are used, and its offsets are reset.
                                if (app.scr_flg[58] != 0 || app.scr_flg[KEY_DIR_23] == 2 || app.scr_flg[KEY_DIR_23] == 3 || app.scr_flg[KEY_DIR_23] == 4)
                                {
                                    app.air_ship_addy = 0;
                                    app.air_ship_ofy = 0;
                                    app.scr_flg[KEY_DIR_26] = 3;
                                    app.scr_flg[58] = 1;
                                    short air_pos = (short)(air_ship_jump_pos_tbl[warp_idx][0] * 60);
                                    app.gchr_x[app.plyIdx] = air_pos;
                                    app.gchr_x[2] = air_pos;
                                    app.scr_hensu[93] = air_pos;
                                    air_pos = (short)(air_ship_jump_pos_tbl[warp_idx][1] * 60);
                                    app.gchr_y[app.plyIdx] = air_pos;
                                    app.gchr_y[2] = air_pos;
                                    app.scr_hensu[94] = air_pos;
                                }
                                app.scr_flg[KEY_DIR_23] = 0;
                                app.scr_flg[65] = 0;
                                shared_data.key_spr_not_draw = 0;
                                app.selEqu = 0;
                                app.genCnt = 0;
                                app.selOpt = 0;
                                app.selMnu = 0;
                                app.selSys = 0;
                                app.selGrp = 0;
                            }
                            else
                            {
                                int esc_x = -1;
                                int esc_y;
                                int esc_map;
                                int esc_world = -1;
                                int esc_muki = app.gchr_muki[app.plyIdx];
                                // A first field of 9999 means the escape target depends on
                                // scr_hensu[268]. [1] is the start and [2] the count of rows in
                                // the extended tables, matched where map_escape_ex_idx_tbl + 1
                                // equals that value.
                                if (map_escape_tbl[app.scr_hensu[260]][0] == 9999)
                                {
                                    int ex_top = map_escape_tbl[app.scr_hensu[260]][1];
                                    int ex_idx;
                                    for (ex_idx = 0; ex_idx < map_escape_tbl[app.scr_hensu[260]][2]; ex_idx++)
                                    {
                                        if (map_escape_ex_idx_tbl[ex_top + ex_idx] + 1 == app.scr_hensu[268])
                                        {
                                            break;
                                        }
                                    }
                                    if (ex_idx < map_escape_tbl[app.scr_hensu[260]][2])
                                    {
                                        esc_map = map_escape_ex_tbl[ex_top + ex_idx][0] << 2;
                                        esc_x = map_escape_ex_tbl[ex_top + ex_idx][1] * 60;
                                        esc_y = map_escape_ex_tbl[ex_top + ex_idx][2] * 60;
                                        if (map_escape_ex_tbl[ex_top + ex_idx][3] >= 0)
                                        {
                                            esc_world = map_escape_ex_tbl[ex_top + ex_idx][3];
                                        }
                                    }
                                    else
                                    {
                                        // No matching row keeps the player where they stand on the
                                        // current map.
                                        esc_x = app.gchr_x[app.plyIdx];
                                        esc_y = app.gchr_y[app.plyIdx];
                                        esc_map = app.scr_hensu[299] << 2;
                                    }
                                }
                                else
                                {
                                    esc_map = map_escape_tbl[app.scr_hensu[260]][0] << 2;
                                    esc_x = map_escape_tbl[app.scr_hensu[260]][1] * 60;
                                    esc_y = map_escape_tbl[app.scr_hensu[260]][2] * 60;
                                    if (map_escape_tbl[app.scr_hensu[260]][3] >= 0)
                                    {
                                        esc_world = map_escape_tbl[app.scr_hensu[260]][3];
                                    }
                                }
                                // esc_x of 0 or more always holds by here. A target on another map
                                // is set up as a warp, and one on the same map moves the player
                                // directly and waits on effect 3.
                                if (esc_x >= 0)
                                {
                                    app.gamPha = KEY_DIR_SC_DN;
                                    image_delete(app, 1);
                                    shared_data.key_spr_not_draw = 0;
                                    app.sftKeyChg = 2;
                                    app.sftKeyChg2 = 5;
                                    app.selEqu = 0;
                                    app.genCnt = 0;
                                    app.selOpt = 0;
                                    app.selMnu = 0;
                                    app.selSys = 0;
                                    app.selGrp = 0;
                                    if (esc_map >> 2 != app.scr_hensu[299])
                                    {
                                        app.worpPosX = esc_x;
                                        app.worpPosY = esc_y;
                                        app.worpMuki = (sbyte)esc_muki;
                                        app.worpMap = esc_map;
                                        app.scr_hensu[6] = 6;
                                    }
                                    else
                                    {
                                        chara_worp(app, (short)esc_x, (short)esc_y, (sbyte)esc_muki);
                                        efe_wait_set(app, 3);
                                    }
                                    // A target world of 0 or more updates scr_hensu[260]. Worlds 1
                                    // to 9 are also stored in scr_hensu[1114].
                                    if (esc_world >= 0)
                                    {
                                        app.scr_hensu[260] = (short)esc_world;
                                        if (app.scr_hensu[260] <= 9 && app.scr_hensu[260] > 0)
                                        {
                                            app.scr_hensu[1114] = app.scr_hensu[260];
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        efe_draw(app);
                    }
                }
                game_end_chk(app);
                break;
            }
            // iCade setup screen, with the draw scale flag turned off only while it runs.
            case 58:
                icade_config_init(app);
                app.gamPha = 59;
                goto case 59;
            case 59:
            {
                int joy_bai_flg_bak = draw_pos_bai_flg;
                draw_pos_bai_flg = 0;
                icade_config_ctrl(app);
                draw_pos_bai_flg = joy_bai_flg_bak;
                break;
            }
            // Help, option and review screens follow the same init-then-run pattern. The option
            // screen switches between two sub-menus by sub_menu_flg.
            case 14:
                menu_help_init(app);
                goto case 18;
            case 18:
                draw_title(app);
                menu_help_ctrl(app);
                if (app.gamPha == KEY_DIR_4)
                {
                    title_menu_back(app);
                    if (app.menu_act_time != 0 || app.title_menu_end_flg == 0)
                    {
                        menu_help_draw(app);
                    }
                    title_menu_back_end(app);
                    if (app.title_jump != 0)
                    {
                        cock_waku_draw(app, 0);
                    }
                }
                break;
            case 17:
                menu_option_init(app);
                goto case 19;
            case 19:
                draw_title(app);
                if (app.sub_menu_flg == 0)
                {
                    menu_option_ctrl(app);
                }
                else
                {
                    if (app.sub_menu_flg == 1)
                    {
                        menu_setting_ctrl(app);
                    }
                }
                if (app.gamPha == KEY_DIR_5)
                {
                    title_menu_back(app);
                    if (app.menu_act_time != 0 || app.title_menu_end_flg == 0)
                    {
                        if (app.sub_menu_flg == 0)
                        {
                            menu_option_draw(app);
                        }
                        else
                        {
                            if (app.sub_menu_flg == 1)
                            {
                                menu_setting_draw(app);
                            }
                        }
                    }
                    title_menu_back_end(app);
                    if (app.title_jump != 0)
                    {
                        cock_waku_draw(app, 0);
                    }
                }
                break;
            case 80:
                app.selGrp = 5;
                app.selSys = 1;
                app.sftKeyChg = 4;
                app.sftKeyChg2 = 0;
                app.gamPha = 81;
                if (japan)
                {
                    app.menu_title = "レビュー";
                }
                else
                {
                    app.menu_title = "Review";
                }
                goto case 81;
            case 81:
                draw_title(app);
                kakin_chk_ctrl(app);
                if (app.gamPha == 81)
                {
                    kakin_menu_draw(app, 0);
                    cock_waku_draw(app, 0);
                }
                break;
            // Credits init: phase KEY_DIR_30 with BGM stopped, timer -6 and a KEY_DIR_16-frame
            // genCnt.
            case 50:
                app.gamPha = KEY_DIR_30;
                app.sftKeyChg = KEY_DIR_4;
                app.sftKeyChg2 = 0;
                app.credit_timer = -6;
                app.credit_img_idx = 0;
                app.credit_img_idx2 = 0;
                app.credit_idx = 0;
                __setColor(app, 0);
                _fillRect(0, 0, 960, 640);
                bgm_stop(app);
                app.genCnt = KEY_DIR_16;
                break;
            // Custom phase: initPhaCustom once, then procPhaCustom every frame.
            case 200:
                initPhaCustom(app);
                app.gamPha = 201;
                goto case 201;
            case 201:
                procPhaCustom(app);
                break;
        }
        pad_chg_chk(app);
        // back_draw_cnt set during this frame blanks the screen at once, before the next frame's
        // early-return frames.
        if (back_draw_cnt > 0)
        {
            __setColor(app, 0);
            _fillRect(0, 0, 960, 640);
        }
        // -1 marks the end of an effect for one frame, the frame the world-map handler watches
        // for, and is reset to 0 here.
        if (app.efe_end_next_pha == -1)
        {
            app.efe_end_next_pha = 0;
        }
        if (soft_all_chg_chk(app) != 0)
        {
            _setSoftLabel(app, 1, sftKeyTbl[0]);
            _setSoftLabel(app, 0, sftKeyTbl[0]);
        }
        // Soft-label requests are applied only when they differ from the shown label, then cleared
        // to -1. For example, sftKeyChg 3 with sftKeyNum 3 only clears the request.
        if (app.sftKeyChg != -1)
        {
            if (app.sftKeyNum != app.sftKeyChg)
            {
                _setSoftLabel(app, 0, sftKeyTbl[app.sftKeyChg]);
                app.sftKeyNum = app.sftKeyChg;
            }
            app.sftKeyChg = -1;
        }
        if (app.sftKeyChg2 != -1)
        {
            // During the battle tutorial, label 6 on the second key is replaced by 0.
            if (app.btl_tut_flg != 0 && app.sftKeyChg2 == 6)
            {
                app.sftKeyChg2 = 0;
            }
            if (app.sftKeyNum2 != app.sftKeyChg2)
            {
                _setSoftLabel(app, 1, sftKeyTbl[app.sftKeyChg2]);
                app.sftKeyNum2 = app.sftKeyChg2;
            }
            app.sftKeyChg2 = -1;
        }
        // Equipment state checks run at both ends of the frame while keep_data_chk_start is set.
        if (app.keep_data_chk_start != 0)
        {
            ijyou_soubi_chk(app);
        }
    }
}
