/*
 * Runs the bird care screen. Taps raise GameManager.Maturation. Each time it passes the next
 * Cracks threshold, BirdCrackStatus advances one stage and is saved, CrackAyarla moves the crack
 * marker and resizes the body, and an effect panel shows for three seconds. After stage 5 and
 * FinalCrack, the change sequence sets GameLevel to 2 and calls GameManager.ScreenPrepare. Rapid
 * taps fill a self-burn meter that grants 500 Maturation. Feeding spends food stock to raise
 * Satiety, and random idle animations and static talk triggers for AudioScript use the same
 * Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BirdScript : MonoBehaviour
{
    Animator Anim;
    /// <summary>
    /// Static copy of the Animator so the static TalkingStart and TalkingEnd can reach it; it is
    /// only set once an instance has run Start.
    /// </summary>
    static Animator STAnim;

    public static bool IsBirdChange;

    public int FinalCrack;
    public int[] Cracks;
    public GameObject FirstPoint;
    public GameObject LastPoint,CrackPoint;
    public GameObject BlackPanel,BirdExpo,Tunek;
    public GameObject SatietyMeasure, TrainingMeasure;
    public GameObject SelfBurnPanel;
    public Image SelfBurnImage;
    public GameObject MainBody;
    public GameObject btnFoodPanel,btnTrainingPanel;
    ParticleSystem BirdBurn;
    public GameObject Dust, Ashe, Smoke, Smoke2, txtBonus,Yemlik,Lightning;
    /// <summary>
    /// Stage index saved under "BirdCrackStatus"; it indexes Cracks and the three per-stage arrays
    /// below.
    /// </summary>
    public static int BirdCrackStatus;

    public static bool IsBirdTouch;

    float ScreenLenght;
    float CrackPos;
    bool IsSelfBurn;
    bool IsFeeding;

    /// <summary>
    /// Per-stage body height, body scale and dust height. CrackAyarla indexes them up to
    /// Cracks.Length, so each needs one more entry than Cracks.
    /// </summary>
    public float[] CrackVector;
    public float[] CrackScale;
    public float[] DustVector;

    AudioSource BirdClik;
    // Use this for initialization
    void Start()
    {
        BirdBurn = MainBody.GetComponent<ParticleSystem>();
        IsSelfBurn = false;
        IsBirdTouch = false;
        IsFeeding = false;
        SatietyMeasure.SetActive(true);
        SelfBurnPanel.SetActive(true);
        btnFoodPanel.SetActive(true);
        Tunek.SetActive(true);
        BirdClik = Tunek.GetComponent<AudioSource>();

        // 1F keeps the division in floating point: FinalCrack 1000 gives 0.001 instead of integer
        // 0.
        GameManager.MaxMaturation = FinalCrack;
        GameManager.MatureKat = 1F / FinalCrack;
        // GetInt returns 0 when nothing is stored, so a new game starts at stage 0.
        BirdCrackStatus = PlayerPrefs.GetInt("BirdCrackStatus");
        Anim = GetComponent<Animator>();
        STAnim = Anim;
        StartCoroutine(_IdleAnim());
        StartCoroutine(_BlackPanel());
		CrackAyarla();
    }

    // Update is called once per frame
    void Update()
    {
        BurnYourSelf();

        // Each branch needs the previous stage and only one can run per frame. If Maturation jumps
        // past several thresholds, the stages still advance one per frame and none is skipped.
        if (GameManager.Maturation >= Cracks[0] && BirdCrackStatus == 0)
        {
            BirdCrackStatus = 1;
            PlayerPrefs.SetInt("BirdCrackStatus", 1);
            // Maturation is saved truncated to int together with the new stage.
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            StartCoroutine(_CrackExpo());

        }
        else if (GameManager.Maturation >= Cracks[1] && BirdCrackStatus == 1)
        {
            BirdCrackStatus = 2;
            PlayerPrefs.SetInt("BirdCrackStatus", 2);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            StartCoroutine(_CrackExpo());
        }
        else if (GameManager.Maturation >= Cracks[2] &&BirdCrackStatus == 2)
        {
            BirdCrackStatus = 3;
            PlayerPrefs.SetInt("BirdCrackStatus", 3);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            StartCoroutine(_CrackExpo());
        }
        else if (GameManager.Maturation >= Cracks[3] && BirdCrackStatus == 3)
        {
            BirdCrackStatus = 4;
            PlayerPrefs.SetInt("BirdCrackStatus", 4);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            StartCoroutine(_CrackExpo());
        }
        else if (GameManager.Maturation >= Cracks[4] && BirdCrackStatus == 4)
        {
            BirdCrackStatus = 5;
            PlayerPrefs.SetInt("BirdCrackStatus", 5);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            StartCoroutine(_CrackExpo());
        }
        else if (GameManager.Maturation >= FinalCrack && BirdCrackStatus == 5)
        {
            // Final stage: saved Maturation resets to 0 and GameLevel becomes 2 in both
            // PlayerPrefs and GameManager before _Change runs.
            IsBirdChange = true;
            BirdCrackStatus = 6;
            PlayerPrefs.SetInt("BirdCrackStatus", 6);
            PlayerPrefs.SetInt("GameLevel", 2);
            PlayerPrefs.SetInt("Maturation", 0);
            GameManager.GameLevel = 2;
            StartCoroutine(_Change());

        }


        // Feeding adds 0.07 per second and the constant drain removes 0.002, a net gain of 0.068
        // per second while IsFeeding is set.
        if(GameManager.Satiety<1 && IsFeeding)
        {
            GameManager.Satiety += Time.deltaTime * 0.07F;
        }
        if(GameManager.Satiety>0)
        {
            GameManager.Satiety -= Time.deltaTime * 0.002F;
        }
    }
    /// <summary>
    /// The meter drains 0.5 per second, and each tap adds twice that frame's deltaTime, about 0.033
    /// at 60 fps. It only passes 1 with more than about 15 taps per second. The colour goes from
    /// white at 0 to pure red at 1.
    /// </summary>
    void BurnYourSelf()
    {
        if (SelfBurnImage.transform.localScale.x > 0)
        {
            SelfBurnImage.transform.localScale = new Vector3(SelfBurnImage.transform.localScale.x - Time.deltaTime * 0.5f, 1, 1);
            SelfBurnImage.color = new Color(1, 1 - SelfBurnImage.transform.localScale.x, 1 - SelfBurnImage.transform.localScale.x, 1);
        }
        else
        {
            SelfBurnImage.transform.localScale = new Vector3(0, 1, 1);
        }

        if (!IsSelfBurn)
        {
            // IsSelfBurn blocks a second burn and stops taps from filling the meter until
            // _StartBurning clears it.
            if (SelfBurnImage.transform.localScale.x > 1)
            {
                StartCoroutine(_StartBurning());
            }
        }



    }



    /// <summary>
    /// Waits 9 to 15 s (the integer Random.Range excludes the maximum), then sets "Hebe" to 0 to 3
    /// for three seconds. The value is forced to 0 while flying or feeding, and the coroutine then
    /// starts itself again.
    /// </summary>
    IEnumerator _IdleAnim()
    {
        yield return new WaitForSeconds(Random.Range(9, 16));
        int Idle = Random.Range(0, 4);
		if (Idle!=0)
		{
			if (GameManager.IsFlying || GameManager.IsFooding)
			{
				Idle = 0;
			}
		}
       
        Anim.SetInteger("Hebe", Idle);
        yield return new WaitForSeconds(3);
        Anim.SetInteger("Hebe", 0);
        StartCoroutine(_IdleAnim());
    }

    /// <summary>
    /// Maps the next threshold onto the x span between FirstPoint and LastPoint. With x = -5 and 5,
    /// Cracks[status] = 300 and FinalCrack = 1000, CrackPos = 10 * 300 / 1000 - 5 = -2. When the
    /// stage equals Cracks.Length the marker is hidden but the body is still sized; past that the
    /// marker is only hidden.
    /// </summary>
    void CrackAyarla()
    {
		if(Cracks.Length > BirdCrackStatus)
        {
            ScreenLenght = LastPoint.transform.position.x - FirstPoint.transform.position.x;
            CrackPos = ScreenLenght * Cracks[BirdCrackStatus] / FinalCrack + FirstPoint.transform.position.x;
            CrackPoint.transform.position = new Vector3(CrackPos, CrackPoint.transform.position.y, CrackPoint.transform.position.z);
            transform.position = new Vector3(transform.position.x, CrackVector[BirdCrackStatus], transform.position.z);
            transform.localScale = new Vector3(CrackScale[BirdCrackStatus], CrackScale[BirdCrackStatus], CrackScale[BirdCrackStatus]);
            Dust.transform.localPosition = new Vector3(Dust.transform.localPosition.x, DustVector[BirdCrackStatus], Dust.transform.localPosition.z);
        }
        else if(Cracks.Length == BirdCrackStatus)
        {
            CrackPoint.SetActive(false);
            transform.position = new Vector3(transform.position.x, CrackVector[BirdCrackStatus], transform.position.z);
            transform.localScale = new Vector3(CrackScale[BirdCrackStatus], CrackScale[BirdCrackStatus], CrackScale[BirdCrackStatus]);
            Dust.transform.localPosition = new Vector3(Dust.transform.localPosition.x, DustVector[BirdCrackStatus], Dust.transform.localPosition.z);
        }
        else
        {
            CrackPoint.SetActive(false);
        }
		
		// From stage 3 on, the training meter and its button become visible.
		if(BirdCrackStatus > 2)
		{
			TrainingMeasure.SetActive(true);
			btnTrainingPanel.SetActive(true);
		}
		
    }

    void OnMouseDown()
    {
		// A tap counts only when the game is not paused, eating, playing music or feeding, and
		// each counted tap adds 1 Maturation.
		if(!GameManager.IsPaused && !GameManager.IsFooding && !GameManager.IsPlayingMusic && !IsFeeding)
		{
			if(!IsSelfBurn)
			{
			SelfBurnImage.transform.localScale = new Vector3(SelfBurnImage.transform.localScale.x + Time.deltaTime * 2, 1, 1);
			}
			Anim.SetTrigger("Click");
			BirdClik.Play();
			GameManager.Maturation += 1;
			// CameraScript reads this to skip camera dragging while the bird is pressed; OnMouseUp
			// clears it.
			IsBirdTouch = true;
		}
        
    }
    private void OnMouseUp()
    {
        IsBirdTouch = false;
    }

    IEnumerator _BlackPanel()
    {
        yield return new WaitForSeconds(2);
        BlackPanel.SetActive(false);
    }
    IEnumerator _CrackExpo()
    {
        BirdExpo.SetActive(true);
        yield return new WaitForSeconds(3);
        BirdExpo.SetActive(false);
    }
    IEnumerator _StartBurning()
    {
        
        GameObject CreBonus = Instantiate(txtBonus, txtBonus.transform.position, Quaternion.identity);
        Destroy(CreBonus, 3);
        // Adds 500 at once; Update then applies any thresholds passed, one stage per frame.
        GameManager.Maturation += 500;
        
        BirdExpo.SetActive(true);
        IsSelfBurn = true;
        BirdBurn.Play();
        Anim.SetTrigger("Burn");
        Smoke.SetActive(true);

        // Timeline from the start: smoke at 0 s, dust and ash at 2 s, body hidden and IsSelfBurn
        // cleared at 9 s, body back at 14 s, panel off at 19 s.
        yield return new WaitForSeconds(2);
        Dust.SetActive(true);
        Ashe.SetActive(true);
        yield return new WaitForSeconds(3);
        

        yield return new WaitForSeconds(4);
        Anim.SetTrigger("BurnEnd");
        Smoke2.SetActive(true);
        MainBody.SetActive(false);
        Smoke.SetActive(false);
        IsSelfBurn = false;
        BirdExpo.SetActive(false);
        yield return new WaitForSeconds(5);
        BirdExpo.SetActive(true);
        Dust.SetActive(false);
        Ashe.SetActive(false);
        MainBody.SetActive(true);
        Smoke2.SetActive(false);
        yield return new WaitForSeconds(5);
        BirdExpo.SetActive(false);
    }

    public void BasicFeed()
    {
		// Needs more than 0.1 food in stock and costs 0.1. IsFeeding blocks another feeding for
		// the 7 seconds of _FeedCor.
		if(GameManager.FoodStock > 0.1f && !IsFeeding)
		{
			IsFeeding = true;
			Yemlik.SetActive(true);
			Anim.SetTrigger("Feed");
			StartCoroutine(_FeedCor());
			GameManager.FoodStock -= 0.1f;
		}
        
    }
    IEnumerator _FeedCor()
    {
        yield return new WaitForSeconds(7);
        Yemlik.SetActive(false);
        IsFeeding = false;
    }
    /// <summary>
    /// Static, so AudioScript calls it without a reference.
    /// </summary>
    public static void TalkingStart()
    {
        STAnim.SetTrigger("TalkStart");
    }
    public static void TalkingEnd()
    {
        STAnim.SetTrigger("TalkEnd");
    }



    IEnumerator _Change()
    {
        Lightning.SetActive(true);
        Anim.SetTrigger("Change");
        yield return new WaitForSeconds(6);
        BirdExpo.SetActive(true);
        // Unparented, then destroyed 4 seconds later, while the body's renderer is switched off.
        BirdExpo.transform.parent = null;
        Destroy(BirdExpo, 4);
        MainBody.GetComponent<SkinnedMeshRenderer>().enabled = false;
        Lightning.SetActive(false);
        BlackPanel.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        // Runs after the black panel has covered the screen for 2.5 s.
        GameManager.ScreenPrepare();
    }
}
