// Stand-in for the 3D side of the engine (models, shadows, battle camera routes): nothing is
// rendered in 3D here; loaded models are plain GameObjects so the game's position code runs.
using UnityEngine;

public class GSYS
{
	public GameObject[] cobj_data_obj = new GameObject[128];
	public bool game_btl_flg;
	public bool btl_release_tex_flg2;
	public int res_unload_req_flg;

	public void fbx_data_read(int idx, string name)
	{
		cobj_data_obj[idx] = new GameObject();
	}

	public void obj_parent_set(int idx, int parent_idx, string name)
	{
	}

	public void route_ctrl_init(int mode)
	{
	}

	public void route_ctrl_exec()
	{
	}
}
