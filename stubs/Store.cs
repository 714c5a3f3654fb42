// Stand-in for the app store's in-app purchases (buying points, restoring purchases): the store
// can't be reached here, so a purchase answers unpaid and a restore finds nothing. Only a test's
// own call (pay) makes the next purchase paid; the points it pays for wait at the store until the
// game asks for them (restore). It prints what it was asked.
using System;
using System.Collections.Generic;

public static class Store
{
	public static List<string> log = new List<string>();
	static int paid;
	static int pending;

	// a test's own call: the next purchase is paid, for these points
	public static void pay(int points)
	{
		paid = points;
	}

	// the store's purchase screen: true when paid; the points bought wait for restore
	public static bool purchase()
	{
		if (paid <= 0)
		{
			write("store purchase unpaid");
			return false;
		}
		write("store purchase paid " + paid);
		pending += paid;
		paid = 0;
		return true;
	}

	// the points bought and not handed to the game yet; 0 none
	public static int restore()
	{
		int points;

		points = pending;
		pending = 0;
		if (points > 0)
		{
			write("store restore " + points);
		}
		return points;
	}

	static void write(string s)
	{
		log.Add(s);
		Console.WriteLine(s);
	}
}
