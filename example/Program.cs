// Starts the game and plays it from typed commands, one a line, printing what the screen shows
// after each.
using System;

public static class Program
{
    public static void Main()
    {
        Host host = Host.Launch();
        Console.WriteLine(host.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string screen = host.Do(line);
            if (screen == null)
            {
                break;
            }
            Console.WriteLine(screen);
        }
    }
}
