/*
 * Drives the run through a single static status. Its setter raises onGameStatusChanged only on a
 * real change, and every listener, this class included, reacts to it. Start moves the game from
 * Idle to Menu. Screen touches move it from Menu to Tutorial or Play, and from Dead back to Play
 * after resetting the car, the street and both static score counters. While playing, Update turns
 * the distance travelled into points. On Dead the combined score is saved as the highscore if it
 * is larger and is sent as an analytics event, and the camera's cinema effect freezes and then
 * restores the time scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class GameController : MonoBehaviour
{
    public enum GameStatus
    {
        Idle,
        Tutorial,
        Menu,
        Play,
        Dead
    }

    public delegate void OnGameStatusChanged(GameStatus gameStatus);
    /// <summary>
    /// Static, so any script can subscribe through the class name without holding a GameController
    /// reference.
    /// </summary>
    public static event OnGameStatusChanged onGameStatusChanged;

    /// <summary>
    /// Defaults to Idle, the first enum member, so the Menu assignment in Start counts as a change
    /// and raises the event.
    /// </summary>
    private static GameStatus _currentGameStatus;
    private StreetController streetController;
    private PlayerController playerController;
    private CarController carController;

    /// <summary>
    /// Static so that ZombieDied, itself static, can reach it. It is filled in Awake, so ZombieDied
    /// depends on Awake having run.
    /// </summary>
    private static CameraController cameraController;

    private Vector3 initPosition;

    /// <summary>
    /// Both counters are static and are summed wherever the score is shown or compared. Only a
    /// retry from Dead sets them back to zero.
    /// </summary>
    public static int DistancePoints;
    public static int TotalZombiePoints;

    private ADSController adController;  

    /// <summary>
    /// Reads and writes straight through PlayerPrefs with a default of 0, so the value outlasts the
    /// session and nothing is cached here.
    /// </summary>
    public int highscore
    {
        get
        {
            return PlayerPrefs.GetInt(Keys.HIGHSCORE, 0);
        }
        set
        {
            PlayerPrefs.SetInt(Keys.HIGHSCORE, value);
        }
    }

    public static GameStatus gameStatus
    {
        get
        {
            return _currentGameStatus;
        }
        set
        {
            // Assigning the current status again does nothing, so listeners hear each transition
            // only once.
            if (value != _currentGameStatus)
            {
                _currentGameStatus = value;
                if (onGameStatusChanged != null)
                {
                    onGameStatusChanged(_currentGameStatus);
                }
            }
        }
    }

    void Awake()
    {
        playerController = FindObjectOfType<PlayerController>();
        carController = FindObjectOfType<CarController>();
        streetController = FindObjectOfType<StreetController>();
        adController = GetComponent<ADSController>();
        cameraController = FindObjectOfType<CameraController>();
        // Subscribed in Awake, before any Start runs, so this handler is attached ahead of the
        // subscriptions that other scripts make in their own Start.
        onGameStatusChanged += GameControllerOnGameStatusChanged;
    }

    void Start()
    {
        initPosition = playerController.transform.position;
        // Runs after the scene's Awake calls, so listeners that subscribed there receive this
        // first Menu transition.
        gameStatus = GameStatus.Menu;

        cameraController.onCinemaEffectInit += CameraControllerOnCinemaEffectInit;
        cameraController.onCinemaEffectEnd += CameraControllerOnCinemaEffectEnd;
    }

    private void CameraControllerOnCinemaEffectInit()
    {
        Debug.Log("Init");
        // SlowmotionEffect stops writing timeScale while the cinema effect runs, so the 0 set here
        // holds until the end handler sets it back to 1.
        Time.timeScale=0;
        Debug.Log("Time scale = " + Time.timeScale);
    }

    private void CameraControllerOnCinemaEffectEnd()
    {
        Debug.Log("End");
        Time.timeScale=1;
    }

    void GameControllerOnGameStatusChanged(GameStatus gameStatus)
    {
        switch (gameStatus)
        {
            case GameStatus.Play:
                break;
            case GameStatus.Menu:
                break;
            // Only Dead has work here. GameSocial compares the score with highscore in its own
            // handler, which is subscribed later in Start and so invoked after this one, so it
            // sees the updated value.
            case GameStatus.Dead:
                {
                    SetHighscore();
                    SetAnalytics();
                }
                break;
        }
    }

    /// <summary>
    /// From Menu or Tutorial, the first touch ever (the TUTORIAL key reads 0 while unset) shows the
    /// tutorial and sets the flag, and the next touch starts Play and requests an interstitial.
    /// From Dead, a touch restores the world and the scores and plays again.
    /// </summary>
    public void OnScreenTouched()
    {
        if (gameStatus == GameStatus.Menu || gameStatus == GameStatus.Tutorial)
        {
            if (PlayerPrefs.GetInt(Keys.TUTORIAL) == 0)
            {
                gameStatus = GameStatus.Tutorial;
                PlayerPrefs.SetInt(Keys.TUTORIAL, 1);
            }
            else
            {
                gameStatus = GameStatus.Play;
                adController.RequestInterstitial();
            }
        }
        else if (gameStatus == GameStatus.Dead)
        {
            // The car and street are reset and the scores zeroed before the switch to Play, so the
            // Play listeners and the next Update start on a fresh run.
            carController.Reset();
            streetController.Reset();
            DistancePoints = 0;
            TotalZombiePoints = 0;
            gameStatus = GameStatus.Play;

            // Example: starting from a count of 0, retries raise it to 1, 2 and 3; the fourth
            // retry reads 3, shows the interstitial and sets the count back to 0, so an ad appears
            // on every fourth retry.
            if (PlayerPrefs.GetInt(Keys.DEAD_COUNT) >= 3)
            {
                adController.ShowInterstitial();
                PlayerPrefs.SetInt(Keys.DEAD_COUNT, 0);
            }
            else
            {
                PlayerPrefs.SetInt(Keys.DEAD_COUNT, (PlayerPrefs.GetInt(Keys.DEAD_COUNT) + 1));
            }
        }
    }

    void Update()
    {
        if (gameStatus == GameStatus.Play)
        {
            // Recomputed each frame from the straight-line distance to the start position, not
            // accumulated. Example: 130 units times 0.05 gives 6.5, which RoundToInt rounds to the
            // even value 6.
            DistancePoints = Mathf.RoundToInt(Vector3.Distance(initPosition, playerController.transform.position) * 0.05f);
        }
    }

    void StreetControllerOnStreetPositionChanged()
    {

    }

    void SetHighscore()
    {
        // Example: 40 distance points plus 12 zombie points beat a stored 50, so 52 is saved; a
        // tie leaves the stored value unchanged.
        if (DistancePoints + TotalZombiePoints > highscore)
        {
            highscore = DistancePoints + TotalZombiePoints;
        }
    }

    void SetAnalytics()
    {
        Dictionary<string, object> analyticsEventDict = new Dictionary<string, object>();
        analyticsEventDict.Add("totalZombiePoints", TotalZombiePoints);
        analyticsEventDict.Add("distancePoints", DistancePoints);
        // Sends one "Dead" custom event that carries the two parts of the score separately rather
        // than their sum.
        Analytics.CustomEvent("Dead", analyticsEventDict);
    }

    //Estatico para ser chamado de outras classes
    public static void ZombieDied()
    {
        cameraController.ShakeCamera(0.025f);
    }
}
