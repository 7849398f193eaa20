/*
 * Checks how a level record is parsed and how its distance list grows and keeps only larger
 * values.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelInfoTests
{
    [Fact]
    public void LevelRecordReadsGrowsAndKeepsOnlyALargerDistance()
    {
        LevelInfo info = new LevelInfo("2,True,500,300,");
        Assert.Equal(2, info.sceneIndex);
        Assert.True(info.purchased);
        Assert.Equal(new[] { 500, 300 }, info.distancesTraveled);

        // Writing slot 3 of two pads slot 2 with 0, giving 500,300,0,700; then 100 does not
        // replace 500, while 400 replaces 300.
        info.updateDistance(3, 700);
        info.updateDistance(0, 100);
        info.updateDistance(1, 400);

        Assert.Equal(new[] { 500, 400, 0, 700 }, info.distancesTraveled);
        Assert.Equal("2,True,500,400,0,700,", info.ToString());
    }
}
