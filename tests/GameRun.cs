// Runs the game through the host loop on a fresh record store folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class GameRun
{
	// the download server's folder, examples/server
	public static string server = find_server();

	// a store with the data downloaded and the analytics question answered, made once
	static string ready;

	public Host host;

	public GameRun(string storage = null)
	{
		host = new Host(storage ?? new_folder(), false);
	}

	static string find_server()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "examples", "server")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		return Path.Combine(dir, "examples", "server");
	}

	// a name for a new folder in the temporary folder
	static string new_folder()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}

	// a new folder with a copy of the files of folder
	public static string copy(string folder)
	{
		string dir = new_folder();
		Directory.CreateDirectory(dir);
		foreach (string f in Directory.GetFiles(folder))
		{
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		}
		return dir;
	}

	// a copy of the store with the data downloaded, with these records (a save slot, the quick
	// save) in it
	public static string ready_store(params int[] records)
	{
		if (ready == null)
		{
			ready = downloaded().host.storage;
		}
		string dir = copy(ready);
		foreach (int r in records)
		{
			File.WriteAllBytes(Path.Combine(dir, "record" + r + ".dat"), new byte[] { 1 });
		}
		return dir;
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

	// a first start that downloads the data and starts the game
	public static GameRun downloaded()
	{
		GameRun g = to_data_check();
		g.until_mod(26);
		g.tap_key(14);
		g.until_mod(31);
		g.tap_key(14);
		return g;
	}

	// a start up to the title through the data check with the data present, on a copy of the
	// ready store or on storage: the logo skipped with a tap, then the art, the buttons shown
	public static GameRun title(string storage = null)
	{
		GameRun g = to_data_check(storage ?? ready_store());
		g.until_phase(4, 60);
		g.frames(6);
		g.tap(480, 320);
		g.until_phase(7, 10);
		g.frames(6);
		g.tap(480, 320);
		g.frames(1);
		return g;
	}

	// a new game on the field in Alden at (7, 8)
	public static GameRun on_field()
	{
		return title().to_field();
	}

	// a new game on the field, the menu open
	public static GameRun menu_open()
	{
		return on_field().open_menu();
	}

	// a new game out of Alden's gate onto the world map, at (4, 4)
	public static GameRun on_world_map()
	{
		GameRun g = on_field();
		g.step(KeyCode.DownArrow);
		g.step(KeyCode.DownArrow);
		g.until_phase(13, 60);
		g.frames(40);
		Xunit.Assert.Equal(0, g.app.scr_hensu[299]);
		return g;
	}

	// a tap on a title button the cursor is not on only moves the cursor there
	public void title_button(int key)
	{
		tap_key(key);
		frames(1);
		if (app.gamPha == 7)
		{
			tap_key(key);
			frames(1);
		}
	}

	// from the title's buttons: New Game, on the difficulty choice
	public GameRun new_game()
	{
		title_button(14);
		until_phase(57, 5);
		frames(2);
		return this;
	}

	// from the title's buttons: New Game, Snappy, the prologue fast-forwarded: on the field
	public GameRun to_field()
	{
		new_game();
		press(KeyCode.Return);
		until_phase(43, 5);
		for (int i = 0; i < 100 && app.gamPha == 43; i++)
		{
			press(KeyCode.Return);
		}
		until_phase(13);
		frames(2);
		return this;
	}

	// from the field: the main menu open
	public GameRun open_menu()
	{
		tap_key(14);
		frames(12);
		return this;
	}

	// from the field: the menu open on an entry of its system page: 0 save, 1 load, 3 help,
	// 4 options
	public void system_entry(int entry)
	{
		open_menu();
		tap_key(22);
		frames(2);
		if (entry != 0)
		{
			tap_key(14 + entry);
			frames(1);
		}
		tap_key(14 + entry);
		frames(1);
	}

	// through a battle's result screen back onto the field
	public void result_to_field()
	{
		for (int i = 0; i < 6 && app.gamPha == 37; i++)
		{
			frames(10);
			press(KeyCode.Return);
		}
		until_phase(13, 20);
		frames(1);
	}

	// one step (a cell) and the frames it takes
	public void step(KeyCode key)
	{
		press(key);
		frames(16);
	}

	public gameSystem.GameLib app
	{
		get { return host.game.app; }
	}

	public void frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			host.frame();
		}
	}

	// runs frames until the phase is reached, at most limit frames
	public void until_phase(int pha, int limit = 600)
	{
		for (int i = 0; i < limit && app.gamPha != pha; i++)
		{
			host.frame();
		}
		Xunit.Assert.Equal(pha, app.gamPha);
	}

	// runs frames until gamMod is mod, then one more so that its screen is shown
	public void until_mod(int mod, int limit = 300)
	{
		for (int i = 0; i < limit && app.gamMod != mod; i++)
		{
			host.frame();
		}
		Xunit.Assert.Equal(mod, app.gamMod);
		host.frame();
	}

	public void tap(int x, int y)
	{
		host.frame(KeyCode.None, x, y);
	}

	public void press(KeyCode key)
	{
		host.frame(key);
	}

	public bool shows(string text)
	{
		return Renderer.shown.Any(i => i.kind == "text" && i.text == text);
	}

	public Renderer.Item touch(int key)
	{
		return Renderer.shown.FirstOrDefault(i => i.kind == "touch" && i.no == key);
	}

	public void tap_key(int key)
	{
		Renderer.Item area = touch(key);
		Xunit.Assert.NotNull(area);
		tap(area.x + area.w / 2, area.y + area.h / 2);
	}

	// calls one of the game's own methods, to set up what play can't reach here
	public object call(string name, params object[] args)
	{
		MethodInfo m = typeof(gameSystem).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
			.First(x => x.Name == name && x.GetParameters().Length == args.Length);
		return m.Invoke(host.game, args);
	}
}
