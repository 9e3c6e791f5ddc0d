using System;
using UnityEngine;

// Starts in the main menu and plays from commands, one a line, until quit or the end of input.
Engine.OnSound = name => Console.WriteLine("sound: " + name);
Commands.Boot();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	string output = Commands.Run(line);
	if (output != "") Console.WriteLine(output);
}
if (!Engine.quit) Engine.Quit();
