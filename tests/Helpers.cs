/*
 * Shared test plumbing: resetting the scene and saved progress, capturing console output, stepping
 * frames, and adding components to new objects. Tests share the static host, the saved progress
 * and Console.Out, which Output swaps, so the assembly attribute keeps them from running in
 * parallel.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    /// Clears the scene and the saved progress, so each test starts as a first launch.
    public static void Fresh()
    {
        Host.Unload();
        StaticData.Reset();
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so a throwing action does not leave later tests writing into
            // this buffer.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Frames(float seconds)
    {
        // Calls Host.Frame once per sixtieth of the span, so 1.6 seconds steps about 96 frames.
        for (float time = 0; time < seconds; time += 1f / 60)
            Host.Frame();
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        var gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.SetParent(parent.transform, false);
        return gameObject.AddComponent<T>();
    }
}
