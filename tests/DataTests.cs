using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's data in src/StreamingAssets (fish paths, formations, the game config, the bundles) and
/// AssetsLoadCtr loading it as the loading scene starts it.
/// </summary>
public class DataTests
{
    private static string[] Files(string sBundlePrefix, string sPattern)
    {
        string sStreaming = Path.Combine(Application.dataPath, "StreamingAssets");
        return Directory.GetDirectories(sStreaming, sBundlePrefix + "*").SelectMany(d => Directory.GetFiles(d, sPattern)).ToArray();
    }

    private static bool OnScreen(PathPointItem p)
    {
        return p.v3Point.x >= 0 && p.v3Point.x <= 128 && p.v3Point.y >= 0 && p.v3Point.y <= 73.8f;
    }

    /// <summary>
    /// AssetsLoadCtr reads resversion.ver and the manifest, then loads every bundle for the hall:
    /// a path per path file, each entering the screen, staying on it for more than two steps and
    /// leaving it; a formation per shape file, each point naming a scene path (type 4) and a fish
    /// that were loaded; a prefab, price and name per fish type; the digit sprites of spritenum_. The
    /// phone's locale writes decimals with a comma, while resversion.ver writes its sizes with a point.
    /// </summary>
    [Fact]
    public void AssetsLoadCtrLoadsEveryBundle()
    {
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        EngineHost.Init(Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N")), RuntimePlatform.Android);
        GameScene.s_iLoadingTargetSceneID = 3;
        GameObject go = new GameObject("AssetLoad");
        go.AddComponent<LocalCacheCtr>();
        go.AddComponent<AssetsLoadCtr>();
        AssetsLoadCtr ctr = AssetsLoadCtr.instance;
        RunFramesUntil(() =>
        {
            ctr.CheckLoadRes();
            return ctr.m_iResCount > 0;
        });
        ctr.StartLoadAssets();
        RunFramesUntil(() => ctr.m_iResLoadedCount == ctr.m_iResCount);

        Assert.Equal(Directory.GetDirectories(Path.Combine(Application.dataPath, "StreamingAssets"), "*_*").Length, ctr.m_iResCount);
        string[] arrPath = Files("path_", "*.txt");
        Assert.NotEmpty(arrPath);
        foreach (string sFile in arrPath)
        {
            List<PathPointItem> liPath = AssetsLoadCtr.s_dtyPaths[Path.GetFileNameWithoutExtension(sFile)];
            Assert.True(liPath.Count(OnScreen) >= 3, sFile);
            Assert.False(OnScreen(liPath[0]) || OnScreen(liPath[liPath.Count - 1]), sFile);
        }
        string[] arrShape = Files("textasset_", "shape_*.txt");
        Assert.NotEmpty(arrShape);
        foreach (string sFile in arrShape)
        {
            Shape shape = AssetsLoadCtr.s_dtyShape[int.Parse(Path.GetFileNameWithoutExtension(sFile).Substring(6))];
            Assert.NotEmpty(shape.liShapePoint);
            foreach (ShapePoint point in shape.liShapePoint)
            {
                Assert.True(AssetsLoadCtr.s_dtyPaths.ContainsKey("4_" + point.iPathID), sFile + " path " + point.iPathID);
                Assert.True(AssetsLoadCtr.s_dtyFishPrefabs.ContainsKey("Fish" + point.iType), sFile + " fish " + point.iType);
            }
        }
        foreach (string sFile in Files("prefabfish_", "Fish*.prefab"))
        {
            string sName = Path.GetFileNameWithoutExtension(sFile), sType = sName.Substring(4);
            Assert.True(AssetsLoadCtr.s_dtyFishPrefabs.ContainsKey(sName), sName);
            Assert.True(AssetsLoadCtr.s_dtyFishPrice.ContainsKey("BirdPrice" + sType), sName);
            Assert.True(AssetsLoadCtr.s_dtyFishName.ContainsKey(sType), sName);
        }
        Assert.Equal("+0123456789", string.Concat(AssetsLoadCtr.s_dtyGoldNumSp.Keys.OrderBy(k => k, StringComparer.Ordinal)));
    }

    private static void RunFramesUntil(Func<bool> done)
    {
        DateTime dtEnd = DateTime.Now.AddSeconds(20);
        while (!done())
        {
            Assert.True(DateTime.Now < dtEnd, "timed out");
            EngineHost.RunFrame();
            Thread.Sleep(10);
        }
    }
}

/// <summary>
/// The loading scene between the hall logon and the hall, in the player.
/// </summary>
[Collection("Server")]
public class LoadingSceneTests
{
    public LoadingSceneTests(ServerFixture fixture)
    {
    }

    /// <summary>
    /// After a WeChat sign-in the loading scene shows its number climbing while the bundles load,
    /// the hall follows, and the prefs, the resource list and the prop catalogue are saved.
    /// </summary>
    [Fact]
    public void LogonGoesThroughTheLoadingSceneToTheHall()
    {
        using (PlayerSession player = PlayerSession.AtLogin("0"))
        {
            player.Command("click UILogin/LoginBtns/BtnWXLogin");
            player.WaitFor("^Loading scene 2$");
            List<int> liShown = new List<int>();
            DateTime dtEnd = DateTime.Now.AddSeconds(30);
            while (!player.Output.Contains("Loading scene 3") && DateTime.Now < dtEnd)
            {
                Match m = Regex.Match(player.Show("UILoad/PanelPlazaLoad/PanelLoadingText/TextProgress"), @"text=(\d+)\}");
                if (m.Success)
                {
                    liShown.Add(int.Parse(m.Groups[1].Value));
                }
            }
            player.WaitFor("^Loading scene 3$");
            Assert.True(liShown.Distinct().Count() >= 3, string.Join(",", liShown));
            Assert.Equal(liShown.OrderBy(n => n), liShown);

            dtEnd = DateTime.Now.AddSeconds(10);
            while (!File.Exists(Path.Combine(player.DataPath, "Local_2")) && DateTime.Now < dtEnd)
            {
                Thread.Sleep(100);
            }
            foreach (string sFile in new[] { "Local_0", "Local_1", "Local_2" })
            {
                Assert.True(File.Exists(Path.Combine(player.DataPath, sFile)), sFile);
            }
        }
    }
}
