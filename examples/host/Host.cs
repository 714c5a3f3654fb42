// The engine's part and no more: it creates the gameSystem component, calls Start, then per frame
// sets the Input stand-in, calls Update and advances the coroutines the game started.
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class Host
{
	public gameSystem game;
	public string storage;
	public int frames;

	public Host(string storage, bool japanese)
	{
		this.storage = Path.GetFullPath(storage);
		Application.persistentDataPath = this.storage;
		Application.systemLanguage = japanese ? SystemLanguage.Japanese : SystemLanguage.English;
		Glb.Wk.system_kill_flg = 0;
		game = new gameSystem();
		game.Start();
	}

	public bool ended
	{
		get { return Glb.Wk.system_kill_flg != 0; }
	}

	// one frame with the given key held, or a touch at (x, y) of the 960x640 screen
	public void frame(KeyCode key = KeyCode.None, int x = -1, int y = -1)
	{
		if (ended)
		{
			return;
		}
		Input.held.Clear();
		if (key != KeyCode.None)
		{
			Input.held.Add(key);
		}
		Input.mouse_held = x >= 0;
		if (x >= 0)
		{
			Input.mousePosition = new Vector3(x, 640 - y, 0);
		}
		Time.time = frames / 60f;
		game.Update();
		run_coroutines();
		Input.next_frame();
		frames++;
	}

	// a coroutine waits a frame on `yield return 0`, and until the download is done on a WWW
	void run_coroutines()
	{
		for (int i = 0; i < game.coroutines.Count; i++)
		{
			IEnumerator co = game.coroutines[i];
			WWW www = co.Current as WWW;
			if (www != null && !www.isDone)
			{
				continue;
			}
			if (!co.MoveNext())
			{
				game.coroutines.RemoveAt(i);
				i--;
			}
		}
	}

	// a step word of the command line
	public void step(string word)
	{
		int n;
		if (int.TryParse(word, out n))
		{
			for (int i = 0; i < n; i++)
			{
				frame();
			}
			return;
		}
		switch (word)
		{
			case "up": frame(KeyCode.UpArrow); break;
			case "down": frame(KeyCode.DownArrow); break;
			case "left": frame(KeyCode.LeftArrow); break;
			case "right": frame(KeyCode.RightArrow); break;
			case "select": frame(KeyCode.Return); break;
			case "cancel": frame(KeyCode.Escape); break;
			case "show": Console.Write(screen()); break;
			default:
				if (word.StartsWith("tap:"))
				{
					string[] xy = word.Substring(4).Split(',');
					frame(KeyCode.None, int.Parse(xy[0]), int.Parse(xy[1]));
					break;
				}
				throw new ArgumentException("unknown step: " + word);
		}
	}

	// the last frame shown, a line per thing drawn, then the phase line
	public string screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Renderer.Item item in Renderer.shown)
		{
			sb.AppendLine(item.ToString());
		}
		sb.AppendLine(string.Format("gamPha {0} gamMod {1} store {2}", game.app.gamPha, game.app.gamMod, storage));
		return sb.ToString();
	}
}
