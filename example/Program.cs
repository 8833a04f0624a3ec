using System;
using UnityEngine;

/// <summary>Starts the game and plays the host: one typed command a line, until input ends or the game quits.</summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        host.Boot();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            host.Command(line);
    }
}
