using System;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a level's scene in the engine stand-in beside a server stand-in on loopback. Offline, the
/// connection checks go through a proxy that refuses; online, through the server stand-in.
/// </summary>
public abstract class SceneTests : IDisposable
{
    protected readonly WebApplication server = GameServer.Start(0);

    protected SceneTests()
    {
        Online(false);
    }

    protected string Url { get { return server.Urls.First(); } }

    protected void Online(bool online)
    {
        WebRequest.DefaultWebProxy = new WebProxy(online ? Url : "http://127.0.0.1:1");
    }

    protected static void Play(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 30f); frame++)
            Engine.Frame(1f / 30f);
    }

    /// <summary>Runs frames until done holds, for at most seconds of game time.</summary>
    protected static void PlayUntil(Func<bool> done, float seconds = 30f)
    {
        for (int frame = 0; frame < seconds * 30f && !done(); frame++)
            Engine.Frame(1f / 30f);
        Assert.True(done());
    }

    protected static T Get<T>() where T : class
    {
        return Scenes.Find<T>();
    }

    public void Dispose()
    {
        server.StopAsync().GetAwaiter().GetResult();
    }
}
