// Console host standing in for the Unity player: loads MainScene, then runs typed commands (DESIGN.md §Player) from stdin.
using System;
using System.IO;
using System.Linq;

namespace Player
{
    static class Program
    {
        static void Main(string[] args)
        {
            int d = Array.IndexOf(args, "--data");
            Host.Start(Path.GetFullPath(d >= 0 ? args[d + 1] : "PersistentData"), args.Contains("--gyro"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line);
                }
                if (!Host.Run(line))
                {
                    break;
                }
            }
        }
    }
}
