// Stand-in for the sound device: nothing plays. It keeps the music playing, which the game asks
// before it starts a piece again.
public static class Sound
{
	public static int bgm_playing = -1;

	public static void play(int no)
	{
	}

	public static void bgm(int no)
	{
		bgm_playing = no;
	}

	public static void stop(int ch)
	{
		if (ch < 0)
		{
			bgm_playing = -1;
		}
	}

	public static void set_volume(int vol)
	{
	}
}
