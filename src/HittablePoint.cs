/*
 * Restores every character under this object. A character wrapped in a ZombieSquashContainer is
 * reset, moved back under this object, and its container is destroyed; characters sitting directly
 * under it are only reset.
 */
using UnityEngine;

public class HittablePoint : MonoBehaviour
{
    private CharacterControl[] charactersControl;

    public void Reset()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
           
            GameObject child = gameObject.transform.GetChild(i).gameObject; 

            if (child.name == "ZombieSquashContainer")
            {
                child.transform.GetChild(0).gameObject.GetComponent<CharacterControl>().Reset();
                child.transform.GetChild(0).parent = gameObject.transform;
                // Destroy is deferred to the end of the frame, so the container still counts among
                // the children while this loop runs.
                Destroy(child);
            }
            else if (child.GetComponent<CharacterControl>() != null)
            {
                child.GetComponent<CharacterControl>().Reset();
            }

        }        
    }
}
