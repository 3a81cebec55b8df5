using System;

/// <summary>Starts the program at the start page (or the scene named) and reads commands, one a line.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Shell.Start(args.Length > 0 ? args[0] : "start");
        string line;
        while ((line = Console.ReadLine()) != null && Shell.Run(line)) { }
    }
}
