/*
 * Runs the game's data load, Database.instance.myInit, after Play.Fresh and a new GameInfo, then
 * checks that Play.Errors stays empty and that the tables and ids the game asks for are present.
 * The load is run again under a culture that writes a comma for the decimal point, and the same
 * values must come out. A small binary file built by hand checks the row layout that
 * GenericHelper.ReadGc expects.
 */
using System.Globalization;
using System.IO;
using Xunit;

// The data tables and text assets in Resources/, loaded by the game's own Database.
public class DataTests
{
    [Fact]
    public void EveryTableLoadsAndTheIdsTheCodeNamesResolve()
    {
        Play.Fresh();
        // A new GameInfo is put in place before myInit, so the assertions below read only what
        // this load filled in.
        GameDataMng.GameInfo = new GameInfo();
        Database.instance.myInit();
        Assert.Empty(Play.Errors);

        var info = GameDataMng.GameInfo;
        Assert.NotEmpty(info.weaponData);
        Assert.NotEmpty(info.mapConfig);
        Assert.NotEmpty(info.mapBlockData);
        Assert.NotEmpty(info.StageFiniteConfigs);
        Assert.NotEmpty(info.rankConfig);
        Assert.NotEmpty(info.tips);
        Assert.True(info.shootData.ContainsKey(0));
        Assert.True(info.CostumeConfigs.ContainsKey(1000));
        Assert.True(info.treasureConfig.ContainsKey(1000));
        Assert.True(info.decorationConfig.ContainsKey(7));
        Assert.True(info.skateData.ContainsKey(1));
        Assert.True(info.StageFiniteConfigs.ContainsKey(1));
        Assert.NotNull(Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_TreasureDrop));
        Assert.NotNull(Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_Magnet));
        Assert.NotNull(Database.instance.dropDB.getDropData("DP_3d"));
        Assert.NotEmpty(Database.instance.barrierDB.barrierData);
        Assert.NotNull(Database.instance.missionConfigDB);

        Assert.NotEmpty(GenericHelper.ReadCSV("documents/nicknames"));
        Assert.NotEmpty(GenericHelper.ReadText("documents/forbiddenWords"));
    }

    // The tables write decimals with a point; a device whose language writes them with a comma reads the same values.
    [Fact]
    public void TheTablesDecimalsReadTheSameOnADeviceThatWritesACommaForThePoint()
    {
        var culture = CultureInfo.CurrentCulture;
        // In de-DE the point is the group separator, so a parse that follows the current culture
        // would read "1.5" as 15; the finally block restores the old culture so later tests are
        // not affected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Play.Fresh();
            GameDataMng.GameInfo = new GameInfo();
            Database.instance.myInit();
            Assert.Equal(0.2f, GameDataMng.GameInfo.weaponData[0].coolingTime);
            Assert.Equal(1.5f, Database.instance.barrierDB.barrierData[5].weaponCD);
            Assert.Equal(0.05f, GameDataMng.GameInfo.RoleUpgradeConfigs[0].GrowthScoreAdd);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void ReadGcReadsRowsOfStrings()
    {
        string path = Path.GetTempFileName();
        using (var w = new BinaryWriter(File.Create(path)))
        {
            // The layout is an int row count, then for each row an int field count followed by
            // that many strings, each with BinaryWriter's length prefix. The two rows here are
            // {"1", "Alpha"} and {"2"}.
            w.Write(2);
            w.Write(2); w.Write("1"); w.Write("Alpha");
            w.Write(1); w.Write("2");
        }
        var rows = GenericHelper.ReadGc(path);
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "1", "Alpha" }, rows[0].data);
        Assert.Equal(new[] { "2" }, rows[1].data);
        // A path with no file gives null rather than an exception.
        Assert.Null(GenericHelper.ReadGc(path + ".missing"));
    }
}
