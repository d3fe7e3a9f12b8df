/*
 * Plays rain and magic particle effects that feed GameManager.Magic. StartRain sets a draining
 * scrollbar to 1, and the bar scales rain emission, volume and Magic gain. StartMagic does nothing
 * while rain runs. With neither effect running, Magic decays by 0.02 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CleanerScript : MonoBehaviour
{
	ParticleSystem RainPart, MagicPart,StarterPart,MakerPart;
	public Scrollbar Bar;
	public static float RainBarValue;
	public Button btnRain;
	public GameObject Rain, Magic, Maker,Starter;
	bool IsRain;
	AudioSource RainSound, MagicSound;
	// Use this for initialization
	void Start()
	{
		RainPart = Rain.GetComponent<ParticleSystem>();
		MagicPart = Magic.GetComponent<ParticleSystem>();
		StarterPart = Starter.GetComponent<ParticleSystem>();
		MakerPart = Maker.GetComponent<ParticleSystem>();
		RainSound = Rain.GetComponent<AudioSource>();
		MagicSound = Magic.GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		if (Bar.value > 0)
		{
			// Drains 0.1 per second, so rain started at 1 lasts about 10 seconds.
			Bar.value -= Time.deltaTime * 0.1f;
		}
		else if (IsRain)
		{
			IsRain = false;
			RainPart.Stop();
			RainSound.Stop();
			Bar.enabled = false;
		}


		if (MagicPart.isPlaying || IsRain)
		{
			if (IsRain)
			{
				// Emission and volume follow the bar: at 0.5, 50 particles per second and half
				// volume. Magic also gains 0.03 times the bar value per second.
				RainPart.emissionRate = Bar.value * 100;
				RainSound.volume = Bar.value;
				if(GameManager.Magic<1)
				{
					GameManager.Magic += Time.deltaTime * 0.03f * Bar.value;
				}
				
			}
			if (MagicPart.isPlaying && GameManager.Magic < 0.99)
			{
				GameManager.Magic += Time.deltaTime * 0.03f;
			}
		}
		else if (GameManager.Magic > 0)
		{
			GameManager.Magic -= Time.deltaTime * 0.02f;
		}
	}
	public void StartRain()
	{
		IsRain = true;
		// Rain takes over from magic: a playing magic particle system is stopped.
		if (MagicPart.isPlaying)
		{
			MagicPart.Stop();
		}
		Bar.enabled = true;
		Bar.value = 1;
		RainPart.Play();
		MakerPart.Play();
		StarterPart.Play();
		RainSound.Play();
	}
	public void StartMagic()
	{
		if (!IsRain)
		{
			MagicPart.Play();
			MagicSound.Play();
		}
	}
}
