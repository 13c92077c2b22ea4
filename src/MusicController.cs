/*
 * Plays musicList clips in random order: one at start, then a fresh random pick whenever the
 * source stops, so the same clip can repeat.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioClip[] musicList;

    private AudioSource audioSource;

    void Start ()
	{
	    audioSource = GetComponent<AudioSource>();
        PlayRandomMusic();
	}

    void PlayRandomMusic()
    {
        // Integer Random.Range excludes its upper bound, so the index stays between 0 and Length -
        // 1.
        audioSource.clip = musicList[Random.Range(0, musicList.Length)];
        audioSource.Play();
    }
	
    //Toca as musicas uma atrás da outra
	void Update ()
	{
	    if (!audioSource.isPlaying)
	    {
	        audioSource.clip = musicList[Random.Range(0, musicList.Length)];
	        audioSource.Play();
	    }
	}
}
