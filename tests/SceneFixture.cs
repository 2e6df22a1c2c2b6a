// Shared test helper: loads the scene through the start, as the player would, and steps frames
// with given times (no real waiting).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Scene
{
    /// <summary>Before any test: the settings' servers become a loopback port that nothing listens on,
    /// so a scene that no test serves connects nowhere; a test that serves them sets its own.</summary>
    [ModuleInitializer]
    internal static void NoServers()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        GameConfig.ServerHost = "127.0.0.1";
        GameConfig.ServerPort = port;
        GameConfig.WebUrl = "http://127.0.0.1:" + port + "/";
        GameConfig.URL_Daytask = GameConfig.WebUrl + "daytask.php";
        GameConfig.URL_GameAdPic = GameConfig.WebUrl + "adpic/{0}/{1}";
    }

    /// <summary>A fresh scene: empties the engine, forgets the game's Self singletons and static
    /// event handlers (a process keeps them from the last test), points persistentDataPath at a new
    /// temp folder, then GameStart.Load(). Returns the root "Scene".</summary>
    public static GameObject Load()
    {
        Engine.Reset();
        foreach (Type t in typeof(GameStart).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition
                    && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    f.SetValue(null, null);
        string dir = Path.Combine(Path.GetTempPath(), "mahjong-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        return GameStart.Load();
    }

    /// <summary>Runs frames for <paramref name="seconds"/> of game time at <paramref name="fps"/> frames a second.</summary>
    public static void Step(float seconds, int fps = 50)
    {
        int n = Math.Max(1, (int)Math.Round(seconds * fps));
        for (int i = 0; i < n; i++) Engine.Step(1f / fps);
    }
}
