using System;
using UnityEngine;

// `dotnet run --project example`: starts the game and hands it the typed commands, one a line, until `quit`,
// the game's own exit or the end of the input.
public static class Program
{
    public static void Main()
    {
        Scenes.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
            if (line.Trim() == "quit")
                return;
            // the game's own exit (Application.Quit) ends it as the end of the input does
            if (Application.quitRequested)
                break;
        }
        Console.WriteLine(Commands.Run("quit"));
    }
}
