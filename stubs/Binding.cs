// Stand-in for the native plug-in bridge of the phone build: no native side here.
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
}
