// Starts the host afresh for a test: a new engine, empty PlayerPrefs (or the given file) and no
// record left from another test. The engine is one per process, so tests run one at a time.
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Play
    {
        public static GameHost Start(string scene, string prefsFile = null)
        {
            var host = new GameHost();
            host.Start(scene, prefsFile);
            return host;
        }

        /// <summary>The engine logged no exception from the game's scripts.</summary>
        public static void NoErrors() => Assert.Empty(Engine.errors);
    }
}
