using UnityEngine;

public class BurnerControlScript : MonoBehaviour
{
	ParticleSystem BurnPart, GlowPart;
	// Use this for initialization
	void Start()
	{
		BurnPart = GetComponent<ParticleSystem>();
		GlowPart = transform.GetChild(0).GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update()
	{
		BurnPart.startSize = OwenScript.BarValue + 0.5f;
		GlowPart.startSize = OwenScript.BarValue;
	}
}
