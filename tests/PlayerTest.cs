/*
 * Base of the tests: each test gets a fresh engine, a fresh data folder and GameManager.getInstance
 * cleared, and ends with no exception printed from a script.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayerTest : IDisposable {
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Host host;

    // Starts the player at a scene, as `dotnet run --project stubs/Player -- scene` does.
    protected Host Start(int scene = 0) {
        host = new Host(data);
        host.Start(scene);
        return host;
    }

    // Player commands, each of which must answer nothing.
    protected void Run(params string[] commands) {
        foreach (string c in commands) {
            Assert.Equal("", host.Run(c));
        }
    }

    protected GameObject Find(string name) {
        return host.Find(name);
    }

    protected T Get<T>(string name) {
        return host.Find(name).GetComponent<T>();
    }

    protected string Text(string name) {
        return Get<TMPro.TextMeshPro>(name).text;
    }

    protected bool Active(string name) {
        foreach (GameObject g in Engine.SceneObjects()) {
            if (g.name == name && g.activeInHierarchy) {
                return true;
            }
        }
        return false;
    }

    public void Dispose() {
        Assert.Empty(Engine.errors);
        if (Directory.Exists(data)) {
            Directory.Delete(data, true);
        }
    }
}
