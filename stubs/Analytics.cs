// Stand-in for the analytics service: it sends nothing and prints what it got.
using System;

public static class Analytics
{
	public static bool enabled;

	public static void setting(bool on)
	{
		enabled = on;
		write("analytics " + (on ? "on" : "off"));
	}

	public static void send(string what)
	{
		if (enabled)
		{
			write("analytics send " + what);
		}
	}

	static void write(string s)
	{
		Console.WriteLine(s);
	}
}
