// The start: builds the scene and runs the game on commands typed one a line (touch, wait N,
// left N, right N, leaderboard, achievements); after each it prints one status line.
using System;
using System.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        GameScene scene = GameScene.Build(args.Contains("--mobile"));
        scene.Run(1, 0f);
        Console.WriteLine(scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            if (words.Length == 0)
            {
                continue;
            }
            switch (words.Length > 1 && !int.TryParse(words[1], out frames) ? "" : words[0])
            {
                case "touch": scene.Touch(); break;
                case "wait": scene.Run(frames, 0f); break;
                case "left": scene.Run(frames, -1f); break;
                case "right": scene.Run(frames, 1f); break;
                case "leaderboard": scene.hud.btnLeaderboard.onClick.Invoke(); break;
                case "achievements": scene.btnAchievements.onClick.Invoke(); break;
                default:
                    Console.WriteLine("Commands: touch, wait N, left N, right N, leaderboard, achievements.");
                    continue;
            }
            Console.WriteLine(scene.Status());
        }
    }
}
