using System;
using System.IO;
using System.Reflection;

namespace TunaCore
{
    public static class Bootstrapper
    {
        public static void Initialize()
        {
            string modsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FISH_Data", "Managed", "Mods");
            // Without the folder there is nothing to scan, so startup continues with no mods.
            if (!Directory.Exists(modsDir)) return;

            foreach (var dll in Directory.GetFiles(modsDir, "*.dll"))
            {
                try
                {
                    var asm = Assembly.LoadFrom(dll);
                    // GetType with a bare name only finds a type called ModEntry in the global
                    // namespace; failing that, ModEntry is matched in any namespace, else the library is
                    // skipped.
                    var modType = asm.GetType("ModEntry");
                    if (modType == null) modType = Array.Find(asm.GetTypes(), t => t.Name == "ModEntry");
                    if (modType != null)
                    {
                        var loadMethod = modType.GetMethod("Load", BindingFlags.Public | BindingFlags.Static);
                        if (loadMethod != null)
                        {
                            // Load must take no parameters, since Invoke passes null arguments; an
                            // exception thrown inside Load arrives wrapped, so the log records the
                            // inner exception's message.
                            loadMethod.Invoke(null, null); // Inject lifecycle hook (ModEntry.Load())
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex = ex.InnerException ?? ex;
                    File.AppendAllText(Path.Combine(modsDir, "tuna_crash_log.txt"), $"Error loading {dll}: {ex.Message}\n");
                }
            }
        }
    }
}
