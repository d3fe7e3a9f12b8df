/*
 * Records up to ten seconds from the default microphone into one shared AudioSource, then plays it
 * back while the bird talks. MicrophoneRecord must run before MicrophoneRecordEnd.
 * MicrophoneRecordEnd passes the clip through SavWav.TrimSilence, saves the camera view, and
 * starts coroutines timed by the clip length that change pitch, save the clip and restore the
 * view. Replay repeats this without saving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioScript : MonoBehaviour
{
	public GameObject Cam;
	/// <summary>
	/// Static, so every instance shares the source assigned in Awake; the last Awake to run sets
	/// it.
	/// </summary>
	public static AudioSource aud;
	// Use this for initialization
	void Awake()
	{
		aud = GetComponent<AudioSource>();
	}
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
	public void MicrophoneRecord()
	{
		aud.clip = Microphone.Start(null, false, 10, 44100);
	}
	public void MicrophoneRecordEnd()
	{
		Microphone.End(null);
		aud.clip = SavWav.TrimSilence(aud.clip, 0);
		aud.Play();
		// LastPos runs before _AnimAct calls TalkPos, so ReView later restores the user's view
		// rather than the talking pose.
		Cam.GetComponent<CameraScript>().LastPos();
		BirdScript.TalkingStart();
		StartCoroutine(_SaveSound(aud.clip.length));
		StartCoroutine(_RandomPitch(aud.clip.length));
		StartCoroutine(_AnimAct(aud.clip.length));
	}
	public void Replay()
	{
		if (aud.clip != null)
		{
			aud.Play();
			StartCoroutine(_RandomPitch(aud.clip.length));
			Cam.GetComponent<CameraScript>().LastPos();
			BirdScript.TalkingStart();
			StartCoroutine(_AnimAct(aud.clip.length));
		}
	}
	IEnumerator _SaveSound(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (SavWav.Save("deneme", aud.clip))
		{
			print("Ses Kaydedildi");
		}
	}
	IEnumerator _RandomPitch(float length)
	{
		aud.pitch = Random.Range(0.6f, 1.4f);
		// Picks a pitch four times, a quarter of the clip apart; for a 4 s clip the changes come
		// at 0, 1, 2 and 3 s.
		yield return new WaitForSeconds(length * 0.25f);
		aud.pitch = Random.Range(0.6f, 1.4f);
		yield return new WaitForSeconds(length * 0.25f);
		aud.pitch = Random.Range(0.6f, 1.4f);
		yield return new WaitForSeconds(length * 0.25f);
		aud.pitch = Random.Range(0.6f, 1.4f);
	}
  
	IEnumerator _AnimAct(float Sure)
	{
	
		Cam.GetComponent<CameraScript>().TalkPos();
		yield return new WaitForSeconds(Sure);
		BirdScript.TalkingEnd();
		Cam.GetComponent<CameraScript>().ReView();
	}

}
