/*
 * Plays whole levels through the host frame by frame and checks the endless world and the car:
 * tiles that move with the car, what each plane places and at what height, the terrain level,
 * fuel, distance and airtime pay, tricks, car parts, the ways a run ends, and the tracked vehicle.
 * Each test loads a scene with Level.load or Play.start, which gives the host a new data folder.
 * It then places the car with Level.hold and advances time with host commands such as "frames 1".
 * Values in StaticVariables are read before and after a step, so each check rests on the frames
 * run in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class DrivingTests
{
    /// <summary>
    /// Looked up on each call, so it belongs to whichever scene was loaded last.
    /// </summary>
    static GenerateInfinte2 generator() { return GameObject.FindGameObjectWithTag("Generator").GetComponent<GenerateInfinte2>(); }
    /// <summary>
    /// Grows with distance from the origin on the ground plane: 5 at the origin and 6 at 375 units
    /// out, so heightScale / 5 below is 1 at the centre and 1.2 there.
    /// </summary>
    static float heightScale(Vector3 p) { return 2f * Mathf.Sqrt(p.x * p.x + p.z * p.z) / 750f + 5f; }

    [Fact]
    public void EachEdgeOfTheCentreTileMovesTheFarRowAcrossOneMoveAFrame()
    {
        // Counts the coins found back on a moved row over all four cases; it is asserted above
        // zero so that the check that those coins are the row's own cannot pass with no coins at
        // all.
        int recycled = 0;
        // Each case puts the car 50 units off the centre on one axis, names the far row opposite
        // it, gives the array slot that row must end up in and its new coordinate, and uses NaN
        // for the axis left unchecked. The expected values show tiles 30 apart, with the second
        // index running with x and the first against z, so the far row at 60 on one side goes to
        // 90 on the car's side.
        var cases = new (Vector3 car, Func<GameObject[,], int, GameObject> far, Func<GameObject[,], int, GameObject> moved, Vector3 to)[]
        {
            (new Vector3(-50, 50, 0), (t, i) => t[i, 4], (t, i) => t[i, 0], new Vector3(-90, 0, float.NaN)),
            (new Vector3(50, 50, 0), (t, i) => t[i, 0], (t, i) => t[i, 4], new Vector3(90, 0, float.NaN)),
            (new Vector3(0, 50, -50), (t, i) => t[0, i], (t, i) => t[4, i], new Vector3(float.NaN, 0, -90)),
            (new Vector3(0, 50, 50), (t, i) => t[4, i], (t, i) => t[0, i], new Vector3(float.NaN, 0, 90)),
        };
        foreach (var c in cases)
        {
            // A new load for each case gives a fresh grid with the centre tile at the origin, as
            // the next assertion checks.
            Host host = Level.load(2);
            GameObject[,] tiles = generator().tiles;
            Assert.Equal(Vector3.zero, tiles[2, 2].transform.position);
            GameObject[] far = Enumerable.Range(0, 5).Select(i => c.far(tiles, i)).ToArray();
            // Copied into a new list before the frame, so it keeps the row's objects as they were
            // even if the plane's own list is refilled.
            List<GameObject> placed = new List<GameObject>(far.SelectMany(t => t.GetComponent<PlaneScript>().objects));
            // Placed without speed, so the single frame below reacts only to where the car stands.
            Level.hold(c.car);
            host.run("frames 1");

            for (int i = 0; i < 5; i++)
            {
                GameObject tile = c.moved(tiles, i);
                // The very same object, not a new one: the row is moved and its array slots
                // shifted rather than rebuilt.
                Assert.Same(far[i], tile);
                if (!float.IsNaN(c.to.x)) Assert.Equal(c.to.x, tile.transform.position.x, 3);
                if (!float.IsNaN(c.to.z)) Assert.Equal(c.to.z, tile.transform.position.z, 3);
            }
            // One move a frame, though the car is past two tiles.
            Assert.Equal(Math.Sign(c.car.x) * 30, tiles[2, 2].transform.position.x, 3);
            // Through Math.Sign, the axis the car did not move along expects 0, and the other
            // expects 30 towards the car.
            Assert.Equal(Math.Sign(c.car.z) * 30, tiles[2, 2].transform.position.z, 3);
            List<GameObject> now = far.SelectMany(t => t.GetComponent<PlaneScript>().objects).ToList();
            // Objects that left the row were handed back: each must be inactive, and a coin must
            // no longer be marked in use.
            foreach (GameObject handedBack in placed.Where(o => !now.Contains(o)))
            {
                Assert.False(handedBack.activeSelf);
                if (handedBack.tag == "Coins") Assert.False(handedBack.GetComponent<Coins>().beingUsed);
            }
            // The pool was dry, so the row's coins come back from it: its own old ones.
            Assert.All(now.Where(o => o.tag == "Coins"), coin => Assert.Contains(coin, placed));
            recycled += now.Count(o => o.tag == "Coins");
        }
        Assert.True(recycled > 0);

        // A plane that resets hands its coins back: inactive, no longer used, and the pool's again.
        PlaneScript holder = generator().tiles.Cast<GameObject>().Select(t => t.GetComponent<PlaneScript>()).First(p => p.objects.Any(o => o.tag == "Coins"));
        List<GameObject> held = holder.objects.Where(o => o.tag == "Coins").ToList();
        holder.resetPlane();
        Assert.All(held, coin => Assert.False(coin.activeSelf || coin.GetComponent<Coins>().beingUsed));
        Assert.Contains(generator().GetComponent<CoinPool>().getObject(), held);
    }

    [Fact]
    public void EachKindOfPlaneShapesItsTileAndPlacesFromThePoolsByHeight()
    {
        HashSet<string> kinds = new HashSet<string>();
        // Scenes 2 to 5 are loaded in turn; the height bands are checked only on scene 2, and each
        // other scene has one shape rule of its own.
        for (int scene = 2; scene <= 5; scene++)
        {
            Level.load(scene);
            // Every scene must have at least one tile holding a coin.
            Assert.Contains(generator().tiles.Cast<GameObject>(), t => t.GetComponent<PlaneScript>().objects.Any(o => o.tag == "Coins"));
            foreach (GameObject tile in generator().tiles)
            {
                PlaneScript plane = tile.GetComponent<PlaneScript>();
                // With "Moon" and "(Clone)" removed, "MoonCoin(Clone)" and "Coin(Clone)" both
                // count as "Coin".
                kinds.UnionWith(plane.objects.Select(o => o.name.Replace("Moon", "").Replace("(Clone)", "")));
                if (scene == 2)
                {
                    foreach (GameObject o in plane.objects)
                    {
                        Vector3 p = o.transform.position;
                        // The band is 1 at the origin, so there a coin must sit above 2.95 (1.5
                        // above 1.45, with 0.05 slack), a cactus above 3.8, a pyramid's y plus 1
                        // below 0.2, and a pillar between 0.2 and 0.7.
                        float band = heightScale(p) / 5;
                        if (o.name.StartsWith("Coin")) Assert.True(p.y - 1.5f > 1.5f * band - 0.05f);
                        if (o.name.StartsWith("Cactus")) Assert.True(p.y > 3.8f * band);
                        if (o.name.StartsWith("Pyramid")) Assert.True(p.y + 1 < 0.2f * band);
                        if (o.name.StartsWith("Pillar")) Assert.InRange(p.y, 0.2f * band, 0.7f * band);
                    }
                }
                if (scene == 3)
                    Assert.Equal(0, tile.transform.localEulerAngles.y % 90, 2);
                // Only objects carrying a RandomRotator are checked, and they must float between
                // 60 and 190 high.
                if (scene == 4)
                    foreach (GameObject o in plane.objects.Where(o => o.GetComponent<RandomRotator>() != null))
                        Assert.InRange(o.transform.position.y, 60, 190);
                // Every vertex of the tile's mesh must stay at or below 3.5.
                if (scene == 5)
                    Assert.All(tile.GetComponent<MeshFilter>().mesh.vertices, v => Assert.True(v.y <= 3.5f));
            }
        }
        // A pyramid wants the noise under 0.04, which this noise never gives at the gate's vertices.
        Assert.Superset(new HashSet<string> { "Coin", "Cactus", "Pillar" }, kinds);
        GenerateInfinte2 g = generator();
        // Array elements are evaluated left to right, so the three calls give 500, 1000 and 1500
        // in order, growing by 500 a call.
        Assert.Equal(new[] { 500, 1000, 1500 }, new[] { g.requestCoinsPerLevel(), g.requestCoinsPerLevel(), g.requestCoinsPerLevel() });
    }

    [Fact]
    public void TerrainLevelLaysNineMeetingTerrainsAndMovesTheFarColumn()
    {
        Host host = Level.load(6);
        GenerateInfinite world = UnityEngine.Object.FindObjectOfType<GenerateInfinite>();
        // Terrain tiles sit 255 apart in a 3 by 3 grid, and the first one is at x -255, z +255, so
        // the first index runs against z and the second with x.
        Assert.Equal(new Vector3(-255, 0, 255), world.tiles[0, 0].transform.position);
        TerrainData centre = world.tiles[1, 1].GetComponent<Terrain>().terrainData, right = world.tiles[1, 2].GetComponent<Terrain>().terrainData;
        int last = centre.heightmapResolution - 1;
        // The centre's last heightmap column must match its right neighbour's first at every row,
        // so the seam between them has no step.
        for (int y = 0; y <= last; y++) Assert.Equal(centre.GetHeight(last, y), right.GetHeight(0, y), 3);

        // The centre tile's corner is inside it: a car standing there moves nothing.
        Level.hold(new Vector3(0, 50, 0));
        host.run("frames 1");
        Assert.Equal(Vector3.zero, world.tiles[1, 1].transform.position);

        GameObject leftColumn = world.tiles[1, 0];
        // At x 300 the car is beyond 255, so the left column is carried to the right end, at x
        // 510, two spacings out.
        Level.hold(new Vector3(300, 50, 100));
        host.run("frames 1");
        Assert.Same(leftColumn, world.tiles[1, 2]);
        Assert.Equal(new Vector3(510, 0, 0), leftColumn.transform.position);
    }

    [Fact]
    public void ThrottleDrivesTheCarAcrossTheTileBordersUntilTheFuelEndsTheRun()
    {
        Host host = Level.load(2);
        // The axis value is kept until changed, so full throttle holds through every frame below.
        host.run("axis Vertical 1");
        CarUserControl control = Level.car().GetComponent<CarUserControl>();
        UnityEngine.UI.Slider fuel = GameObject.FindGameObjectWithTag("FuelSlider").GetComponent<UnityEngine.UI.Slider>();
        // Frames run one at a time while fuel remains, and the run must not end before the slider
        // reaches 0.
        while (fuel.value > 0)
        {
            Assert.False(control.gameOver);
            host.run("frames 1");
        }
        // One frame after the fuel is gone, the run is over.
        host.run("frames 1");
        Assert.True(control.gameOver);
        // By then the car has gone past 1500 along z, across many tile borders.
        Assert.True(Level.car().transform.position.z > 1500);
        // The overall distance equals the car's furthest distance, to one decimal.
        Assert.Equal(control.furthestDistance, StaticVariables.overall, 1);
        // After the end, every wheel has zero motor torque.
        Assert.All(Level.car().GetComponent<CarController>().m_WheelColliders, w => Assert.Equal(0, w.motorTorque));
    }

    [Fact]
    public void EachLevelReachedPaysItsSquareAndIsKeptForTheScene()
    {
        Host host = Level.load(2);
        int coins = StaticVariables.coins;
        // At z 331 the first level is reached and pays 1000; at 661 the second pays 1000 × 2² =
        // 4000 more, for 5000 in all.
        Level.hold(new Vector3(0, 10, 331));
        host.run("frames 1");
        Assert.Equal(coins + 1000, StaticVariables.coins);
        // The label then shows the next mark: 200m, later 400m.
        Assert.Contains("/ 200m", host.show());
        Level.hold(new Vector3(0, 10, 661));
        host.run("frames 1");
        Assert.Equal(coins + 5000, StaticVariables.coins);
        Assert.Contains("/ 400m", host.show());
        Assert.StartsWith("2,200.", PlayerPrefs.GetString("level2"));
        // Back towards the start, the best distance stays.
        Level.hold(new Vector3(0, 10, 400));
        host.run("frames 1");
        Assert.StartsWith("2,200.", PlayerPrefs.GetString("level2"));
    }

    [Fact]
    public void AirtimePaysEachHalfSecondUpToTheCap()
    {
        Host host = Level.load(2);
        Level.hold(new Vector3(0, 100, 0));
        int coins = StaticVariables.coins;
        // The car hangs at 100 with gravity off, so it stays airborne for all 190 frames; 500 × (1
        // + … + 10) is 27500, and the two capped steps add 10000.
        host.run("frames 190");
        // 500 x 1..10, then 5000 for the 11th and 12th half second.
        Assert.Equal(coins + 37500, StaticVariables.coins);
    }

    [Fact]
    public void AFullTurnInTheAirCountsThroughTheZeroSeam()
    {
        Host host = Level.load(2);
        Rigidbody rb = Level.hold(new Vector3(0, 100, 0));
        rb.angularDrag = 0;
        rb.angularVelocity = new Vector3(0, (float)Math.PI, 0);
        // With angularDrag 0 the spin stays at π a second, half a turn a second, and starting at
        // yaw 350 the turn crosses the seam from 360 to 0.
        Level.car().transform.rotation = Quaternion.Euler(0, 350, 0);
        host.run("frames 70");
        List<string> shown = new List<string>();
        // Each show gives one trick name after "trick="; clicking the label clears it, and the
        // loop stops when the label reads "trick= " with nothing after. Sorting makes the order of
        // the two names irrelevant.
        for (string s = host.show(); !s.Contains("trick= "); s = host.show())
        {
            shown.Add(s.Split("trick=")[1].Split(' ')[0]);
            host.run("click label");
        }
        Assert.Equal(new[] { "Flip", "Spin" }, shown.OrderBy(t => t));
    }

    [Fact]
    public void BrakeLightMudguardsSuspensionCompassAndSkidTrailFollowTheCar()
    {
        Host host = Level.load(2);
        GameObject car = Level.car();
        Level.hold(new Vector3(0, 50, 0));
        // Turned to yaw 90, the compass must read 90 about z after one frame.
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        host.run("frames 1");
        Assert.Equal(90, GameObject.FindGameObjectWithTag("Compass").GetComponent<RectTransform>().eulerAngles.z, 2);
        // Reverse on the vertical axis brakes, so the brake light comes on, and full right
        // steering turns the mudguard to 25, the stub's full steer angle.
        host.run("axis Vertical -1", "axis Horizontal 1", "frames 1");
        Assert.True(UnityEngine.Object.FindObjectOfType<BrakeLight>().GetComponent<Renderer>().enabled);
        Assert.Equal(25, UnityEngine.Object.FindObjectOfType<Mudguard>().transform.localEulerAngles.y, 2);
        // Releasing the pedal turns the light off again.
        host.run("axis Vertical 0", "frames 1");
        Assert.False(UnityEngine.Object.FindObjectOfType<BrakeLight>().GetComponent<Renderer>().enabled);

        Suspension suspension = UnityEngine.Object.FindObjectOfType<Suspension>();
        float y = suspension.transform.localPosition.y;
        // Raising the wheel by 0.1 must raise the suspension piece by the same 0.1 one frame
        // later.
        suspension.wheel.transform.localPosition += new Vector3(0, 0.1f, 0);
        host.run("frames 1");
        Assert.Equal(y + 0.1f, suspension.transform.localPosition.y, 3);

        SkidTrail trail = UnityEngine.Object.FindObjectOfType<SkidTrail>();
        // Cut loose from its grandparent, the trail outlasts 20 frames but is gone by 40; trail ==
        // null uses Unity's equality, which is true for a destroyed object.
        trail.transform.parent.parent = null;
        host.run("frames 20");
        Assert.False(trail == null);
        host.run("frames 20");
        Assert.True(trail == null);
    }

    [Fact]
    public void TheHeadOnTheGroundOrADriverThrownOffEndsTheRun()
    {
        Host host = Level.load(2);
        // Dropped from 9 with gravity on and rolled 180 about z, the car lands on its roof within
        // 40 frames.
        Level.hold(new Vector3(0, 9, 0), gravity: true);
        Level.car().transform.rotation = Quaternion.Euler(0, 0, 180);
        host.run("frames 40");
        CarUserControl control = Level.car().GetComponent<CarUserControl>();
        Assert.True(control.headHit);
        Assert.True(control.gameOver);
        // The driver, tagged Player, is unparented, and every FixedJoint on the car has a
        // breakForce of 0.
        Assert.Null(GameObject.FindGameObjectWithTag("Player").transform.parent);
        Assert.All(Level.car().GetComponents<FixedJoint>(), j => Assert.Equal(0, j.breakForce));

        // On a fresh load, the driver is detached by hand after 5 frames and moved 11 along z,
        // which within 2 frames counts as a lost driver.
        Level.load(2);
        host.run("frames 5");
        GameObject driver = GameObject.FindGameObjectWithTag("Player");
        driver.transform.parent = null;
        driver.transform.position += new Vector3(0, 0, 11);
        host.run("frames 2");
        Assert.True(Level.car().GetComponent<CarUserControl>().lostDriver);
        Assert.True(Level.car().GetComponent<CarUserControl>().gameOver);
    }

    [Fact]
    public void TrackedVehicleDrivesWithWASD()
    {
        Host host = Play.start();
        host.run("frames 10");
        // The second car card is chosen by setting the manager's car directly, then scene 2 is
        // loaded by hand.
        GameManager.instance.car = host.carCards[1].Car;
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        host.run("frames 2");
        GameObject tank = Level.car();
        Assert.NotNull(tank.GetComponent<SimpleControl>());
        Level.hold(new Vector3(0, 50, 0));
        // Ten frames of W move the tank 10 along z, one unit a frame; 90 frames of D then turn it
        // 90 degrees, so the next ten frames of W move it 10 along x.
        host.run("key W down", "frames 10", "key W up");
        Assert.Equal(10, tank.transform.position.z, 2);
        host.run("key D down", "frames 90", "key D up", "key W down", "frames 10", "key W up");
        Assert.Equal(90, tank.transform.eulerAngles.y, 2);
        Assert.Equal(10, tank.transform.position.x, 2);
        SimpleControl tracks = tank.GetComponent<SimpleControl>();
        // Both track textures must have scrolled away from their starting offset.
        Assert.NotEqual(0, tracks.LeftTrack.GetComponent<Renderer>().material.mainTextureOffset.y);
        Assert.NotEqual(0, tracks.RightTrack.GetComponent<Renderer>().material.mainTextureOffset.y);
    }
}
