using System;
using UnityEngine;

public partial class gameSystem
{
	private bool chk_md5(string p0, string p1)
	{
		// pending: issue 3
		return default;
	}

	private int get_all_data_download_idx(int p0)
	{
		// pending: issue 3
		return default;
	}

	private int get_all_data_download_max()
	{
		// pending: issue 3
		return default;
	}

	private int sub_download_file_make(string p0, short p1)
	{
		// pending: issue 3
		return default;
	}

}
