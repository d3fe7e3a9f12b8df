/*
 * Runs the bird's room. Five static gauges (Heat, RoomLight, Magic, Satiety, Training) are filled
 * by other scripts, drawn as bars every frame and together grow Maturation toward MaxMaturation.
 * Awake restores the saved level and Maturation and picks which bird model is shown. Start zeroes
 * the gauges and begins a save loop that writes Maturation and FoodStock to PlayerPrefs every 30
 * seconds, and again on pause or quit. Buttons and the Escape key open and close nested panels,
 * the food and fly mini-games and the exit dialog, and static flags tell other scripts which mode
 * is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Gauges are read as fractions from 0 to 1, since each one becomes the vertical scale of its
	/// bar image.
	/// </summary>
	public static float Heat;
	public static float RoomLight;
	public static float Magic;

	public static float Satiety;
	public static float Training;
	public static float Maturation;
	
	public static bool IsMovable;
	public static bool IsFooding;
	public static bool IsPaused;
	public static bool IsPlayingMusic;
	public static bool IsFlying;

	public GameObject[] Cams;

	public static GameObject[] STPlayers;

	public GameObject MainPanel;
	public GameObject HeatPanel;
	public GameObject RainPanel;
	public GameObject FoodPanel;
	public GameObject TrainingPanel;
	public GameObject ExitPanel;
	public GameObject FoodPanelTop;
	public GameObject objFoodManager;
	public GameObject FoodMixturePanel;
	public GameObject XylophonePanel;
	public GameObject XylophoneScroll;
	public GameObject Bird2;
	public GameObject FlyObject;
	public GameObject FlyTopPanel;
	public GameObject[] JoyStick;
	public GameObject LightningRoom;

	/// <summary>
	/// Upper bound for Maturation growth; each gauge stops adding once Maturation has reached it.
	/// </summary>
	public static int MaxMaturation;

	public Text txtMaturation;
	public Image ImgHeat;
	public Image ImgLight;
	public Image ImgMagic;
	public Image ImgMaturation;
	public Image ImgSatiety;
	public Image ImgTraining;
	/// <summary>
	/// Static copy of ImgMaturation so the static ScreenPrepare can rescale the bar.
	/// </summary>
	static Image STImgMat;
	public static float MatureKat;
	public static int GameLevel; //0 üreme 1 pariuma 2 final

	public GameObject[] Players;
	public static float FoodStock;
	

	private void Awake()
	{
		IsFooding = false;
		IsPaused = false;
		IsFlying = false;
		IsPlayingMusic = false;
		// A missing key reads as 0, so a first run starts with no food.
		FoodStock = PlayerPrefs.GetFloat("FoodStock");
		STImgMat = ImgMaturation;
		STPlayers = Players;
		ScreenPrepare();
	}


	// Use this for initialization
	void Start () {
		// Gauges start empty on every scene load; only Maturation and FoodStock are kept between
		// sessions.
		Heat = 0;
		RoomLight = 0;
		Magic = 0;
		Training = 0;
		Satiety = 0;
		// Called once here, and it reschedules itself, so this starts a save that repeats every 30
		// seconds.
		SaveMaturation();
		StartCoroutine(_ReklamGoster());
	}

	// Update is called once per frame
	void Update()
	{
		ActHeat();
		ActLight();
		ActMagic();
		ActFeeding();
		ActTraining();
		ActMaturation();
		// Escape closes the innermost open layer first: a food mixture or xylophone panel before
		// its parent, a sub-panel before the main panel, and the main panel last, which also frees
		// movement. With no main panel open, it leaves a running mini-game or otherwise toggles
		// the exit dialog.
		if (Input.GetKeyDown(KeyCode.Escape) ){
			if (MainPanel.activeSelf && !ExitPanel.activeSelf)
			{
				if (HeatPanel.activeSelf)
				{
					HeatPanel.SetActive(false);
				}
				else if (RainPanel.activeSelf)
				{
					RainPanel.SetActive(false);
				}
				else if (FoodPanel.activeSelf)
				{
					if (FoodMixturePanel.activeSelf)
					{
						CloseFoodMixture();
					}
					else
					{
						FoodPanel.SetActive(false);
					}
				}
				else if (TrainingPanel.activeSelf)
				{
					if (XylophonePanel.activeSelf)
					{
						CloseXlophone();
					}
					else
					{
						TrainingPanel.SetActive(false);
					}
				}
				else
				{
					MainPanel.SetActive(false);
					IsMovable = true;
				}
			}
			else if (IsFooding)
			{
				LoadFoodCollect();
			}
			else if(IsFlying)
			{
				LoadFlyPanel();
			}
			else
			{
				QuitGame();
			}
		}
	}

	/// <summary>
	/// Each gauge adds its value per second times a weight: light and heat 1, magic 2, satiety 3,
	/// training 4. For example, Satiety 0.5 and Training 0.25 with the others empty give 0.5*3 +
	/// 0.25*4 = 2.5 maturation per second.
	/// </summary>
	void ActMaturation()
	{
		if(RoomLight>0 && Maturation < MaxMaturation)
		{
			Maturation += RoomLight * Time.deltaTime;
		}
		if (Heat > 0 && Maturation < MaxMaturation)
		{
			Maturation += Heat * Time.deltaTime;
		}		
		if (Magic > 0 && Maturation < MaxMaturation)
		{
			Maturation += Magic * Time.deltaTime*2;
		}
		if (Satiety > 0 && Maturation < MaxMaturation )
		{
			Maturation += Satiety * Time.deltaTime*3;
		}
		if (Training > 0 && Maturation < MaxMaturation )
		{
			Maturation += Training * Time.deltaTime* 4;
		}
		// The bar width is Maturation scaled by MatureKat, and its colour fades from white toward
		// blue as it fills; once the width reaches 1 it is no longer updated.
		if(ImgMaturation.transform.localScale.x<1)
		{
			ImgMaturation.transform.localScale = new Vector3(Maturation * MatureKat, 1, 1);
			ImgMaturation.color = new Color(1-Maturation*MatureKat, 1-Maturation* MatureKat, 1, 1);
		}
		// The integer part is shown with spaces between thousands, so 12345 appears as "12 345".
		txtMaturation.text = "Maturation: " + ((int)Maturation).ToString("# ###")  +" / "+ MaxMaturation.ToString("# ### ###");
	}


	void ActLight()
	{
		ImgLight.transform.localScale = new Vector3(1,RoomLight,1);
		// Room light ranges from 0.4 at RoomLight 0 to 1.0 at RoomLight 1, so the room never goes
		// fully dark.
		LightningRoom.GetComponent<Light>().intensity = 0.4f + RoomLight * 0.6f ;
	}
	void ActHeat()
	{
		ImgHeat.transform.localScale = new Vector3(1, Heat,1);
		ImgHeat.color = new Color(1, 1-Heat, 1- Heat,0.6f);
	}
	void ActMagic()
	{
		ImgMagic.transform.localScale = new Vector3(1, Magic,1);
		ImgMagic.color = new Color(1-Magic,  Magic, Magic, 0.6f);
	}
	public void ActFeeding()
	{
		ImgSatiety.transform.localScale = new Vector3(1, Satiety,1);
		ImgSatiety.color = new Color(1, 1, 1-Satiety, 0.6f);
	}
	public void ActTraining()
	{
		ImgTraining.transform.localScale = new Vector3(1, Training,1);
		ImgTraining.color = new Color(1, 0.5f, Training, 0.6f);
	}
	/// <summary>
	/// Toggles the main panel from a button. Unlike Escape, closing it also shuts whichever
	/// sub-panel and nested panel is open, all in one press. Does nothing while a mini-game runs.
	/// </summary>
	public void ActMainPanel()
	{
		if (IsFooding == false&&IsFlying == false)
		{
			if (MainPanel.activeSelf)
			{
				if (HeatPanel.activeSelf)
				{
						HeatPanel.SetActive(false);
				}
				else if (RainPanel.activeSelf)
				{
						RainPanel.SetActive(false);
				}
				else if (TrainingPanel.activeSelf)
				{
					if (XylophonePanel.activeSelf)
					{
							CloseXlophone();
					}
					TrainingPanel.SetActive(false);
				}
				else if (FoodPanel.activeSelf)
				{
					if (FoodMixturePanel.activeSelf)
					{
							CloseFoodMixture();
					}
					FoodPanel.SetActive(false);
				}
				MainPanel.SetActive(false);
				IsMovable = true;
			}
			else
			{
				MainPanel.SetActive(true);
				IsMovable = false;
			}
		}
	}

	/// <summary>
	/// Saves on both pausing and resuming because pauseStatus is not checked; Maturation is stored
	/// as an int, so its fraction is dropped.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		PlayerPrefs.SetInt("Maturation", (int)Maturation);
		PlayerPrefs.SetFloat("FoodStock", FoodStock);
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("Maturation", (int)Maturation);
		PlayerPrefs.SetFloat("FoodStock", FoodStock);
	}

	/// <summary>
	/// The exit dialog freezes time by setting timeScale to 0, which stops every deltaTime-based
	/// gauge change until the dialog is closed again.
	/// </summary>
	public void QuitGame()
	{
		if (ExitPanel.activeSelf)
		{
			Time.timeScale = 1;
			ExitPanel.SetActive(false);
		}
		else
		{
			ExitPanel.SetActive(true);
			Time.timeScale = 0;
		}
	}

	public void RealQuit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Toggles the food-collecting mini-game on IsFooding, swapping the active camera between
	/// Cams[0] and Cams[1] and hiding the room light while it runs.
	/// </summary>
	public void LoadFoodCollect()
	{
		if (IsFooding == false)
		{
			// Called before IsFooding is set, because ActMainPanel ignores calls while a mini-game
			// flag is true.
			ActMainPanel();
			FoodPanel.SetActive(false);
			LightningRoom.SetActive(false);
			IsPaused = true;
			FoodPanelTop.SetActive(true);
			Cams[1].SetActive(true);
			Cams[0].SetActive(false);
			IsFooding = true;
			objFoodManager.GetComponent<FoodManager>().ReStart();
		}
		else
		{
			IsPaused = false;
			FoodManager.EndFoodCollect( );
			Cams[1].SetActive(false);
			Cams[0].SetActive(true);
			FoodPanelTop.SetActive(false);
			IsFooding = false;
			LightningRoom.SetActive(true);
		}
	}
	public void LoadFoodMixture()
	{
		if (FoodMixturePanel.activeSelf)
		{
			CloseFoodMixture();
		}
		else
		{
			IsPaused = true;
			FoodMixturePanel.SetActive(true);
			FoodPanel.GetComponent<FoodMixtureScript>().ReStart();
		}
	}
	public void CloseFoodMixture()
	{
		IsPaused = false;
		FoodMixturePanel.SetActive(false);
		FoodPanel.GetComponent<FoodMixtureScript>().ExitWithoutAct();
	}

	public void OpenXylophone()
	{
		if (XylophonePanel.activeSelf)
		{
			CloseXlophone();
		}
		else
		{
			XylophonePanel.SetActive(true);
			XylophoneScroll.SetActive(true);
		}
	}

	public void CloseXlophone()
	{
		if(XylophonePanel.activeSelf)
		{
			XylophonePanel.SetActive(false);
			XylophoneScroll.SetActive(false);
			IsPlayingMusic = false;
		}
	}

	/// <summary>
	/// Toggles the flying mini-game on IsFlying and shows the joystick images only while it runs;
	/// ActMainPanel is again called before IsFlying is set, so its guard does not block it.
	/// </summary>
	public void LoadFlyPanel()
	{
		if(!IsFlying)
		{
			LightningRoom.SetActive(false);
			JoyStick[0].GetComponent<Image>().enabled = true;
			JoyStick[0].transform.GetChild(0).GetComponent<Image>().enabled = true;
			JoyStick[1].GetComponent<Image>().enabled = true;
			
			TrainingPanel.SetActive(false);
			ActMainPanel();
			IsPaused = true;
			FlyTopPanel.SetActive(true);
			IsFlying = true;
			FlyObject.SetActive(true);
			Bird2.GetComponent<BirdFlyScript>().ReStart();
		}
		else
		{
			LightningRoom.SetActive(true);
			IsPaused = false;
			Bird2.GetComponent<BirdFlyScript>().EndFly();
			FlyObject.SetActive(false);
			FlyTopPanel.SetActive(false);
			IsFlying = false;
			JoyStick[0].GetComponent<Image>().enabled = false;
			JoyStick[0].transform.GetChild(0).GetComponent<Image>().enabled = false;
			JoyStick[1].GetComponent<Image>().enabled = false;
		}
	}

	/// <summary>
	/// Reads GameLevel and Maturation from PlayerPrefs. Level 0 shows STPlayers[0], level 1 shows
	/// STPlayers[1], and any other value loads the Final scene.
	/// </summary>
	public static void ScreenPrepare()
	{
		GameLevel = PlayerPrefs.GetInt("GameLevel");
		Maturation = PlayerPrefs.GetInt("Maturation");
		if (GameLevel == 0)
		{
			STPlayers[0].SetActive(true);
			STPlayers[1].SetActive(false);
		}
		else if (GameLevel == 1)
		{
			STPlayers[1].SetActive(true);
			STPlayers[0].SetActive(false);
		}
		else
		{
			SceneManager.LoadSceneAsync("Final");
		}
		IsMovable = true;
		// Sizes the maturation bar to the restored value before the first frame.
		STImgMat.transform.localScale = new Vector3(Maturation * MatureKat, 1, 1);
	}



	/// <summary>
	/// Writes Maturation and FoodStock unless a bird or egg change flag is set, and schedules
	/// itself again in 30 seconds either way.
	/// </summary>
	void SaveMaturation()
	{
		if (BirdScript.IsBirdChange == false && EggScript.IsEggChange == false)
		{
			PlayerPrefs.SetInt("Maturation", (int)Maturation);
			PlayerPrefs.SetFloat("FoodStock", FoodStock);
		}
		Invoke("SaveMaturation", 30);
	}


	/// <summary>
	/// Waits a random 60 to 149 whole seconds (the int overload of Random.Range excludes its upper
	/// bound), asks ReklamScript on this object for an interstitial, then restarts itself for the
	/// next one.
	/// </summary>
	IEnumerator _ReklamGoster()
	{
		yield return new WaitForSeconds(Random.Range(60,150));
		GetComponent<ReklamScript>().ReklamGosterInterstitial();
		StartCoroutine(_ReklamGoster());
	}

	/// <summary>
	/// Opens the privacy link with the system's URL handler.
	/// </summary>
	public void PrivacyLink()
	{
		Application.OpenURL("http://zalteren.com/?page_id=35");
	}

}
