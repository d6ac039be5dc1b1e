using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as `dotnet run --project example` does, with its own save folder.
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "stickman-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        Scenes.Boot();
    }

    // A second start of the game on the same saves.
    protected void Restart()
    {
        Scenes.Boot();
    }

    protected string Do(params string[] lines)
    {
        return string.Join("\n", lines.Select(Commands.Run));
    }

    protected static T Find<T>() where T : Component
    {
        return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public void Dispose()
    {
        if (Directory.Exists(saveDir))
            Directory.Delete(saveDir, true);
    }
}
