// Starts the train-selection screen, with TrainSelectionScene doing Unity's part: one button name a
// line on standard input, the screen after each on standard output, Unity's log on standard error.
using System;
using UnityEngine;

TrainSelectionScene scene = TrainSelectionScene.Build ();
scene.RunUntilIdle ();
Console.WriteLine (scene.Screen ());
string line;
while (Application.loadedLevelName == null && (line = Console.ReadLine ()) != null) {
	line = line.Trim ();
	if (line.Length == 0)
		continue;
	if (!scene.Press (line))
		Console.WriteLine (line + " is not on screen");
	scene.RunUntilIdle ();
	if (Application.loadedLevelName == null)
		Console.WriteLine (scene.Screen ());
	else
		Console.WriteLine ("Loading scene " + Application.loadedLevelName + (GlobalVariables.sSceneToBeLoaded == null ? "" : ", then " + GlobalVariables.sSceneToBeLoaded));
}
// Unity saves the prefs as the player quits.
PlayerPrefs.Save ();
