// Issue 3: the additional data download (phases 60/61) from the server folder stand-in.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class DownloadTests
{
	public static string server = find_server();

	static string find_server()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "examples", "server")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		return Path.Combine(dir, "examples", "server");
	}

	// a start up to the data check: on a store without a system save past the introduction and
	// the question
	public static GameRun to_data_check(string storage = null, string server_folder = null)
	{
		bool first = storage == null || !File.Exists(Path.Combine(storage, "record0.dat"));
		WWW.server_folder = server_folder ?? server;
		GameRun g = new GameRun(storage);
		if (first)
		{
			g.until_phase(79);
			g.frames(200);
			g.tap(480, 320);
			g.until_phase(111);
			g.frames(10);
			g.tap_key(14);
		}
		g.until_phase(60, 300);
		return g;
	}

	// runs frames until gamMod is mod, then one more so that its screen is shown
	public static void until_mod(GameRun g, int mod, int limit = 300)
	{
		for (int i = 0; i < limit && g.app.gamMod != mod; i++)
		{
			g.frames(1);
		}
		Assert.Equal(mod, g.app.gamMod);
		g.frames(1);
	}

	// a first start that downloads the data and starts the game
	public static GameRun downloaded()
	{
		GameRun g = to_data_check();
		until_mod(g, 26);
		g.tap_key(14);
		until_mod(g, 31);
		g.tap_key(14);
		return g;
	}

	static bool md5_ok(GameRun g, string data, string hash)
	{
		return MD5.HashData(File.ReadAllBytes(Path.Combine(g.host.storage, data))).SequenceEqual(File.ReadAllBytes(Path.Combine(g.host.storage, hash)));
	}

	[Fact]
	public void First_start_asks_downloads_with_progress_and_starts_the_game()
	{
		GameRun g = to_data_check();
		until_mod(g, 26);
		Assert.True(g.shows("Download to internal memory"));
		g.tap_key(14);
		g.frames(8);
		Assert.True(g.shows("Downloading file(s). (1/3)"));
		Assert.Contains(Renderer.shown, i => i.kind == "rect" && i.y == 300 && i.x > 200 && i.x < 760);
		until_mod(g, 31);
		Assert.True(g.shows("Data download complete."));
		Assert.True(md5_ok(g, "data00.bin", "data00_hs.bin"));
		Assert.True(md5_ok(g, "data01.dat", "data01_hs.bin"));
		Assert.False(File.Exists(Path.Combine(g.host.storage, "X00data01.bin")));
		Assert.Equal(1, g.app.sys_save[gameSystem.KEY_DIR_19]);
		g.tap_key(14);
		g.until_phase(2, 10);
	}

	[Fact]
	public void Next_start_with_the_data_goes_straight_to_the_logo()
	{
		GameRun g = to_data_check(downloaded().host.storage);
		for (int i = 0; i < 30 && g.app.gamPha != 9; i++)
		{
			g.frames(1);
			Assert.NotEqual(27, g.app.gamMod);
		}
		Assert.Equal(9, g.app.gamPha);
	}

	// data kept from an earlier install (the system save is new): the version check, then the
	// split file joined from its parts
	[Fact]
	public void Data_without_its_check_mark_is_version_checked_and_joined_from_its_parts()
	{
		string storage = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(storage);
		foreach (string f in Directory.GetFiles(server))
		{
			File.Copy(f, Path.Combine(storage, Path.GetFileName(f)));
		}
		GameRun g = to_data_check(storage);
		until_mod(g, 32);
		Assert.True(g.shows("Checking version of external data... (1/2)"));
		g.until_phase(9, 60);
		Assert.True(md5_ok(g, "data01.dat", "data01_hs.bin"));
		Assert.False(File.Exists(Path.Combine(storage, "X01data01.bin")));
	}

	// beside it, the split file left in its parts is joined (the file the scan is on)
	[Fact]
	public void A_damaged_file_is_downloaded_again()
	{
		string storage = downloaded().host.storage;
		File.WriteAllText(Path.Combine(storage, "data00.bin"), "damaged");
		File.Delete(Path.Combine(storage, "data01.dat"));
		foreach (string f in Directory.GetFiles(server, "X*"))
		{
			File.Copy(f, Path.Combine(storage, Path.GetFileName(f)));
		}
		GameRun g = to_data_check(storage);
		until_mod(g, 27);
		Assert.True(g.shows("The data is corrupted, or cannot be found."));
		Assert.True(md5_ok(g, "data01.dat", "data01_hs.bin"));
		g.tap_key(14);
		g.frames(1);
		Assert.True(g.shows("Downloading file(s). (1/1)"));
		until_mod(g, 31);
		Assert.True(md5_ok(g, "data00.bin", "data00_hs.bin"));
	}

	[Fact]
	public void Cancel_quits()
	{
		GameRun g = to_data_check();
		until_mod(g, 26);
		g.tap_key(15);
		g.frames(1);
		g.tap_key(15);
		until_mod(g, 29);
		Assert.True(g.shows("Canceled. The app will now quit."));
		g.tap_key(14);
		Assert.True(g.host.ended);
	}

	[Fact]
	public void A_file_the_server_lacks_ends_on_the_error_screen_after_the_retries()
	{
		string lacking = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(lacking);
		foreach (string f in Directory.GetFiles(server))
		{
			File.Copy(f, Path.Combine(lacking, Path.GetFileName(f)));
		}
		File.Delete(Path.Combine(lacking, "X01data01.bin"));
		GameRun g = to_data_check(null, lacking);
		until_mod(g, 26);
		g.tap_key(14);
		until_mod(g, 30, 100);
		Assert.True(g.shows("An error has occurred."));
		Assert.False(File.Exists(Path.Combine(g.host.storage, "data01.dat")));
		g.tap_key(14);
		Assert.True(g.host.ended);
	}
}
