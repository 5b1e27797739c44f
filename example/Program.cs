/*
 * Plays the scene: builds it, runs the frame loop on the main thread and reads commands from
 * standard input, printing the screen after each one (the log goes to standard error).
 *   tap <path>          tap the button at that path, e.g. tap Canvas/UILoginPage/LoginButton
 *   type <path> <text>  type text into the input field at that path
 *   wait <seconds>      let the app run
 *   quit                quit the app (OnApplicationQuit)
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scene.Build();
        Engine.Wait(2);
        Console.Write(Scene.Screen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                continue;
            switch (parts[0])
            {
                case "quit":
                    Engine.Quit();
                    return;
                case "wait":
                    Engine.Wait(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1);
                    break;
                case "tap":
                    if (parts.Length < 2 || !Scene.TapButton(parts[1]))
                        Console.WriteLine("no button to tap there");
                    Engine.Wait(1);
                    break;
                case "type":
                    if (parts.Length < 2 || !Scene.TypeText(parts[1], parts.Length > 2 ? parts[2] : ""))
                        Console.WriteLine("no input field there");
                    Engine.Wait(0.1f);
                    break;
                default:
                    Console.WriteLine("commands: tap <path> | type <path> <text> | wait <seconds> | quit");
                    continue;
            }
            Console.Write(Scene.Screen());
        }
        Engine.Quit();
    }
}
