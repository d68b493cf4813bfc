// Stand-in for the Unity player, its start: `dotnet run --project host`, then one command a line on standard input (see Commands).
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Boot.Start();
        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            // A script piped in is echoed, so the log reads as command, then what it caused.
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            string output;
            try { output = Commands.Run(line); }
            catch (Exception e) { output = "error: " + e; }
            if (output.Length > 0) Console.WriteLine(output);
        }
        // The end of input closes the player as quitting does; once the game has quit, Quit does nothing.
        Application.Quit();
    }
}
