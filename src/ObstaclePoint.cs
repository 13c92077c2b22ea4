/*
 * Awards a one-time bonus while the player is inside this obstacle's trigger. On entry it
 * subscribes to the player's zombie-hit event and counts hits. Once the count reaches
 * zombieHitCountToPoints it adds 10 zombie points, spawns a bonus label and, about 5% of the time,
 * starts the camera cinema effect. Leaving the trigger, or a Dead status, unsubscribes and clears
 * both the counter and the bonus flag, so the next pass can earn the bonus again.
 */
using UnityEngine;

public class ObstaclePoint : MonoBehaviour
{
    public HittablePoint hittablePoint;
    /// <summary>
    /// The number of hits needed within one pass. At 0 or 1 the first hit already pays, because the
    /// counter is incremented before the comparison.
    /// </summary>
    public int zombieHitCountToPoints;

    private int currentZombieHitCountToPoints = 0;
    /// <summary>
    /// Limits the bonus to once per pass; later hits only raise the counter.
    /// </summary>
    private bool hasGainedRewardedPoint = false;

    private PlayerController playerController;
    private CameraController cameraController;

    public void Start()
    {
        cameraController = FindObjectOfType<CameraController>();
        GameController.onGameStatusChanged += GameControllerOnGameStatusChanged;

    }

    void GameControllerOnGameStatusChanged(GameController.GameStatus gameStatus)
    {
        if(gameStatus == GameController.GameStatus.Dead)
        {
            // playerController stays null until the player first enters. Unsubscribing here stops
            // hits made after death from counting toward this area.
            if (playerController != null)
            {
                playerController.onZombieHit -= PlayerControllerOnZombieHit;
            }
            currentZombieHitCountToPoints = 0;
            hasGainedRewardedPoint = false;
        }
    }
    //Reseta os zumbis
    public void Reset()
    {
        hittablePoint.Reset();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == Keys.PLAYER_TAG)
        {
            playerController = collider.gameObject.GetComponent<PlayerController>();
            // Each entry adds one handler, and the exit or Dead handler removes one.
            playerController.onZombieHit += PlayerControllerOnZombieHit;
        }
    }

    //Zombie responsavel pela colisao
    private void PlayerControllerOnZombieHit(GameObject zombie)
    {
        currentZombieHitCountToPoints++;

        if (currentZombieHitCountToPoints >= zombieHitCountToPoints && !hasGainedRewardedPoint)
        {
            //Recompensar GERAR um pre fab de pontos
            GameObject pointPrefab = Instantiate(playerController.pointPrefab);
            PointPrefab pointPrefabScript = pointPrefab.GetComponent<PointPrefab>();
            pointPrefabScript.SetText("+10 Bonus Points");
            pointPrefabScript.SetTextSize(50);
            pointPrefabScript.SetTextColor(Color.yellow);
            // The label spawns one unit above the player along its up axis; PointPrefab then
            // floats it up one more unit.
            pointPrefab.transform.position = playerController.transform.position + playerController.transform.up;

            // The bonus goes into the shared zombie total, so it counts in the HUD score and in
            // the highscore check.
            GameController.TotalZombiePoints += 10;

            pointPrefabScript.PlaySound();
            hasGainedRewardedPoint = true;

            //Imcidencia do efeito cinema
            if (Random.Range(0f, 100f) <= 5)
                cameraController.CinemaEffect();
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == Keys.PLAYER_TAG)
        {
            //quando player saiu da area
            playerController.onZombieHit -= PlayerControllerOnZombieHit;
            currentZombieHitCountToPoints = 0;
            hasGainedRewardedPoint = false;
        }
    }
}
