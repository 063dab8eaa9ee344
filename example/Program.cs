// The start: `dotnet run --project example [prefs file]` reads one command a line until quit or the
// end of input (README lists them).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var game = new Game(args.Length > 0 ? args[0] : "playerprefs.txt");
        for (string line; !game.Quit && (line = Console.ReadLine()) != null;)
        {
            game.Run(line);
        }
        if (!game.Quit)
        {
            game.Run("quit");
        }
    }
}
