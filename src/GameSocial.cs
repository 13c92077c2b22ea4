/*
 * Makes Google Play Games the active Social platform and authenticates the local user at startup.
 * When a run ends with a total equal to the stored highscore, it posts that score to the
 * leaderboard. It also opens the leaderboard and achievements screens on request.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public class GameSocial : MonoBehaviour
{
    private GameController gameController;

    void Start ()
    {
        gameController = FindObjectOfType<GameController>();
        GameController.onGameStatusChanged += GameControllerOnGameStatusChanged;
        InitGooglePlayServices();
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Login success = " + success);
        });
    }

    void InitGooglePlayServices()
    {
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate comes after InitializeInstance so that the Social calls in this class go
        // through Play Games with this configuration.
        PlayGamesPlatform.Activate();
    }

    void GameControllerOnGameStatusChanged(GameController.GameStatus gameStatus)
    {
        Debug.Log("--- gameStatus = " + gameStatus);
        if (gameStatus == GameController.GameStatus.Dead)
        {
            Debug.Log("--- GameController.TotalZombiePoints + GameController.DistancePoints = " + (GameController.TotalZombiePoints + GameController.DistancePoints));
            Debug.Log("--- gameController.highscore = " + gameController.highscore);
            // GameController subscribed in Awake and has already raised highscore in its Dead
            // handler, so equality means this run set or matched the record. Example: a run of 52
            // over a stored 50 gives 52 == 52, so the score is posted.
            if (GameController.TotalZombiePoints + GameController.DistancePoints == gameController.highscore)
            {
                Social.ReportScore(gameController.highscore, Keys.LEADERBOARD, success =>
                {
                    Debug.Log("--- Leaderboard Post Score");
                });
            }
        }
    }

    public void OpenLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void OpenAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
