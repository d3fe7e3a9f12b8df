/*
 * Drives an oven burner. OpenFire lights it and sets a scrollbar to 0.1, the bar drains by 0.02
 * per second, and while the burner is lit Heat rises in proportion to the bar up to 0.9. Heat
 * always cools by 0.015 per second, so a bar of 0.5 gives a net gain of 0.025 - 0.015 = 0.01 per
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OwenScript : MonoBehaviour {

	GameObject BurnerMain;
	public Transform[] Burners;
	public Scrollbar Bar;
	public Button btnFire;
	public static float BarValue;
	bool IsFire;

	AudioSource OwenSound;
	public GameObject OwenLight;
	Light OwenLightLight;

	// Use this for initialization
	void Start () {
		OwenLightLight = OwenLight.GetComponent<Light>();
		OwenSound = GetComponent<AudioSource>();
		BurnerMain = transform.GetChild(0).gameObject;
		Burners = new Transform[BurnerMain.transform.childCount];
		int i = 0;
		foreach(Transform child in BurnerMain.transform)
		{
			Burners[i] = child;
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		BarValue = Bar.value;
		if(Bar.value>0)
		{
			Bar.value -= Time.deltaTime * 0.02f ;
		}
		else if (IsFire)
		{
			StartCoroutine(_CloseFire());
		}
		if(IsFire && GameManager.Heat<0.9f)
		{
			GameManager.Heat += Time.deltaTime * BarValue*0.05f;
			OwenSound.volume = Bar.value;
			OwenLightLight.intensity = BarValue * 10;
		}
		if(GameManager.Heat > 0)
		{
			GameManager.Heat -= Time.deltaTime * 0.015f;
		}
	}

	public void OpenFire()
	{
		Bar.enabled = true;
		BurnerMain.SetActive(true);
		Bar.value = 0.1f;
		IsFire = true;
		btnFire.enabled = false;
		OwenSound.Play(); 
	}

	/// <summary>
	/// IsFire is cleared at the coroutine's start, so only one close runs; the burner hides and the
	/// sound stops one second later, unless the fire was lit again meanwhile.
	/// </summary>
	IEnumerator _CloseFire()
	{
		IsFire = false;
		btnFire.enabled = true;
		yield return new WaitForSeconds(1);
		if (IsFire) yield break;
		BurnerMain.SetActive(false);
		Bar.enabled = false;
		OwenSound.Stop();
	}
}
