using System;
using UnityEngine;

/// <summary>
/// Console host: builds the scene, then runs one command a line from standard input until EOF or quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataDir = null;
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") dataDir = args[i + 1];
        var host = new Host(dataDir);
        Console.Write(host.Build());
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
            Console.Write(host.Run(line));
        return 0;
    }
}
