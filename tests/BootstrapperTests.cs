/*
 * Tests the mod bootstrapper by building FISH_Data/Managed/Mods beside the test binaries and
 * calling Initialize three times. The test assembly copies itself in as mod.dll, so ModEntry
 * stands in for a mod whose static fields record loads or force a failure.
 */
using System;
using System.IO;
using Xunit;

namespace TunaCore.Tests
{
    public static class ModEntry
    {
        /// <summary>
        /// Static so the count carries across Initialize calls.
        /// </summary>
        public static int Loads;
        public static bool Throw;

        public static void Load()
        {
            if (Throw) throw new InvalidOperationException("mod failed");
            Loads++;
        }
    }

    public class BootstrapperTests
    {
        [Fact]
        public void LoadsModsAndLogsFailures()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "FISH_Data");
            string mods = Path.Combine(data, "Managed", "Mods");
            string log = Path.Combine(mods, "tuna_crash_log.txt");
            // Clears leftovers so the first Initialize runs with no data folder, and the assert
            // confirms it creates none.
            if (Directory.Exists(data)) Directory.Delete(data, true);

            Bootstrapper.Initialize();
            Assert.False(Directory.Exists(data));

            Directory.CreateDirectory(mods);
            File.Copy(typeof(ModEntry).Assembly.Location, Path.Combine(mods, "mod.dll"));
            // Deliberately invalid file whose load error must reach the crash log.
            File.WriteAllText(Path.Combine(mods, "broken.dll"), "not an assembly");
            Bootstrapper.Initialize();
            Assert.Equal(1, ModEntry.Loads);
            Assert.StartsWith($"Error loading {Path.Combine(mods, "broken.dll")}: ", File.ReadAllText(log));

            // Makes the already-copied mod throw, so Load's message is expected in the log.
            ModEntry.Throw = true;
            Bootstrapper.Initialize();
            Assert.Contains("mod.dll: mod failed\n", File.ReadAllText(log));
        }
    }
}
