// The additional data download (phases 60/61) from the server folder stand-in.
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the game's data check and download against a copy of the server folder, answering its
/// dialogs with touch keys 14 and 15 and waiting on gamMod values, then checks the files left in
/// the host's storage. md5_ok judges a downloaded file against its hash file. A split file counts
/// as joined when data01.dat matches its hash and its X part is gone.
/// </summary>
public class DownloadTests
{
	/// <summary>
	/// The hash file must hold the raw 16-byte digest, not hex text, since the bytes are compared
	/// directly.
	/// </summary>
	static bool md5_ok(GameRun g, string data, string hash)
	{
		return MD5.HashData(File.ReadAllBytes(Path.Combine(g.host.storage, data))).SequenceEqual(File.ReadAllBytes(Path.Combine(g.host.storage, hash)));
	}

	[Fact]
	public void First_start_asks_downloads_with_progress_and_starts_the_game()
	{
		GameRun g = GameRun.to_data_check();
		g.until_mod(26);
		Assert.True(g.shows("Download to internal memory"));
		g.tap_key(14);
		g.frames(8);
		Assert.True(g.shows("Downloading file(s). (1/3)"));
		// The progress bar is looked for as a rectangle drawn at y 300 whose x lies between 200
		// and 760.
		Assert.Contains(Renderer.shown, i => i.kind == "rect" && i.y == 300 && i.x > 200 && i.x < 760);
		g.until_mod(31);
		Assert.True(g.shows("Data download complete."));
		Assert.True(md5_ok(g, "data00.bin", "data00_hs.bin"));
		Assert.True(md5_ok(g, "data01.dat", "data01_hs.bin"));
		// The part file is gone once data01.dat has been joined from it.
		Assert.False(File.Exists(Path.Combine(g.host.storage, "X00data01.bin")));
		Assert.Equal(1, g.app.sys_save[gameSystem.KEY_DIR_19]);
		g.tap_key(14);
		g.until_phase(2, 10);
	}

	[Fact]
	public void Next_start_with_the_data_goes_straight_to_the_logo()
	{
		GameRun g = GameRun.to_data_check(GameRun.downloaded().host.storage);
		for (int i = 0; i < 30 && g.app.gamPha != 9; i++)
		{
			g.frames(1);
			// Mode 27, the corrupted-data message, must not show on the way.
			Assert.NotEqual(27, g.app.gamMod);
		}
		Assert.Equal(9, g.app.gamPha);
	}

	// data kept from an earlier install (the system save is new): the version check, then the
	// split file joined from its parts
	[Fact]
	public void Data_without_its_check_mark_is_version_checked_and_joined_from_its_parts()
	{
		string storage = GameRun.copy(GameRun.server);
		GameRun g = GameRun.to_data_check(storage);
		g.until_mod(32);
		Assert.True(g.shows("Checking version of external data... (1/2)"));
		g.until_phase(9, 60);
		Assert.True(md5_ok(g, "data01.dat", "data01_hs.bin"));
		Assert.False(File.Exists(Path.Combine(storage, "X01data01.bin")));
	}

	// beside it, the split file left in its parts is joined (the file the scan is on)
	[Fact]
	public void A_damaged_file_is_downloaded_again()
	{
		string storage = GameRun.downloaded().host.storage;
		// data00.bin is damaged and data01.dat is replaced by its parts, so only data00.bin is
		// downloaded again, hence 1/1; data01.dat is joined before the message shows.
		File.WriteAllText(Path.Combine(storage, "data00.bin"), "damaged");
		File.Delete(Path.Combine(storage, "data01.dat"));
		foreach (string f in Directory.GetFiles(GameRun.server, "X*"))
		{
			File.Copy(f, Path.Combine(storage, Path.GetFileName(f)));
		}
		GameRun g = GameRun.to_data_check(storage);
		g.until_mod(27);
		Assert.True(g.shows("The data is corrupted, or cannot be found."));
		Assert.True(md5_ok(g, "data01.dat", "data01_hs.bin"));
		g.tap_key(14);
		g.frames(1);
		Assert.True(g.shows("Downloading file(s). (1/1)"));
		g.until_mod(31);
		Assert.True(md5_ok(g, "data00.bin", "data00_hs.bin"));
	}

	[Fact]
	public void Cancel_quits()
	{
		GameRun g = GameRun.to_data_check();
		g.until_mod(26);
		g.tap_key(15);
		g.frames(1);
		// Two taps on key 15 reach the quit message at mode 29.
		g.tap_key(15);
		g.until_mod(29);
		Assert.True(g.shows("Canceled. The app will now quit."));
		g.tap_key(14);
		Assert.True(g.host.ended);
	}

	// a part the server lacks, or serves with an MD5 that doesn't match its _hs.bin
	[Fact]
	public void A_file_the_server_lacks_or_serves_damaged_ends_on_the_error_screen_after_the_retries()
	{
		foreach (bool damaged in new[] { false, true })
		{
			string server = GameRun.copy(GameRun.server);
			// The part is removed in both rounds; in the damaged round a short text takes its
			// place, so its MD5 can't match the _hs.bin.
			File.Delete(Path.Combine(server, "X01data01.bin"));
			if (damaged)
			{
				File.WriteAllText(Path.Combine(server, "X01data01.bin"), "damaged");
			}
			GameRun g = GameRun.to_data_check(null, server);
			g.until_mod(26);
			g.tap_key(14);
			g.until_mod(30, 100);
			Assert.True(g.shows("An error has occurred."));
			// The joined file is not written when a part fails.
			Assert.False(File.Exists(Path.Combine(g.host.storage, "data01.dat")));
			g.tap_key(14);
			Assert.True(g.host.ended);
		}
	}
}
