/*
 * Runs the mixing screen. ReStart loads the saved food counts and clears the per-class mixer
 * counters. FoodMoveScript drops items in while IsMixer is set by MixerIn/MixerOut, and Guncelle
 * refreshes the labels, lights the icon slots, and shows the mix button once every class holds 4.
 * MixerRun sets IsMixing, so Update raises GameManager.FoodStock, and _MixerOff stops after 5 s,
 * saves the stock and the remaining counts, and resets the icons. Update also scales both stock
 * bars to the current stock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FoodMixtureScript : MonoBehaviour
{
    public static bool IsMoving;
    public static bool IsMixer;
    private bool IsMixing;

    public Text[] txtFood;
    private static Text[] STText;
    public static int[] FoodSayInt;
    public static int[] MixerFoodSay;
    
    public GameObject[] ImgApples;
    private static GameObject[] STApples;
    public GameObject[] ImgBananas;
    private static GameObject[] STBananas;
    public GameObject[] ImgBreads;
    private static GameObject[] STBreads;
    public GameObject[] ImgCupCakes;
    private static GameObject[] STCupCakes;
    public GameObject btnMix;
    private static GameObject STbtnMix;
    
    public Image[] ImgStock;

    private AudioSource MixerSound;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Stock is used directly as the bar height scale, so 0.5 shows a half-full bar.
        ImgStock[0].transform.localScale = new Vector3(1.0f, GameManager.FoodStock, 1.0f);
        ImgStock[1].transform.localScale = new Vector3(1.0f, GameManager.FoodStock, 1.0f);

       if (IsMixing && GameManager.FoodStock < 1.0f)
        {
            // Stock rises by 0.1 per second while mixing, which lasts about 5 s, so one run adds
            // up to about 0.5.
            GameManager.FoodStock = GameManager.FoodStock + (Time.deltaTime * 0.1f);
        }
    }

    public void ReStart()
    {
        MixerSound = GetComponent<AudioSource>();

            IsMixing = false;
            STbtnMix = btnMix;

        STApples = ImgApples;

        STBananas = ImgBananas;

        STBreads = ImgBreads;

        STCupCakes = ImgCupCakes;

        // The arrays are sized from txtFood, but Guncelle and _MixerOff index classes 0 to 3, so
        // four labels are needed.
        FoodSayInt = new int[txtFood.Length];
        MixerFoodSay = new int[txtFood.Length];
        STText = txtFood;

        for (int i = 0; i < FoodSayInt.Length; i++)
        {
            FoodSayInt[i] = PlayerPrefs.GetInt("FoodSay" + i);
            txtFood[i].text = FoodSayInt[i].ToString();
            MixerFoodSay[i] = 0;
        }

        IsMoving = false;
        IsMixer = false;
    }

    public void MixerIn()
    {
        IsMixer = true;
    }
    public void MixerOut()
    {
        IsMixer = false;
    }

    /// <summary>
    /// Static so dropped items can call it. The slot arrays need four entries each, because ReMove
    /// caps a class at 4.
    /// </summary>
    public static void Guncelle(int ClassFood)
    {
        for (int i = 0; i < FoodSayInt.Length; i++)
        {
            STText[i].text = FoodSayInt[i].ToString();
        }

        if (ClassFood == 0)
        {
            for (int i = 0; i < MixerFoodSay[ClassFood]; i++)
            {
                STApples[i].GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }
        }
        else if (ClassFood == 1)
        {
            for (int i = 0; i < MixerFoodSay[ClassFood]; i++)
            {
                STBananas[i].GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }
        }
        else if (ClassFood == 2)
        {
            for (int i = 0; i < MixerFoodSay[ClassFood]; i++)
            {
                STBreads[i].GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }
        }
        else if (ClassFood == 3)
        {
            for (int i = 0; i < MixerFoodSay[ClassFood]; i++)
            {
                STCupCakes[i].GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }
        }

        //Mixer Open
        if (MixerFoodSay[0] == 4 && MixerFoodSay[1] == 4 && MixerFoodSay[2] == 4 && MixerFoodSay[3] == 4)
        {
            STbtnMix.SetActive(true);
        }
    }

    public void MixerRun()
    {
        if (GameManager.FoodStock < 1)
        {
            IsMixing = true;
            StartCoroutine(_MixerOff());
        }
    }

   private IEnumerator _MixerOff()
    {
        yield return new WaitForSeconds(1f);
        MixerSound.Play();
        yield return new WaitForSeconds(4f);

        IsMixing = false;
        btnMix.SetActive(false);
        MixerSound.Stop();

        PlayerPrefs.SetFloat("FoodStock", GameManager.FoodStock);

        for (int i = 0; i < 4; i++)
        {
            STApples[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            STBananas[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            STBreads[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            STCupCakes[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);

            MixerFoodSay[i] = 0;
            // FoodSayInt was already lowered by each drop, so this saves only what was left
            // outside the mixer.
            PlayerPrefs.SetInt("FoodSay" + i, FoodSayInt[i]);
            txtFood[i].text = FoodSayInt[i].ToString();
        }
    }


    /// <summary>
    /// Only the visuals are reset; nothing is saved, so the next ReStart reloads the counts from
    /// PlayerPrefs, and items placed but not mixed count again.
    /// </summary>
    public void ExitWithoutAct()
    {
        btnMix.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            STApples[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            STBananas[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            STBreads[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            STCupCakes[i].GetComponent<Image>().color = new Color(0f, 0f, 0f);
        }
    }
}
