/*
 * Keeps one randomly chosen obstacle child active for this slot. SetObstacle resets and hides the
 * previous pick, enables a random child and remembers it. Update then shows or hides that pick
 * depending on whether carTransform is within 70 units.
 */
using UnityEngine;

public class ObstaclePointController : MonoBehaviour
{
    private int oldObstacleIndex;
    private ObstaclePoint obstaclePoint;

    public Transform carTransform;
    private float distanceToDisable = 70f;
    public void SetObstacle()
    {
        // oldObstacleIndex starts at 0, so the first call resets and hides child 0. The new random
        // pick may be the same index, and it is then enabled again.
        obstaclePoint = gameObject.transform.GetChild(oldObstacleIndex).GetComponent<ObstaclePoint>();
        obstaclePoint.Reset();
        gameObject.transform.GetChild(oldObstacleIndex).gameObject.SetActive(false);

        int index = Random.Range(0, gameObject.transform.childCount);
        gameObject.transform.GetChild(index).gameObject.SetActive(true);
        //Usar essa referencia para tudo!
        obstaclePoint = gameObject.transform.GetChild(index).GetComponent<ObstaclePoint>();
        oldObstacleIndex = index;
    }

    void Update()
    {
        // Only the current pick is toggled by distance; the other children stay as SetObstacle
        // left them.
        if (Vector3.Distance(gameObject.transform.position, carTransform.position) > distanceToDisable)
        {
            if (obstaclePoint != null)
            {
                obstaclePoint.gameObject.SetActive(false);
            }
        }
        else
        {
            if (obstaclePoint != null)
            {
                obstaclePoint.gameObject.SetActive(true);
            }
        }
    }
}
