using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts clean, launches the example's scene and plays it through the host's input lines.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    TcpListener server;

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Billing.Clear();
        // Nothing listens there: the remote config fetch fails unless a test serves a config.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
    }

    public void Dispose() => server?.Stop();

    protected static void Launch(RuntimePlatform platform = RuntimePlatform.LinuxEditor, Action<ConsoleBuildSetting> settings = null)
    {
        Engine.Launch();
        Application.platform = platform;
        settings?.Invoke(Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting"));
        Scene.Build();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Do(line);
    }

    protected static GameObject Obj(string name) => Scene.objects[name];

    protected static void Subscribe() => InAppPurchase.Instance.IsPurchaseSubscription.Value = true;

    protected string Output => output.ToString();

    protected int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;

    /// <summary>The config server, on a free loopback port, holding this config for the settings' game, type "a".</summary>
    protected void Serve(string info)
    {
        server?.Stop();
        var data = Path.GetTempFileName();
        File.WriteAllText(data, "{\"YOUR_GAME_ID\":{\"a\":" + info + "}}");
        server = new TcpListener(IPAddress.Loopback, 0);
        _ = ConfigServer.Serve(server, data);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
    }

    /// <summary>Runs frames, in real time as well, until the condition holds (the remote config has come, say).</summary>
    protected static void RunUntil(Func<bool> condition)
    {
        for (var end = DateTime.Now.AddSeconds(10); !condition() && DateTime.Now < end; Thread.Sleep(5)) Engine.Frame();
        Assert.True(condition());
    }
}
