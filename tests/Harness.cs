// Test harness: the sign-in stand-in in-process on a free loopback port, and Player's host driven line by line with output captured.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Player;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the sign-in server in-process once for the whole test run, then on each Start gives Player
/// a fresh temp folder, optionally seeded with a PlayerPrefs.json, and routes every HttpClient
/// through a proxy. Do, Show and Scene feed command lines to Host.Run and return whatever reached
/// Console meanwhile, so tests assert on log text. They act on the Host state that the latest Start
/// left. All state here is static and process-wide, including HttpClient.DefaultProxy and
/// Console.Out, which is why the assembly attribute turns off parallel tests.
/// </summary>
static class Harness
{
    static WebApplication app;
    static string dir;
    /// <summary>
    /// Base URL of the in-process server; tests point DefaultProxy back at it after pointing it
    /// elsewhere.
    /// </summary>
    public static string Server;

    public static string Start(bool gyro = false, bool server = true, string prefs = null)
    {
        if (app == null)
        {
            // Port 0 lets the OS pick a free port, and app.Urls then reports the real one.
            app = SignInServer.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().GetAwaiter().GetResult();
            Server = app.Urls.First();
        }
        // With server false, DeadPort yields a loopback port with nothing left listening, so
        // Player's requests fail to connect.
        HttpClient.DefaultProxy = new WebProxy(server ? Server : "http://127.0.0.1:" + DeadPort());
        if (dir != null)
        {
            Directory.Delete(dir, true);
        }
        else
        {
            // Hooked only on the first Start; it deletes whichever folder is current at exit,
            // since later Starts delete their predecessor.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(dir, true);
        }
        dir = Path.Combine(Path.GetTempPath(), "arcards-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs);
        }
        return Capture(() => Host.Start(dir, gyro));
    }

    // Starts Player without the server, seeds Random and loads a game scene straight away.
    public static string Scene(string name, bool gyro = false, int seed = 7)
    {
        Start(gyro, false);
        UnityEngine.Random.InitState(seed);
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        return Do("wait 0.1");
    }

    public static string Do(params string[] commandLines)
    {
        return Capture(() =>
        {
            foreach (var line in commandLines)
            {
                Host.Run(line);
            }
        });
    }

    public static string Show(string path)
    {
        return Do("show " + path).Trim();
    }

    /// <summary>
    /// Binds port 0 to learn a free port, then releases it at once.
    /// </summary>
    static int DeadPort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Capture(Action run)
    {
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try
        {
            run();
        }
        finally
        {
            // Restored in finally so a throwing run doesn't leave Console redirected; in that case
            // the output is lost.
            Console.SetOut(old);
        }
        return w.ToString();
    }
}
