using System;
using UnityEngine;

public partial class gameSystem
{
	// the volume last handed to the sound device; -1 before the first
	private static int snd_volume_set = -1;

	// A request for the music already playing goes on with it rather than starting it again.
	private void bgm_req(GameLib app, int bgm_no)
	{
		shared_data.bgm_no = bgm_no;
		if (Sound.bgm_playing != bgm_no)
		{
			Sound.bgm(bgm_no);
		}
	}

	private void bgm_stop(GameLib app)
	{
		shared_data.bgm_no = -1;
		Sound.stop(-1);
	}

	// Follows shared_data.enable_vol (sound on or off) once it has changed.
	private void snd_on_off_chk(GameLib app)
	{
		if (snd_volume_set != snd_volume_get())
		{
			snd_vol_chg(app);
		}
	}

	// ch: the effect channel (every caller uses 1); the stand-in device has one
	public static void snd_req_sub(GameLib app, int snd_no, int ch)
	{
		Sound.play(snd_no);
	}

	private void snd_stop(GameLib app, int ch)
	{
		Sound.stop(ch);
	}

	private void snd_vol_chg(GameLib app)
	{
		snd_volume_set = snd_volume_get();
		Sound.set_volume(snd_volume_set);
	}

	private static int snd_volume_get()
	{
		return (shared_data.enable_vol != 0) ? 100 : 0;
	}

}
