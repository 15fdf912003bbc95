using RimWorld;
using Verse;
using Xunit;

public class VeinMinerTests : GameTest
{
    const string Reason = "必须指定一个可采并且能接触到的矿石!";
    static readonly ThingDef Gold = new() { defName = "MineableGold", mineable = true, passability = Traversability.Impassable, building = new() { isResourceRock = true } };
    static readonly ThingDef Granite = new() { defName = "Granite", mineable = true, passability = Traversability.Impassable, building = new() };
    readonly Designator veinMiner;
    readonly Map map;

    // A vein of gold, (3, 3) joined only by a corner; a separate gold cell at (5, 5); granite at (0, 4).
    public VeinMinerTests()
    {
        (veinMiner, map) = (DefDatabase<DesignationCategoryDef>.GetNamed("Orders").AllResolvedDesignators.Single(), new Map(6, 6));
        foreach (var (x, z) in new[] { (1, 1), (2, 1), (2, 2), (3, 3), (5, 5) }) GenSpawn.Spawn(ThingMaker.MakeThing(Gold), new IntVec3(x, 0, z));
        GenSpawn.Spawn(ThingMaker.MakeThing(Granite), new IntVec3(0, 0, 4));
    }

    IntVec3[] ClickAndListDesignated(int x, int z)
    {
        Assert.True(veinMiner.CanDesignateCell(new IntVec3(x, 0, z)).Accepted);
        veinMiner.DesignateSingleCell(new IntVec3(x, 0, z));
        return map.designationManager.allDesignations.Where(d => d.def == DesignationDefOf.Mine).Select(d => d.target).OrderBy(c => (c.x, c.z)).ToArray();
    }

    [Fact]
    public void AClickOnOneOreCellDesignatesTheWholeVein() =>
        Assert.Equal([new(1, 0, 1), new(2, 0, 1), new(2, 0, 2), new(3, 0, 3)], ClickAndListDesignated(1, 1));

    [Fact]
    public void AFoggedCellOfTheVeinStaysUndesignated()
    {
        map.fogGrid.Add(new IntVec3(3, 0, 3));
        Assert.Equal([new(1, 0, 1), new(2, 0, 1), new(2, 0, 2)], ClickAndListDesignated(2, 2));
    }

    [Fact]
    public void PlainRockFoggedDesignatedAndOffMapCellsAreRefused()
    {
        Assert.Equal(Reason, veinMiner.CanDesignateCell(new IntVec3(0, 0, 4)).Reason);
        map.fogGrid.Add(new IntVec3(5, 0, 5));
        Assert.Equal(Reason, veinMiner.CanDesignateCell(new IntVec3(5, 0, 5)).Reason);
        ClickAndListDesignated(1, 1);
        Assert.False(veinMiner.CanDesignateCell(new IntVec3(2, 0, 1)).Accepted);
        Assert.False(veinMiner.CanDesignateCell(new IntVec3(-1, 0, 2)).Accepted);
    }
}
