using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the street endless: the block that the player leaves behind moves ahead of the front
/// block with a new scenario and new obstacles.
/// </summary>
public class StreetController : MonoBehaviour
{
    // The blocks in road order, from the back block to the front one.
    public Street[] streets;

    private List<Street> roadOrder;

    void Start()
    {
        roadOrder = new List<Street>(streets);
        foreach (Street street in streets)
        {
            street.onTriggerExitDelegate += StreetOnTriggerExitDelegate;
        }
    }

    void StreetOnTriggerExitDelegate(Collider collider, GameObject block)
    {
        Street back = roadOrder[0];
        Vector3 blockStep = roadOrder[1].transform.position - back.transform.position;
        // Only the back block moves, and only when the player left it going ahead.
        if (block != back.gameObject || Vector3.Dot(collider.transform.position - block.transform.position, blockStep) <= 0)
        {
            return;
        }
        back.transform.position = roadOrder[roadOrder.Count - 1].transform.position + blockStep;
        roadOrder.RemoveAt(0);
        roadOrder.Add(back);
        back.SetRandomScenario();
        back.SetRandomObstacles();
    }

    //Devolve os blocos para o inicio da rua
    public void Reset()
    {
        roadOrder = new List<Street>(streets);
        foreach (Street street in streets)
        {
            street.Reset();
        }
    }
}
