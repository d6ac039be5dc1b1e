using System;

// `dotnet run --project example`: starts the game and hands it the typed commands, one a line, until `quit`
// or the end of the input.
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
        }
        Console.WriteLine(Commands.Run("quit"));
    }
}
