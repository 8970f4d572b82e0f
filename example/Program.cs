// The example: dotnet run --project example -- SEED ACTION...
// Seeds Unity's Random, builds the level, runs its first frame, then performs each action in turn.
using System;

/// <summary>
/// Runs the example from the command line; a bad or missing seed prints the usage and returns 2.
/// Otherwise it builds the Level, prints the choices and the five area lines, and discards the
/// sounds made while building. Each action takes the next word as its argument when TakesArgument
/// allows and a word remains, then prints the action, its sounds and its state line. An
/// ArgumentException from Run ends with 2; otherwise the progress line follows and 0 is returned.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || !int.TryParse(args[0], out int seed))
        {
            Console.Error.WriteLine("usage: SEED ACTION... (valve N, switch N, loadvalve N, loaddata, block N, left, right, resetmaze, core on|off, move K, drive K, wheel N, look NAME, wait S)");
            return 2;
        }
        var level = new Level(seed);
        Console.WriteLine(level.Choices());
        foreach (string line in level.AreaLines()) Console.WriteLine(line);
        level.Sounds();
        for (int i = 1; i < args.Length; i++)
        {
            string action = args[i], argument = Level.TakesArgument(action) && i + 1 < args.Length ? args[++i] : null;
            Console.WriteLine("> " + action + (argument == null ? "" : " " + argument));
            string state;
            try
            {
                state = level.Run(action, argument);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            Console.WriteLine(level.Sounds());
            Console.WriteLine(state);
        }
        Console.WriteLine(level.Progress());
        return 0;
    }
}
