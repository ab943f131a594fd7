// Console host standing in for the Unity player: loads MainScene, then runs typed commands (DESIGN.md §Player) from stdin.
using System;
using System.IO;

namespace Player
{
    static class Program
    {
        static void Main(string[] args)
        {
            string data = "PersistentData";
            bool gyro = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--gyro")
                {
                    gyro = true;
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
            }
            Host.Start(Path.GetFullPath(data), gyro);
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
