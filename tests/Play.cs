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

// A level loaded by the test itself, as a driver behind the menu's checks would.
static class Level
{
    public static Host load(int scene)
    {
        Host host = Play.start();
        host.run("frames 10");
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        host.run("frames 2");
        return host;
    }

    public static UnityEngine.GameObject car() { return UnityEngine.GameObject.FindGameObjectWithTag("MainCar"); }

    // Holds the car still at a point, for the rules that follow where it is.
    public static UnityEngine.Rigidbody hold(UnityEngine.Vector3 at, bool gravity = false)
    {
        UnityEngine.Rigidbody rb = car().GetComponent<UnityEngine.Rigidbody>();
        rb.useGravity = gravity;
        rb.velocity = UnityEngine.Vector3.zero;
        rb.angularVelocity = UnityEngine.Vector3.zero;
        car().transform.SetPositionAndRotation(at, UnityEngine.Quaternion.identity);
        return rb;
    }
}
