using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The player: builds and starts the scene, shows the main menu, then runs typed commands until the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
        UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        Scene.Build();
        EngineHost.StartScene();
        EngineHost.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
