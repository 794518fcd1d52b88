using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
    private TcpListener silent;

    protected SceneTests()
    {
        Online(false);
    }

    protected string Url { get { return server.Urls.First(); } }

    protected void Online(bool online)
    {
        WebRequest.DefaultWebProxy = new WebProxy(online ? Url : "http://127.0.0.1:1");
    }

    /// <summary>The connection checks go through a proxy that takes each request and never answers.</summary>
    protected void Stalled()
    {
        silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
    }

    protected static void Play(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 30f); frame++)
            Engine.Frame(1f / 30f);
    }

    /// <summary>
    /// Runs frames until done holds, for at most seconds of game time; each frame lets a millisecond
    /// pass, for the connection checks that run off the main thread.
    /// </summary>
    protected static void PlayUntil(Func<bool> done, float seconds = 30f)
    {
        for (int frame = 0; frame < seconds * 30f && !done(); frame++)
        {
            Engine.Frame(1f / 30f);
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    protected static T Get<T>() where T : class
    {
        return Scenes.Find<T>();
    }

    public void Dispose()
    {
        server.StopAsync().GetAwaiter().GetResult();
        silent?.Stop();
    }
}
