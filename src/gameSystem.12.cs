/*
 * Battle-side helpers over shared GameLib state and the class's lookup tables, mostly returning
 * int or bool-like 0/1 results. When a character defends, def_action_set flags it, plays a motion
 * and asks soubi_kouka_chk for each stat bonus on the party's equipment, queuing any nonzero
 * result. Enemy AI runs in two steps: emy_think_chk walks each enemy's think rows (six entries per
 * row) until a row's condition fires, and emy_event_chk then acts on a row offset in that layout.
 * Both of these read and write the per-enemy row flags in app.btl_mon_ev_chk and
 * app.btl_mon_ev_cnt. The other helpers are table lookups on skill, item and enemy-model numbers.
 */
using UnityEngine;
public partial class gameSystem
{
	/// <summary>
	/// Indexed by skill number; columns 1, 2, 3, 8, 9 and 12 are read here to pick commands,
	/// targets and repeat rules.
	/// </summary>
	static short[][] skill_data_tbl;
	// 取得不能技
	short[] un_learning_skl_list;
	// 反転可能モンスターリスト
	short[] hanten_emy_model_tbl;
	/// <summary>
	/// Indexed by item number; column 2 is a bit mask and column 3 a sub-kind read by
	/// exp_up_item_use_chk.
	/// </summary>
	static int[][] item_effect_no_tbl;
	/// <summary>
	/// Row is an equipment value minus 100; columns 0 and 1 hold effect codes and columns 2 and 3
	/// the matching amounts.
	/// </summary>
	int[][] soubi_kouka_tbl;
	void def_action_set(GameLib app)
	{
		// The value stored at scr_hensu offset 269 plus the battle slot is passed to the animation
		// call.
		int		sys_idx = app.scr_hensu[269 + app.btl_act_que_tbl[0]];
		int		tmp_param, total_param = 0;
		bool	spc_flg = false;
		
		// 防御フラグ設定
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 1;		
				
		// 防御モーション設定
		btl_animation_req(sys_idx, 3, 0.0f, 0);

		// 付加効果計算・攻撃力
			if(app.btl_chr_add_str[app.btl_act_que_tbl[0]] != KEY_DIR_11)
			{
				// Each stat is checked only while its add-state is not KEY_DIR_11.
				tmp_param = soubi_kouka_chk(app, app.btl_act_que_tbl[0], KEY_DIR_17); // 攻撃力
				if(tmp_param != 0)
				{
					// total_param goes in as the fourth argument and grows by 6 after each queued
					// change, so queued changes get 0, 6, 12, 18 in order.
					para_chg_dat_set(app, app.btl_act_que_tbl[0], tmp_param, 0, 1, 5, 8, KEY_DIR_SC_UP, KEY_DIR_11, 1);   // 攻撃力
					spc_flg = true;
					total_param += 6;
				}
			}
			if(app.btl_chr_add_def[app.btl_act_que_tbl[0]] != KEY_DIR_11)
			{
				tmp_param = soubi_kouka_chk(app, app.btl_act_que_tbl[0], KEY_DIR_18); // 防御力
				if(tmp_param != 0)
				{
					para_chg_dat_set(app, app.btl_act_que_tbl[0], tmp_param, total_param, 2, 5, 8, KEY_DIR_SC_DN, KEY_DIR_11, 1);   // 防御力
					spc_flg = true;
					total_param += 6;
				}
			}
			if(app.btl_chr_add_mnd[app.btl_act_que_tbl[0]] != KEY_DIR_11)
			{
				tmp_param = soubi_kouka_chk(app, app.btl_act_que_tbl[0], KEY_DIR_19); // 魔力
				if(tmp_param != 0)
				{
					para_chg_dat_set(app, app.btl_act_que_tbl[0], tmp_param, total_param, 3, 5, 8, 14, KEY_DIR_11, 1);		// 魔力
					spc_flg = true;
					total_param += 6;
				}
			}
			if(app.btl_chr_add_agl[app.btl_act_que_tbl[0]] != KEY_DIR_11)
			{
				tmp_param = soubi_kouka_chk(app, app.btl_act_que_tbl[0], KEY_DIR_20); // 素早さ
				if(tmp_param != 0)
				{
					// Speed is the last per-stat entry, so total_param is not advanced after it.
					para_chg_dat_set(app, app.btl_act_que_tbl[0], tmp_param, total_param, 0, 5, 8, 11, KEY_DIR_11, 1);		// 素早さ
					spc_flg = true;
				}
			}
			// The all-round bonus is tried if at least one of the four stats is still not at
			// KEY_DIR_11.
			if( app.btl_chr_add_agl[app.btl_act_que_tbl[0]] != KEY_DIR_11 || app.btl_chr_add_str[app.btl_act_que_tbl[0]] != KEY_DIR_11 ||
				app.btl_chr_add_def[app.btl_act_que_tbl[0]] != KEY_DIR_11 || app.btl_chr_add_mnd[app.btl_act_que_tbl[0]] != KEY_DIR_11)
			{
				tmp_param = soubi_kouka_chk(app, app.btl_act_que_tbl[0], KEY_DIR_21); // 万能
				if(tmp_param != 0)
				{
					para_all_up_set(app, app.btl_act_que_tbl[0], tmp_param, 0);
					spc_flg = true;
				}
			}
			// One message covers all bonuses; it names the item that soubi_kouka_chk last recorded
			// in kouka_hatudou_soubi.
			if(spc_flg)
			{
				item_kouka_msg_set(app, app.kouka_hatudou_soubi, 1);
			}
		app.not_flip_cnt = 2;
	}
	/// <summary>
	/// Maps a skill number to a command code of 2 or 9. Numbers below 108 give 2 and 108 to 172
	/// give 9. From 173 up, column 2 of the skill's row decides; for example, a row whose column 2
	/// is 4 and whose columns 9 and 12 hold neither 0x0076 nor -9 gives 9.
	/// </summary>
	int btl_com_dat_get(GameLib app, int skl_dat)
	{
		int com_dat = 2;
		if(skl_dat < 108)
		{
			com_dat = 2;
		}
		else if(skl_dat >= 108 && skl_dat < 0x00AD)
		{
			com_dat = 9;
		}
		else if(skill_data_tbl[skl_dat][2] == 2 || skill_data_tbl[skl_dat][2] == 4)
		{
			com_dat = 9;
			if(skill_data_tbl[skl_dat][ 9] == 0x0076 ||
				skill_data_tbl[skl_dat][12] == -9 ||
				skill_data_tbl[skl_dat][2] == 1)
			{
				com_dat = 2;
			}
		}
		else
		{
			// Column 2 of 9 or 11 gives 9 only when column 1 is 0; otherwise column 9 equal to
			// 0x0077 can still give 9.
			if((skill_data_tbl[skl_dat][ 2] == 9 || skill_data_tbl[skl_dat][ 2] == 11) && skill_data_tbl[skl_dat][ 1] == 0)
			{
				com_dat = 9;
			}
			else if(skill_data_tbl[skl_dat][ 9] == 0x0077)
			{
				com_dat = 9;
			}
		}
		return com_dat;
	}
	/// <summary>
	/// Returns 1 (usable) for any item without bit 0x800 in column 2.
	/// </summary>
	int exp_up_item_use_chk(GameLib app, int item_no)
	{
		int use_flg = 1;
		if((item_effect_no_tbl[item_no][ 2] & 0x00000800) != 0)	// 経験値アップアイテムの場合
		{
			// A flagged item is refused when scr_hensu[317] equals 0x03E7 or flag 142 is set, or
			// when its column 3 is 0, 1 or 2.
			if( app.scr_hensu[317] == 0x03E7 || app.scr_flg[142] == 1)
			{
				use_flg = 0;
			}
			else if(item_effect_no_tbl[item_no][ 3] == 0)
			{
				use_flg = 0;
			}
			else if(item_effect_no_tbl[item_no][ 3] == 1)
			{
				use_flg = 0;
			}
			else if(item_effect_no_tbl[item_no][ 3] == 2)
			{
				use_flg = 0;
			}
		}
		return use_flg;
	}
	/// <summary>
	/// Returns 0 when column 8 or column 9 of the skill's row equals any code in skill_tbl, and 1
	/// otherwise.
	/// </summary>
	int non_repeat_skill_chk(GameLib app, int skill_no)
	{
		int i;
		int rep_flg = 1;
		int[] skill_tbl = {	0x0054, 0x0020, 0x00CA, 0x005C, 0x003C, 0x00A1, 
							0x001F, 0x0063, 0x009F, 0x0093, 0x009C,
							0x00B2, 0x0096, 0x00E3, 0x008B, 0x0067, 
							0x0029};
		for(i = 0; i < skill_tbl.Length; i++)
		{
			if(	skill_data_tbl[skill_no][ 8] == skill_tbl[i] ||
				skill_data_tbl[skill_no][ 9] == skill_tbl[i])
			{
				rep_flg = 0;
				break;
			}
		}
		return rep_flg;
	}
	/// <summary>
	/// Sums the amounts for effect code chk_kouka over the equipment of one party slot, or of the
	/// whole party when idx is -1.
	/// </summary>
	int soubi_kouka_chk(GameLib app, int idx, int chk_kouka)
	{
		int r_val = 0, exist_flg = 0;
		int i, start_idx, end_idx;
		int eff_sys_idx, eff_w_idx, eff_a_idx, eff_h_idx, eff_b_idx, eff_k_idx, eff_ex_idx;
		
		start_idx = idx;
		end_idx = idx + 1;
		
		// With idx -1, the battle party size is used in battle and player_num_get outside it.
		if(idx == -1)
		{
			start_idx = 0;
			if(app.battle_flg){
				end_idx = app.btl_ply_max;
			} else {
				end_idx = player_num_get(app);
			}
		}
		
		for(i = start_idx; i < end_idx; i++)
		{
			// In battle, slots at or past btl_ply_max are skipped even when a single idx is
			// passed.
			if(!app.battle_flg || (app.battle_flg && i < app.btl_ply_max))
			{
				eff_sys_idx = app.scr_hensu[269 + i];
				// Each of the six equipment values has 100 subtracted; a stored value below 100
				// turns negative and means there is nothing to check in that slot.
				eff_w_idx   = app.scr_hensu[514 + eff_sys_idx] - 100;
				eff_a_idx   = app.scr_hensu[522 + eff_sys_idx] - 100;
				eff_h_idx   = app.scr_hensu[530 + eff_sys_idx] - 100;
				eff_b_idx   = app.scr_hensu[466 + eff_sys_idx] - 100;
				eff_k_idx   = app.scr_hensu[594 + eff_sys_idx] - 100;
				eff_ex_idx  = app.scr_hensu[1219 + eff_sys_idx] - 100;
							
				if(eff_w_idx >= 0)
				{
					// Per item, column 0 is tried before column 1, so one item adds at most one
					// amount. Example: weapon column 0 matches with column 2 = 10 and armor column
					// 1 matches with column 3 = 5, giving 15.
					if(soubi_kouka_tbl[eff_w_idx][ 0] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_w_idx][ 2];
						// Each match overwrites kouka_hatudou_soubi with the raw stored value, so
						// the last matching slot checked is the one that ends up recorded.
						app.kouka_hatudou_soubi = (short)(eff_w_idx + 100);
						exist_flg = 1;
					}else if(soubi_kouka_tbl[eff_w_idx][ 1] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_w_idx][ 3];
						app.kouka_hatudou_soubi = (short)(eff_w_idx + 100);
						exist_flg = 1;
					}
				}
				if(eff_a_idx >= 0)
				{
					if(soubi_kouka_tbl[eff_a_idx][ 0] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_a_idx][ 2];
						app.kouka_hatudou_soubi = (short)(eff_a_idx + 100);
						exist_flg = 1;
					}else if(soubi_kouka_tbl[eff_a_idx][ 1] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_a_idx][ 3];
						app.kouka_hatudou_soubi = (short)(eff_a_idx + 100);
						exist_flg = 1;
					}
				}
				if(eff_h_idx >= 0)
				{
					if(soubi_kouka_tbl[eff_h_idx][ 0] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_h_idx][ 2];
						app.kouka_hatudou_soubi = (short)(eff_h_idx + 100);
						exist_flg = 1;
					}else if(soubi_kouka_tbl[eff_h_idx][ 1] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_h_idx][ 3];
						app.kouka_hatudou_soubi = (short)(eff_h_idx + 100);
						exist_flg = 1;
					}
				}
				if(eff_b_idx >= 0)
				{
					if(soubi_kouka_tbl[eff_b_idx][ 0] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_b_idx][ 2];
						app.kouka_hatudou_soubi = (short)(eff_b_idx + 100);
						exist_flg = 1;
					}else if(soubi_kouka_tbl[eff_b_idx][ 1] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_b_idx][ 3];
						app.kouka_hatudou_soubi = (short)(eff_b_idx + 100);
						exist_flg = 1;
					}
				}
				if(eff_k_idx >= 0)
				{
					if(soubi_kouka_tbl[eff_k_idx][ 0] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_k_idx][ 2];
						app.kouka_hatudou_soubi = (short)(eff_k_idx + 100);
						exist_flg = 1;
					}else if(soubi_kouka_tbl[eff_k_idx][ 1] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_k_idx][ 3];
						app.kouka_hatudou_soubi = (short)(eff_k_idx + 100);
						exist_flg = 1;
					}
				}
				if(eff_ex_idx >= 0)
				{
					if(soubi_kouka_tbl[eff_ex_idx][ 0] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_ex_idx][ 2];
						app.kouka_hatudou_soubi = (short)(eff_ex_idx + 100);
						exist_flg = 1;
					}else if(soubi_kouka_tbl[eff_ex_idx][ 1] == chk_kouka){
						r_val += soubi_kouka_tbl[eff_ex_idx][ 3];
						app.kouka_hatudou_soubi = (short)(eff_ex_idx + 100);
						exist_flg = 1;
					}
				}
			}
		}
		
		// A match whose amounts add to 0 still returns 1, so callers that test for nonzero see the
		// effect as present.
		if(exist_flg != 0 && r_val == 0){
			r_val = 1;// 装備しているが、% 0だった場合は1を返す
		}
		
		return r_val;
	}
	// 取得不能の技か？
	int un_learning_chk(int skl_no)
	{
		int i, list_max;
		int ret_flg = 1;
		
		list_max = un_learning_skl_list.Length;
		for(i = 0; i < list_max; i++){
			if(skl_no == un_learning_skl_list[i]){
				break;
			}
		}
		// The loop reaches list_max only when no entry matched.
		if(i == list_max){
			ret_flg = 0;
		}
		
		return ret_flg;
	}
	// 反転可能モンスターか？
	int hanten_emy_chk(int model_no)
	{
		int i;
		int flg = 0;
		
		for(i = 0;i < hanten_emy_model_tbl.Length; i++){
			if(model_no == hanten_emy_model_tbl[i]){
				flg = 1;
				break;
			}
		}
		
		return flg;
	}
	// 習得可能な技の数を取得する
	int learning_skill_max_get()
	{
		int i, j;
		int r_val = 173;
		
		for(i = 173 ; i < 242; i++)
		{
			j = un_learning_chk(i);
			if(j == 0)
			{
				r_val++;
			}
		}
		return r_val;
	}
	int hinshi_param_get(GameLib app, int idx, int num)
	{
		int r_val = 0;
		
		return r_val;
	}
	// 指定の敵が生存しているか
	int living_emy_chk(GameLib app, int emy_no)
	{
		int i;
		int flg = 0;
		
		// Enemy battle slots start at btl_ply_max, while btl_emy_no is indexed from 0, hence the
		// subtraction. Liveness is judged by btl_chr_hp_write, not btl_chr_hp.
		for(i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if(app.btl_emy_no[i - app.btl_ply_max] == emy_no && app.btl_chr_hp_write[i] > 0)
			{
				flg = 1;
			}
		}
		
		return flg;
	}
	// 条件チェック
	sbyte[] emy_think_chk(GameLib app, int ply_max, int emy_max, int emy_idx, int act_idx)
	{
		int			j, monster, flag, turn, idx;
		int			think_no = 0;
		bool		exec_flg = false;
		sbyte[]		r_val = new sbyte[2];
		
		for(monster = 0;monster < emy_max;monster++)
		{
			// A non-negative emy_idx limits the search to that one enemy.
			if(emy_idx != -1 && monster != emy_idx){
				continue;
			}
			think_no = 0;
			while(true)
			{
				exec_flg = false;
				// Enemies with no HP or with action-done bit 4 end their walk with flag -1.
				if(app.btl_chr_hp[monster + ply_max] <= 0 || (app.btl_chr_flg[monster + ply_max] & 4) != 0){
					flag = -1;
					break;
				}
				// Rows start at column 1 and take six columns each: condition code, parameter
				// (named turn), then a count-clear value at offset 2.
				idx = btl_mon_thk_tbl[app.btl_mst_thk[monster]].Length;
				if(1 + (think_no * 6) >= idx){
					flag = -1;
					break;
				}
				flag	= btl_mon_thk_tbl[app.btl_mst_thk[monster]][1 + (think_no * 6)];
				turn	= btl_mon_thk_tbl[app.btl_mst_thk[monster]][1 + (think_no * 6) + 1];
				// Rows already marked as run in btl_mon_ev_chk are not evaluated, so exec_flg
				// stays false for them.
				if(!app.btl_mon_ev_chk[monster][think_no])
				{
					switch(flag)
					{
					case 1:	// 敵HP判定
						// Percent threshold using integer division; for example, max HP 500 and
						// parameter 30 fire at HP 150 or lower.
						if(app.btl_chr_hp[ply_max + monster] <= (app.btl_chr_hp_max[ply_max + monster] * turn) / 100)
							exec_flg = true;
						break;
					case 2:	// 敵Ｔｕｒｎ判定
						// Fires when the enemy's turn count is a multiple of the parameter; for
						// example, parameter 3 fires on turns 3, 6 and so on.
						if(app.btl_chr_turn[ply_max + monster] % turn == 0)
						{
							if((monster + ply_max) == act_idx)
							{
								exec_flg = true;
							}
						}
						break;
					case 11:	// 敵Ｔｕｒｎ判定
						if(app.btl_chr_turn[ply_max + monster] == turn)
						{
							if((monster + ply_max) == act_idx)
							{
								exec_flg = true;
							}
						}
						break;
					case 9:	// 敵HP判定(行動キャラのみ実施)
						if(app.btl_chr_hp[ply_max + monster] <= (app.btl_chr_hp_max[ply_max + monster] * turn) / 100)
						{
							if((monster + ply_max) == act_idx)
							{
								exec_flg = true;
							}
						}
						break;
					case 12:// プレイヤー死亡ターンでの判定
						// Each player's death turn, one entry per player.
						for(j = 0;j < ply_max;j++)
						{
							// Fires if any player's recorded death turn is at or above the
							// parameter.
							if(app.btl_chr_death_turn[j] >= turn)
							{
								if((monster + ply_max) == act_idx)
								{
									exec_flg = true;
								}
							}
						}
						break;
					case 18:
						if(app.skl_count[ply_max + monster] == turn)
						{
							if((monster + ply_max) == act_idx)
							{
								exec_flg = true;
							}
						}
						break;
					case 17: // 総数判定
						// The parameter is cast to short before it is compared with the result of
						// living_chr_get(app, 1).
						if(living_chr_get(app, 1) <= (short)turn)
						{
							if((monster + ply_max) == act_idx)
							{
								exec_flg = true;
							}
						}
						break;
					case 13: // ほにゃら協会判定
						if((monster + ply_max) == act_idx)
						{
							// Counts living players with bit 0x2000 set and fires once that count
							// reaches the parameter.
							int num = 0;
							for(j = 0; j < ply_max; j++)
							{
								if(app.btl_chr_hp[j] > 0 && (app.btl_chr_flg[j] & 0x00002000) != 0)
								{
									num++;
								}
							}
							if(num >= turn)
							{
								exec_flg = true;
							}
						}
						break;
					case 6: // 全滅判定（プレイヤー4体）
						// A parameter of 4 requires every player to be dead. Any other value fires
						// on the first player with HP at or below 0.
						if(turn == 4)
						{
							if(app.btl_ply_death == ply_max)
							{
								exec_flg = true;
							}
						}
						else //１体でも死亡リスト
						{
							for(j = 0; j < ply_max; j++)
							{
								if(app.btl_chr_hp[j] <= 0)
								{
									exec_flg = true;
									break;
								}
							}
						}
						break;
					case 7: // 残り２体
					case 10: // 残り二体が対象キャラ
						{
							int num = 0, tmp = flag;
							// Counts dead players whose slot value differs from the parameter.
							// With four players and the other three dead, 3 equals ply_max - 1 and
							// the row fires; case 10 also requires this enemy to be acting.
							for(j = 0; j < ply_max; j++)
							{
								if(app.scr_hensu[269 + j] != turn)
								{
									if(app.btl_chr_hp[j] <= 0)
									{
										num++;
									}
								}
							}
							if(num == (ply_max - 1))
							{
								if(tmp != 10 || (monster + ply_max) == act_idx)
								{
									exec_flg = true;
								}
							}
						}
						break;
					case 8: // 指定プレイヤーが対象
						for(j = 0; j < ply_max; j++)
						{
							// Fires when any party slot holds the parameter value.
							if(app.scr_hensu[269 + j] == turn)
							{
								exec_flg = true;
								break;
							}
						}
						break;
					case 16: // 指定モンスター生存判定
						for(j = 0; j < (app.btl_chr_max - ply_max);j++) 
						{
							// Needs a living enemy with the given enemy number and none of the
							// status bits in 0x00040C00.
							if(app.btl_emy_no[j] == turn && app.btl_chr_hp[j + ply_max] > 0 && (app.btl_chr_stat[j + ply_max] & 0x00040C00) == 0) {
								exec_flg = true;
								break;
							}
						}
						break;
					default:
						break;
					}
				}
				// A fired row stops the walk only when its offset-2 value is 101 or more;
				// otherwise the walk goes on to the next row.
				if(exec_flg && btl_mon_thk_tbl[app.btl_mst_thk[monster]][1 + (think_no * 6) + 2] >= 101){	// カウントクリアフラグ
						break;
				}
				// A next row that begins with -1 marks the end of this enemy's list.
				if(btl_mon_thk_tbl[app.btl_mst_thk[monster]][1 + ((think_no + 1) * 6)] == -1){
						flag = -1;	// 思考パターンを終了
						break;
				}
				think_no++;
			}
			
			// flag is not -1 only after a row fired, so the first enemy with a firing row ends the
			// search.
			if(flag != -1){	// 思考パターン足りてますよ
				break;			// 該当モンスタークリア
			}
		}
		
		r_val[0] = (sbyte)think_no;
		r_val[1] = (sbyte)monster;
		return r_val;
	}
	/// <summary>
	/// ev_no is an offset in the think-row layout: ev_no + 2 gives the event code, ev_no + 4 its
	/// argument, and ev_no / 6 the row number (for example, 13 / 6 = 2).
	/// </summary>
	void emy_event_chk(GameLib app, int ev_chr, int ev_no, int mode)
	{
		int		j, ev_flg;
		bool	spc_flg = false;
		
		app.btl_pha = 0x001E;
		ev_flg = btl_mon_thk_tbl[app.btl_mst_thk[ev_chr]][ev_no + 2];
			
		switch(ev_flg)
		{
		case 102:
		case 109:
		case 111:
			// Message events start only while startbtlaniTime is 0 and mode is 0. After that,
			// btlaniTime is 40, so the closing block below waits for a later call.
			if(app.startbtlaniTime == 0 && mode == 0)
			{
				app.startbtlaniTime = app.moji_time = app.btlaniTime = 40;	// メッセージ表示時間
				app.speak_tbl_idx = btl_mon_thk_tbl[app.btl_mst_thk[ev_chr]][ev_no + 4];
				app.Attack_Target = -1;	// 攻撃カーソル表示を回避
				app.btl_moji_flg |= SYS_KEY_BUTTON_MOVE_END;
				app.kaiwa_flg = true;
				// While btl_esc_flg is set, the message and timers use KEY_DIR_1 instead of 40.
				if(app.btl_esc_flg){
					btl_msg_set(app, app.speak_tbl_idx, KEY_DIR_1);
					app.moji_time = app.btlaniTime = KEY_DIR_1;
				}else{
					btl_msg_set(app, app.speak_tbl_idx, 40 );
				}
			}
			break;
		case 107:
			// Makes the current actor use the skill stored in the row. The target defaults to 0,
			// becomes the actor itself for skill kinds 10 and 11, and becomes the first dead enemy
			// without bit 0x00080000 when column 8 equals KEY_DIR_8.
			app.btl_chr_skill[app.btl_act_que_tbl[0]] = btl_mon_thk_tbl[app.btl_mst_thk[ev_chr]][ev_no + 4];
			app.btl_chr_skill_tag[app.btl_act_que_tbl[0]] = 0;
			if(skill_data_tbl[app.btl_chr_skill[app.btl_act_que_tbl[0]]][2] == 11 || skill_data_tbl[app.btl_chr_skill[app.btl_act_que_tbl[0]]][2] == 10 )
			{
				app.btl_chr_skill_tag[app.btl_act_que_tbl[0]] = (sbyte)app.btl_act_que_tbl[0];
				if(skill_data_tbl[app.btl_chr_skill[app.btl_act_que_tbl[0]]][8] == KEY_DIR_8)
				{
					for(j = app.btl_ply_max; j < app.btl_chr_max; j++)
					{
						if(app.btl_chr_hp[j] <= 0 && (app.btl_chr_flg[j] & 0x00080000) == 0)
						{
							app.btl_chr_skill_tag[app.btl_act_que_tbl[0]] = (sbyte)j;
							break;
						}
					}
				}
			}
			// Column 3 equal to 2 forces a self target, whatever was chosen above.
			if(skill_data_tbl[app.btl_chr_skill[app.btl_act_que_tbl[0]]][3] == 2)
			{
				app.btl_chr_skill_tag[app.btl_act_que_tbl[0]] = (sbyte)app.btl_act_que_tbl[0];
			}
			if(mode == 0)
			{
				app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 4;	// 行動終了フラグセット
				app.btlaniTime = 0;
				app.dcounter_end_flg = false;
				app.dcounter_chk_flg = false;
				app.btl_pha = KEY_DIR_12;						// 行動イベント
				app.btl_mon_ev_chk[ev_chr][ev_no / 6] = true;
				app.btl_mon_ev_cnt[ev_chr][ev_no / 6]++;
				// spc_flg keeps the closing block from running, because this path has already
				// marked the row.
				spc_flg = true;
				// The combo counters reset when the new actor is on the other side (player or
				// enemy) from the previous actor.
				if((app.btl_act_que_tbl[0] >= app.btl_ply_max && app.act_chr_idx < app.btl_ply_max) ||
					(app.btl_act_que_tbl[0] < app.btl_ply_max && app.act_chr_idx >= app.btl_ply_max))
				{
					app.skl_combo_num = app.skl_combo_draw_num_sub = app.skl_combo_draw_num = 0;
				}
				app.act_chr_idx = app.btl_act_que_tbl[0];
			}
			break;
		case 103:
			app.btl_ranaway_flg = true;
			app.btlaniTime = 0;
			break;
		case 112:
			app.btl_chr_flg2[app.btl_act_que_tbl[0]] |= 0x00040000;
			break;
		default:
			break;
		}
		
		// Runs once the animation time is 0. Message events mark the row for every enemy that
		// shares ev_chr's enemy number, so identical enemies do not repeat it; other events mark
		// only ev_chr.
		if(app.btlaniTime == 0 && spc_flg == false){
			app.btl_pha = KEY_DIR_15;
			switch(ev_flg)
			{
			case 102:
			case 109:
				app.kaiwa_flg = false;
				btl_msg_log_clear(app);
				for(j = 0; j < app.btl_emy_max; j++)
				{
					if(app.btl_emy_no[ev_chr] == app.btl_emy_no[j])
					{
						app.btl_mon_ev_chk[j][ev_no / 6] = true;
						app.btl_mon_ev_cnt[j][ev_no / 6]++;
					}
				}
				break;
			case 110:
			case 111:
				app.kaiwa_flg = false;
				btl_msg_log_clear(app);
				for(j = 0; j < app.btl_emy_max; j++)
				{
					if(app.btl_emy_no[ev_chr] == app.btl_emy_no[j])
					{
						app.btl_mon_ev_chk[j][ev_no / 6] = true;
						app.btl_mon_ev_cnt[j][ev_no / 6]++;
					}
				}
				break;
			default:
				app.btl_mon_ev_chk[ev_chr][ev_no / 6] = true;
				app.btl_mon_ev_cnt[ev_chr][ev_no / 6]++;
				break;
			}
		}
	}
}
