/*
 * The console program that plays the Unity player's part:
 *   dotnet run --project stubs/Player [-- [sceneIndex] [--data DIR]]
 * starts at scene 0 (or the given one), with PlayerPrefs and temp.xml in DIR (default ./data),
 * then reads one command a line from standard input (see Host.Run and the README).
 */
using System;
using System.Globalization;
using System.IO;

namespace Player {

    public static class Program {

        public static int Main(string[] args) {
            int scene = 0;
            string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == "--data" && i + 1 < args.Length) {
                    data = Path.GetFullPath(args[++i]);
                } else {
                    scene = int.Parse(args[i], CultureInfo.InvariantCulture);
                }
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Host host = new Host(data);
            host.Start(scene);
            string line;
            while (!host.quit && (line = Console.ReadLine()) != null) {
                if (line.Trim() == "quit") {
                    break;
                }
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) {
                    continue;
                }
                Console.WriteLine("> " + line.Trim());
                string output = host.Run(line);
                if (output.Length > 0) {
                    Console.WriteLine(output);
                }
            }
            if (host.quit) {
                Console.WriteLine("the game quit");
            }
            return 0;
        }
    }
}
