// Stand-in for the analytics service: it sends nothing and prints what it got.
using System;
using System.Collections.Generic;

public static class Analytics
{
	public static bool enabled;
	public static List<string> log = new List<string>();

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
		log.Add(s);
		Console.WriteLine(s);
	}
}
