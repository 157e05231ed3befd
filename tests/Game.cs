/*
 * Runs a loopback HTTP server whose answers come from the replaceable Feed function, and points
 * HttpClient's default proxy at it so the game's web requests land there. Launch wipes the saved
 * prefs and resets every writable static field in the game's assembly before starting Player; Play
 * then loads a level on top of that. The other helpers wrap Player and Engine calls by hierarchy
 * path, or read tiles, slots, hints and elements from InGameController.Instance.currentLevel, so
 * they need a level scene loaded first. Pref keys use the isPassed/isOpen format built at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the start's own scenes and commands.</summary>
public static class Game
{
    /// <summary>What the feed's host answers, served on this machine through a proxy setting.</summary>
    public static Func<string, (int status, string body)> Feed = url => (404, "");

    static Game()
    {
        // Port 0 lets the OS pick a free port, and the chosen port is read back from LocalEndpoint
        // to build the proxy address.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // With the default proxy set here, a request that uses it arrives at this listener with
        // the full URL in its request line, and Feed matches on that URL.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        new Thread(() =>
        {
            // Serves one connection at a time in an endless loop. The thread is a background
            // thread, so it does not keep the test process alive.
            while (true)
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream);
                    var url = reader.ReadLine().Split(' ')[1];
                    // Skips the headers up to the blank line that ends them; any request body is
                    // not read.
                    while (reader.ReadLine() != "") { }
                    var (status, body) = Feed(url);
                    var bytes = Encoding.UTF8.GetBytes(body);
                    // Content-Length counts UTF-8 bytes rather than characters, so a non-ASCII
                    // body is still framed correctly. Connection: close matches the
                    // one-response-per-connection loop.
                    var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} X\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
                    stream.Write(head.Concat(bytes).ToArray());
                }
        }) { IsBackground = true }.Start();
    }

    /// <summary>A fresh launch: new PlayerPrefs (set up by prefs), the game's statics as at a
    /// program start, then the start's menu.</summary>
    public static void Launch(Action prefs = null, bool keepPrefs = false)
    {
        // Every launch shares one prefs file in the temp folder. Deleting it makes a first run,
        // while keepPrefs carries the last launch's values over, as a relaunch of the game would.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-test.json");
        if (!keepPrefs) File.Delete(PlayerPrefs.path);
        // Every static field that is neither readonly nor const, in each type without '<' in its
        // name, is set to its type's default (0, false or null). This way values such as
        // GameController.coins start over for each test.
        foreach (var f in typeof(GameController).Assembly.GetTypes().Where(t => !t.Name.Contains('<'))
                     .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(f => !f.IsInitOnly && !f.IsLiteral))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        // Rewarded ads start out ready, and a test can turn them off after launching.
        AdNetwork.Ads.SetRewardedReady(true);
        Engine.Reset();
        // prefs runs after the reset and before Player.Start, so any saved prefs or statics it
        // sets are what the start sees.
        prefs?.Invoke();
        Player.Start();
    }

    /// <summary>Launches and plays a level through GameController.LoadLevel, as a level button does.</summary>
    public static void Play(int mode, string world, int level, Action prefs = null)
    {
        Launch(prefs);
        GameController.LoadLevel(mode, world, level);
        // Gives the loaded level a second to run before the test acts on it.
        Wait(1);
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }
    public static GameObject Find(string path) { return Player.Find(path); }
    /// <summary>
    /// A path that finds nothing counts as inactive.
    /// </summary>
    public static bool Active(string path) { return Find(path) != null && Find(path).activeInHierarchy; }
    public static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    /// <summary>
    /// Player.Tap returns a status string. Anything other than "Tapped &lt;path&gt;", such as a
    /// "not interactable" answer, fails the test here.
    /// </summary>
    public static void Tap(string path) { Assert.Equal("Tapped " + path, Player.Tap(path)); }
    public static void Tap(Component c) { Tap(Player.PathOf(c.gameObject)); }
    public static void Drag(Component from, Component to) { Player.Drag(Player.PathOf(from.gameObject), Player.PathOf(to.gameObject)); }
    public static bool Logged(string line) { return Engine.log.Contains(line); }
    /// <summary>
    /// A key that was never saved reads as 0.
    /// </summary>
    public static int Pref(string key) { return PlayerPrefs.GetInt(key, 0); }

    public static GameObject CurrentLevel { get { return InGameController.Instance.currentLevel; } }
    /// <summary>
    /// Ordered by id, so Tiles[0] has the lowest id regardless of where the tile sits in the
    /// hierarchy.
    /// </summary>
    public static SequenceElementScript[] Tiles { get { return CurrentLevel.GetComponentsInChildren<SequenceElementScript>().OrderBy(t => t.id).ToArray(); } }
    public static SequenceContainer Slot(int id)
    {
        // Looks only among the slots under the level's TargetPlaces child. First throws if no slot
        // needs that id.
        return CurrentLevel.transform.Find("TargetPlaces").GetComponentsInChildren<SequenceContainer>().First(s => s.neededId == id);
    }

    /// <summary>Drags each movable tile, in id order, onto the slot that needs its id.</summary>
    public static void SolveSequence()
    {
        // Static tiles are skipped. The 0.3 s wait after each drag comes before the next drag
        // starts.
        foreach (var tile in Tiles.Where(t => !t.isStatic))
        {
            Drag(tile, Slot(tile.id));
            Wait(0.3f);
        }
    }

    public static int[] Hints
    {
        get
        {
            // Reads InfluenceLevelScript's non-public currentLevel field by reflection. Its Hints
            // are child indices under TargetPlaces, as Element expects.
            var level = typeof(InfluenceLevelScript).GetField("currentLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CurrentLevel.GetComponent<InfluenceLevelScript>());
            return ((InfluenceLevel)level).Hints;
        }
    }
    public static InfluenceElement Element(int place) { return CurrentLevel.transform.Find("TargetPlaces").GetChild(place).GetComponent<InfluenceElement>(); }

    /// <summary>Taps each hinted element once, which lights them all.</summary>
    public static void SolveInfluence()
    {
        // One tap per hint, in hint order, with no wait between taps.
        foreach (var place in Hints) Tap(Element(place));
    }

    /// <summary>
    /// For example, Passed(0, "World 1", 2) gives "isPassed0/World 1/2", and Open builds the
    /// matching "isOpen" key.
    /// </summary>
    public static string Passed(int mode, string world, int level) { return string.Format("isPassed{0}/{1}/{2}", mode, world, level); }
    public static string Open(int mode, string world, int level) { return string.Format("isOpen{0}/{1}/{2}", mode, world, level); }
}
