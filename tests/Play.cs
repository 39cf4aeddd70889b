using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Percent;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a fresh start of the game: its own data folder, the host's scenes, the log captured.</summary>
public abstract class Play : IDisposable
{
    /// <summary>Every outside address points at this one local listener (HOST is read once per process).</summary>
    protected static readonly Listener Server = new Listener();
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("PERCENT_HOST", Server.Url);
        Environment.SetEnvironmentVariable("RECEIPT_URL", Server.Url + "/v3/receipt/validation");
        Server.Clear();
        Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
        Environment.SetEnvironmentVariable("PERCENT_REGION", null);
        Console.SetOut(log);
        Restart();
    }

    /// <summary>Quits and starts the app again, as a new run: static state goes back to its launch values.</summary>
    protected void Restart()
    {
        EngineHost.Reset();
        Static(typeof(SceneManager), "isDataLoad", false);
        Static(typeof(CrossPromotion), "lastInterstitial", float.NegativeInfinity);
        DataManager.Data = null;
        SoundProperty.isActive = true;
        Social.Active = new UnityEngine.SocialPlatforms.SignedOut();
        Scenes.Register();
    }

    static void Static(Type type, string field, object value) =>
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

    protected void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        EngineHost.Run(0.04f);
    }

    /// <summary>The Game scene after its intro: the first ball is in the cannon.</summary>
    protected GameManager StartGame()
    {
        Load("Title");
        Do("tap SceneManager PlayTitleGameStartAnimation");
        Do("wait 1.8");
        return GameManager.Instance;
    }

    protected void Do(string command) => Program.Run(command);
    protected string Log => log.ToString();
    protected static GameObject Find(string name) => EngineHost.Shown<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    protected static T[] All<T>() => EngineHost.Shown<T>().ToArray();

    /// <summary>Writes saved data before a launch.</summary>
    protected void Save(Action<Data> change)
    {
        var data = new Data();
        change(data);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "data.json"), JsonUtility.ToJson(data));
    }

    protected Data Saved() => JsonUtility.FromJson<Data>(File.ReadAllText(Path.Combine(dir, "data.json")));

    /// <summary>Runs frames until the condition holds (requests answer on other threads), at about real
    /// time, so that the game's request time-outs give a slow local answer as long as they mean to.</summary>
    protected static void Until(Func<bool> condition)
    {
        var end = DateTime.UtcNow.AddSeconds(10);
        while (!condition() && DateTime.UtcNow < end) { EngineHost.Frame(); Thread.Sleep(20); }
        Assert.True(condition());
    }

    /// <summary>Fires the ball in the cannon with the given drag (screen pixels, downwards).</summary>
    protected void Fire(float dx, float dy) => Do($"drag 540 600 {540 + dx} {600 - dy}");

    protected static Ball TheBall => All<Ball>().Single();

    /// <summary>Puts the fired ball at a place in the box with a velocity.</summary>
    protected static void Throw(float x, float y, float vx, float vy)
    {
        TheBall.transform.position = new Vector3(x, y, 0);
        TheBall.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
    }

    protected static Data.CircleData SavedCircle(float x, float y, float scale, int count)
    {
        var c = (Data.CircleData)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Data.CircleData));
        c.Position = new Vector3(x, y, 0);
        c.Scale = new Vector3(scale, scale, 1);
        c.Count = count;
        c.color = Color.red;
        c.Rotation = Quaternion.identity;
        return c;
    }

    /// <summary>A saved game in progress with these circles.</summary>
    protected void SaveGame(int score, int circleCount, params Data.CircleData[] circles) => Save(d =>
    {
        d.isInGame = true;
        d.ShowTutorial = true;
        d.Score = score;
        d.CircleCount = circleCount;
        d.Circles.AddRange(circles);
    });

    public void Dispose()
    {
        Console.SetOut(console);
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }
}

/// <summary>A local HTTP listener that records each request and answers with the given text.</summary>
public sealed class Listener : IDisposable
{
    readonly HttpListener http = new HttpListener();
    public readonly List<(string method, string url, string body)> Requests = new List<(string, string, string)>();
    public string Answer = "";
    public string Url { get; }

    public Listener()
    {
        int port = new System.Random().Next(20000, 60000);
        Url = $"http://127.0.0.1:{port}";
        http.Prefixes.Add(Url + "/");
        http.Start();
        new Thread(() =>
        {
            while (http.IsListening)
            {
                try
                {
                    var context = http.GetContext();
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    lock (Requests) Requests.Add((context.Request.HttpMethod, context.Request.RawUrl, body));
                    using (var writer = new StreamWriter(context.Response.OutputStream)) writer.Write(Answer);
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }
        }) { IsBackground = true }.Start();
    }

    public string[] Urls { get { lock (Requests) return Requests.Select(r => r.url).ToArray(); } }
    public void Clear() { lock (Requests) Requests.Clear(); Answer = ""; }
    public void Dispose() => http.Close();
}
