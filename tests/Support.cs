using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared by the tests: a fresh engine, and the errors the game logged while a test ran.
static class Play
{
    public static readonly List<string> Errors = new List<string>();
    static bool hooked;

    public static void Fresh()
    {
        if (!hooked)
        {
            EngineHost.Log += (type, text) => { if (type == LogType.Error || type == LogType.Exception) Errors.Add(text); };
            hooked = true;
        }
        EngineHost.Reset();
        Errors.Clear();
    }
}
