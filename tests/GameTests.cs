using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Scene.Build();
        Engine.Frame();
    }

    static Transform[] Buildings() => Enumerable.Range(0, Scene.Enemy.transform.childCount).Select(i => Scene.Building(i).transform).ToArray();

    [Fact]
    public void BuildingsAreLaidOutByTheStepRule()
    {
        var buildings = Buildings();
        Assert.Equal(101, buildings.Length);
        var x = buildings[0].position.x + 3;
        foreach (var building in buildings.Skip(1))
        {
            Assert.InRange(building.position.x - x, 0.999f, 3.001f);
            Assert.InRange(building.localScale.x, 5, 9);
            Assert.InRange(building.localScale.y, 2, 8);
            Assert.Equal(0, building.position.y - building.localScale.y / 2, 0.001);
            Assert.Equal(new Color(1, 1, 1), building.GetComponent<Renderer>().material.color);
            x = building.position.x + building.localScale.x;
        }
    }

    [Fact]
    public void BuildingsScrollLeftFourUnitsASecond()
    {
        var before = Buildings().Select(b => b.position.x).ToArray();
        Scene.Wait(1);
        Assert.Equal(-4.08, Scene.Enemy.transform.position.x, 0.001);
        Assert.All(Buildings().Zip(before), pair => Assert.Equal(pair.Second - 4, pair.First.position.x, 0.001));
    }
}
