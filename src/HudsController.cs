/*
 * Switches the HUD to match each game status and draws the live score. Menu shows the highscore
 * and starts a blinking "touch to start" fade loop. Play hides the menu and shows the score, and
 * Tutorial shows the tutorial panel. Dead shows a retry prompt and makes the highscore pulse when
 * the run equals it. Each text is written to a TextMesh and to its first child, which is kept in
 * step with it, and screen touches are passed on to GameController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class HudsController : MonoBehaviour
{
    public GameObject txtTouchToStart;
    public TextMesh txtDistancePoints;
    public TextMesh txtHighscore;
    public Button btnLeaderboard;
    public Button btnScreen;
    public GameObject tutorialObj;

    private GameController gameController;

    void Awake ()
	{
	    gameController = FindObjectOfType<GameController>();
        // Subscribed in Awake so that the first Menu transition, raised in GameController.Start,
        // is received.
        GameController.onGameStatusChanged += GameControllerOnGameStatusChanged;
	}

    // Use this for initialization
    void Start () {
        
	}

    void GameControllerOnGameStatusChanged(GameController.GameStatus gameStatus)
    {
        if (gameStatus == GameController.GameStatus.Menu)
        {
 	        MenuBehavior();
        }
        else if (gameStatus == GameController.GameStatus.Play)
        {
            DismissMenu();
            // Puts the highscore text back to a fixed 0.1 scale, since a PunchScale loop from the
            // last Dead screen may have left it mid-pulse; that loop is then stopped by name.
            txtHighscore.transform.localScale = new Vector3(0.1f,0.1f,0.1f);         
            txtDistancePoints.gameObject.SetActive(true);
            txtHighscore.gameObject.SetActive(true);
            iTween.StopByName("PunchScale");
        }
        else if (gameStatus == GameController.GameStatus.Tutorial)
        {
            DismissMenu();
            ShowTutorialObj();
        }
        else if (gameStatus == GameController.GameStatus.Dead)
        {
            OnDeadMenu();
        }
    }

    public void OnScreenTouched()
    {
        gameController.OnScreenTouched();
    }

    void MenuBehavior()
    {
        txtHighscore.text = "best: " + gameController.highscore;
        // The child TextMesh gets the same string, as everywhere text changes in this class.
        txtHighscore.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "best: " + gameController.highscore;
        TouchToStartFadeOut(txtTouchToStart);
    }

    //effect que deixa letreiro piscando na tela
    void TouchToStartFadeIn(GameObject targetObj)
    {
        // FadeIn and FadeOut name each other as the oncomplete callback on this object and pass
        // along the same target, so once started they keep alternating the alpha between 1 and 0.
        Hashtable table = new Hashtable();

        table.Add("alpha", 1);
        table.Add("oncompletetarget", gameObject);
        table.Add("oncompleteparams", targetObj);
        table.Add("oncomplete", "TouchToStartFadeOut");
        iTween.FadeTo(targetObj, table);
    }

    void TouchToStartFadeOut(GameObject targetObj)
    {
        Hashtable table = new Hashtable();

        table.Add("alpha", 0);
        table.Add("oncompletetarget", gameObject);
        table.Add("oncompleteparams", targetObj);
        table.Add("oncomplete", "TouchToStartFadeIn");
        iTween.FadeTo(targetObj, table);
    }


    void DismissMenu()
    {
        btnScreen.gameObject.SetActive(false);
        txtTouchToStart.SetActive(false);
        txtHighscore.gameObject.SetActive(false);
        tutorialObj.SetActive(false);
    }

    void ShowTutorialObj()
    {
        tutorialObj.SetActive(true);
        btnScreen.gameObject.SetActive(true);
    }

    void OnDeadMenu()
    {
        // Reuses the start prompt for retry by changing its text and its child's text, then
        // restarts the blink loop.
        txtTouchToStart.GetComponent<TextMesh>().text = "Touch To Retry";
        txtTouchToStart.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "Touch To Retry";
        txtTouchToStart.SetActive(true);
        TouchToStartFadeOut(txtTouchToStart);
        btnScreen.gameObject.SetActive(true);
        SetHighscoreEffect();
    }
    //Record!
    void SetHighscoreEffect()
    {
        txtHighscore.gameObject.SetActive(true);
        txtHighscore.text = "best: " + gameController.highscore;
        txtHighscore.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "best: " + gameController.highscore;
        // Equality means this run's total is the stored record, for example 52 against a stored
        // 52, so both the text and its child get a looping punch.
        if (GameController.DistancePoints + GameController.TotalZombiePoints == gameController.highscore)
        {
            PunchScale(txtHighscore.gameObject);
            PunchScale(txtHighscore.transform.GetChild(0).gameObject);
        }
        else
        {
            iTween.StopByName("PunchScale");
        }
    }

    //Escalar para cima e para baixo quando bate o record
    void PunchScale(GameObject targetObj)
    {
        Hashtable table = new Hashtable();
        //name funciona como um id
        table.Add("name", "PunchScale");
        //Valor de quanto vai aumentar do scale do objeto
        table.Add("amount", new Vector3(0.1f, 0.1f, 0.1f));
        // The loop keeps punching until StopByName("PunchScale") runs, either on Play or on a Dead
        // screen without a record.
        table.Add("looptype", iTween.LoopType.loop);
        iTween.PunchScale(targetObj, table);
    }

    //Pontos
    void Update()
    {
        if (GameController.gameStatus == GameController.GameStatus.Play)
        {
            // In the shown code highscore changes only at Dead, so the count turns yellow once
            // this run strictly passes the previous best: 51 against 50 is yellow, while 50 stays
            // white.
            int total = GameController.DistancePoints + GameController.TotalZombiePoints;
            //Diz se o score atingiu a meta historica
            if (total > gameController.highscore)
            {
                txtDistancePoints.color = Color.yellow;
            }
            else
            {
                txtDistancePoints.color = Color.white;
            }
            txtDistancePoints.text = total.ToString();
            //Seta o texto do child tambem
            txtDistancePoints.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = total.ToString();
        }
    }
}
