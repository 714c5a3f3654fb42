// Runs the game through the host loop on a fresh record store folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class GameRun
{
	public Host host;

	public GameRun(string storage = null)
	{
		if (storage == null)
		{
			storage = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		}
		host = new Host(storage, false);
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

	// calls one of the game's own methods, as the code that is not in reach yet would
	public object call(string name, params object[] args)
	{
		MethodInfo m = typeof(gameSystem).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
			.First(x => x.Name == name && x.GetParameters().Length == args.Length);
		return m.Invoke(host.game, args);
	}
}
