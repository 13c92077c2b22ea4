/*
 * Makes a character hop in place with a coroutine loop that pauses its hops while canMove is
 * false.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : MonoBehaviour {
    public bool canMove = true;

    void Start () {
        // OnEnable has already started a hop loop on this first activation; keep only one.
        StopAllCoroutines();
        StartCoroutine(Jumping());
    }

    IEnumerator Jumping() {
        // A random first delay of 0.25–0.8 s keeps a group of characters from hopping in step.
        yield return new WaitForSeconds(Random.Range(0.25f, 0.8f));

        while(true) {
            // canMove is checked only at the top of each hop, so a hop already started still comes
            // back down. While stopped, the loop polls once a second.
            if(canMove) {
                float strength = Random.Range(0.22f, 0.25f);
                this.gameObject.transform.position += this.gameObject.transform.up * strength;
                yield return new WaitForSeconds(0.2f);

                this.gameObject.transform.position -= this.gameObject.transform.up * strength;
                yield return new WaitForSeconds(0.2f);
            } else {
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Deactivating the object stops its coroutines, so each re-enable starts the loop again.
    /// </summary>
    void OnEnable() {
        StartCoroutine(Jumping());
    }
}
