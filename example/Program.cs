using System;
using UnityEngine;

/// <summary>
/// The host: registers the build's scenes, loads scene 0 (or the one named), runs frames and reads
/// the player's commands from standard input until its end or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameScenes.Register();
        Host.Reset();
        if (args.Length > 0 && int.TryParse(args[0], out int index)) Host.LoadScene(index);
        else if (args.Length > 0) Host.LoadScene(args[0]);
        else Host.LoadScene(0);
        Console.WriteLine("scene " + Application.loadedLevelName);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string answer = Commands.Run(line);
            if (answer.Length > 0) Console.WriteLine(answer);
        }
    }
}
