using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

// The additional data (phases 60/61): the files the server holds, and their checks.
public partial class gameSystem
{
	private int[] data_download_sub_max;

	// the download's size in MB, as the prompt tells it
	private int dl_all_size;

	private string[] res_down_str = { "外部ストレージにダウンロード", "本体にダウンロード", "キャンセル" };
	private string[] e_res_down_str = { "Download to external storage", "Download to internal memory", "Cancel" };
	private string[] res_redown_str = { "再ダウンロード", "キャンセル" };
	private string[] e_res_redown_str = { "Download again", "Cancel" };
	private string[] res_del_str = { "本体のデータを削除", "外部ストレージのデータを削除", "キャンセル" };
	private string[] e_res_del_str = { "Delete the internal memory copy", "Delete the external storage copy", "Cancel" };

	// Per file: how many parts the server splits it in (1: whole), and the whole file's extension.
	// A part is Xppdatann.bin, a whole file datann.<ext>, each with its MD5 in a _hs.bin file.
	// The download queue: files in order, and per file its parts, how many and how far it is.
	partial void download_tables_init()
	{
		sub_download_file_tbl = new short[] { 1, 2 };
		download_file_ext_tbl = new string[] { "bin", "dat" };
		data_download_tbl = new short[sub_download_file_tbl.Length];
		data_download_sub_idx = new short[sub_download_file_tbl.Length];
		data_download_sub_tbl = new short[sub_download_file_tbl.Length, 2];
		data_download_sub_max = new int[sub_download_file_tbl.Length];
	}

	// true when the data file's MD5 is the 16 bytes of its hash file
	private bool chk_md5(string data_path, string hash_path)
	{
		byte[] hash;
		byte[] md5;

		try
		{
			hash = File.ReadAllBytes(hash_path);
			md5 = MD5.HashData(File.ReadAllBytes(data_path));
		}
		catch (Exception)
		{
			return false;
		}
		return hash.AsSpan().SequenceEqual(md5);
	}

	// downloads a queued file takes: one, or one a part of a split file
	private int data_download_cnt(int file_no)
	{
		if (sub_download_file_tbl[file_no] > 1)
		{
			return data_download_sub_max[file_no];
		}
		return 1;
	}

	// Downloads done: those of the files before data_download_idx, and with part_flg the parts
	// of the current split file, the one being joined counting as its last.
	private int get_all_data_download_idx(int part_flg)
	{
		int cnt;
		int i;
		int file_no;

		cnt = 0;
		for (i = 0; i < data_download_idx && i < data_download_max; i++)
		{
			cnt += data_download_cnt(data_download_tbl[i]);
		}
		if (part_flg != 0 && data_download_idx < data_download_max)
		{
			file_no = data_download_tbl[data_download_idx];
			if (sub_download_file_tbl[file_no] > 1)
			{
				cnt += Math.Min(data_download_sub_idx[file_no], data_download_sub_max[file_no] - 1);
			}
		}
		return cnt;
	}

	private int get_all_data_download_max()
	{
		int cnt;
		int i;

		cnt = 0;
		for (i = 0; i < data_download_max; i++)
		{
			cnt += data_download_cnt(data_download_tbl[i]);
		}
		return cnt;
	}

	// Joins the parts of a split file into its whole file: 0 when done, 1 when a part can't be
	// read or the file can't be written.
	private int sub_download_file_make(string storage_path, short file_no)
	{
		string path;
		byte[] part;
		int i;

		path = storage_path + "data" + file_no.ToString("d2") + "." + download_file_ext_tbl[file_no];
		try
		{
			using (FileStream fs = File.Create(path))
			{
				for (i = 0; i < sub_download_file_tbl[file_no]; i++)
				{
					part = File.ReadAllBytes(storage_path + "X" + i.ToString("d2") + "data" + file_no.ToString("d2") + ".bin");
					fs.Write(part, 0, part.Length);
				}
			}
		}
		catch (Exception)
		{
			return 1;
		}
		return 0;
	}
}
