/*
 * Plays xylophone notes and trains the bird. While a note sounds, Training rises 0.05 per second
 * toward 1 and pitch follows the scrollbar (a value of 0.5 gives normal pitch 1.0); in silence,
 * Training decays only 0.002 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class XylophoneScript : MonoBehaviour {

	AudioSource AudMusic;
	public AudioClip[] Notes;
	public Scrollbar ScXyl;
	// Use this for initialization
	void Start () {
		AudMusic = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

		if(AudMusic.isPlaying)
		{
			GameManager.IsPlayingMusic = true;
			if (GameManager.Training< 1)
			{
				GameManager.Training += Time.deltaTime*0.05f;
			}
			AudMusic.pitch = ScXyl.value*2;
		}
		else
		{
			if(GameManager.Training>0)
			{
				GameManager.Training-=Time.deltaTime * 0.002f;
			}
			GameManager.IsPlayingMusic = false;
		}
	}

	public void PlayMusic(int Note)
	{
		if(AudMusic.isPlaying)
		{
			AudMusic.Stop();
		}
		// Note indexes Notes directly, and a new note cuts off the previous one.
		AudMusic.clip = Notes[Note];
		AudMusic.Play();
		
	}

	public void StopMusic()
	{
		AudMusic.Stop();
	}
}
