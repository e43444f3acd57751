// Starts the game on the engine stand-in and reads commands, one a line, until the input ends or the game quits.
using System;

public static class Program
{
    public static void Main()
    {
        var host = new Host(Console.Out, true);
        host.Start();

        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line))
        {
        }
    }
}
