using System;
using UnityEngine;

// The engine's part: load the menu, then run the typed commands until the input ends or the game quits.
Scenes.Boot();
var shell = new Shell(Console.Out);
string line;
while (!Host.HasQuit && (line = Console.ReadLine()) != null) shell.Run(line);
