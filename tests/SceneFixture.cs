// Shared test helper: loads the scene through the start, as the player would, and steps frames
// with given times (no real waiting).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Scene
{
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
