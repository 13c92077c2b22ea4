/*
 * Hides the previously shown child of trees and activates a random one, which may be the same
 * child. The first call hides child 0.
 */
using UnityEngine;

public class EnviromentController : MonoBehaviour {
    int oldEnviromentIndex;
    public GameObject trees;

    public void SetEnviroment() {
        this.trees.transform.GetChild(oldEnviromentIndex).gameObject.SetActive(false);

        int enviromentIndex = Random.Range(0, this.trees.transform.childCount);
        trees.transform.GetChild(enviromentIndex).gameObject.SetActive(true);
        oldEnviromentIndex = enviromentIndex;
    }
}
