// The start: plays Unity's part for the wheel dialog. It opens the wheel for the player whose state
// is in the JSON file named as the first argument, else for a new player, then reads commands from
// standard input, one a line: a button's name taps that button, "wait S" runs S seconds of frames.
// After each command it prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Text.Json;

public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Open(args.Length > 0 ? JsonSerializer.Deserialize<AppData>(File.ReadAllText(args[0]), Scene.Json) : new AppData());
        Console.Write(Scene.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds;
            Console.WriteLine($"> {line}");
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Scene.Wait(seconds);
            }
            else if (words.Length != 1 || !Scene.IsButton(words[0]))
            {
                Console.WriteLine($"unknown command: {line}");
                continue;
            }
            else if (!Scene.Tap(words[0]))
            {
                Console.WriteLine($"the tap on {words[0]} did nothing");
            }
            Console.Write(Scene.Screen());
        }
    }
}
