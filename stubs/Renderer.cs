// Stand-in for the renderer: nothing is drawn. It keeps what a frame asked for (texts with position
// and colour, rectangles, windows, sprite patterns, touch areas, and the engine's error window with
// the game's error code) so the host can print the screen and tests can read it.
using System.Collections.Generic;

public static class Renderer
{
	public class Item
	{
		public string kind;		// text, rect, window, ptn, touch, error
		public int x, y, w, h;
		public int color;
		public int no;			// pattern number, window parts, or touch key
		public string text;

		public override string ToString()
		{
			switch (kind)
			{
				case "text": return string.Format("text {0},{1} #{2:x6} {3}", x, y, color & 0xffffff, text);
				case "ptn": return string.Format("ptn {0} at {1},{2}", no, x, y);
				case "touch": return string.Format("touch key {0} {1},{2} {3}x{4}", no, x, y, w, h);
				case "error": return string.Format("error window: error code {0}", no);
				case "window": return string.Format("window {0},{1} {2}x{3} parts {4}", x, y, w, h, no);
				default: return string.Format("{0} {1},{2} {3}x{4} #{5:x6}", kind, x, y, w, h, color & 0xffffff);
			}
		}
	}

	// what the current frame has asked for so far, and the last frame shown
	public static List<Item> frame = new List<Item>();
	public static List<Item> shown = new List<Item>();

	public static void add(string kind, int x, int y, int w, int h, int color, int no, string text)
	{
		frame.Add(new Item { kind = kind, x = x, y = y, w = w, h = h, color = color, no = no, text = text });
	}

	// ends the frame: what it drew becomes the screen
	public static void present()
	{
		shown = frame;
		frame = new List<Item>();
	}
}
