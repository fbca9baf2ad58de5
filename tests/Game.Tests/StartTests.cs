/*
 * Checks table reading and text lookup on the shipped tables, with no login. The static
 * constructor loads the tables once for the whole class. One test parses CSV text and checks that
 * a missing or broken table names itself in its error. The other checks that language lookup falls
 * back and swaps "$$" marked fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Game.Config;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// LoginTests' static constructor must run first so the paths point at the shipped tables
    /// before anything is loaded.
    /// </summary>
    static StartTests()
    {
        // the shipped tables, read as the game reads them (LoginTests points the paths at them)
        RuntimeHelpers.RunClassConstructor(typeof(LoginTests).TypeHandle);
        GlobalConst.LoadConstDb();
        StandIn.Server.Program.LoadConfigs();
    }

    [Fact]
    public void CsvTablesParseAndAMissingOrBrokenTableReportsItsName()
    {
        // comment lines skipped, keyed by the first column, unknown columns ignored, a bad int is 0
        var rows = CsvHelper.ReadStringCsv<HeroInfo>(Encoding.UTF8.GetBytes(
            "# heroes\nid,name,extra,rank,hp_grow\r\n7,甲,x,2,1.5\n\n8,乙,y,bad,0\n"));
        // The "#" line and the blank line give no rows, so only 7 and 8 are keys.
        Assert.Equal(new[] { "7", "8" }, rows.Keys);
        Assert.Equal("甲", rows["7"].name);
        Assert.Equal(2, rows["7"].rank);
        Assert.Equal(1.5f, rows["7"].hp_grow);
        // "bad" does not parse, so rank is 0.
        Assert.Equal(0, rows["8"].rank);

        string broken = Path.Combine(ResourcePathUtil.LocalPatchPath, "Configs", "SCShare", "broken_table.csv");
        // The data row has three fields under a two-column header.
        File.WriteAllText(broken, "id,name\n1,a,b\n");
        ConfigMgr loaded = ConfigMgr.Instance;
        try
        {
            Assert.Contains("SCShare/no_such_table", Assert.ThrowsAny<Exception>(() => CsvHelper.ReadIntCsv<HeroInfo>("SCShare/no_such_table")).Message);
            Assert.Contains("SCShare/broken_table", Assert.ThrowsAny<Exception>(() => CsvHelper.ReadIntCsv<HeroInfo>("SCShare/broken_table")).Message);
            // before the language table is read (or when reading it fails)
            ConfigMgr.Instance = new ConfigMgr();
            Assert.Contains("SCShare/no_such_table", Assert.ThrowsAny<Exception>(() => CsvHelper.ReadStringCsv<LanguageInfo>("SCShare/no_such_table")).Message);
        }
        finally
        {
            // Restored in finally so later tests still see the loaded tables, and the temporary
            // file is removed.
            ConfigMgr.Instance = loaded;
            File.Delete(broken);
        }
    }

    [Fact]
    public void LanguageLookupFallsBackAndSwapsMarkedTexts()
    {
        // The key is trimmed of spaces and line breaks before the lookup.
        Assert.Equal("先取个名字吧", LanguageMgr.Instance.GetText(" DLGLOGIN_96\r\n", "default"));
        Assert.Equal("default", LanguageMgr.Instance.GetText("NO_SUCH_KEY", "default"));
        // With no default given, the key itself comes back.
        Assert.Equal("NO_SUCH_KEY", LanguageMgr.Instance.GetText("NO_SUCH_KEY"));

        // Only "$$" marked fields are swapped. An unknown key keeps its name without the marker,
        // and an unmarked field is left as it is.
        var infos = LanguageMgr.Instance.InitText(new Dictionary<int, NpcInfo>
        {
            { 1, new NpcInfo() { name = "$$DLGLOGIN_96" } },
            { 2, new NpcInfo() { name = "$$NO_SUCH_KEY" } },
            { 3, new NpcInfo() { name = "plain" } },
        });
        Assert.Equal("先取个名字吧", infos[1].name);
        Assert.Equal("NO_SUCH_KEY", infos[2].name);
        Assert.Equal("plain", infos[3].name);
    }
}
