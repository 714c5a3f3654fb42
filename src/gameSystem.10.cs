/*
 * Draws and runs the equipment screen: soubi_param_draw paints the stat panel, and the
 * menu_soubi_* methods run the per-slot item list, pushed with add_menu as a ctrl, draw and back
 * triple. Most state lives on the GameLib instance. scr_hensu holds character values, read as a
 * base offset plus the character number. have_item_list holds the candidates for slot selEqu. Bits
 * 4194304 and 8388608 of mnuFlg mark the accessory and weapon-removal confirm dialogs. The panel
 * previews a candidate by equipping it through item_soubi_sub, reading the changed values and then
 * equipping the recorded item again, so each preview has to end with that restore.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Custom equipment whose baseNum soubi_param_draw passes to getItemRebirth when a checked item
    /// number is 10000 or more.
    /// </summary>
    private gameSystem.CustomEquip nowCtrlCustomEquip;
    private byte touch_mode;
    /// <summary>
    /// Maps a slot number to a base offset in scr_hensu; adding the character number gives that
    /// character's item in the slot. Here slot 0 is handled as the weapon and slots 2 to 5 as the
    /// four accessory slots.
    /// </summary>
    private static int[] soubi_idx_tbl;
    /// <summary>
    /// Icon pattern numbers indexed by column 1 of item_dat_tbl, drawn for each filled accessory
    /// slot.
    /// </summary>
    private int[] zoku_icon_tbl;
    /// <summary>
    /// Dialog message and answer line tables indexed by dialog number; the e_ tables are used when
    /// gameSystem.japan is false. This screen uses entries 56 and 57.
    /// </summary>
    private string[][] menu_sel_str_tbl;
    private string[][] e_menu_sel_str_tbl;
    private string[][] menu_sel_ans_str_tbl;
    private string[][] e_menu_sel_ans_str_tbl;
    /// <summary>
    /// Item rows indexed by item number; column 1 picks the accessory icon and slot match value,
    /// and column 2 is one of the tests in the confirm path of menu_soubi_sub_ctrl.
    /// </summary>
    private static int[][] item_dat_tbl;
    /// <summary>
    /// Indexed by item number minus 424, so only accessories from 424 up have rows; column 1 is the
    /// level compared with the weapon's slot level.
    /// </summary>
    private static byte[][] ace_use_skill_type_tbl;
    private static string[] item_nam_tbl;
    private static string[] e_item_nam_tbl;
    /// <summary>
    /// Descriptions are stored two lines per item, at item number times two plus the line.
    /// </summary>
    private static string[] item_setumei_tbl;
    private static string[] e_item_setumei_tbl;

    /// <summary>
    /// Draws the stat panel for character chr at (x, y): six stats in two rows of three, ATK and
    /// DEF on a third row, and four accessory slot icons. When the list is open, it first records
    /// the current values. It then equips the candidate through item_soubi_sub: chkItem if given,
    /// else the list entry under the cursor. Each changed value is drawn with a + or − mark, and
    /// the recorded item is equipped again.
    /// </summary>
    private void soubi_param_draw(gameSystem.GameLib app, int x, int y, int chr, int chkItem = -1)
    {

        // Weapon value from scr_hensu[1694 + chr], read before the preview so the weapon slot can
        // be rebuilt on restore.
        int curWeapon = 0;
        // Three scr_hensu base offsets per stat, summed for the character; row 0 is never read
        // because HP comes from chr_para_get. Row 3 holds the same offsets as the DEF sum further
        // down.
        int[][] changedParamsTab = new int[][]{
            new int[]{ 402 },
				new int[]
            {
					418,
					554,
					730
				},
				new int[]
            {
					474,
					562,
					936
				},
				new int[]
            {
					490,
					570,
					944
				},
				new int[]
            {
					498,
					586,
					960
				},
				new int[]
            {
					506,
					578,
					952
				}
        };
        string[] paramNamesJp = new string[]
        {
            "ＨＰ",
            "ＭＰ",
            "ＳＴＲ",
            "ＶＩＴ",
            "ＩＮＴ",
            "ＳＰＤ"
        };
        string[] paramNamesEn = new string[]
        {
            "HP",
            "MP",
            "STR",
            "VIT",
            "INT",
            "SPD"
        };
        // Values before the preview: indices 0 to 5 are the six stats, 6 is ATK and 7 is DEF. The
        // preview pass compares against these to choose the mark and the colour.
        int[] baseParams = new int[8];
        // Two entries per accessory slot: the item's item_dat_tbl column 1 (or -1 when empty),
        // then its ace_use_skill_type_tbl level (or 0).
        int[] aceSlots = new int[8];
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        // Stats sit in three columns 300 wide and two rows 33 high. For paramIdx 4 (column 1, row
        // 1), the label is at x + 379, y + 41 and the value at x + 482, y + 41.
        for (int paramIdx = 0; paramIdx < 6; paramIdx++)
        {
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, paramNamesJp[paramIdx], x + 79 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 9, 20);
            }
            else
            {
                gameSystem.drawString_sub(app, paramNamesEn[paramIdx], x + 79 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 9, 20);
            }
            int paramValue;
            if (paramIdx == 0)
            {
                paramValue = this.chr_para_get(app, chr, 8);
            }
            else
            {
                // Sums the three offsets for this stat and caps the total at 999.
                paramValue = (int)(app.scr_hensu[changedParamsTab[paramIdx][0] + chr] + app.scr_hensu[changedParamsTab[paramIdx][1] + chr] + app.scr_hensu[changedParamsTab[paramIdx][2] + chr]);
                if (paramValue > 999)
                {
                    paramValue = 999;
                }
            }
            baseParams[paramIdx] = paramValue;
            gameSystem.draw_kazu_str_sub(app, paramValue, 1, x + 298 - 4 - 112 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 1, 8, 16);
        }
        int work;
        if (gameSystem.japan)
        {
            gameSystem.drawString_sub(app, "ＡＴＫ", x + 79, y + 80, 9, 20);
        }
        else
        {
            gameSystem.drawString_sub(app, "ATK", x + 79, y + 80, 9, 20);
        }
        // ATK comes from get_equ_wep_atk with mode 0; the same call after the preview gives the
        // new value.
        work = this.get_equ_wep_atk(app, chr, 0);
        baseParams[6] = work;
        gameSystem.draw_kazu_str_sub(app, work, 1, x + 298 - 4 - 112, y + 80, 1, 8, 16);
        if (gameSystem.japan)
        {
            gameSystem.drawString_sub(app, "ＤＥＦ", x + 79 + 300, y + 80, 9, 20);
        }
        else
        {
            gameSystem.drawString_sub(app, "DEF", x + 79 + 300, y + 80, 9, 20);
        }
        // DEF is the three-offset sum plus, when the item at scr_hensu[522 + chr] is 354 or more,
        // the amr_def_tbl entry at that item minus 354; for item 360 that is entry 6. Lower items
        // add nothing.
        int defValue = (int)(app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr]);
        if (app.scr_hensu[522 + chr] >= 354)
        {
            defValue += (int)amr_def_tbl[app.scr_hensu[522 + chr] - 354];
        }
        baseParams[7] = defValue;
        gameSystem.draw_kazu_str_sub(app, defValue, 1, x + 298 - 4 - 112 + 300, y + 80, 1, 8, 16);
        // The preview runs only while a non-empty list is shown and menu_pos_add_x is 0; otherwise
        // only the accessory icons are drawn under the current values.
        if (app.have_item_list_max > 0 && app.show_equ_sel != 0 && app.menu_pos_add_x == 0)
        {
            // Item now in the selected slot, read before anything is equipped for the preview so
            // it can be put back at the end.
            int curEquip = (int)app.scr_hensu[(int)soubi_idx_tbl[app.selEqu] + chr];
            // A custom-equipment check previews on chr with the last flag true; the list path
            // previews on the character in scr_hensu[269 + show_chr] with the flag false.
            if (chkItem != -1)
            {

                // Set the item to check
                if (app.selGrp == 1)
                {
                    // In the armour group the checked number is turned into an item through
                    // getItemNumHaveAmrList.
                    work = this.getItemNumHaveAmrList(app, chkItem);
                }
                else if (chkItem >= 10000)
                {
                    // Numbers from 10000 up go through getItemRebirth with the base of
                    // nowCtrlCustomEquip.
                    work = this.getItemRebirth(chkItem, nowCtrlCustomEquip.baseNum);
                }
                else
                {
                    work = chkItem;
                }

                this.item_soubi_sub(app, app.selEqu, work, chr, -1, 1, 1, true);
            }
            else
            {
                work = (int)app.have_item_list[app.itemIdx];
                if (app.selEqu == 0)
                {
                    curWeapon = (int)app.scr_hensu[1694 + chr];
                    if (work != 9999)
                    {
                        // For the weapon slot the list entry indexes scr_hensu from 1700, and the
                        // value is packed: the high byte of that entry goes to bits 16 to 23, and
                        // the low byte plus 100 to the low bits. An entry of 0x0305 gives (3 <<
                        // 16) | 105 = 196713. The 9999 remove entry passes through unchanged.
                        int weaponLv = (int)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] & 255);
                        work = (((int)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] >> 8 & 255) & 255) << 16 | (weaponLv & 255) + 100);
                    }
                }
                this.item_soubi_sub(app, app.selEqu, work, (int)app.scr_hensu[269 + app.show_chr], -1, 1, 1, false);
            }
            // Read after the preview equip, so these reflect the accessory slots as they would be
            // with the candidate. Items below 424 count as an empty slot.
            for (int slot = 0; slot < 4; slot++)
            {
                if (app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] >= 424)
                {
                    aceSlots[slot * 2] = (int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr]][1];
                    aceSlots[slot * 2 + 1] = (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] - 424][1];
                }
                else
                {
                    aceSlots[slot * 2] = -1;
                    aceSlots[slot * 2 + 1] = 0;
                }
            }
            // Same sums as the first loop, now on the previewed equipment. Only stats that differ
            // get a mark at x + 206 and para_num_str_draw of new and old values at x + 290, plus
            // 300 per column.
            for (int paramIdx = 0; paramIdx < 6; paramIdx++)
            {
                int paramValue;
                if (paramIdx == 0)
                {
                    paramValue = this.chr_para_get(app, chr, 8);
                }
                else
                {
                    paramValue = (int)(app.scr_hensu[changedParamsTab[paramIdx][0] + chr] + app.scr_hensu[changedParamsTab[paramIdx][1] + chr] + app.scr_hensu[changedParamsTab[paramIdx][2] + chr]);
                    if (paramValue > 999)
                    {
                        paramValue = 999;
                    }
                }
                // A rise draws + in colour 65535 and a fall draws − in colour 16728878. Only the
                // plus sign has an English form; the minus glyph is shared.
                if (paramValue - baseParams[paramIdx] != 0)
                {
                    if (paramValue - baseParams[paramIdx] > 0)
                    {
                        __setColor(app, 65535);
                        if (gameSystem.japan)
                        {
                            gameSystem.drawString_sub(app, "＋", x + 298 - 12 - 80 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 8);
                        }
                        else
                        {
                            gameSystem.drawString_sub(app, "+", x + 298 - 12 - 80 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 8);
                        }
                    }
                    else
                    {
                        __setColor(app, 16728878);
                        gameSystem.drawString_sub(app, "－", x + 298 - 12 - 80 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 8);
                    }
                    gameSystem.para_num_str_draw(app, paramValue, baseParams[paramIdx], x + 298 - 8 + paramIdx % 3 * 300, y + 8 + paramIdx / 3 * 33, 1, 8, 16);
                }
            }
            work = this.get_equ_wep_atk(app, chr, 0);

            if (chkItem != -1 && app.selGrp != 1)
            {
                // For a custom-equipment check outside the armour group, the preview ATK takes
                // the source's level and the bonus from getAtkLvCustomEquip in place of the
                // level of the weapon the member has on.
                work += this.getAtkLvCustomEquip(app, selSourceItemNum, chkItem, selSourceAtkLvAdd) - this.get_equ_wep_atk(app, chr, 2);
            }

            if (work - baseParams[6] != 0)
            {
                if (work - baseParams[6] > 0)
                {
                    __setColor(app, 65535);
                    if (gameSystem.japan)
                    {
                        gameSystem.drawString_sub(app, "＋", x + 298 - 12 - 80, y + 80, 8);
                    }
                    else
                    {
                        gameSystem.drawString_sub(app, "+", x + 298 - 12 - 80, y + 80, 8);
                    }
                }
                else
                {
                    __setColor(app, 16728878);
                    gameSystem.drawString_sub(app, "－", x + 298 - 12 - 80, y + 80, 8);
                }
                gameSystem.para_num_str_draw(app, work, baseParams[6], x + 298 - 8, y + 80, 1, 8, 16);
            }
            // The previewed DEF is summed from the same three offsets as the base value at the top.
            work = (int)(app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr]);
            if (app.scr_hensu[522 + chr] >= 354)
            {
                work += (int)amr_def_tbl[app.scr_hensu[522 + chr] - 354];
            }
            if (work - baseParams[7] != 0)
            {
                if (work - baseParams[7] > 0)
                {
                    __setColor(app, 65535);
                    if (gameSystem.japan)
                    {
                        gameSystem.drawString_sub(app, "＋", x + 298 - 12 - 80 + 300, y + 80, 8);
                    }
                    else
                    {
                        gameSystem.drawString_sub(app, "+", x + 298 - 12 - 80 + 300, y + 80, 8);
                    }
                }
                else
                {
                    __setColor(app, 16728878);
                    gameSystem.drawString_sub(app, "－", x + 298 - 12 - 80 + 300, y + 80, 8);
                }
                gameSystem.para_num_str_draw(app, work, baseParams[7], x + 298 - 8 + 300, y + 80, 1, 8, 16);
            }
            // A filled accessory is drawn in full with its level only when the weapon in
            // scr_hensu[1694 + chr] accepts it. The weapon's param 10 + slot must be 26, or equal
            // the accessory's column 1 value plus 27 (param 29 accepts value 2). The accessory
            // level must also be no more than param 2 + slot. Other filled slots go through
            // draw_ptn_sub2 with the level in colour 9737364; empty slots draw pattern 84 and a
            // minus mark.
            for (int slot = 0; slot < 4; slot++)
            {
                if (app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] >= 424)
                {
                    if (this.get_wep_param(app, app.scr_hensu[1694 + chr], 10 + slot) == 26 || aceSlots[slot * 2] == (int)(this.get_wep_param(app, app.scr_hensu[1694 + chr], 10 + slot) - 27))
                    {
                        if (aceSlots[slot * 2 + 1] <= (int)this.get_wep_param(app, app.scr_hensu[1694 + chr], 2 + slot))
                        {
                            gameSystem.draw_ptn_sub(app, (int)this.zoku_icon_tbl[(int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr]][1]], x + 104 + 540 + slot * 68, y + 72, 50, 50, 0);
                            __setColor(app, 16777215);
                            gameSystem.draw_kazu_str_sub(app, (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] - 424][1], 1, x + 144 + 540 + slot * 68, y + 77, 1, 8, 16);
                            // continue skips the fallback drawing used for slots that fail the
                            // match.
                            continue;
                        }
                    }
                    gameSystem.draw_ptn_sub2(app, (int)this.zoku_icon_tbl[(int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr]][1]], x + 104 + 540 + slot * 68, y + 72, 50, 50, 0, 100, 50, 0, 0, 0, 0, 0, 0);
                    __setColor(app, 9737364);
                    gameSystem.draw_kazu_str_sub(app, (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] - 424][1], 1, x + 144 + 540 + slot * 68, y + 77, 1, 8, 16);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, 84, x + 104 + 540 + slot * 68, y + 72, 50, 50, 0);
                    __setColor(app, 16777215);
                    gameSystem.minus_draw_str(app, x + 154 + 540 + slot * 68, y + 77, 2, 0, 8, 12);
                }
            }
            // Puts the recorded item back in the slot; a negative recorded value is restored as
            // 9999, the remove entry.
            if (curEquip >= 0)
            {
                if (chkItem != -1)
                {
                    this.item_soubi_sub(app, app.selEqu, curEquip, chr, -1, 1, 1, true);
                }
                else
                {
                    if (app.selEqu == 0)
                    {
                        // Keeps the low 16 bits of the recorded slot value and puts curWeapon's
                        // low byte into bits 16 to 23, the same layout used for the preview.
                        curEquip = ((curWeapon & 255) << 16 | (curEquip & 65535));
                    }
                    this.item_soubi_sub(app, app.selEqu, curEquip, (int)app.scr_hensu[269 + app.show_chr], -1, 1, 1, false);
                }
            }
            else
            {
                this.item_soubi_sub(app, app.selEqu, 9999, (int)app.scr_hensu[269 + app.show_chr], -1, 1, 1, false);
            }
        }
        else
        {
            // Without a preview the slot data is read once from the current equipment, and the
            // colour is set once for all four slots.
            for (int slot = 0; slot < 4; slot++)
            {
                if (app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] >= 424)
                {
                    aceSlots[slot * 2] = (int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr]][1];
                    aceSlots[slot * 2 + 1] = (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] - 424][1];
                }
                else
                {
                    aceSlots[slot * 2] = -1;
                    aceSlots[slot * 2 + 1] = 0;
                }
            }
            __setColor(app, 16777215);
            for (int slot = 0; slot < 4; slot++)
            {
                if (app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] >= 424)
                {
                    if ((int)this.get_wep_param(app, app.scr_hensu[1694 + chr], 10 + slot) == 26 || aceSlots[slot * 2] == (int)(this.get_wep_param(app, app.scr_hensu[1694 + chr], 10 + slot) - 27))
                    {
                        if (aceSlots[slot * 2 + 1] <= (int)this.get_wep_param(app, app.scr_hensu[1694 + chr], 2 + slot))
                        {
                            gameSystem.draw_ptn_sub(app, (int)this.zoku_icon_tbl[(int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr]][1]], x + 104 + 540 + slot * 68, y + 72, 50, 50, 0);
                            gameSystem.draw_kazu_str_sub(app, (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] - 424][1], 1, x + 144 + 540 + slot * 68, y + 77, 1, 8, 16);
                            continue;
                        }
                    }
                    gameSystem.draw_ptn_sub2(app, (int)this.zoku_icon_tbl[(int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr]][1]], x + 104 + 540 + slot * 68, y + 72, 50, 50, 0, 100, 50, 0, 0, 0, 0, 0, 0);
                    gameSystem.draw_kazu_str_sub(app, (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + slot] + chr] - 424][1], 1, x + 144 + 540 + slot * 68, y + 77, 1, 8, 16);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, 84, x + 104 + 540 + slot * 68, y + 72, 50, 50, 0);
                    gameSystem.minus_draw_str(app, x + 154 + 540 + slot * 68, y + 77, 2, 0, 8, 12);
                }
            }
        }
    }

    /// <summary>
    /// Back handler for the slot step. If bit 131072 or 524288 of mnuFlg is set, those bits are
    /// cleared. Else an open item list is closed and the selector returns to slot selEqu of 7. Else
    /// the equipment menu is left: image 4 is freed, the title and main menu selector at selMnu are
    /// restored, and this menu is popped.
    /// </summary>
    private void menu_soubi_ret(gameSystem.GameLib app)
    {
        if ((app.mnuFlg & 655360) != 0)
        {
            // -655361 is the bitwise complement of 655360, so only those two bits are cleared.
            app.mnuFlg &= -655361;
        }
        else if (app.show_equ_sel != 0)
        {
            app.show_equ_sel = 0;
            this.sel_ctrl_init(app, 0, app.selEqu, 7);
        }
        else
        {
            app.sftKeyChg2 = 0;
            app.genCnt = 0;
            image_delete(app, 4);
            app.sub_cock_draw_cancel_flg = 0;
            if (gameSystem.japan)
            {
                app.menu_title = "MENU";
            }
            else
            {
                app.menu_title = "Menu";
            }
            app.show_chr_sel = 0;
            this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
            gameSystem.kill_menu();
        }
    }

    /// <summary>
    /// Opens the item list for slot selEqu of the shown character. The list is built by
    /// soubi_list_set, the cursor and page start are reset to 0, and the handlers are pushed with
    /// add_menu. show_equ_sel = 1 is what makes soubi_param_draw preview the cursor item.
    /// </summary>
    private void menu_soubi_sub_init(gameSystem.GameLib app)
    {
        // joy_wait is set to 5 again when the list closes after equipping.
        app.joy_wait = 5L;
        app.itemIdx = 0;
        app.itemIdxSta = 0;
        app.genCnt = 0;
        app.show_equ_sel = 1;
        this.soubi_list_set(app, (int)app.scr_hensu[269 + app.show_chr], app.selEqu);
        this.menu_flick_init(app);
        this.page_window_touch_init(app);

        gameSystem.add_menu(new gameSystem.Delegate(this.menu_soubi_sub_ctrl), new gameSystem.Delegate(this.menu_soubi_sub_draw), new gameSystem.Delegate(this.menu_soubi_sub_ret));
    }

    /// <summary>
    /// Per-frame input for the item list. Touch and flick input are read first; if one of them
    /// acts, keys are ignored that frame. While a confirm dialog is open the list is frozen and
    /// input moves selOdr instead. Confirm either closes the dialog, opens the skill view, opens a
    /// confirm dialog, or equips the item and pops this menu.
    /// </summary>
    private void menu_soubi_sub_ctrl(gameSystem.GameLib app)
    {
        // Start index of the last page of 8: 17 items give 16, and 16 items give 8, because an
        // exact multiple would start an empty page.
        int idx = app.have_item_list_max / 8 * 8;
        if (idx == app.have_item_list_max)
        {
            idx -= 8;
        }
        int touchRes = 0;
        int decide = 0;
        // 12582912 is 4194304 | 8388608, the two dialog bits; touch paging works only while
        // neither dialog is open.
        if ((app.mnuFlg & 12582912) == 0)
        {
            touchRes = this.menu_flick_chk(app, app.itemIdxSta, idx);
            if (touchRes == 0)
            {
                // Page buttons: the page count rounds up, (17 + 7) / 8 = 3, and a result n stands
                // for page n - 1.
                touchRes = this.page_window_touch_ctrl(app, 480, 561, 28, 36, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8);
                if (touchRes > 0)
                {
                    // Touching another page flicks to it; touching the current page only resets
                    // the touch state.
                    if (touchRes - 1 != app.itemIdxSta / 8)
                    {
                        gameSystem.snd_req_sub(app, 23, 1);
                        this.menu_flick_set(app, touchRes - 1, app.itemIdxSta, 8, 0);
                    }
                    else
                    {
                        this.page_window_touch_init(app);
                    }
                }
            }
            else if (touchRes == 2)
            {
                // Result 2 flicks to the first page, and 3 to the last page start computed above.
                this.menu_flick_set(app, 0, app.itemIdxSta, 8, 1);
            }
            else if (touchRes == 3)
            {
                this.menu_flick_set(app, idx / 8, app.itemIdxSta, 8, 1);
            }
        }
        if (touchRes == 0)
        {
            // Key and tap triggers are read only while none of the held bits 1, 8, 64, 128 or 1024
            // is down.
            if ((app.joyCnt & 1225L) == 0L)
            {
                if ((app.mnuFlg & 12582912) == 0)
                {
                    // The 8 bits in 4177920 are the on-page tap areas; get_sc_key_idx gives the
                    // tapped position, which is added to the page start. A first tap moves the
                    // cursor, and a tap on the cursor item confirms it.
                    if ((app.joyTrg & 4177920L) != 0L)
                    {
                        idx = gameSystem.get_sc_key_idx(app.joyTrg & 4177920L) + app.itemIdxSta;
                        if (app.itemIdx != idx)
                        {
                            gameSystem.snd_req_sub(app, 22, 1);
                            app.itemIdx = idx;
                        }
                        else
                        {
                            decide = 1;
                        }
                    }
                    else if ((app.joyTrg & 536870912L) != 0L || Input_GetButtonDown(9))
                    {
                        // Bit 536870912 or button 9 asks for the skill view, which only goes ahead
                        // below for a real accessory.
                        decide = 3;
                    }
                }
                else if ((app.joyTrg & 29360128L) != 0L)
                {
                    // In a dialog the tap areas in 29360128 give indexes from 8, so subtracting 8
                    // yields answers 0 to 2. With touch_mode 0 a new answer is only selected;
                    // otherwise it is taken at once.
                    idx = gameSystem.get_sc_key_idx(app.joyTrg & 29360128L) - 8;
                    if (app.selOdr != idx)
                    {
                        app.selOdr = idx;
                        if (this.touch_mode == 0)
                        {
                            gameSystem.snd_req_sub(app, 22, 1);
                        }
                        else
                        {
                            decide = 1;
                        }
                    }
                    else
                    {
                        decide = 1;
                    }
                }
            }
            if ((app.joyTrg & 1024L) != 0L || decide != 0)
            {
                if (decide == 3)
                {
                    // Decide 3 opens the skill view with selSys 4 only for accessory slots 2 to 5
                    // holding a real item, and otherwise does nothing.
                    if (app.selEqu >= 2 && app.selEqu < 6 && app.have_item_list[app.itemIdx] != 9999)
                    {
                        gameSystem.snd_req_sub(app, 23, 1);
                        app.selSys = 4;
                        this.menu_stat_skill_init(app);
                    }
                }
                else if ((app.mnuFlg & 12582912) != 0 && app.selOdr == 0)
                {
                    // Answer 0 in either dialog closes it without equipping.
                    gameSystem.snd_req_sub(app, 23, 1);
                    app.mnuFlg &= -12582913;
                }
                else if ((app.mnuFlg & 4194304) != 0 && app.selOdr == 2)
                {
                    // Answer 2 of the accessory dialog opens the skill view with selSys 1.
                    gameSystem.snd_req_sub(app, 23, 1);
                    app.selSys = 1;
                    this.menu_stat_skill_init(app);
                }
                else if (app.have_item_list_max > 0)
                {
                    // The item goes on only when one of these holds: it is the 9999 remove entry,
                    // the slot is 0 or 1, item_dat_tbl column 2 is nonzero, chr_soubi_chk returns
                    // 0, or it is already in the slot. Otherwise confirm does nothing.
                    if (app.have_item_list[app.itemIdx] == 9999 || app.selEqu < 2 || item_dat_tbl[(int)app.have_item_list[app.itemIdx]][2] != 0 || this.chr_soubi_chk(app, app.show_chr, (int)app.have_item_list[app.itemIdx]) == 0 || app.scr_hensu[(int)soubi_idx_tbl[app.selEqu] + (int)app.scr_hensu[269 + app.show_chr]] == (int)app.have_item_list[app.itemIdx])
                    {
                        // idx is reused as a block flag: with the accessory dialog open,
                        // ring_soubi_ok_chk must return 1 for the item to go on.
                        idx = 0;
                        if (app.selEqu >= 2 && app.selEqu <= 5 && (app.mnuFlg & 4194304) != 0 && this.ring_soubi_ok_chk(app, app.show_chr, app.selEqu - 2, (int)app.have_item_list[app.itemIdx]) != 1)
                        {
                            idx = 1;
                        }
                        if (idx == 0)
                        {
                            gameSystem.snd_req_sub(app, 23, 1);
                            // From here idx holds the value to equip, packed for the weapon slot
                            // as in soubi_param_draw.
                            idx = (int)app.have_item_list[app.itemIdx];
                            if (app.selEqu == 0)
                            {
                                if (idx != 9999)
                                {
                                    idx = (int)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] & 255);
                                    idx = (((int)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] >> 8 & 255) & 255) << 16 | (idx & 255) + 100);
                                    // Before a weapon change is confirmed, each filled accessory
                                    // slot is tested against the new weapon with the same rules as
                                    // the panel icons. The first failing slot opens the
                                    // weapon-removal dialog on answer 0 and stops the scan.
                                    if ((app.mnuFlg & 8388608) == 0)
                                    {
                                        for (int i = 0; i < 4; i++)
                                        {
                                            if (app.scr_hensu[(int)soubi_idx_tbl[2 + i] + (int)app.scr_hensu[269 + app.show_chr]] >= 424)
                                            {
                                                if ((int)this.get_wep_param(app, (short)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] >> 8 & 255), 10 + i) != 26 && (int)item_dat_tbl[(int)app.scr_hensu[(int)soubi_idx_tbl[2 + i] + (int)app.scr_hensu[269 + app.show_chr]]][1] != (int)(this.get_wep_param(app, (short)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] >> 8 & 255), 10 + i) - 27) || (int)ace_use_skill_type_tbl[app.scr_hensu[(int)soubi_idx_tbl[2 + i] + (int)app.scr_hensu[269 + app.show_chr]] - 424][1] > (int)this.get_wep_param(app, (short)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] >> 8 & 255), 2 + i))
                                                {
                                                    app.selOdr = 0;
                                                    app.mnuFlg |= 8388608;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if ((app.mnuFlg & 8388608) == 0 && app.scr_hensu[(int)soubi_idx_tbl[2] + (int)app.scr_hensu[269 + app.show_chr]] >= 424)
                                {
                                    // Removing the weapon asks for confirmation when the first
                                    // accessory slot holds an accessory.
                                    app.selOdr = 0;
                                    app.mnuFlg |= 8388608;
                                }
                            }
                            else if (app.selEqu >= 2 && app.selEqu <= 5 && (app.mnuFlg & 4194304) == 0 && idx != 9999)
                            {
                                // A real accessory first opens the three-answer accessory dialog
                                // on answer 0.
                                app.selOdr = 0;
                                app.mnuFlg |= 4194304;
                            }
                            // Equips at once when no dialog is open, or when the open dialog is
                            // answered with a nonzero choice. A dialog opened just above has
                            // selOdr 0, so equipping waits for the next confirm.
                            if ((app.mnuFlg & 12582912) == 0 || app.selOdr != 0)
                            {
                                this.item_soubi(app, app.selEqu, idx, (int)app.scr_hensu[269 + app.show_chr], -1, 0);
                                if (app.selEqu == 0)
                                {
                                    // Only a weapon change runs remove_ace_chk; ace_skill_reset
                                    // runs for every slot, and the list is rebuilt before it
                                    // closes.
                                    this.remove_ace_chk(app, (int)app.scr_hensu[269 + app.show_chr]);
                                }
                                this.ace_skill_reset(app, (int)app.scr_hensu[269 + app.show_chr]);
                                this.soubi_list_set(app, (int)app.scr_hensu[269 + app.show_chr], app.selEqu);
                                app.itemIdx = 0;
                                app.itemIdxSta = 0;
                                app.mnuFlg &= -12582913;
                                app.show_equ_sel = 0;
                                app.joy_wait = 5L;
                                gameSystem.kill_menu();
                            }
                        }
                    }
                }
            }
            else if ((app.mnuFlg & 12582912) == 0)
            {
                // The cursor is saved to tell whether item_csr_ctrl3 moved it. If it did not, held
                // bit 1 moves it to itemIdx + 6, stepping back by 2 until it is inside the list.
                // Held bit 8 moves it to the page start plus its column.
                int itemIdx = app.itemIdx;
                this.item_csr_ctrl3(app, 4, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
                if (itemIdx == app.itemIdx)
                {
                    if ((app.joyCnt & 1L) != 0L)
                    {
                        gameSystem.snd_req_sub(app, 22, 1);
                        app.itemIdx = app.itemIdx + 8 - 2;
                        // With page start 0, cursor 1 and 6 items: 1 + 6 = 7, then 5.
                        while (app.itemIdx >= app.have_item_list_max)
                        {
                            app.itemIdx -= 2;
                        }
                    }
                    else if ((app.joyCnt & 8L) != 0L)
                    {
                        gameSystem.snd_req_sub(app, 22, 1);
                        app.itemIdx = app.itemIdxSta + app.itemIdx % 2;
                    }
                }
            }
        }
        // Flick scrolling moves the page start. A pending jump sets both the page and the cursor;
        // otherwise the cursor moves by the same amount as the page. The cursor is then capped at
        // the last item.
        if ((app.mnuFlg & 12582912) == 0)
        {
            int itemIdxSta = app.itemIdxSta;
            touchRes = this.menu_flick_ctrl(app, ref app.itemIdxSta, 8);
            if (touchRes != 0)
            {
                if (app.menu_flick_jump_idx >= 0)
                {
                    app.itemIdx = (app.itemIdxSta = app.menu_flick_jump_idx);
                    if (app.menu_flick_jump_csr >= 0)
                    {
                        app.itemIdx = app.menu_flick_jump_csr;
                    }
                    app.menu_flick_jump_idx = -1;
                    app.menu_flick_jump_csr = -1;
                }
                else
                {
                    app.itemIdx += app.itemIdxSta - itemIdxSta;
                }
                if (app.itemIdx >= app.have_item_list_max)
                {
                    app.itemIdx = app.have_item_list_max - 1;
                }
            }
        }
        else if ((app.joyCnt & 192L) != 0L)
        {
            gameSystem.snd_req_sub(app, 22, 1);
            // In the weapon dialog, held 64 or 128 toggles between answers 0 and 1. In the
            // accessory dialog, 128 steps back and 64 forward through 0 to 2, with wrap.
            if ((app.mnuFlg & 8388608) != 0)
            {
                app.selOdr = (app.selOdr + 1 & 1);
            }
            else if ((app.joyCnt & 128L) != 0L)
            {
                app.selOdr--;
                if (app.selOdr < 0)
                {
                    app.selOdr = 2;
                }
            }
            else
            {
                app.selOdr = (app.selOdr + 1) % 3;
            }
        }
    }

    /// <summary>
    /// Draws the item list screen: page buttons, two windows, the list names in two columns of 8
    /// per page, the description of the cursor item, the stat panel with its preview, the skill
    /// check button, and on top whichever confirm dialog is open.
    /// </summary>
    private void menu_soubi_sub_draw(gameSystem.GameLib app)
    {
        int chkTap;

        int itemNo;
        int idx;
        // Character number of the shown member, passed to soubi_param_draw without chkItem so the
        // list cursor is the item previewed.
        int chrNo = (int)(app.scr_hensu[269 + app.show_chr]);

        // While a flick jump is pending, the page marker shows the target page with no x offset.
        if (app.menu_flick_jump_idx >= 0)
        {
            this.page_window_draw(app, 480, 551, 28, 36, (app.have_item_list_max + 8 - 1) / 8, app.menu_flick_jump_idx / 8, 0, 960);
        }
        else
        {
            this.page_window_draw(app, 480, 551, 28, 36, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8, app.menu_pos_add_x, 960);
        }
        this.window_draw(app, 6, 8, 948, 74, 4, 1, 100);
        this.window_draw(app, 6, 88, 948, 110, 4, 4, 100);
        drag_area_set(0, -screen_ofx, -screen_ofy, this.screen_width, this.screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
        // With no dialog open and more than one page, the scroll arrows and their tap areas 12 and
        // 13 are added; the arrows shift by sysTim / 4 % 4 pixels.
        if ((app.mnuFlg & 12582912) == 0)
        {
            if (gameSystem.japan)
            {
                this.item_list_draw2(app, 69, 211, 400, 76, 421, 82, app.have_item_list, gameSystem.item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, 14);
            }
            else
            {
                this.item_list_draw2(app, 69, 211, 400, 76, 421, 82, app.have_item_list, gameSystem.e_item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, 14);
            }
            if (app.have_item_list_max > 8)
            {
                gameSystem.draw_ptn_sub2(app, 254, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
                gameSystem.sys_key_req(12, 10, 290, 50, 60, 1, 2);
                gameSystem.draw_ptn_sub2(app, 255, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
                gameSystem.sys_key_req(13, 895, 290, 50, 60, 1, 2);
            }
        }
        else if (gameSystem.japan)
        {
            this.item_list_draw2(app, 69, 211, 400, 76, 421, 82, app.have_item_list, gameSystem.item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, -1);
        }
        else
        {
            this.item_list_draw2(app, 69, 211, 400, 76, 421, 82, app.have_item_list, gameSystem.e_item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, -1);
        }

        if (app.have_item_list_max > 0 && app.menu_pos_spd_x == 0)
        {
            itemNo = (int)app.have_item_list[app.itemIdx];

            // For the weapon slot the description uses the low byte plus 100, the same number the
            // packed preview value carries.
            if (app.selEqu == 0 && itemNo != 9999)
            {
                itemNo = ((int)(app.scr_hensu[1700 + (int)app.have_item_list[app.itemIdx]] & 255) + 100);
            }
            __setColor(app, 16777215);
            setShadowColor(app, 0);
            if (itemNo != 9999)
            {
                // Item description
                if (itemNo >= 100 && itemNo < 693)
                {
                    // Descriptions exist only for items 100 to 692; each has two lines at (itemNo
                    // << 1) + idx, so item 105 uses entries 210 and 211, drawn 30 pixels apart.
                    for (idx = 0; idx < 2; idx++)
                    {
                        if (gameSystem.japan)
                        {
                            gameSystem.drawString_sub(app, this.get_quest_setumei_chg(app, gameSystem.item_setumei_tbl[(itemNo << 1) + idx]), 480, 16 + idx * 30, 9);
                        }
                        else
                        {
                            gameSystem.drawString_sub(app, this.get_quest_setumei_chg(app, gameSystem.e_item_setumei_tbl[(itemNo << 1) + idx]), 480, 16 + idx * 30, 9);
                        }
                    }
                }
            }
            else if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "装備を外します", 480, 16, 9);
            }
            else
            {
                gameSystem.drawString_sub(app, "Remove equipment", 480, 16, 9);
            }
        }

        soubi_param_draw(app, 6, 88, chrNo);

        // The skill check button gets the slot and id 29 only for accessory slots 2 to 5 holding a
        // real item; otherwise both are -1.
        idx = app.selEqu;
        chkTap = 29;
        if (app.selEqu < 2 || app.selEqu >= 6 || app.have_item_list[app.itemIdx] == 9999)
        {
            idx = -1;
            chkTap = -1;
        }
        this.skill_chk_btn_draw(app, 8, 580, idx, chkTap);

        // Weapon-removal dialog: the local texts are used when the 9999 entry is chosen, and a
        // real weapon replaces them with entry 56. The screen is darkened first, and the dialog
        // bit is also set in clrDrw.
        if ((app.mnuFlg & 8388608) != 0)
        {
            string[] msgJp = new string[]
            {
                "武器を外すと装備している結晶石も",
                "装備から外されますがよろしいですか？"
            };
            string[] ansJp = new string[]
            {
                "キャンセル",
                "装備を外す"
            };
            string[] msgEn = new string[]
            {
                "If you remove equipment, any Crystals fitted will be removed",
                "from the equipment. Okay?"
            };
            string[] ansEn = new string[]
            {
                "Cancel",
                "Remove equipment"
            };
            gameSystem.fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
            if (app.have_item_list[app.itemIdx] != 9999)
            {
                if (gameSystem.japan)
                {
                    msgJp = this.menu_sel_str_tbl[56];
                    ansJp = this.menu_sel_ans_str_tbl[56];
                }
                else
                {
                    msgEn = this.e_menu_sel_str_tbl[56];
                    ansEn = this.e_menu_sel_ans_str_tbl[56];
                }

            }
            if (gameSystem.japan)
            {
                gameSystem.sel_window_draw(app, 8, 205, msgJp, ansJp, 2, app.selOdr, 22, 0);
            }
            else
            {
                gameSystem.sel_window_draw(app, 8, 205, msgEn, ansEn, 2, app.selOdr, 22, 0);
            }
            app.clrDrw |= 8388608;
        }

        // Accessory dialog: the item name is joined to the first line of entry 57. Answer 1 is
        // disabled unless ring_soubi_ok_chk returns 1, and a result of 0 or -1 adds the element or
        // slot-level error line.
        if ((app.mnuFlg & 4194304) != 0)
        {
            string[] ringMsg = new string[2];
            int[] ansDisabled = new int[3];
            int ringChk = this.ring_soubi_ok_chk(app, app.show_chr, app.selEqu - 2, (int)app.have_item_list[app.itemIdx]);
            if (gameSystem.japan)
            {
                ringMsg[0] = gameSystem.item_nam_tbl[(int)app.have_item_list[app.itemIdx]] + this.menu_sel_str_tbl[57][0];
                ringMsg[1] = this.menu_sel_str_tbl[57][1];
            }
            else
            {
                ringMsg[0] = gameSystem.e_item_nam_tbl[(int)app.have_item_list[app.itemIdx]] + this.e_menu_sel_str_tbl[57][0];
                ringMsg[1] = this.e_menu_sel_str_tbl[57][1];
            }
            if (ringChk != 1)
            {
                ansDisabled[1] = 1;
            }
            gameSystem.fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
            if (gameSystem.japan)
            {
                gameSystem.sel_window_draw_sub(app, 8, 205, ringMsg, this.menu_sel_ans_str_tbl[57], ansDisabled, 3, app.selOdr, 22, 0, 0, 0);
            }
            else
            {
                gameSystem.sel_window_draw_sub(app, 8, 205, ringMsg, this.e_menu_sel_ans_str_tbl[57], ansDisabled, 3, app.selOdr, 22, 0, 0, 0);
            }
            if (ringChk == 0)
            {
                __setColor(app, 16728878);
                if (gameSystem.japan)
                {
                    gameSystem.drawString_sub(app, "スロットの属性が合っていないので装備できません。", 480, 267, 9);
                }
                else
                {
                    gameSystem.drawString_sub(app, "Cannot be equipped. The slot element is not correct.", 480, 267, 9);
                }
            }
            else if (ringChk == -1)
            {
                __setColor(app, 16728878);
                if (gameSystem.japan)
                {
                    gameSystem.drawString_sub(app, "スロットＬＶが足りないので装備できません。", 480, 267, 9);
                }
                else
                {
                    gameSystem.drawString_sub(app, "Cannot be equipped. The slot level is not high enough.", 480, 267, 9);
                }
            }
            app.clrDrw |= 4194304;
        }
    }
    
    /// <summary>
    /// Back in the item list closes an open dialog first; only the next back closes the list.
    /// </summary>
    private void menu_soubi_sub_ret(gameSystem.GameLib app)
    {
        if ((app.mnuFlg & 12582912) != 0)
        {
            app.mnuFlg &= -12582913;
        }
        else
        {
            app.show_equ_sel = 0;
            gameSystem.kill_menu();
        }
    }

    /// <summary>
    /// Opens the memo menu: selection is reset with option start 1 and a 2-entry selector,
    /// menu_quest_init sets up its state, sub_cock_draw_cancel_flg is set, and its handlers are
    /// pushed.
    /// </summary>
    private void menu_memo_init(gameSystem.GameLib app)
    {
        app.sftKeyChg = 3;
        app.selSys = 0;
        app.selOpt = 0;
        app.selOptSta = 1;
        this.sel_ctrl_init(app, 1, app.selOpt, 2);
        this.menu_quest_init(app);
        app.sub_cock_draw_cancel_flg = 1;

        gameSystem.add_menu(new gameSystem.Delegate(this.menu_memo_ctrl), new gameSystem.Delegate(this.menu_memo_draw), new gameSystem.Delegate(this.menu_memo_ret));
    }


}
