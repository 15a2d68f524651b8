// The scene registry: every scene the game loads by name, built in code as its scene file would
// hold it. Starting at any scene other than the boot scenes places the persistent managers first.
using System;
using UnityEngine;

namespace Host
{
    static partial class Scenes
    {
        public static void RegisterAll()
        {
            Register("Intro1", BootScenes.Intro1, boot: true);
            Register("Intro2", BootScenes.Intro2, boot: true);
            Register("Main", MainScene.Build);
            Register("Ingame", IngameScene.Build);
        }

        static void Register(string name, Action build, bool boot = false)
        {
            Engine.RegisterScene(name, () =>
            {
                if (!boot) BootScenes.PlaceManagers();
                build();
            });
        }
    }
}
