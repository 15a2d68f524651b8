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
            Register("Intro1", BootScenes.Intro1);
            Register("Intro2", BootScenes.Intro2);
            Register("Main", MainScene.Build);
            Register("HowTo", HowToScene.Build);
            Register("Chapter1", ChapterScenes.Chapter1);
            Register("Chapter2", ChapterScenes.Chapter2);
            Register("Chapter3", ChapterScenes.Chapter3);
            Register("Chapter4", ChapterScenes.Chapter4);
            Register("Chapter5", ChapterScenes.Chapter5);
            Register("Chapter6", ChapterScenes.Chapter6);
            Register("Chapter7", ChapterScenes.Chapter7);
            Register("CutScene1", StoryScenes.CutScene1);
            Register("CutScene2", StoryScenes.CutScene2);
            Register("CutScene3", StoryScenes.CutScene3);
            Register("Ending", StoryScenes.Ending);
            Register("CollectionBook", StoryScenes.CollectionBook);
            Register("Ingame", IngameScene.Build);
        }

        static void Register(string name, Action build) => Engine.RegisterScene(name, build);
    }
}
