/*
 * A floating score label. Callers set its text, size, color and sound right after Instantiate. On
 * its Start it moves one unit along its up axis over 0.7 seconds and then destroys itself. Text
 * and size are written to the TextMesh and to its first child, while color is set only on the
 * root.
 */
using UnityEngine;
using System.Collections;

public class PointPrefab : MonoBehaviour
{
    private AudioSource audioSource;

	void Start ()
	{
	    // Callers such as ObstaclePoint call PlaySound straight after Instantiate, before this
	    // Start runs, which is why PlaySound fetches the AudioSource itself instead of using this
	    // field.
	    audioSource = GetComponent<AudioSource>();
        AnimateUp();
	}


    public void SetText(string text)
    {
        //Set futuramente nos pre fab de ponto zumbi e de derrapagem
        GetComponent<TextMesh>().text = text;
        gameObject.transform.GetChild(0).GetComponent<TextMesh>().text = text;
    }

    public void SetTextColor(Color color)
    {
        GetComponent<TextMesh>().color = color;
    }

    //Setar o tamanho da fonte!
    public void SetTextSize(int size)
    {
        GetComponent<TextMesh>().fontSize = size;
        gameObject.transform.GetChild(0).GetComponent<TextMesh>().fontSize = size;
    }

    public void PlaySound()
    {
        // The pitch varies between 0.9 and 1.1, so repeated plays sound slightly different.
        GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
        GetComponent<AudioSource>().Play();
    }

    void AnimateUp()
    {
        Hashtable table = new Hashtable();
        // The target is computed when Start runs, so a position the caller set right after
        // Instantiate is already included.
        table.Add("position", gameObject.transform.position + gameObject.transform.up);
        table.Add("easetype", iTween.EaseType.linear);
        table.Add("time", 0.7f);
        table.Add("oncompletetarget", gameObject);
        table.Add("oncomplete", "OnAnimationComplete");
        iTween.MoveTo(gameObject, table);
    }

    void OnAnimationComplete()
    {
        //Destroi o texto de pontuacao depois da animacao
        Destroy(gameObject);
    }
}
