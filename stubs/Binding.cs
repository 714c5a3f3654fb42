// Stand-in for the native plug-in bridge of the phone build: no native side here. There is no
// external storage (sdcard_read_chk), and the news view the title opens has no news to show.
public static class Binding
{
	public static string sdcard_path = "";

	public static void exe_plugin_init()
	{
	}

	public static void exe_plugin_end()
	{
	}

	public static bool sdcard_read_chk()
	{
		return false;
	}

	public static string ver_str_get()
	{
		return "1.0.0";
	}

	public static void news_window_open()
	{
	}

	public static void news_window_close()
	{
	}
}
