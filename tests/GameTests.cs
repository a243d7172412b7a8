/*
 * Checks the game's behaviour through the Scene helpers. Each test builds a fresh scene and runs
 * one frame in its constructor. It then drives frames, button presses, contacts, clicks and audio
 * pulls, and asserts on texts, positions, colours and sounds. Console output goes into a writer so
 * that the "sound NAME" lines printed by AudioSource can be counted. Parallel runs are turned off
 * because the engine, Time and the console are static and shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter sounds = new();

    public GameTests()
    {
        Console.SetOut(sounds);
        Scene.Build();
        Engine.Frame();
    }

    static Transform[] Buildings() => Enumerable.Range(0, Scene.Enemy.transform.childCount).Select(i => Scene.Building(i).transform).ToArray();
    static int Score => int.Parse(Scene.ScoreText.text);
    static Color Colour(int index) => Scene.Building(index).GetComponent<Renderer>().material.color;
    int Count(string sound) => sounds.ToString().Split('\n').Count(line => line == "sound " + sound);

    /// <summary>
    /// Press and release each run one frame, so a jump takes two frames.
    /// </summary>
    static void Jump()
    {
        Scene.Press("Jump");
        Scene.Release("Jump");
    }

    [Fact]
    public void BuildingsAreLaidOutByTheStepRule()
    {
        var buildings = Buildings();
        Assert.Equal(101, buildings.Length);
        // x starts at building 0's right edge: it is 6 wide, so its centre plus 3. Each later
        // building must start 1 to 3 units past the previous right edge, be 5 to 9 wide and 2 to 8
        // tall, and stand on y 0.
        var x = buildings[0].position.x + 3;
        foreach (var building in buildings.Skip(1))
        {
            Assert.InRange(building.position.x - building.localScale.x / 2 - x, 0.999f, 3.001f);
            Assert.InRange(building.localScale.x, 5, 9);
            Assert.InRange(building.localScale.y, 2, 8);
            Assert.Equal(0, building.position.y - building.localScale.y / 2, 0.001);
            Assert.Equal(new Color(1, 1, 1), building.GetComponent<Renderer>().material.color);
            x = building.position.x + building.localScale.x / 2;
        }
    }

    [Fact]
    public void BuildingsScrollLeftFourUnitsASecond()
    {
        var before = Buildings().Select(b => b.position.x).ToArray();
        Scene.Wait(1);
        // The constructor frame plus 50 waited frames make 51 frames of 0.02 s at 4 units a
        // second, so the enemy is at -4.08. The positions in before were taken after the first
        // frame, so the buildings differ from them by exactly 4.
        Assert.Equal(-4.08, Scene.Enemy.transform.position.x, 0.001);
        Assert.All(Buildings().Zip(before), pair => Assert.Equal(pair.Second - 4, pair.First.position.x, 0.001));
    }

    [Fact]
    public void HeldJumpChargesAndLeapsOnRelease()
    {
        Scene.Press("Jump");
        Scene.Wait(1);
        // Press runs one frame and Wait(1) runs fifty more, so the charge has been held for 51
        // frames.
        Assert.Equal("306", Scene.Debug1.text);
        Scene.Release("Jump");
        Assert.Equal("(0.00, 6.24)", Scene.Debug2.text);
        Assert.Equal("0", Scene.Debug1.text);
        Assert.Equal(1, Count("jump"));
    }

    [Fact]
    public void ScoreGrowsAtRestOnlyInSixDigitsFollowedByTheHiscore()
    {
        Scene.Wait(0.1f);
        // The constructor frame and the 5 waited frames give 6 points.
        Assert.Equal("000006", Scene.ScoreText.text);
        Assert.Equal("000006", Scene.HiscoreText.text);
        Jump();
        Scene.Wait(0.1f);
        // Seven more frames pass, yet only two points are added, since the score grows only at
        // rest.
        Assert.Equal(8, Score);
    }

    [Theory]
    [InlineData("jump", 3, 5, 10, 0)]
    [InlineData("", 0.5f, 1, 800, 3)]
    [InlineData("", 5.5f, 5, 300, 2)]
    [InlineData("side", 3, 5, 310, 1)]
    public void LandingScoresByTheBonusRules(string before, float offset, float speed, int points, int bonuses)
    {
        if (before != "") Jump();
        if (before == "side") Scene.Side(0);
        var score = Score;
        Scene.Land(0, offset, speed);
        Assert.Equal(score + points, Score);
        Assert.Equal(bonuses, Count("bonus"));
    }

    [Fact]
    public void BonusPointsRiseInAPopupThatHides()
    {
        Scene.Land(0, 0.5f, 1);
        Assert.Equal("100", Scene.PointText.text);
        // Building 0's left edge is at -3.08 after one frame, so offset 0.5 puts the contact, and
        // the popup, at x -2.58 on the top edge at y 4.
        Assert.Equal("(-2.58, 4.00)", ((Vector2)Scene.PointText.transform.position).ToString());
        Assert.Equal(2, Scene.PointText.GetComponent<Rigidbody2D>().velocity.y);
        Scene.Wait(0.28f);
        Assert.True(Scene.PointText.gameObject.activeSelf);
        // Fourteen frames leave the popup shown, and the fifteenth, 0.3 s after the landing, hides
        // it.
        Scene.Wait(0.02f);
        Assert.False(Scene.PointText.gameObject.activeSelf);
    }

    [Fact]
    public void BonusMessageBlinksASecondAndASecondMoreForEachFurtherBonus()
    {
        var blink = Scene.BonusText.GetComponent<timelimit>();
        Jump();
        Scene.Land(0, 3, 1);
        Assert.Equal("SOFT LANDING!", Scene.BonusText.text);
        Assert.Equal(1, Scene.BonusText.color.a);
        Scene.Wait(0.1f);
        // The alpha flips every five frames: hidden after 0.1 s, shown again after 0.2 s.
        Assert.Equal(0, Scene.BonusText.color.a);
        Scene.Wait(0.1f);
        Assert.Equal(1, Scene.BonusText.color.a);
        // This brings the time since the landing to 1.02 s, past the one-second blink.
        Scene.Wait(0.82f);
        Assert.False(blink.enabled);
        Assert.Equal(0, Scene.BonusText.color.a);
        // This landing earns three bonuses, as in the theory's second row, so the blink lasts
        // about three seconds: still on at 2.9 s and off by 3.1 s.
        Scene.Land(0, 0.5f, 1);
        Assert.Equal("NO JUMP!", Scene.BonusText.text);
        Scene.Wait(2.9f);
        Assert.True(blink.enabled);
        Scene.Wait(0.2f);
        Assert.False(blink.enabled);
    }

    [Fact]
    public void FallingEndsAndFreezesTheGame()
    {
        Jump();
        Scene.Fall();
        Assert.Equal(1, Count("miss"));
        Assert.True(Scene.GameOver.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Scene.Ninja.GetComponent<Rigidbody2D>().velocity.y);
        var (score, scroll) = (Score, Scene.Enemy.transform.position.x);
        Scene.Wait(1);
        Assert.Equal((score, scroll), (Score, Scene.Enemy.transform.position.x));
    }

    [Fact]
    public void JumpAtGameOverRestartsAndKeepsTheHiscore()
    {
        Scene.Land(0, 0.5f, 1);
        // Holds the old building 1 to show that the restart rebuilds the buildings rather than
        // keeping them.
        var copy = Scene.Building(1);
        Scene.Fall();
        Scene.Press("Jump");
        Assert.Equal(101, Scene.Enemy.transform.childCount);
        Assert.NotSame(copy, Scene.Building(1));
        Assert.Equal("000000", Scene.ScoreText.text);
        // One point from the constructor frame plus 800 from the landing gives 801.
        Assert.Equal("000801", Scene.HiscoreText.text);
        Assert.Equal(5.5f, Scene.Ninja.transform.position.y);
        Assert.False(Scene.GameOver.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Scene.Land(0, 0.5f, 1);
        Assert.Equal("000801", Scene.HiscoreText.text);
        Scene.Wait(0.04f);
        // After the restart, the landing's 800 points stay below 801. Two frames at rest reach 802
        // and pass the hiscore.
        Assert.Equal("000802", Scene.HiscoreText.text);
    }

    [Fact]
    public void QuitWorksAtGameOverOnly()
    {
        Scene.Press("Quit");
        Assert.False(Engine.QuitRequested);
        Scene.Fall();
        Scene.Press("Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void HitBuildingsChangeColour()
    {
        Scene.Side(1);
        Scene.Land(2, 3, 5);
        // Building 1 was hit on its side and building 2 was landed on. Channels such as 255 are
        // compared as they are, with no clamping.
        Assert.Equal(new Color(255, 0, 0), Colour(1));
        Assert.Equal(new Color(0, 0, 255), Colour(2));
        Assert.Equal(new Color(1, 1, 1), Colour(3));
        Assert.Equal((1, 1), (Count("collision"), Count("landing")));
    }

    [Fact]
    public void ContactTextShowsTheLastHit()
    {
        Scene.Land(0, 3.5f, 5);
        // -3.08 + 3.5 = 0.42 on the top edge of building 0.
        Assert.Equal("(0.42, 4.00)", Scene.BText.text);
    }

    [Fact]
    public void ToneFollowsTheNinjasHeightUntilStopped()
    {
        // 4800 frames is 0.1 s at 48 kHz. Building 0 is 4 tall, and 4 × 110 = 440 Hz lies inside
        // the range, the same rule checked on building 1 below.
        var (peak, equal, pitch) = Scene.Tone(4800);
        Assert.Equal(0.05, peak, 0.001);
        Assert.True(equal);
        Assert.InRange(pitch, 425, 455);
        Scene.Land(1, 3, 5);
        Scene.Wait(0.02f);
        Assert.InRange(Scene.Tone(4800).pitch, Scene.Building(1).transform.localScale.y * 110 - 15, Scene.Building(1).transform.localScale.y * 110 + 15);
        // A click at (20, 60) silences the tone and one at (20, 20) brings it back. Both are read
        // by OnGUI in the frame that Click runs.
        Scene.Click(20, 60);
        Assert.Equal(0, Scene.Tone(4800).peak);
        Scene.Click(20, 20);
        Assert.Equal(0.05, Scene.Tone(4800).peak, 0.001);
    }

    [Fact]
    public void TriangleGetsTheMeshPartsItRequires() =>
        Assert.Equal(["Transform", "MeshFilter", "MeshRenderer", "triangle"], GameObject.Find("triangle").GetComponents<Component>().Select(c => c.GetType().Name));
}
