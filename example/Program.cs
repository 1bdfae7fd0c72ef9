// Stands in for the game, which calls the mod loader at startup.
TunaCore.Bootstrapper.Initialize();
