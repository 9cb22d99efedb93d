using System;
using System.Globalization;
using UnityEngine;

// The start: the game on the engine stand-in. Commands, one a line: click TAG, tap,
// wait SECONDS, native TEXT. After each, one line of what the screen shows.
Commands.Start("prefs.txt");
Commands.Wait(1);
Console.WriteLine(Commands.Screen());
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : "";
    if (words[0] == "click" && GameObject.FindGameObjectWithTag(rest))
        Commands.Click(rest);
    else if (words[0] == "tap")
        Commands.Tap();
    else if (words[0] == "wait" && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        Commands.Wait(seconds);
    else if (words[0] == "native")
        Commands.Native(rest);
    else
    {
        Console.WriteLine("commands: click TAG (an object on the screen), tap, wait SECONDS, native TEXT");
        continue;
    }
    Console.WriteLine(Commands.Screen());
}
