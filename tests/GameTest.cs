using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's API is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a fresh game through the host, types its commands and reads what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log { get { return log.ToString(); } }

    protected static void Start(string scene = null, string device = "PC")
    {
        Host.Start(scene, device);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    protected static FlashMovieClip Clip(string name)
    {
        return GameObject.Find(name).GetComponent<FlashMovieClip>();
    }
}
