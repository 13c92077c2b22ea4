/// <summary>
/// Shared string constants: Unity tags compared in collision checks, names such as the high score,
/// tutorial and death count, and identifiers for the leaderboard and ads services.
/// </summary>
public class Keys { 
    public static string PLAYER_TAG = "Player";
    public static string ZOMBIE_TAG = "Zombie";
    public static string HUMAN_TAG = "Human";
    public static string OBSTACLE_TAG = "Obstacle";

    public static string HIGHSCORE = "Player_Highscore";
    public static string TUTORIAL = "Tutorial";
    public static string LEADERBOARD = "YOUR_LEADERBOARD_ID";
    public static string ADS_GAME_ID = "YOUR_GAME_ID";
    public static string DEAD_COUNT = "DeadCount";
}
