// Stand-in for the sound device: nothing plays. It keeps the requests it got (sound effects,
// music, stops and volume) so the host and tests can read them.
using System.Collections.Generic;

public static class Sound
{
	public static List<string> log = new List<string>();
	public static int bgm_playing = -1;

	public static void play(int no)
	{
		log.Add("se " + no);
	}

	public static void bgm(int no)
	{
		bgm_playing = no;
		log.Add("bgm " + no);
	}

	public static void stop(int ch)
	{
		if (ch < 0)
		{
			bgm_playing = -1;
		}
		log.Add("stop " + ch);
	}

	public static void set_volume(int vol)
	{
		log.Add("volume " + vol);
	}
}
