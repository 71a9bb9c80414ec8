// Each test starts a fresh game in the example's Menu and plays it with the example's commands.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can restore the real error stream after each test.
    /// </summary>
    readonly TextWriter stderr = Console.Error;
    /// <summary>
    /// Collects what is written to Console.Error during a test, for asserts on warnings.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetError(log);
        Game.Start();
    }

    public void Dispose() { Console.SetError(stderr); }

    protected static string Do(params string[] commands)
    {
        // Runs the commands in order through Game.Command, drops empty outputs and joins the rest
        // with newlines.
        return string.Join("\n", commands.Select(Game.Command).Where(output => output.Length > 0));
    }

    protected static void Solo() { Do("click Button_solo", "wait 2"); }

    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static int Count(string name) { return Host.Objects.Count(g => g.name == name); }
    protected static string TextOf(string name) { return Find(name).GetComponentInChildren<Text>().text; }
    /// <summary>
    /// Looked up afresh on each use, so after a scene reload it reaches the new Player.
    /// </summary>
    protected static PlayerScript Player { get { return Find("Player").GetComponent<PlayerScript>(); } }
    protected static float Bar { get { return Find("bar").GetComponent<Image>().fillAmount; } }

    protected static void Teleport(float x, float y) { Find("Player").transform.position = new Vector3(x, y, 0f); }

    protected static GameObject Spawn(string prefab, float dx = 0f, float dy = 0f)
    {
        // Offsets from the player's position on z = 0 and creates the object through
        // PhotonNetwork.Instantiate, unlike RoomTests' Masters.
        Vector3 at = Find("Player").transform.position;
        return PhotonNetwork.Instantiate(prefab, new Vector3(at.x + dx, at.y + dy, 0f), Quaternion.identity, 0);
    }
}
