// Starts the game in the console host: shows the screen, then reads what the player does, a command a line.
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Host host = new Host();
host.Frame();
Console.Write(host.Show());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    host.Do(line);
    if (!quit)
    {
        Console.Write(host.Show());
    }
}
