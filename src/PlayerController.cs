using UnityEngine;
using System.Collections;

/// <summary>
/// Handles car collisions, zombie scoring and the car model's bounce animation.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public delegate void OnZombieHit(GameObject zombie);
    public event OnZombieHit onZombieHit;

    public GameObject pointPrefab;
    public GameObject carsModels;

    private CarController carController;
    private bool isDrifting = false;

    private GameController gameController;
    private SlowmotionEffect slowMotionEffect;

    // Use this for initialization
    void Awake()
    {
        //roda a 60 frames
        Application.targetFrameRate = 60;
        gameController = FindObjectOfType<GameController>();
        GameController.onGameStatusChanged += GameControllerOnGameStatusChanged;
        slowMotionEffect = GetComponent<SlowmotionEffect>();
        carController = GetComponent<CarController>();
        carController.onDrift += CarControllerOnDrift;

    }

    // Use this for initialization
    void Start()
    {
        StartSecondaryAnimation();
    }

    void GameControllerOnGameStatusChanged(GameController.GameStatus gameStatus)
    {
        if (gameStatus == GameController.GameStatus.Menu)
        {
            // The car is held still on the menu and released when play starts. The explosion from
            // the last death is hidden on restart.
            carController.canMove = false;
        }
        if (gameStatus == GameController.GameStatus.Play)
        {
            carController.explosionObject.SetActive(false);
            carController.canMove = true;
        }
    }

    void CarControllerOnDrift(bool isDrifting)
    {
        this.isDrifting = isDrifting;
        if (isDrifting)
        {
            StartCoroutine(StartDriftingPoints());
        }
    }
    //Corrotina chamada somente quando desliza
    IEnumerator StartDriftingPoints()
    {
        //enquanto está deslizando
        while (isDrifting)
        {
            //espera 0.4 segundos
            yield return new WaitForSeconds(.4f);
            //carrega o pre fab de pontos
            var point = Instantiate(pointPrefab);
            //Seta a posicao do objeto 
            point.transform.position = gameObject.transform.position;
        }
    }

    //Quando colide com a barreira
    void OnCollisionEnter(Collision collision)
    {
        // Layer 8 holds the barriers. Touching one ends the run before the car's death effects
        // run.
        if (collision.gameObject.layer == 8)
        {
            GameController.gameStatus = GameController.GameStatus.Dead;
            carController.Die();
        }
    }

    //Quando colide com o zumbi
    //Player bateu no zombie e ganha ponto
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == Keys.ZOMBIE_TAG)
        {
            // Zombies touched outside play, for example after death, give no points and do not
            // fire onZombieHit.
            if (GameController.gameStatus != GameController.GameStatus.Play)
            {
                return;
            }

            GameObject pointPrefab = Instantiate(this.pointPrefab);
            PointPrefab pointPrefabScript = pointPrefab.GetComponent<PointPrefab>();

            //true colidiu enquanto estava derrapando
            //Se estiver derrapando
            if (carController.isDrifting)
            {
                pointPrefabScript.SetText("+2 Drift Point");
                pointPrefabScript.SetTextSize(50);
                //aumenta em 2 os pontos por zumbi
                GameController.TotalZombiePoints += 2;
                slowMotionEffect.AddSlowMotionTime(1f);
            }
            else
            {
                //Se nao estiver derrapando
                pointPrefabScript.SetText("+1");
                pointPrefabScript.SetTextSize(60);
                //aumenta 1 ponto
                GameController.TotalZombiePoints++;
            }

            pointPrefab.transform.position = gameObject.transform.position;

            // Raised after scoring, so ObstaclePoint counts this hit toward its bonus.
            if (onZombieHit != null)
            {
                onZombieHit(collider.gameObject);
            }
        }
    }

    void StartSecondaryAnimation()
    {
        Hashtable table = new Hashtable();
        // Squashes the model to y 0.8 and back every 0.2 seconds, forever.
        table.Add("y", 0.8f);
        table.Add("time", 0.2f);
        table.Add("looptype", iTween.LoopType.pingPong);

        //Mexe no objeto carsModels
        iTween.ScaleTo(carsModels, table);
    }
}
