using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with no objects, a save file of its own and the game's shared
/// flags cleared, as when the game starts.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        Host.Reset();
        Host.rethrow = true;
        dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dataPath, "Resources"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "SaveData.txt"), SaveFile);
        Application.dataPath = dataPath;
        foreach (string flag in new[] { "paused", "cinimaticPause", "slowmo", "slowermo" })
            typeof(Util).GetField(flag, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }

    protected string SaveFile { get { return Path.Combine(dataPath, "Resources", "SaveData.txt"); } }

    /// <summary>A new object in the scene, with the given scripts added in order.</summary>
    protected static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = position;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>The object named "Sound" with one looping clip, named after its group, for each music group.</summary>
    protected static Sound MakeSound(params Music[] groups)
    {
        var sound = Make("Sound", Vector3.zero).AddComponent<Sound>();
        foreach (Music group in groups)
        {
            sound.bgmClips.Add(new AudioClip(group.ToString(), 60));
            sound.bgmVolumes.Add(1);
            sound.loop.Add(true);
            sound.musicGroups.Add(group);
        }
        return sound;
    }

    protected static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
