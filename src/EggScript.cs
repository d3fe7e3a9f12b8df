/*
 * Moves an egg through crack stages as the shared GameManager.Maturation value rises, swapping the
 * mesh from EggMesh and saving the stage and maturation to PlayerPrefs so a reload resumes at the
 * same stage. Each click on the egg adds one maturation point, and CrackAyarla places a marker
 * along a bar between FirstPoint and LastPoint to show where the next crack threshold lies. When
 * maturation reaches FinalCrack at stage 5, Update starts the change: lightning, an animator
 * trigger, then the _Change coroutine, which hides the egg, shows an explosion and a black panel,
 * and calls GameManager.ScreenPrepare.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EggScript : MonoBehaviour
{
    private Animator EggAnim;
    private Renderer EggMat;
    /// <summary>
    /// Static so other scripts can read it; it is true from a counted click until the mouse button
    /// is released.
    /// </summary>
    public static bool IsEggTouch;
    public static bool IsEggChange;
    public Mesh[] EggMesh;
    /// <summary>
    /// Stage index from 0 to 6, used to index EggMesh and Cracks; 6 means the change has started.
    /// </summary>
    public static int EggCrackStatus;
    private MeshFilter EggMeshFilter;
    /// <summary>
    /// Maturation thresholds for stages 0 to 4. Update reads Cracks[0] through Cracks[4] in turn
    /// until a branch matches, so the array needs at least five entries.
    /// </summary>
    public int[] Cracks;
    /// <summary>
    /// Maturation that triggers the change; it is also a divisor in Start and in CrackAyarla, so it
    /// must be nonzero.
    /// </summary>
    public int FinalCrack;
    public GameObject FirstPoint;
    public GameObject LastPoint;
    public GameObject CrackPoint;
    public GameObject Lightning;
    public GameObject Expo;
    public GameObject BlackPanel;

    public GameObject Statue;
    private float ScreenLenght = 0;
    private float CrackPos = 0;

    private AudioSource EggSound;
    public GameObject CrackSoundObj;

    // Start is called before the first frame update
    void Start()
    {
        EggSound = GetComponent<AudioSource>();
        Statue.SetActive(true);
        IsEggChange = false;
        // GetInt returns 0 when the key is missing, so a new game starts at stage 0.
        EggCrackStatus = PlayerPrefs.GetInt("EggCrackStatus");

        EggMeshFilter = GetComponent<MeshFilter>();
        EggAnim = GetComponent<Animator>();
        EggMat = GetComponent<Renderer>();

        EggMeshFilter.mesh = EggMesh[EggCrackStatus];
        GameManager.MaxMaturation = FinalCrack;
        // Example: FinalCrack 50 gives 0.02 per maturation point.
        GameManager.MatureKat = 1.0f / FinalCrack;

        CrackAyarla();
    }

    // Update is called once per frame
    void Update()
    {
        // Heat 0 leaves the egg white; Heat 1 tints it pure red (1, 0, 0).
        EggMat.material.color = new Color(1.0f, 1.0f - GameManager.Heat, 1.0f - GameManager.Heat);

        //Crack
        if (GameManager.Maturation >= Cracks[0] && EggCrackStatus == 0)
        {
            // A branch fires only when the stage matches, so at most one stage is advanced per
            // frame. Example: with Cracks[0] = 10, maturation 10 at stage 0 switches to mesh 1 and
            // stage 1.
            EggMeshFilter.mesh = EggMesh[1];
            EggCrackStatus = 1;
            PlayerPrefs.SetInt("EggCrackStatus", 1);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            CrackSoundObj.GetComponent<AudioSource>().Play();
        }
        else if (GameManager.Maturation >= Cracks[1] && EggCrackStatus == 1)
        {
            EggMeshFilter.mesh = EggMesh[2];
            EggCrackStatus = 2;
            PlayerPrefs.SetInt("EggCrackStatus", 2);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            CrackSoundObj.GetComponent<AudioSource>().Play();
        }
        else if (GameManager.Maturation >= Cracks[2] && EggCrackStatus == 2)
        {
            EggMeshFilter.mesh = EggMesh[3];
            EggCrackStatus = 3;
            PlayerPrefs.SetInt("EggCrackStatus", 3);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            CrackSoundObj.GetComponent<AudioSource>().Play();
        }
        else if (GameManager.Maturation >= Cracks[3] && EggCrackStatus == 3)
        {
            EggMeshFilter.mesh = EggMesh[4];
            EggCrackStatus = 4;
            PlayerPrefs.SetInt("EggCrackStatus", 4);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            CrackSoundObj.GetComponent<AudioSource>().Play();
        }
        else if (GameManager.Maturation >= Cracks[4] && EggCrackStatus == 4)
        {
            EggMeshFilter.mesh = EggMesh[5];
            EggCrackStatus = 5;
            PlayerPrefs.SetInt("EggCrackStatus", 5);
            PlayerPrefs.SetInt("Maturation", (int)GameManager.Maturation);
            CrackAyarla();
            CrackSoundObj.GetComponent<AudioSource>().Play();
        }

        //Change
        else if (GameManager.Maturation >= FinalCrack && EggCrackStatus == 5)
        {
            // Setting stage 6 means no branch can match again, so the coroutine starts only once;
            // IsEggChange also stops OnMouseDown from counting clicks.
            IsEggChange = true;
            EggCrackStatus = 6;
            PlayerPrefs.SetInt("EggCrackStatus", 6);
            PlayerPrefs.SetInt("GameLevel", 1);
            PlayerPrefs.SetInt("Maturation",0);
            GameManager.GameLevel = 1;

            Lightning.SetActive(true);
            EggAnim.SetTrigger("Change");
            StartCoroutine(_Change());
        }
    }

    private void OnMouseDown()
    {
        if (!IsEggChange)
        {
            GameManager.Maturation++;
            IsEggTouch = true;
            EggAnim.SetTrigger("Click");
            EggSound.Play();
        }
    }

    private void OnMouseUp()
    {
        IsEggTouch = false;
    }

    /// <summary>
    /// Maps the next stage's threshold onto the x-range between the two points. Example: FirstPoint
    /// x = -5, LastPoint x = 5, threshold 20, FinalCrack 50 gives 10 * 20 / 50 - 5 = -1. Once the
    /// stage passes the last threshold, the marker is hidden instead.
    /// </summary>
    private void CrackAyarla()
    {
        if (Cracks.Length > EggCrackStatus)
        {
            ScreenLenght = LastPoint.transform.position.x - FirstPoint.transform.position.x;
            CrackPos = ((ScreenLenght * Cracks[EggCrackStatus]) / FinalCrack) + FirstPoint.transform.position.x;
            CrackPoint.transform.position = new Vector3(CrackPos, CrackPoint.transform.position.y, CrackPoint.transform.position.z);
        }
        else
        {
            CrackPoint.SetActive(false);
        }      
    }

    IEnumerator _Change()
    {
        yield return new WaitForSeconds(4f);

        Expo.SetActive(true);
        // Detaching the explosion keeps it in the scene when the egg's renderer is turned off; it
        // is destroyed 4 seconds later.
        Expo.transform.parent = null;
        Destroy(Expo, 4f);

        GetComponent<MeshRenderer>().enabled = false;
        Lightning.SetActive(false);

        BlackPanel.SetActive(true);

        yield return new WaitForSeconds(2f);
        Statue.SetActive(false);
        CrackPoint.SetActive(true);
        GameManager.ScreenPrepare();
    }
}
