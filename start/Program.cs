// The start: plays the engine for the game. It loads the first scene, runs the frames and reads
// the player's typed commands, one a line, until quit or the end of the input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Debug.logWriter = new StreamWriter(Path.Combine(Application.persistentDataPath, "player.log"), true) { AutoFlush = true };
        Game.Boot();
        Console.WriteLine("commands: " + Game.Commands);
        Console.WriteLine(Game.Look());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0) Console.WriteLine(Game.Execute(line));
        }
    }
}
