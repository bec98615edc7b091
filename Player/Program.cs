/*
 * Boots the game on scene 0, as a device does, and reads the player's input from standard input,
 * one command a line, until the end of input or Application.Quit:
 *   press PATH        a tap on the object at PATH
 *   swipe PATH DX     a horizontal swipe of DX on the object at PATH
 *   touch X [TOX]     a touch on the screen at x (0..1280) that slides to TOX (a tap without it)
 *   key NAME          that key is down on the next frame (Escape is Android's back key)
 *   wait SECONDS      run frames of 1/60 s for that long
 *   show [PATH]       print the active objects under PATH with each widget's text, sprite and alpha
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Host.Reset();
        Host.Boot();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? null : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "press":
                    if (!Host.Tap(argument)) Console.WriteLine("nothing to press at " + argument);
                    break;
                case "swipe":
                    int last = argument.LastIndexOf(' ');
                    if (!Host.Swipe(argument.Substring(0, last), float.Parse(argument.Substring(last + 1), CultureInfo.InvariantCulture)))
                        Console.WriteLine("nothing to swipe at " + argument.Substring(0, last));
                    break;
                case "touch":
                    string[] xs = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Host.Touch(float.Parse(xs[0], CultureInfo.InvariantCulture), float.Parse(xs[xs.Length - 1], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                    Host.Frame();
                    break;
                case "wait":
                    Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Host.Show(argument));
                    break;
                default:
                    Console.WriteLine("unknown command " + command + " (press, swipe, touch, key, wait, show)");
                    break;
            }
        }
        if (Host.QuitRequested) Console.WriteLine("quit");
        return 0;
    }
}
