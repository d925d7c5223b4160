using System;
using System.Globalization;
using UnityEngine;

public static class TimeCal {

	// The time the game was first timed, kept as a readable local date and time.
	const string sFirstTimedKey = "FirstTimed";
	const string sTimeFormat = "yyyy-MM-dd HH:mm:ss";

	// The hours since the game was first timed; the first call keeps the time.
	public static double GetTimer ()
	{
		if (!PlayerPrefs.HasKey (sFirstTimedKey)) {
			PlayerPrefs.SetString (sFirstTimedKey, DateTime.Now.ToString (sTimeFormat, CultureInfo.InvariantCulture));
		}
		DateTime firstTimed = DateTime.ParseExact (PlayerPrefs.GetString (sFirstTimedKey), sTimeFormat, CultureInfo.InvariantCulture);
		return (DateTime.Now - firstTimed).TotalHours;
	}
}
