/*
 * Keeps one random child active at this point. Before picking, it resets the previous child's
 * HittablePoint and hides it, and the new pick may be that same child.
 */
using UnityEngine;

public class CharacterPoint : MonoBehaviour {
    int oldIndex;

    public void SetCharacters() {
        this.gameObject.transform.GetChild(oldIndex).gameObject.GetComponent<HittablePoint>().Reset();
        this.gameObject.transform.GetChild(oldIndex).gameObject.SetActive(false);

        int charIndex = Random.Range(0, this.gameObject.transform.childCount);
        this.gameObject.transform.GetChild(charIndex).gameObject.SetActive(true);
        oldIndex = charIndex;
    }
}
