using System;
using System.Globalization;

// Plays the arcade scene from commands on standard input, one a line, printing a status line after each.
Arcade arcade = new Arcade();
Console.WriteLine(arcade.Status());

for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float seconds = 0;

    if (words.Length == 1 && words[0] == "click")
    {
        arcade.Click();
    }
    else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
    {
        arcade.Wait(seconds);
    }
    else if (!(words.Length == 2 && words[0] == "look" && arcade.Look(words[1])))
    {
        Console.WriteLine("usage: look NAME | click | wait SECONDS");
        continue;
    }

    Console.WriteLine(arcade.Status());
}
