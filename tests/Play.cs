using System;
using System.IO;

// Starts the example's host on a data folder of its own, and passes it the player's actions.
static class Play
{
    public static string newDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static Host start(string dataDir = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir ?? newDataDir());
        Host host = new Host();
        host.start();
        return host;
    }

    // Runs the lines and returns what the last one printed.
    public static string run(this Host host, params string[] lines)
    {
        string output = null;
        foreach (string line in lines) output = host.command(line);
        return output;
    }
}
