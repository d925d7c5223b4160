/*
 * Maps a localisation key to its English text. GetCurrentLanguageText indexes the dictionary
 * directly, so an unknown key throws KeyNotFoundException and a null key throws
 * ArgumentNullException.
 */
using System.Collections.Generic;

public static class LanguageHandler {

	// English is the one language shipped: each localisation key with its text.
	static Dictionary<string, string> _englishTexts = new Dictionary<string, string> {
		{ "lancemanScot", "Lanceman Scot" },
		{ "trainsRiviera", "Trains Riviera" },
		{ "middingtonRail", "Middington Rail" },
		{ "tinnymanFlight", "Tinnyman Flight" },
		{ "ornishScot", "Ornish Scot" },
		{ "cathredalFlyer", "Cathredal Flyer" },
		{ "doresetBelle", "Doreset Belle" },
		{ "jetsetterDream", "Jetsetter Dream" },
		{ "highlandTrack", "Highland Track" },
		{ "lancastrianTrotdoresetBelle", "Lancastrian Trot" }
	};

	/// <summary>
	/// Keys must match exactly, case included.
	/// </summary>
	public static string GetCurrentLanguageText (string key)
	{
		return _englishTexts [key];
	}
}
