/*
 * Shows a random child of skinContainer as the character's skin and keeps its MeshRenderer. Child
 * 0 is hidden first but can still be picked.
 */
using UnityEngine;

public class CharacterSkin : MonoBehaviour {
    public GameObject skinContainer;
    public MeshRenderer currentMeshRenderer;

    void Start () {
        skinContainer.transform.GetChild(0).gameObject.SetActive(false);
        SetRandomSkin();
    }

    private void SetRandomSkin()
    {
        int index = Random.Range(0, skinContainer.transform.childCount);
        skinContainer.transform.GetChild(index).gameObject.SetActive(true);
        currentMeshRenderer = skinContainer.transform.GetChild(index).gameObject.GetComponent<MeshRenderer > ();
    }
}
