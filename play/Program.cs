// The start: `dotnet run --project . -- [map] [--cheat] [--reset]`, then one typed command a line
// until `quit` or the end of the input, each followed by a state line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(args);
        Console.WriteLine(host.State());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(host.Run(line));
        }
    }
}
