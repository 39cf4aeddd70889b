using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: runs as the Android player, loads Title, runs frames and reads one command a line.
///   tap OBJECT METHOD [ARG]   a button press (ARG: a value, or the name of an object passed to the method)
///   drag X1 Y1 X2 Y2          mouse down at screen point 1, moved over some frames to point 2, up
///   key KEYCODE               one frame with that key pressed
///   wait SECONDS              runs game frames at a fixed step
///   show                      prints the scene, shown canvases, texts, images, circles and saved data
/// </summary>
public static class Program
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Main()
    {
        Scenes.Register();
        Application.platform = RuntimePlatform.Android;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        EngineHost.Run(2 * EngineHost.FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Run(line);
        }
        // Requests still on their way get a few seconds to arrive before the program ends.
        for (int i = 0; i < 500 && EngineHost.Requesting; i++) System.Threading.Thread.Sleep(10);
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], Invariant);
        try
        {
            switch (words[0])
            {
                case "tap" when words.Length >= 3: Tap(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                case "drag" when words.Length == 5: Drag(new Vector3(Number(1), Number(2)), new Vector3(Number(3), Number(4))); break;
                case "key" when words.Length == 2: EngineHost.Key(Enum.Parse<KeyCode>(words[1], true)); EngineHost.Frame(); break;
                case "wait" when words.Length == 2: EngineHost.Run(Number(1)); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad value in: " + line);
        }
    }

    static void Tap(string objectName, string method, string arg)
    {
        var target = EngineHost.Shown<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == objectName);
        if (target == null) { Console.WriteLine("no object shown named " + objectName); return; }
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            var m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null || m.GetParameters().Length != (arg == null ? 0 : 1)) continue;
            object value = arg == null ? null : Argument(m.GetParameters()[0].ParameterType, arg);
            try { m.Invoke(component, value == null ? null : new[] { value }); }
            catch (TargetInvocationException e) { Console.WriteLine("Error: " + e.InnerException); }
            EngineHost.Frame();
            return;
        }
        Console.WriteLine("no method " + method + (arg == null ? "()" : "(arg)") + " on " + objectName);
    }

    static object Argument(Type type, string arg)
    {
        if (type == typeof(string)) return arg;
        if (type.IsPrimitive) return Convert.ChangeType(arg, type, Invariant);
        var g = EngineHost.Objects.FirstOrDefault(o => o.name == arg) ?? throw new ArgumentException(arg);
        if (type == typeof(GameObject)) return g;
        var c = g.GetComponents<Component>().First(type.IsInstanceOfType);
        // A toggle passed to its own handler is the toggle being pressed.
        if (c is Toggle toggle) toggle.isOn = !toggle.isOn;
        return c;
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        EngineHost.Mouse(true, from);
        EngineHost.Frame();
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.Mouse(true, from + (to - from) * (i / 10f));
            EngineHost.Frame();
        }
        EngineHost.Mouse(false, to);
        EngineHost.Frame();
    }

    public static void Show()
    {
        Console.WriteLine($"scene {EngineHost.Scene} | time scale {Time.timeScale:0.##} | camera size {Camera.main?.orthographicSize:0.##} | banner {(MoPubAndroid.BannerShown ? "shown" : "hidden")}");
        var shown = EngineHost.Shown<Transform>().Select(t => t.gameObject).ToList();
        Console.WriteLine("canvases: " + string.Join(", ", shown.Where(g => g.GetComponent<Canvas>() is Canvas c ? c.enabled : g.name.StartsWith("Canvas")).Select(g => g.name)));
        foreach (var t in EngineHost.Shown<TextMeshProUGUI>().Where(t => t.enabled && t.text != ""))
            Console.WriteLine($"text {t.name}: {t.text.Replace("\n", " ")}");
        foreach (var i in EngineHost.Shown<Image>().Where(i => i.sprite != null))
            Console.WriteLine($"image {i.name}: {i.sprite.name}");
        Console.WriteLine("sprites shown: " + string.Join(", ", EngineHost.Shown<SpriteRenderer>()
            .Where(s => s.enabled && s.GetComponent<Circle>() == null && s.GetComponent<Ball>() == null).Select(s => s.name).Distinct()));
        foreach (var slider in EngineHost.Shown<Slider>())
            Console.WriteLine($"slider {slider.name}: {slider.value:0.###}");
        foreach (var ball in EngineHost.Shown<Ball>())
            Console.WriteLine($"ball at {ball.transform.position} velocity {ball.GetComponent<Rigidbody2D>().velocity}");
        foreach (var circle in EngineHost.Shown<Circle>())
            Console.WriteLine($"circle {circle.name}: count {circle.GetCount()} at {circle.transform.position} scale {circle.transform.localScale.x:0.###}");
        if (DataManager.Data != null) Console.WriteLine("data: " + JsonUtility.ToJson(DataManager.Data));
    }
}
