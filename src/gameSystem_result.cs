/*-------------------------------------------------------
　システム処理（戦闘リザルト）
--------------------------------------------------------*/

public partial class gameSystem
{
	/// <summary>
	/// Draws the battle result screen for one frame and advances its animations in the same call.
	/// It draws the header totals and one bar per party member, then level-up, rank-up and skill
	/// popups, then the item panel. Which popups run is chosen by app.result_phase: even phases run
	/// level-ups, bit 1 runs rank-ups, bit 4 runs skills and bit 2 runs items. Finishing popups
	/// write back into app and scr_hensu, so each repeated call is one animation step.
	/// </summary>
	private void btl_draw_result(GameLib app)
	{
		int i, j;
		int x, y, w;
		int a, col, d, zoku, cnt, dx;
		int over_w;
		int ply_max, line_max, top_y;
		int lvup_y;
		string str, skl_str;
		bool popup_flg;
		int[] zokuicon=new int[4];

		// ウィンドウの表示OFF/ON
		if(app.gamPha!=KEY_DIR_ASTER)
			shared_data.sys_window_flg |= KEY_DIR_18;
		else
			shared_data.sys_window_flg &= ~KEY_DIR_18;

		// キー受付作成
		if(app.tougijyou_next_flg==0)
			sys_key_req(14,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);

		// The header panel spans the full 960-pixel width above the member bars.
		window_draw(app,0,0,960,73,1,3,100);

		// 処理人数
		ply_max=app.btl_ply_max;
		// Bars stop at five. With btl_ply_max 6, bars are drawn at y 74, 166, 258, 350 and 442,
		// but the member loop below still runs over all ply_max slots.
		line_max=app.btl_ply_max;
		top_y=KEY_ALL_WORK_IDX;
		if(app.btl_ply_max>=5)
		{
			top_y=74;
			line_max=5;
		}

		// バー
		for(i=0;i<line_max;i++)
			window_draw(app,70,top_y+i*92,820,92,KEY_DIR_2,3,100);

		// 獲得情報
		// どこでもバトル
		if(app.scr_flg[142]==2)
		{
			__setColor(app,0xffffff);
			if(japan)
			{
				drawString_sub(app,"ＭＡＸＨＩＴ",796,11,8);
				drawString_sub(app,"ＨＩＴ",868,KEY_DIR_24,8);
				set_font_type2(KEY_DIR_16);
				// The course name is looked up in a table by scr_hensu[KEY_DIR_14], and the battle
				// count is appended, formatted by get_str_large_numL.
				drawString_sub(app,"どこでもバトル　コース：" + tougijyou_level_tbl[app.scr_hensu[KEY_DIR_14]] + "　" + get_str_large_numL(app,app.tougijyou_btl_cnt,1) + "戦目",KEY_DIR_ALL,KEY_DIR_7,8);
				set_font_type2(KEY_DIR_6);
				draw_kazu_str_sub(app,app.skl_combo_draw_num_max,1,848,KEY_DIR_27,1,8,KEY_DIR_2);
			}
			else
			{
				drawString_sub(app,"Max Hits",796,11,8);
				drawString_sub(app,"Hits",868,KEY_DIR_24,8);
				set_font_type2(KEY_DIR_16);
				drawString_sub(app,"Anywhere Battle course: " + e_tougijyou_level_tbl[app.scr_hensu[KEY_DIR_14]] + "　" + get_str_large_numL(app,app.tougijyou_btl_cnt,1) + " ",KEY_DIR_ALL,KEY_DIR_7,8);
				set_font_type2(KEY_DIR_6);
				draw_kazu_str_sub(app,app.skl_combo_draw_num_max,1,848,KEY_DIR_27,1,8,KEY_DIR_2);
			}
		}
		else
		{
			// リザルト
			set_font_type2(KEY_DIR_10);
			__setColor(app,0xffffff);
			if(japan)
			{
				drawString_sub(app,"ＲＥＳＵＬＴ",KEY_DIR_11,11,8);
				drawString_sub(app,"ＥＸＰ",197,11,8);
				str="１行動最大与ダメージ：" + app.btl_high_total_dam2;
			}
			else
			{
				drawString_sub(app,"Result",KEY_DIR_11,11,8);
				drawString_sub(app,"EXP",197,11,8);
				str="Max inflicted damage from 1 action: " + app.btl_high_total_dam2;
			}

			// 限界オーバー時は最大値が狂うので適時修正
			over_w=str_getWidth(str)-184+KEY_DIR_6;
			// Text narrower than the pattern leaves it at its own width (d is 100).
			if(over_w<0)
				over_w=0;

			// d is the percent width used to stretch pattern 11 so it fits the damage text. For
			// example, a 200-pixel pattern with over_w 50 gives d = 250*100/200 = 125.
			d=(get_ptn_width(app,11)+over_w)*100/get_ptn_width(app,11);

			// The text is right-aligned at 882, so the stretched pattern starts 4 pixels left of
			// the text's left edge.
			draw_ptn_sub(app,11,
					882-str_getWidth(str)-4,
					536+screen_ofy,
					d,
					143,0);
			drawStringRight_sub(app,str,882,544+screen_ofy,8);

			if(japan)
			{
				drawString_sub(app,"ＧＯＬＤ",486,10,8);
				drawString_sub(app,"ＭＡＸＨＩＴ",796,11,8);
				drawString_sub(app,"ＨＩＴ",868,KEY_DIR_24,8);
			}
			else
			{
				drawString_sub(app,"Gold",486,10,8);
				drawString_sub(app,"Max Hits",796,11,8);
				drawString_sub(app,"Hits",868,KEY_DIR_24,8);
			}

			set_font_type2(KEY_DIR_6);
			draw_kazu_str_sub(app,app.btl_get_exp,1,375,KEY_DIR_SC_UP,1,8,KEY_DIR_2);
			draw_kazu_str_sub(app,app.btl_get_gold,1,689,KEY_DIR_SC_UP,1,8,KEY_DIR_2);
			draw_kazu_str_sub(app,app.skl_combo_draw_num_max,1,848,KEY_DIR_27,1,8,KEY_DIR_2);

			__setColor(app,0xfff000);
			if(japan)
				drawString_sub(app,"ＢＯＮＵＳＰＯＩＮＴ",KEY_DIR_11,KEY_DIR_27,8);
			else
				drawString_sub(app,"Bonus points",KEY_DIR_11,KEY_DIR_27,8);

			draw_kazu_str_sub(app,app.btl_get_exp_bonus,1,375,KEY_DIR_27,1,8,KEY_DIR_2);
			draw_kazu_str_sub(app,app.btl_get_gold_bonus,1,688,KEY_DIR_27,1,8,KEY_DIR_2);
		}

		// 描画処理
		setClipPush();
		// Clips drawing to the bar columns (x 70 to 890) over the full height including the
		// vertical offset. The matching setClipPop is near the end of this method.
		setClip(
				70,
				-screen_ofy,
				820,
				640 + screen_ofy*2);
		popup_flg=false;

		// i is the battle slot. a, read from scr_hensu[269+i], is the character number that
		// indexes the per-character scr_hensu entries below.
		for(i=0;i<ply_max;i++)
		{
			set_font_type2(KEY_DIR_14);

			// 行動不可能者などは非表示になる
			if((app.btl_chr_flg[i] & 524288)!=0)
				continue;

			a=app.scr_hensu[269+i];

			x=70;
			lvup_y=0;
			y=top_y+i*92;
			// The face uses one variant at 0 HP and another below one fifth of max HP or with
			// status bits 1536. With max HP 500, an HP of 99 is below the 100 limit.
			dx=0;

			// 顔
			if(app.btl_chr_hp[i]<=0)
				menu_bup_draw_sub(app,x+KEY_DIR_MENU+dx,y+6+1,a,2,2,1,0,-2);
			else if(app.btl_chr_hp_max[i]/5>app.btl_chr_hp[i] || (app.btl_chr_stat[i] & 1536)!=0)
				menu_bup_draw_sub(app,x+KEY_DIR_MENU+dx,y+6+1,a,2,2,0,0,-2);
			else
				menu_bup_draw_sub(app,x+KEY_DIR_MENU+dx,y+6+1,a,2,3,0,0,-2);

			// ＨＰ・ＭＰ・ＥＰ
			stat_gage_draw(app,app.btl_chr_hp[i],app.btl_chr_hp_max[i],x+206,y+66,0);
			stat_gage_draw(app,app.btl_chr_sp[i],app.btl_chr_sp_max[i],x+206+122,y+66,1);
			// The third gauge reads character-indexed scr_hensu values ([800+a] current, [792+a]
			// max), not the battle slot arrays.
			stat_gage_draw(app,app.scr_hensu[800+a],app.scr_hensu[792+a],x+206+244,y+66,3);

			// ステータス
			dx=st_icon_draw_num_get(app,app.btl_chr_stat[i] & 17920,1);
			// Only status bits inside mask 17920 get icons. The count from st_icon_draw_num_get
			// shifts the row start left, and w steps each drawn icon right by KEY_DIR_12.
			cnt=stat_darw_list.Length;
			w=0;
			for(j=0;j<cnt;j++)
			{
				if((app.btl_chr_stat[i] & 17920 & stat_darw_list[j])!=0)
				{
					// The icons are drawn at 80 percent scale.
					draw_ptn_sub(app,(int)stat_darw_icon_tbl[j],
							x+637-dx*KEY_DIR_SC_DN+w*KEY_DIR_12-KEY_DIR_ANA_ALL,
							y+66-KEY_DIR_SC_UP,
							80,80,0);
					w++;
				}
			}

			__setColor(app,0xffffff);
			set_font_type2(KEY_DIR_6);
			if(japan)
			{
				drawString_sub(app,"ＮＥＸＴ",x+404,y+14,8);
				// The NEXT value is read through sint_get at 746+a*2, so each character uses two
				// scr_hensu slots.
				draw_kazu_str_sub(app,sint_get(app,app.scr_hensu,746+a*2),1,x+556,y+14,1,8,KEY_DIR_SC_UP);

				// レベル
				drawString_sub(app,"Ｌｖ．",x+300,y+14,8);
				// The stored level is zero-based, so one is added for display.
				draw_kazu_str_sub(app,app.scr_hensu[738+a]+1,1,x+372,y+14,1,8,KEY_DIR_SC_UP);
			}
			else
			{
				drawString_sub(app,"Next",x+404,y+14,8);
				draw_kazu_str_sub(app,sint_get(app,app.scr_hensu,746+a*2),1,x+556,y+14,1,8,KEY_DIR_SC_UP);

				// レベル
				drawString_sub(app,"Lv.",x+300,y+14,8);
				draw_kazu_str_sub(app,app.scr_hensu[738+a]+1,1,x+372,y+14,1,8,KEY_DIR_SC_UP);
			}

			setHutiColor(app,0);
			setShadowColor(app,0);

			// Label colour is yellow, or grey when the member is at 0 HP.
			col=0xffde00;
			if(app.btl_chr_hp[i]<=0)
				col=0x949494;
			__setColor(app,col);

			if(japan)
			{
				drawString_sub(app,"Ｈ",x+204,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"Ｐ",x+218,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"Ｍ",x+326,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"Ｐ",x+340,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"Ｅ",x+448,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"Ｐ",x+462,y+KEY_DIR_ANA_ALL3,8);
			}
			else
			{
				drawString_sub(app,"H",x+204,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"P",x+218,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"M",x+326,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"P",x+340,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"E",x+448,y+KEY_DIR_ANA_ALL3,8);
				drawString_sub(app,"P",x+462,y+KEY_DIR_ANA_ALL3,8);
			}

			// The value colour is grey at 0 HP, red below one fifth of max HP, and white
			// otherwise. The name and HP figure use it.
			if(app.btl_chr_hp[i]<=0)
				col=0x949494;
			else if(app.btl_chr_hp_max[i]/5>app.btl_chr_hp[i])
				col=0xff0000;
			else
				col=0xffffff;
			__setColor(app,col);

			// 名前
			drawString_sub(app,get_chr_name(app,a),x+238,y+KEY_DIR_SC_UP,9);
			draw_kazu_str_sub(app,app.btl_chr_hp[i],1,x+286,y+KEY_DIR_ANA_ALL3,1,8,KEY_DIR_SC_UP);

			// After HP, red turns back to white, so MP and the percentage are only ever grey or
			// white.
			if(col!=0x949494)
				col=0xffffff;
			__setColor(app,col);

			draw_kazu_str_sub(app,app.btl_chr_sp[i],1,x+286+122,y+KEY_DIR_ANA_ALL3,1,8,KEY_DIR_SC_UP);
			// The percentage is computed with integer division: 37 of 50 gives 3700/50 = 74.
			draw_kazu_str_sub(app,app.scr_hensu[800+a]*100/app.scr_hensu[792+a],1,x+286+244-KEY_DIR_4,y+KEY_DIR_ANA_ALL3,1,8,KEY_DIR_SC_UP);
			if(japan)
				drawString_sub(app,"％",x+286+244,y+KEY_DIR_ANA_ALL3,8);
			else
				drawString_sub(app,"％",x+286+244,y+KEY_DIR_ANA_ALL3,8);

			set_font_type2(KEY_DIR_10);

			// レベルアップ
			if((app.btl_chr_flg[i] & USER_KEY_BUTTON_MAX)!=0)
			{
				// Once a level-up has completed (flag USER_KEY_BUTTON_MAX), the badge stays in
				// place on every later frame.
				window_draw(app,x+630,y+KEY_DIR_MENU,190,KEY_DIR_MENU,1,4,100);
				__setColor(app,0xffffff);
				if(japan)
					_drawString("レベルＵＰ！",x+630+KEY_DIR_8,y+KEY_DIR_MENU+10);
				else
					_drawString("Level up!",x+630+KEY_DIR_8,y+KEY_DIR_MENU+10);

				lvup_y=-50;
			}

			// 習得スキル
			if((app.btl_chr_flg[i] & SYS_KEY_BUTTON_MOVE_END)!=0)
			{
				// When lvup_ani[0][i] is at least 8, the skill slide-in has finished and the
				// current table entry is shown. Otherwise the previous entry (index minus 1) stays
				// on screen if there is one. Skill numbers are 1-based, hence the -1 into the name
				// tables.
				skl_str=string.Empty;
				if(app.lvup_ani[0][i] >= 8)
				{
					if(japan)
						skl_str=string.Format("{0}を習得！",skill_name_tbl[app.btl_get_skill[i][app.get_skill_tbl_idx[i]]-1]);
					else
						skl_str=string.Format("{0} acquired!",e_skill_name_tbl[app.btl_get_skill[i][app.get_skill_tbl_idx[i]]-1]);

					window_draw(app,x-KEY_DIR_ANA_ALL+442,y+62,478,KEY_DIR_ANA_ALL,1,4,100);
					draw_ptn_sub2(app,get_skill_icon(app.btl_get_skill[i][app.get_skill_tbl_idx[i]]-1),
								x-KEY_DIR_ANA_ALL+442+KEY_DIR_26+KEY_DIR_27-KEY_DIR_ASTER,
								y+62+14-8,
								KEY_DIR_ALL,KEY_DIR_ALL,
								0,100,100,
								0,0,0,0,0,0);

					__setColor(app,0xffff00);
					drawString_sub(app,skl_str,x-KEY_DIR_ANA_ALL+442+KEY_DIR_26+KEY_DIR_27,y+62+14,0);
				}
				else if(app.get_skill_tbl_idx[i]-1!=-1)
				{
					if(japan)
						skl_str=string.Format("{0}を習得！",skill_name_tbl[app.btl_get_skill[i][app.get_skill_tbl_idx[i]-1]-1]);
					else
						skl_str=string.Format("{0} acquired!",e_skill_name_tbl[app.btl_get_skill[i][app.get_skill_tbl_idx[i]-1]-1]);

					window_draw(app,x-KEY_DIR_ANA_ALL+442,y+62,478,KEY_DIR_ANA_ALL,1,4,100);
					__setColor(app,0xffff00);
					draw_ptn_sub2(app,get_skill_icon(app.btl_get_skill[i][app.get_skill_tbl_idx[i]-1]-1),
								x-KEY_DIR_ANA_ALL+442+KEY_DIR_26+KEY_DIR_27-KEY_DIR_ASTER,
								y+62+14-8,
								KEY_DIR_ALL,KEY_DIR_ALL,
								0,100,100,
								0,0,0,0,0,0);

					drawString_sub(app,skl_str,x-KEY_DIR_ANA_ALL+442+KEY_DIR_26+KEY_DIR_27,y+62+14,0);
				}
			}

			// レベルアップ演出
			if((app.result_phase & 1)==0 && app.lvup_cnt[0][i] > 0)
			{
				if((app.btl_chr_flg[i] & USER_KEY_BUTTON_MAX)==0)
				{
					// The badge's x offset shrinks by 8 pixels per frame as lvup_ani[0][i] rises,
					// sliding it into place.
					window_draw(app,x+630+USER_KEY_BUTTON_MAX-app.lvup_ani[0][i]*8,y+KEY_DIR_MENU,190,KEY_DIR_ANA_ALL,1,4,100);
					__setColor(app,0xffffff);
					if(japan)
						_drawString("レベルＵＰ！",x+630+KEY_DIR_8+USER_KEY_BUTTON_MAX-app.lvup_ani[0][i]*8,y+KEY_DIR_MENU+10);
					else
						_drawString("Level up!",x+630+KEY_DIR_8+USER_KEY_BUTTON_MAX-app.lvup_ani[0][i]*8,y+KEY_DIR_MENU+10);
					lvup_y=-50;
				}

				// The counter goes 1 to 9 across calls. On the ninth call it passes 8, one pending
				// level is used up, and the counter resets. Remaining lvup_cnt levels repeat the
				// slide.
				app.lvup_ani[0][i]++;
				if(app.lvup_ani[0][i]>8)
				{
					app.lvup_cnt[0][i]--;
					app.lvup_ani[0][i]=0;

					// 表示非表示
					app.btl_chr_flg[i] |= USER_KEY_BUTTON_MAX;

					// The level, the skill check and lvup_dat_set come before HP and SP are read
					// from scr_hensu. Current, max and the _write copies all get the same value,
					// so the member ends each level-up at full HP and SP.
					app.scr_hensu[738+a]++;
					bskill_master_chk(app,i,0);
					lvup_dat_set(app,a,1);
					app.btl_chr_hp[i]=
					app.btl_chr_hp_max[i]=
					app.btl_chr_hp_write[i]=sint_get2(app,app.scr_hensu,394+a,1115+a);
					app.btl_chr_sp[i]=
					app.btl_chr_sp_max[i]=
					app.btl_chr_sp_write[i]=app.scr_hensu[410+a];
				}
				popup_flg=true;
			}
		}

		// Text queued during the member loop is flushed here, before the popups below draw over
		// the bars.
		str_canvas_flush();

		// ランクアップ演出
		if((app.result_phase & 1)!=0)
		{
			// Rank-up rows use a 115-pixel pitch starting at y 77. Members at 0 HP and character 1
			// are skipped.
			for(i=0;i<app.btl_ply_max;i++)
			{
				a=app.scr_hensu[269+i];
				if(app.btl_chr_hp[i]>0 && a!=1)
				{
					x=70;
					y=77+i*115;

					// Entries equal to -1 keep whatever zokuicon already holds. The array is not
					// reset between members.
					for(j=0;j<4;j++)
					{
						if(app.scr_hensu[864+a*4+j]!=-1)
							zokuicon[j]=app.scr_hensu[864+a*4+j];
					}

					lvup_y=0;
					if((app.btl_chr_flg[i] & USER_KEY_BUTTON_MAX)!=0)
						lvup_y=-50;

					// There are four rank channels. A channel animates only while the other three
					// lvup_ani counters are 0, so at most one runs per member, with channel 0
					// checked first.
					if(app.lvup_cnt[0][i] > 0 && app.lvup_ani[1][i]==0 && app.lvup_ani[2][i]==0 && app.lvup_ani[3][i]==0)
					{
						window_draw(app,x-62+app.lvup_ani[0][i]*8,y+62+lvup_y,262,KEY_DIR_ANA_ALL,1,4,100);
						__setColor(app,0xffffff);
						if(japan)
							_drawString(zoku_name_tbl[zokuicon[0]] + "ランクＵＰ！",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[0][i]*8,y+62+14+lvup_y);
						else
							_drawString(zoku_name_tbl[zokuicon[0]] + "Rank up!",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[0][i]*8,y+62+14+lvup_y);

						app.lvup_ani[0][i]++;
						if(app.lvup_ani[0][i]>8)
						{
							zoku=zokuicon[0];

							app.lvup_cnt[0][i]--;
							app.lvup_ani[0][i]=0;

							// When a rank completes, the other three bits of the set {128,
							// SYS_KEY_BUTTON_ON, SYS_KEY_BUTTON_OFF, 4096} are cleared and the
							// channel's own bit is set. At most one of the four is left on.
							app.btl_chr_flg[i] &= ~(4096|512|256);
							app.btl_chr_flg[i] |= 128;

							// The rank counter sits at 896 + a + zoku*8, so each attribute holds a
							// block of eight characters.
							app.scr_hensu[896+a+zoku*8]+=1;

							// 魔法マスター獲得処理（自動で魔法を獲得する）
							magic_master_chk(app,i,zoku);
						}
						popup_flg=true;
					}
					else if(app.lvup_cnt[1][i] > 0 && app.lvup_ani[0][i]==0 && app.lvup_ani[2][i]==0 && app.lvup_ani[3][i]==0)
					{
						window_draw(app,x-USER_KEY_BUTTON_MAX+app.lvup_ani[1][i]*8,y+62+lvup_y,262,KEY_DIR_ANA_ALL,1,4,100);
						__setColor(app,0xffffff);
						if(japan)
							_drawString(zoku_name_tbl[zokuicon[1]] + "ランクＵＰ！",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[1][i]*8,y+62+14+lvup_y);
						else
							_drawString(zoku_name_tbl[zokuicon[1]] + "Rank up!",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[1][i]*8,y+62+14+lvup_y);

						app.lvup_ani[1][i]++;
						if(app.lvup_ani[1][i]>8)
						{
							zoku=zokuicon[1];

							app.lvup_cnt[1][i]--;
							app.lvup_ani[1][i]=0;

							app.btl_chr_flg[i] &= ~(4096|512|128);
							app.btl_chr_flg[i] |= SYS_KEY_BUTTON_ON;

							app.scr_hensu[896+a+zoku*8]+=1;

							// 魔法マスター獲得処理（自動で魔法を獲得する）
							magic_master_chk(app,i,zoku);
						}
						popup_flg=true;
					}
					else if(app.lvup_cnt[2][i] > 0 && app.lvup_ani[0][i]==0 && app.lvup_ani[1][i]==0 && app.lvup_ani[3][i]==0)
					{
						window_draw(app,x-USER_KEY_BUTTON_MAX+app.lvup_ani[2][i]*8,y+62+lvup_y,262,KEY_DIR_ANA_ALL,1,4,100);
						__setColor(app,0xffffff);
						if(japan)
							_drawString(zoku_name_tbl[zokuicon[2]] + "ランクＵＰ！",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[2][i]*8,y+62+14+lvup_y);
						else
							_drawString(zoku_name_tbl[zokuicon[2]] + "Rank up!",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[2][i]*8,y+62+14+lvup_y);

						app.lvup_ani[2][i]++;
						if(app.lvup_ani[2][i]>8)
						{
							zoku=zokuicon[2];

							app.lvup_cnt[2][i]--;
							app.lvup_ani[2][i]=0;

							app.btl_chr_flg[i] &= ~(4096|256|128);
							app.btl_chr_flg[i] |= SYS_KEY_BUTTON_OFF;

							app.scr_hensu[896+a+zoku*8]+=1;

							// 魔法マスター獲得処理（自動で魔法を獲得する）
							magic_master_chk(app,i,zoku);
						}
						popup_flg=true;
					}
					else if(app.lvup_cnt[3][i] > 0 && app.lvup_ani[0][i]==0 && app.lvup_ani[1][i]==0 && app.lvup_ani[2][i]==0)
					{
						window_draw(app,x-USER_KEY_BUTTON_MAX+app.lvup_ani[3][i]*8,y+62+lvup_y,262,KEY_DIR_ANA_ALL,1,4,100);
						__setColor(app,0xffffff);
						if(japan)
							_drawString(zoku_name_tbl[zokuicon[3]] + "ランクＵＰ！",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[3][i]*8,y+62+14+lvup_y);
						else
							_drawString(zoku_name_tbl[zokuicon[3]] + "Rank up!",x+KEY_DIR_6-USER_KEY_BUTTON_MAX+app.lvup_ani[3][i]*8,y+62+14+lvup_y);

						app.lvup_ani[3][i]++;
						if(app.lvup_ani[3][i]>8)
						{
							zoku=zokuicon[3];

							app.lvup_cnt[3][i]--;
							app.lvup_ani[3][i]=0;

							app.btl_chr_flg[i] &= ~(512|256|128);
							app.btl_chr_flg[i] |= 4096;

							app.scr_hensu[896+a+zoku*8]+=1;

							// 魔法マスター獲得処理（自動で魔法を獲得する）
							magic_master_chk(app,i,zoku);
						}
						popup_flg=true;
					}
				}
			}
		}

		// 習得スキル（レベルアップの関係で後描画する）
		if((app.result_phase & 4)!=0)
		{
			set_font_type2(KEY_DIR_10);

			for(i=0;i<app.btl_ply_max;i++)
			{
				// This runs only for members alive with skills still pending, meaning
				// get_skill_tbl_idx is below now_get_skill_max.
				if(app.btl_chr_hp[i]>0 && app.get_skill_tbl_idx[i] < now_get_skill_max(app,i))
				{
					a=app.scr_hensu[269+i];
					x=70;
					y=77+i*115;

					setClipPush();
					// The clip is limited to the member's row, so the popup is cut off while it
					// slides in.
					setClip(x,y,860,KEY_ALL_WORK_IDX);

					// アニメーション中は表示
					if(app.btl_get_skill[i][app.get_skill_tbl_idx[i]]!=-1 && app.lvup_ani[0][i] < 8)
					{
						if(japan)
							skl_str=string.Format("{0}を習得！",skill_name_tbl[app.btl_get_skill[i][app.get_skill_tbl_idx[i]]-1]);
						else
							skl_str=string.Format("{0} acquired!",e_skill_name_tbl[app.btl_get_skill[i][app.get_skill_tbl_idx[i]]-1]);

						// The popup drops 6 pixels per frame, driven by the same lvup_ani[0]
						// counter used by level-ups.
						window_draw(app,x+442-100,y+62-KEY_DIR_SHARP+app.lvup_ani[0][i]*6,478,KEY_DIR_ANA_ALL,1,4,100);
						draw_ptn_sub2(app,get_skill_icon(app.btl_get_skill[i][app.get_skill_tbl_idx[i]]-1),
								x+442+KEY_DIR_26+KEY_DIR_27-KEY_DIR_ASTER-100,
								y+62+14-KEY_DIR_SHARP+app.lvup_ani[0][i]*6-8,
								KEY_DIR_ALL,KEY_DIR_ALL,
								0,100,100,
								0,0,0,0,0,0);

						__setColor(app,0xffff00);
						drawString_sub(app,skl_str,x+442+KEY_DIR_26+KEY_DIR_27-100,y+62+14-KEY_DIR_SHARP+app.lvup_ani[0][i]*6,0);
					}
					// The counter advances even when the entry is -1 and nothing is drawn.
					app.lvup_ani[0][i]++;
					if(app.lvup_ani[0][i] >= 8)
					{
						// The value is clamped back to 8 and next frame reaches 9, so this block
						// runs only on the first frame it reaches 8. It marks the skill shown
						// (SYS_KEY_BUTTON_MOVE_END) so the member loop draws it statically.
						if(app.lvup_ani[0][i]==8)
						{
							app.lvup_ani[1][i]=0;
							app.btl_chr_flg[i] |= SYS_KEY_BUTTON_MOVE_END;
						}
						app.lvup_ani[0][i]=8;
					}
					setClipPop();
				}
			}
		}

		// 戦利品
		// 獲得数が0以上なら
		if((app.result_phase & 2)!=0 && app.get_item_cnt>0)
		{
			// The item panel is skipped when battle_efe_idx points at an efe_buff entry other than
			// -1.
			int setb=0;
			int vofs=KEY_DIR_26;

			// 宝箱＆敵勢力ではない
			if(app.battle_efe_idx==-1 || shared_data.efe_buff_data_efe_no[app.battle_efe_idx]==-1)
			{
				// More items move the panel upward: more than 7 items gives -120, 6 or 7 gives
				// -40, and otherwise KEY_DIR_26 is used.
				if(app.get_item_cnt>7) vofs=-120;
				else if(app.get_item_cnt>5) vofs=-40;

				// At btlaniTime 0 the panel is not drawn. Steps 1 to 3 shorten it by cnt per
				// missing step (cnt is a quarter of the extra height), and step 4 shows full
				// height.
				if(app.btlaniTime != 0)
				{
					setb=get_item_draw_height(app) - 1;

					cnt=(KEY_DIR_ANA_ALL+setb*KEY_DIR_22)/4;

					window_draw(app,80,226+vofs,800,
						70+setb*KEY_DIR_22-cnt*(4-app.btlaniTime),
						8,1,100);

					// 獲得情報
					set_font_type2(KEY_DIR_22);
					__setColor(app,0xffff00);

					if(japan)
						drawStringCenter("獲得アイテム",480,240+vofs);
					else
						drawStringCenter("Gained Items",480,240+vofs);
				}

				// Item names appear only once the panel reaches full height.
				if(app.btlaniTime==4)
				{
					int char_num=0;
					string item_name=string.Empty;

					set_font_type2(KEY_DIR_10);
					__setColor(app,0xffffff);
					for(i=0;i<app.get_item_cnt;i++)
					{
						// Ids below 100 or from 354 up are plain items. Ids in between are
						// equipment: a getWepSetIdx of 0 or more names the stored piece, otherwise
						// a "can't carry" note is appended.
						if(app.getItem[i]<100 || app.getItem[i]>=354)
						{
							// 通常アイテム
							if(japan)
								item_name = item_nam_tbl[app.getItem[i]];
							else
								item_name = e_item_nam_tbl[app.getItem[i]];
						}
						else if(app.getWepSetIdx[i]>=0)
						{
							item_name = get_have_wep_name_code(
								app,
								app.getWepSetIdx[i],0);
						}
						else
						{
							// 装備だがもてなかった
							if(japan)
								item_name = item_nam_tbl[app.getItem[i]] + " は持ちきれない";
							else
								item_name = e_item_nam_tbl[app.getItem[i]] + " (Can't all be carried)";
						}

						// Equipment names come from get_have_wep_name_code and are drawn through
						// _code_drawString2; plain names are drawn centred.
						if(app.getItem[i]<100 || app.getItem[i]>=354)
							drawStringCenter(item_name,480,290 + char_num*32 + vofs);
						else
							_code_drawString2(app,item_name,480,290 + char_num*32 + vofs,0,1,0);
						char_num++;
					}
				}

				// btlaniTime stops at 4, so it advances once per call until the panel is fully
				// open.
				app.btlaniTime++;
				if(app.btlaniTime>4)
					app.btlaniTime=4;
			}
		}

		// This pops the clip pushed before the member loop.
		setClipPop();

		// 追加獲得があるなら処理を停止する
		if(app.tougijyou_next_flg==1)
		{
			// 暗転
			fillRectRGB(0,0,960,640,0x7f000000,0,1);

			if(japan)
				sel_window_draw(app,8,205,menu_sel_str_tbl[58],menu_sel_ans_str_tbl[58],2,app.selAsk,14,0);
			else
				sel_window_draw(app,8,205,e_menu_sel_str_tbl[58],e_menu_sel_ans_str_tbl[58],2,app.selAsk,14,0);
		}
		// The frame ends by resetting shared_data.draw_counter.
		shared_data.draw_counter=0;
	}

	/// <summary>
	/// Draws the battle background layers listed in bt_map_kousei_dat[app.btbg_kousei_tbl_idx].
	/// Element 0 holds the layer count, and each layer uses 10 ints from 1+i*10: frame count, base
	/// pattern, start x/y, end x/y, tile count, pattern count and frames per pattern. The sign of
	/// the frame count picks the pass: mode 0 draws layers with non-negative counts and mode 1
	/// draws negative ones. Only mode 1 advances the frame counters, for every layer.
	/// </summary>
	private void btl_map_draw(GameLib app,int ofs_x,int ab_col,int mode)
	{
		int i,j,num;
		int an;
		float counter_x;
		float counter_y;
		int move_val_x;
		int move_val_y;

		if(cam_shake_flg)
		{
			// (cam_shake_time/2)&3 cycles through 0 to 3, changing every two ticks. Only values 0
			// and 2 alter ofs_x.
			j = cam_shake_time/2 & 0x03;
			if(j == 0) ofs_x = 5;
			else if(j == 2) ofs_x -= 5;
		}
		else if(cam_shake_time2 != 0)
		{
			// A masked value of 0 or 2 picks which of the two one-pixel offsets applies.
			j = cam_shake_time2 & 0x02;
			if(j == 0) ofs_x = 1;
			else if(j == 2) ofs_x -= 1;
		}

		j=0;
		for (i = 0; i < bt_map_kousei_dat[app.btbg_kousei_tbl_idx][0]; i++)
		{
			// abs() is needed because a negative count only marks the mode 1 pass; the magnitude
			// is still the frame count.
			num = abs(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1+i*10]);

			if((mode == 0 && bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1+i*10] >= 0) || (mode == 1 && bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1+i*10] < 0))
			{
				// From frame num-1 onward, the end position is used exactly, with no interpolation
				// rounding.
				if(app.btbg_act_koma[i] >= num-1)
				{
					move_val_x = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][5+i*10];
					move_val_y = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][6+i*10];
				}
				else
				{
					counter_x  = (float)(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][5+i*10]-bt_map_kousei_dat[app.btbg_kousei_tbl_idx][3+i*10] ) / (float)(num);
					counter_y  = (float)(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][6+i*10]-bt_map_kousei_dat[app.btbg_kousei_tbl_idx][4+i*10] ) / (float)(num);
					// This is linear interpolation: start x 0, end x 100, num 50 and frame 10 give
					// a step of 2.0, so x = 20.
					move_val_x = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][3+i*10] + (int)(counter_x * app.btbg_act_koma[i]);
					move_val_y = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][4+i*10] + (int)(counter_y * app.btbg_act_koma[i]);
				}

				// A frames-per-pattern value of 0 means a static pattern. Otherwise frame/step is
				// wrapped by the pattern count: base 10, step 4, count 3 and frame 13 give 13/4 =
				// 3, 3 % 3 = 0, so pattern 10.
				if(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][9+i*10] == 0)
					an = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][2+i*10];
				else
					an = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][2+i*10]
									+ app.btbg_act_koma[i] / bt_map_kousei_dat[app.btbg_kousei_tbl_idx][9+i*10] % bt_map_kousei_dat[app.btbg_kousei_tbl_idx][8+i*10];

				// Copies are tiled to the right, spaced by the third of the pattern's four all_ptn
				// values.
				for (int k = 0; k < bt_map_kousei_dat[app.btbg_kousei_tbl_idx][7+i*10]; k++)
				{
					SprReqSub(shared_data.all_img[app.all_idx[an]],
						move_val_x+ofs_x + shared_data.btl_scr_ofs_x - j + k*app.all_ptn[an*4+2],
						move_val_y,	// Yはスクロールしていないので100%
						app.all_ptn[an*4],
						app.all_ptn[an*4+1],
						app.all_ptn[an*4+2],
						app.all_ptn[an*4+3],
						0,
						0,
						100,
						100,
						0,
						-1,
						0,
						100,
						ab_col);
				}
			}

			if(mode == 1)
			{
				// Each layer's frame counter wraps to 0 at its count, so the background loops when
				// mode 1 is called once per frame.
				app.btbg_act_koma[i]++;

				// 背景ループ処理
				if(app.btbg_act_koma[i] >= num)
				{
					app.btbg_act_koma[i] = 0;
				}
			}
		}
	}
}
