using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share the app's static state (Application.Current, Game.Current, Stats.Current), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rummi.Tests
{
    static class TestData
    {
        /// <summary>
        /// Points the stand-in's data root at a fresh temporary folder before anything reads it.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTemporaryDataRoot()
        {
            var root = Path.Combine(Path.GetTempPath(), "rummi-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("WINRT_DATA_ROOT", root);
        }
    }
}
