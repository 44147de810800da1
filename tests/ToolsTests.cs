using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor's path and formation tools, run from the player standing in for the editor (tools scenes,
/// `menu` for [ContextMenu] items). Files go to the session's working folder, deleted on Dispose.
/// </summary>
public class ToolsTests
{
    /// <summary>
    /// GetShapePos exports the groups of YuZhenMsg as a formation file, and the game's Shape reads it back:
    /// pixel offsets from the reference point (y down), the group's fish type, path, rising delays, layer.
    /// </summary>
    [Fact]
    public void ExportedFormationLoadsBackThroughShape()
    {
        using (PlayerSession player = new PlayerSession(("PLAYER_SCENE", "tools")))
        {
            Directory.CreateDirectory(Path.Combine(player.DataPath, "Path", "Shape"));
            player.Command("scene toolsshape");
            player.WaitFor("Path/Shape/shape_9.txt$");
            player.Command("wait 0.2");
            Shape shape = new Shape(9, File.ReadAllText(Path.Combine(player.DataPath, "Path", "Shape", "shape_9.txt")));
            Assert.Equal(25f, shape.fSceneDuration);
            Assert.Equal(5, shape.liShapePoint.Count);
            ShapePoint first = shape.liShapePoint[0];
            Assert.Equal((0f, -40f, 1, 0, 0f, 1), (first.v3PosPix.x, first.v3PosPix.y, first.iType, first.iPathID, first.fDelay, first.iLayer));
            Assert.Equal(1f, shape.liShapePoint[2].fDelay);
            ShapePoint last = shape.liShapePoint[4];
            Assert.Equal((0f, 6, 1, 3f, 2), (last.v3PosPix.x, last.iType, last.iPathID, last.fDelay, last.iLayer));
        }
    }

    /// <summary>
    /// RE_getroute follows its splineMove's waypoints (started by PathCreator) and writes the client and
    /// server path files; ReadTextAsset.ReadPath reads the client file back onto the waypoints.
    /// </summary>
    [Fact]
    public void SplineRouteLoadsBackThroughReadPath()
    {
        using (PlayerSession player = new PlayerSession(("PLAYER_SCENE", "tools")))
        {
            player.Command("menu Paths PathCreator Create");
            player.WaitFor("PathCreator-> routes written:1");
            string client = File.ReadAllText(Path.Combine(player.DataPath, "Path", "Client", "4_5.txt"));
            Assert.Equal(client, File.ReadAllText(Path.Combine(player.DataPath, "Path", "Server", "path", "scene", "5.dat")));
            List<PathPointItem> path = ReadTextAsset.ReadPath(client);
            AssertNear(-10, 20, path[0], 10);       // the first sample is a fixed step (0.065 s) and a frame along
            Assert.Contains(path, p => System.Math.Abs(p.v3Point.x - 64) < 3 && System.Math.Abs(p.v3Point.y - 50) < 3);     // within half a step
            AssertNear(138, 20, path[path.Count - 1], 8);        // the last sample: within a step or so of the end, as frames fall
        }
    }

    /// <summary>
    /// GetRouteByPoint records its object moved by CurveByPoint through the points; ReadPath reads the
    /// client file back from the first to the last point.
    /// </summary>
    [Fact]
    public void CurveRouteLoadsBackThroughReadPath()
    {
        using (PlayerSession player = new PlayerSession(("PLAYER_SCENE", "tools")))
        {
            player.Command("menu Route/7 CurveByPoint StartRun");
            player.WaitFor("CurveByPoint-> route written:7");
            List<PathPointItem> path = ReadTextAsset.ReadPath(File.ReadAllText(Path.Combine(player.DataPath, "Path", "Client", "0_7.txt")));
            Assert.True(path.Count > 20);
            AssertNear(-10, 40, path[0], 10);       // the first sample is a fixed step (0.065 s) and a frame along
            AssertNear(140, 40, path[path.Count - 1]);
            Assert.True(File.Exists(Path.Combine(player.DataPath, "Path", "Server", "path", "small", "7.dat")));
        }
    }

    /// <summary>
    /// SceneLook spawns the fish of a loaded formation (shape 1: five pairs of types 1 and 2) as copies of
    /// the models, each moving along its path.
    /// </summary>
    [Fact]
    public void PreviewShowsTheFishOfAFormation()
    {
        using (PlayerSession player = new PlayerSession(("PLAYER_SCENE", "tools")))
        {
            player.Command("wait 1");
            player.Command("menu LoadPath LoadPath Load");
            player.WaitFor(@"LoadPath-> paths:12,shapes:3");
            player.Command("scene toolslook");
            player.WaitFor("Start==>ShapeID:1,Duration:30");
            string shown = "";
            for (int i = 0; i < 20 && Regex.Matches(shown, "SceneLookFish").Count < 10; i++)
            {
                player.Command("wait 0.5");
                shown = player.Command("show Look/Fishes");
            }
            Assert.Equal(5, Regex.Matches(shown, @"Fish1\(Clone\) : SceneLookFish").Count);
            Assert.Equal(5, Regex.Matches(shown, @"Fish2\(Clone\) : SceneLookFish").Count);
        }
    }

    /// <summary>
    /// ReName names the children from startID in sibling order when loaded (as in the editor);
    /// PixAndReName's Deploy names them from startID and sets each zpix further back.
    /// </summary>
    [Fact]
    public void RenameToolsRenameTheChildren()
    {
        using (PlayerSession player = new PlayerSession(("PLAYER_SCENE", "tools")))
        {
            player.Command("wait 0.2");
            string shown = player.Command("show Rename");
            Assert.Equal(new[] { "Rename : ReName", "  5", "  6", "  7" }, shown.Split('\n').Where(l => l.Length > 0));
            player.Command("menu Pix PixAndReName Deploy");
            Assert.Equal(new[] { "Pix : Transform{localPosition=(0.0, 0.0, 0.0)} PixAndReName", "  1 : Transform{localPosition=(0.0, 0.0, 0.0)}",
                "  2 : Transform{localPosition=(0.0, 0.0, -0.5)}", "  3 : Transform{localPosition=(0.0, 0.0, -1.0)}" },
                player.Command("show -p Pix").Split('\n').Where(l => l.Length > 0));
        }
    }

    /// <summary>
    /// DrawPath's line starts at the first point and ends at the last; with no points it draws
    /// nothing and throws nothing.
    /// </summary>
    [Fact]
    public void DrawPathRunsItsLineFromTheFirstPointToTheLast()
    {
        EngineHost.Init(Path.Combine(Path.GetTempPath(), "data-" + System.Guid.NewGuid().ToString("N")), RuntimePlatform.WindowsEditor);
        List<string> liErrors = new List<string>();
        LogCallback onLog = (condition, stack, type) => { if (type == LogType.Exception) liErrors.Add(condition); };
        Application.logMessageReceived += onLog;
        GameObject draw = new GameObject("Draw");
        foreach (Vector3 v3Point in new[] { new Vector3(0, 0, 0), new Vector3(30, 0, 0), new Vector3(30, 40, 0) })
        {
            Transform point = new GameObject("p").transform;
            point.SetParent(draw.transform);
            point.position = v3Point;
        }
        draw.AddComponent<DrawPath>();
        new GameObject("Empty").AddComponent<DrawPath>();
        Application.logMessageReceived -= onLog;

        LineRenderer line = draw.GetComponent<LineRenderer>();
        Assert.True(Vector3.Distance(new Vector3(0, 0, 0), line.GetPosition(0)) < 0.01f, line.GetPosition(0).ToString());
        Assert.True(Vector3.Distance(new Vector3(30, 40, 0), line.GetPosition(60)) < 0.01f, line.GetPosition(60).ToString());
        Assert.Empty(liErrors);
    }

    static void AssertNear(float x, float y, PathPointItem point, float tolerance = 0.5f)
    {
        Assert.True(System.Math.Abs(point.v3Point.x - x) < tolerance && System.Math.Abs(point.v3Point.y - y) < tolerance,
            "expected near (" + x + ", " + y + "), got " + point.v3Point);
    }
}
