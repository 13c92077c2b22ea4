/*
 * One street block. On Start it rebuilds its environment and, if allowed, rerolls every obstacle
 * slot, and Reset moves it back to its starting position and does both again. When the player
 * leaves its trigger, it raises onTriggerExitDelegate and passes the collider and this block's
 * GameObject.
 */
using UnityEngine;

public class Street : MonoBehaviour
{
    public delegate void OnTriggerExitDelegate(Collider collider, GameObject gameObject);
    public event OnTriggerExitDelegate onTriggerExitDelegate;

    public GameObject obstaclesContainer;
    public GameObject enviromentContainer;
    public GameObject behindBlock;

    private int oldIndex;

    private Vector3 initPosition;

    public bool canLaunchObstacle = true;

    public void Start()
    {
        // Captured once in Start so that Reset can move the block back to where it was placed.
        initPosition = gameObject.transform.position;

        //Decide o formato do cenário das ruas, porem só ao instanciar os blocos
        SetRandomScenario();
        if (canLaunchObstacle)
        {
            SetRandomObstacles();
        }
    }

    public void SetRandomScenario()
    {
        enviromentContainer.GetComponent<EnviromentController>().SetEnviroment();
    }

    public void SetRandomObstacles()
    {
        // Checked here as well as in Start, so Reset on a block with obstacles turned off leaves
        // its slots untouched.
        if (!canLaunchObstacle)
        {
            return;
        }

        for (int i = 0; i < obstaclesContainer.transform.childCount; i++)
        {
            // Each child's ObstaclePointController hides its old obstacle and enables a new random
            // one.
            obstaclesContainer.transform.GetChild(i).gameObject.GetComponent<ObstaclePointController>().SetObstacle();
        }
    }

    void OnTriggerExit(Collider collider)
    {	//Caso tag seja igual a do carrinho, ativa o onTriggerExitDelegate
        // The null check skips raising the event when no listener is attached.
        if (collider.tag == Keys.PLAYER_TAG && onTriggerExitDelegate != null)
        {	
            onTriggerExitDelegate(collider, gameObject);
        }
    }

    public void Reset()
    {
        gameObject.transform.position = initPosition;
        SetRandomScenario();
        SetRandomObstacles();
    }
}
