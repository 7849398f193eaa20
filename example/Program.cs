using System;

// Plays the engine's host: starts the game, then reads the player's actions from standard input,
// one a line, until quit or the end of input.
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        host.start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = host.command(line);
            if (output != null) Console.WriteLine(output);
            if (host.quit) return;
        }
        UnityEngine.PlayerPrefs.Save();
    }
}
