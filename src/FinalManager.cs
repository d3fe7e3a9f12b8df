/*
 * Plays a scripted ending that the _Act coroutine starts from Start. It steps the camera
 * animator's "Cam" integer from 1 to 4, swaps the cabin for bricks and an explosion, makes the
 * bird fly, and starts particles and a trail. It then fades to black and reveals the text,
 * followed by restart and quit buttons. RestartGame and QuitGame are public, so the buttons can
 * call them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalManager : MonoBehaviour
{
    public GameObject BlackPanel;
    public GameObject BirdMain;
    public GameObject BirdBody;
    public GameObject Cabin;
    public GameObject Expo;
    public GameObject Bricks;
    public GameObject PartObj;
    public GameObject txt;
    public GameObject btnRestart;
    public GameObject btnQuit;
    public GameObject TrailObj;

    private Animator AnimBirdMain;
    private Animator AnimBirdBody;
    private Animator BlackPanelAnim;
    private Animator CamAnim;
    private Camera Cam;
    private ParticleSystem Part;


    /// <summary>
    /// The waits add up: the explosion comes at 7 s, the bird flies at 10 s, particles start at 12
    /// s, the fade begins at 25 s, and the quit button appears at 32 s.
    /// </summary>
    IEnumerator _Act()
    {
        yield return new WaitForSeconds(3.0f);
        CamAnim.SetInteger("Cam",1);

        yield return new WaitForSeconds(3.0f);
        CamAnim.SetInteger("Cam", 2);

        yield return new WaitForSeconds(1.0f);
        CamAnim.SetInteger("Cam", 3);
        Cabin.SetActive(false);
        Bricks.SetActive(true);
        Expo.SetActive(true);
        GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(3.0f);
        AnimBirdMain.SetTrigger("Fly");
        AnimBirdBody.SetTrigger("Final");

        
        yield return new WaitForSeconds(2.0f);
        Part.Play();
        PartObj.GetComponent<AudioSource>().Play();
        TrailObj.SetActive(true);

        yield return new WaitForSeconds(3.0f);
        CamAnim.SetInteger("Cam", 4);

        yield return new WaitForSeconds(10.0f);
        BlackPanelAnim.SetTrigger("Black");

        yield return new WaitForSeconds(3.0f);
        txt.SetActive(true);

        yield return new WaitForSeconds(2.0f);
        btnRestart.SetActive(true);

        yield return new WaitForSeconds(2.0f);
        btnQuit.SetActive(true);
    }




    // Start is called before the first frame update
    void Start()
    {
        Cam = Camera.main;

        AnimBirdBody = BirdBody.GetComponent<Animator>();
        AnimBirdMain = BirdMain.GetComponent<Animator>();
        CamAnim = Cam.GetComponent<Animator>();
        Part = PartObj.GetComponent<ParticleSystem>();
        BlackPanelAnim = BlackPanel.GetComponent<Animator>();
        StartCoroutine(_Act());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void RestartGame()
    {
        // Deleting every saved key means the reloaded Main scene reads default values, such as egg
        // stage 0 and zero food counts.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadSceneAsync("Main");
    }
}
