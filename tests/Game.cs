using System;
using System.IO;
using Xunit;

// The game keeps singletons and static engine state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One play of the start (example/): a fresh save folder, a fixed random seed, scene 0 built by the start's own
/// builder, and commands typed as a player types them.
/// </summary>
public sealed class Game : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "subgame-test-" + Guid.NewGuid().ToString("N"));

    public Game(int seed = 1)
    {
        UnityHost.Engine.DataPath = saveDir;
        UnityHost.Billing.Paid = false;
        UnityEngine.Random.InitState(seed);
        Program.Start();
    }

    /// <summary>Runs the command lines and returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += Program.Run(line);
        }
        Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>The value of a `name: value` line of `show`, or null when it is not shown.</summary>
    public string Shown(string name)
    {
        foreach (string line in Program.Show().Split('\n'))
        {
            if (line.StartsWith(name + ": "))
            {
                return line.Substring(name.Length + 2);
            }
        }
        return null;
    }

    /// <summary>Closes the program and starts it again on the same save.</summary>
    public void Restart()
    {
        Program.Start();
    }

    public void Dispose()
    {
        UnityHost.Billing.Paid = false;
        UnityHost.RewardedVideo.ClosedEarly = false;
        UnityHost.Engine.Reset();
        try
        {
            Directory.Delete(saveDir, true);
        }
        catch (IOException)
        {
        }
    }
}
