// The start: plays the engine's part for the game's scripts. It boots at Intro1 (or the scene
// given with --scene), reads commands one a line from FILE or standard input, prints what each
// shows, and exits at the end of input or when the game quits.
using System;
using System.IO;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            string file = null, scene = "Intro1";
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "picture-logic", "playerprefs.json");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else file = args[i];
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));

            var host = new GameHost();
            host.Start(scene, prefs);
            Console.WriteLine(host.TakeOutput());
            using var input = file == null ? Console.In : new StreamReader(file);
            string line;
            while (!host.Quit && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                Console.WriteLine(host.Run(line));
            }
            if (host.Quit) Console.WriteLine("(the game quit)");
            return 0;
        }
    }
}
