using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host joins it: its scenes, its commands and the player loop, against the
/// stand-in server, which it starts once on a free port.
/// </summary>
public static class Game
{
    private const float FrameTime = 0.05f;
    private static int users;

    static Game()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "server"))) root = Path.GetDirectoryName(root);
        var server = Process.Start(new ProcessStartInfo("node", "server.js")
        {
            WorkingDirectory = Path.Combine(root, "stubs", "server"),
            Environment = { ["PORT"] = port.ToString() },
            RedirectStandardOutput = true,
        });
        server.OutputDataReceived += (_, _) => { };
        server.BeginOutputReadLine();
        AppDomain.CurrentDomain.ProcessExit += (_, _) => server.Kill();
        Environment.SetEnvironmentVariable("GAME_SERVER", $"http://127.0.0.1:{port}");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        while (true)
        {
            try
            {
                new TcpClient().Connect(IPAddress.Loopback, port);
                break;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        Scenes.Register();
    }

    public static GameDataServices Data => GameDataServices.Instance;
    public static string Scene => SceneManager.GetActiveScene().name;

    public static string Run(string command) => Program.Run(command);

    public static T Get<T>(string path) => Program.Find(path).GetComponent<T>();

    public static bool Exists(string path) => Program.Run("show " + path).StartsWith(path.Split('/')[^1].Split('[')[0]);

    /// <summary>Lets the game run for that many seconds of game time.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameTime) Program.Frame(FrameTime);
    }

    /// <summary>Runs frames until the condition holds; the server answers in real time.</summary>
    public static void Until(Func<bool> condition, string what)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out waiting for " + what);
            Program.Frame(FrameTime);
            Thread.Sleep(5);
        }
    }

    /// <summary>Runs frames for that much real time, for answers that change nothing.</summary>
    public static void Settle(double seconds)
    {
        var clock = Stopwatch.StartNew();
        Until(() => clock.Elapsed.TotalSeconds > seconds, "the time to pass");
    }

    public static void Load(string scene)
    {
        if (Scene == null && scene != "SplashScene") Load("SplashScene");
        SceneManager.LoadScene(scene);
        Until(() => Scene == scene, scene);
        Wait(0.1f);
    }

    /// <summary>From the splash to the lobby, through the Google login (a new player unless one is named).</summary>
    public static string Home(string email = null)
    {
        Load("LoginScene");
        email ??= $"player{++users}.{Environment.ProcessId}@example.com";
        Environment.SetEnvironmentVariable("GOOGLE_SIGNIN_EMAIL", email);
        Run("call LoginSceneController LoginGoogle");
        Until(() => Scene == "HomeScene", "the lobby");
        Wait(0.1f);
        return email;
    }

    /// <summary>From the lobby onto the gameplay table.</summary>
    public static void Play()
    {
        Run("click HomeController/playBtn");
        Until(() => Scene == "GameplayScene", "the table");
        Wait(0.1f);
    }

    /// <summary>A new player's first table.</summary>
    public static void Table()
    {
        Home();
        Play();
    }
}
