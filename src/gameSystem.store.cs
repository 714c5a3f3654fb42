using System;
using System.IO;
using UnityEngine;

public partial class gameSystem
{
	// shared_data.err_code when the record store folder can't be opened
	private const int ERR_RECORD_STORE = 3;

	// A record slot is one file in the storage folder; a record holds an array's bytes as they
	// sit in the array (shorts as two bytes, low byte first).
	private string record_path(int slot)
	{
		return mem_path + "record" + slot + ".dat";
	}

	private byte[] record_read(int slot)
	{
		try
		{
			return File.ReadAllBytes(record_path(slot));
		}
		catch (Exception)
		{
			return new byte[0];
		}
	}

	// writes bytes [offset, offset + length) of the record and keeps the rest of it
	private void record_write(int slot, byte[] data, int offset, int length)
	{
		byte[] rec;

		rec = record_read(slot);
		if (rec.Length < offset + length)
		{
			Array.Resize(ref rec, offset + length);
		}
		Array.Copy(data, offset, rec, offset, length);
		try
		{
			File.WriteAllBytes(record_path(slot), rec);
		}
		catch (Exception)
		{
			shared_data.err_code = ERR_RECORD_STORE;
		}
	}

	private void _initRecordStore(GameLib app)
	{
		try
		{
			Directory.CreateDirectory(mem_path);
			if (shared_data.err_code == ERR_RECORD_STORE)
			{
				shared_data.err_code = 0;
			}
		}
		catch (Exception)
		{
			shared_data.err_code = ERR_RECORD_STORE;
		}
	}

	// a little-endian number of byte_cnt (1..4) bytes at offset
	private int bdat_get(GameLib app, sbyte[] data, int offset, int byte_cnt)
	{
		int i;
		int val;

		val = 0;
		for (i = byte_cnt - 1; i >= 0; i--)
		{
			val = (val << 8) | (data[offset + i] & 0xFF);
		}
		return val;
	}

	private void bdat_set(GameLib app, sbyte[] data, int offset, int val, int byte_cnt)
	{
		int i;

		for (i = 0; i < byte_cnt; i++)
		{
			data[offset + i] = (sbyte)(val >> (i * 8));
		}
	}

	// nonzero when the storage folder's drive has size bytes free
	private int check_free_size(GameLib app, int size)
	{
		return (free_bytes() >= size) ? 1 : 0;
	}

	// the clock in milliseconds, cut to an int: only differences of it are meaningful
	private int currentTimeMillis()
	{
		return unchecked((int)DateTimeOffset.Now.ToUnixTimeMilliseconds());
	}

	// length bytes of record slot into data; what the record lacks reads as 0
	private void data_idx_load(GameLib app, sbyte[] data, int slot, int length)
	{
		byte[] rec;

		rec = record_read(slot);
		Array.Clear(data, 0, length);
		Buffer.BlockCopy(rec, 0, data, 0, Math.Min(length, rec.Length));
	}

	// data holds shorts; byte_len is in bytes, two per entry
	private void data_idx_load_short(GameLib app, int[] data, int slot, int byte_len)
	{
		byte[] rec;
		int i;

		rec = record_read(slot);
		for (i = 0; i < byte_len / 2; i++)
		{
			data[i] = (i * 2 + 1 < rec.Length) ? (short)(rec[i * 2] | rec[i * 2 + 1] << 8) : 0;
		}
	}

	private void data_idx_save(GameLib app, sbyte[] data, int slot, int offset, int length)
	{
		byte[] buf;

		buf = new byte[data.Length];
		Buffer.BlockCopy(data, 0, buf, 0, data.Length);
		record_write(slot, buf, offset, length);
	}

	// offset and cnt count entries of data, each kept as a short
	private void data_idx_save_short(GameLib app, int[] data, int slot, int offset, int cnt)
	{
		byte[] buf;
		int i;

		buf = new byte[data.Length * 2];
		for (i = 0; i < data.Length; i++)
		{
			buf[i * 2] = (byte)data[i];
			buf[i * 2 + 1] = (byte)(data[i] >> 8);
		}
		record_write(slot, buf, offset * 2, cnt * 2);
	}

	// bytes free on the storage folder's drive, up to int.MaxValue; 0 when it can't be told
	private int file_free_size(GameLib app)
	{
		return (int)Math.Min(free_bytes(), int.MaxValue);
	}

	private long free_bytes()
	{
		string dir;

		try
		{
			// the folder may not be made yet: its nearest existing parent is on the same drive
			dir = Path.GetFullPath(mem_path);
			while (dir != null && !Directory.Exists(dir))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return new DriveInfo(dir).AvailableFreeSpace;
		}
		catch (Exception)
		{
			return 0;
		}
	}

	// The four words of generator gen (app.srnd_x..w[gen]) made from one seed, as in the
	// Mersenne Twister's start-up: each word from the one before.
	private void set_seed(GameLib app, int gen, long seed)
	{
		uint x;
		uint y;
		uint z;
		uint w;

		x = (uint)seed;
		y = 1812433253u * (x ^ (x >> 30)) + 1;
		z = 1812433253u * (y ^ (y >> 30)) + 2;
		w = 1812433253u * (z ^ (z >> 30)) + 3;
		set_seed(app, gen, x, y, z, w);
	}

	private void set_seed(GameLib app, int gen, long x, long y, long z, long w)
	{
		app.srnd_x[gen] = (int)x;
		app.srnd_y[gen] = (int)y;
		app.srnd_z[gen] = (int)z;
		app.srnd_w[gen] = (int)w;
	}

	// The number is its low 16 bits in data[low_idx] and the rest in data[high_idx], both kept
	// as shorts. The records page passes a third index for a read mode none of its rows uses;
	// it is not read.
	private int sint_get2(GameLib app, int[] data, int low_idx, int high_idx, int unused_idx = -1)
	{
		return (data[high_idx] << 16) | (data[low_idx] & 0xFFFF);
	}

	private void sint_set2(GameLib app, int[] data, int low_idx, int high_idx, int val)
	{
		data[low_idx] = (short)val;
		data[high_idx] = (short)(val >> 16);
	}

	private void sint_add2(GameLib app, int[] data, int low_idx, int high_idx, int add)
	{
		sint_set2(app, data, low_idx, high_idx, sint_get2(app, data, low_idx, high_idx) + add);
	}

	private int sint_cmp2(GameLib app, int[] data, int low_idx, int high_idx, int val)
	{
		return sint_get2(app, data, low_idx, high_idx).CompareTo(val);
	}

	// the same with the two entries side by side: data[idx] and data[idx + 1]
	private int sint_get(GameLib app, int[] data, int idx)
	{
		return sint_get2(app, data, idx, idx + 1);
	}

	private void sint_add(GameLib app, int[] data, int idx, int add)
	{
		sint_add2(app, data, idx, idx + 1, add);
	}

	private int sint_cmp(GameLib app, int[] data, int idx, int val)
	{
		return sint_cmp2(app, data, idx, idx + 1, val);
	}

	// xorshift128 on the words of generator 1; never negative
	private int srnd(GameLib app)
	{
		uint t;
		uint w;

		// all four words 0 (a first run seeds only on the next start) would give 0 for ever
		if ((app.srnd_x[1] | app.srnd_y[1] | app.srnd_z[1] | app.srnd_w[1]) == 0)
		{
			set_seed(app, 1, DateTime.Now.Millisecond + 1);
		}
		t = (uint)app.srnd_x[1];
		t ^= t << 11;
		w = (uint)app.srnd_w[1];
		app.srnd_x[1] = app.srnd_y[1];
		app.srnd_y[1] = app.srnd_z[1];
		app.srnd_z[1] = (int)w;
		w = w ^ (w >> 19) ^ t ^ (t >> 8);
		app.srnd_w[1] = (int)w;
		return (int)(w & 0x7FFFFFFF);
	}

}
