// Stand-in for the Unity player: registers the game's scenes, loads Splash, then runs one command a
// line from standard input. At the end of input the game quits and PlayerPrefs are saved.
//   wait S      run frames for S seconds of game time
//   click NAME  tap the active button or slider of that name
//   tap X Y     a finger down at world point (X, Y) for one frame
//   key K       KeyCode.K is pressed for one frame
//   show        print the screen as text
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Engine.Load("Splash");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    string argument = words.Length > 1 ? words[1] : "";
    float Number(int i) => float.Parse(argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words[0])
        {
            case "wait": Engine.Run(Number(0)); break;
            case "click": if (!Engine.Click(argument)) Console.WriteLine($"> nothing to click named {argument}"); break;
            case "tap": Engine.Tap(Number(0), Number(1)); break;
            case "key": Engine.Key(Enum.Parse<KeyCode>(argument, true)); break;
            case "show": Console.Write(Engine.Show()); break;
            default: Console.WriteLine($"> unknown command: {line}"); break;
        }
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
    {
        Console.WriteLine($"> cannot read: {line}");
    }
}
Engine.Quit();
