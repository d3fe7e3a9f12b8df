/*
 * Runs a 30-second food-catching round. ReStart loads the saved counts, resets the timer, and
 * starts a loop in which _Locate moves the spawner to a random spot and Spawn throws a random food
 * piece and schedules the next _Locate. Static fields let each caught FoodScript report back
 * through FoodKoy. Update counts down the timer and, at zero, stops spawning and shows the time-up
 * panel. EndFoodCollect saves the counts and clears the collected pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FoodManager : MonoBehaviour
{
    public GameObject[] Food;
    public Transform FoodCollecter;

    public Text[] txtFood;
    private static Text[] STtxtFood;
    public static Transform STCollecter;
    public static int[] FoodSay;

    private float SpawnKat;
    private float Timer;
    public Text txtTime;
    public GameObject pnlTimeUP;
    private static bool IsCollecting;

    private AudioSource ThrowSound;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Timer > 0)
        {
            Timer = Timer - Time.deltaTime;
            // Example: 12.345 shows as "12.35"; values under 1 show without a leading zero, such
            // as ".5".
            txtTime.text = Timer.ToString("#.##");
        }
        else
        {
            if (IsCollecting)
            {
                IsCollecting = false;
                pnlTimeUP.SetActive(true);
            }
            txtTime.text = "0.00";
        }       
    }
    public void ReStart()
    {
        // Stops any loop left from an earlier round so two spawn chains don't run at once.
        StopAllCoroutines();
        ThrowSound = GetComponent<AudioSource>();

        IsCollecting = true;
        Timer = 30f;

        STCollecter = FoodCollecter;
        FoodSay = new int[txtFood.Length];
        STtxtFood = txtFood;
        SpawnKat = 3.0f;

        for (int i = 0; i < FoodSay.Length; i++)
        {
            FoodSay[i] = PlayerPrefs.GetInt("FoodSay" + i);
            txtFood[i].text = FoodSay[i].ToString();
        }
        StartCoroutine(_Locate());
    }

    public void LoadMain()
    {
        SceneManager.LoadScene("Main");
    }


    private void Spawn()
    {
        // The spawn delay falls by 0.1 after each throw until it is no longer above 0.2, which
        // takes about 28 throws from 3.0. Each cycle lasts the delay plus 0.5 s.
        if (SpawnKat > 0.2f)
        {
            SpawnKat = SpawnKat - 0.1f;
        }

        int r = Random.Range(0, Food.Length);
        GameObject go = Instantiate(Food[r], transform.position, Food[r].transform.rotation);
        ThrowSound.Play();
        // The integer overload of Random.Range excludes its maximum, so the upward force falls
        // between 400 and 999.
        go.GetComponent<Rigidbody>().AddForce(Random.Range(-400, 400), Random.Range(400, 1000), Random.Range(-400, 400));
        // The prefab index becomes the class, so the order of Food must match the order of txtFood
        // and the saved keys.
        go.GetComponent<FoodScript>().FoodClass = r;

        StartCoroutine(_Locate());
    }

    private IEnumerator _Locate()
    {
        yield return new WaitForSeconds(SpawnKat);
        transform.localPosition = new Vector3(Random.Range(-4f, 4f), transform.localPosition.y, Random.Range(5f, 25f));

        yield return new WaitForSeconds(0.5f);

        // Once the timer or EndFoodCollect clears the flag, the chain ends here.
        if (IsCollecting)
        {
            Spawn();
        }      
    }

    public static void FoodKoy(int FoodClass)
    {
        // Each class is capped at 20; catches beyond that are not counted.
        if (FoodSay[FoodClass]<20)
        {
            FoodSay[FoodClass]++;
            STtxtFood[FoodClass].text = FoodSay[FoodClass].ToString();
        }        
    }

    public static void EndFoodCollect()
    {
        IsCollecting = false;
        for (int i = 0; i < FoodSay.Length; i++)
        {
            PlayerPrefs.SetInt("FoodSay" + i, FoodSay[i]);
        }
        foreach (Transform t in STCollecter)
        {
            Destroy(t.gameObject);
        }
    }
}
