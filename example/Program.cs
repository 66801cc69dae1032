using System;
using UnityEngine;

// The game's start: the host registers its scene builders, loads the splash scene and then reads
// the player's commands, one a line, until quit or the end of input.
Engine.output = Console.WriteLine;
Host.Register();
Engine.LoadScene("splash");
for (string line; (line = Console.ReadLine()) != null && Host.Run(line);) { }
