// Starts the game on the host and reads commands from standard input, one a line, until the input
// ends, "quit" is typed or the game quits.
using System;
using UnityEngine;

var host = new Host(Console.Out);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine("> " + line);
    host.Run(line);
}
