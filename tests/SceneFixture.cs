// Shared test helper: loads the scene through the start, as the player would, and steps frames
// with given times (no real waiting).
using System;
using System.IO;
using UnityEngine;

public static class Scene
{
    /// <summary>A fresh scene: empties the engine, points persistentDataPath at a new temp folder,
    /// then GameStart.Load(). Returns the root "Scene".</summary>
    public static GameObject Load()
    {
        Engine.Reset();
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
