/*
 * Runs one flying round. The bird starts at a fixed point, and each Space press or Fly call spends
 * energy on an upward and forward push. Distance is measured toward negative z from the start.
 * ReStart must be called before play: Start is empty, and ReStart fetches the Rigidbody, Animator
 * and flap sound and lays out the flags, which EndFly removes. The second collision ends the
 * round, stores the best distance in PlayerPrefs and shows the end panel two seconds later; while
 * the round runs it also raises GameManager.Training.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class BirdFlyScript : MonoBehaviour
{

    float h;
    float v;
    bool IsFly;
    bool IsAir;
    bool IsStart;
    /// <summary>
    /// Rises by 10 per second while the button is held, and returns to 0 on release or once it
    /// reaches 100.
    /// </summary>
    float FlyForce;

    Rigidbody BirdRigid;
    Animator Anim;
    public Transform Cam;
    public GameObject Bip01;
    public GameObject Flag,FlagMain;
    int FlagKat;
    /// <summary>
    /// Counts collisions since ReStart; the first is tolerated and the second ends the round.
    /// </summary>
    int AirSay;
    Vector3 FirstPoint;


    /// <summary>
    /// Set to 1 by ReStart; loses 0.1 per flap and 0.05 per second once started, and drives the x
    /// scale of FlyImage.
    /// </summary>
    float FlyEnergy;
    public GameObject PanelFly;
    public Text txtFlyDistance;
    public Image FlyImage;
    float FlyDistance;

    public GameObject PanelEnd;
    public Text txtBestDistance;
    public Text txtCurrentDistance;

    AudioSource FlapSound;
    // Use this for initialization
    void Start()
    {
       
       
        

    }

    // Update is called once per frame
    void Update()
    {
        // Negated because flight runs toward negative z: at z = -45 with the start at -35, (-45 -
        // -35) * -1 = 10.
        FlyDistance = (transform.position.z - FirstPoint.z)* -1;
        txtFlyDistance.text = FlyDistance.ToString("#.##");

        if (IsStart)
        {
            if(FlyEnergy>0)
            {
                // Drain starts only after the first successful flap sets IsStart.
                FlyEnergy -= Time.deltaTime * 0.05f;
                FlyImage.transform.localScale = new Vector3(FlyEnergy, 1, 1);
            }
            
        }

        if (IsStart)
        {
            if(GameManager.Training<1)
            {
                // Adds 0.1 per second of flight until Training reaches 1; the check comes first,
                // so the last step can go slightly past 1.
                GameManager.Training += Time.deltaTime * 0.1f;
            }
        }
        

        if (IsFly && FlyForce < 100)
        {
            FlyForce += Time.deltaTime * 10;
        }
        else
        {
            FlyForce = 0;
        }

        KeyControl();
        // The camera follows 2.5 units above the bird and 5 units toward +z, turned 180 degrees to
        // look along the flight.
        Cam.position = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z + 5);
        Cam.rotation = Quaternion.Euler(Cam.eulerAngles.x, 180, 0);


		 h = CrossPlatformInputManager.GetAxis("Horizontal");
		 v = CrossPlatformInputManager.GetAxis("Vertical");
         
        // Backward input is clamped to 0.
        if (v<0)
        {
            v = 0;
        }
        // Above height 7, horizontal input banks the bird; h = 1 gives yaw 230, roll 10 and a
        // turned Bip01 bone.
        if(transform.position.y>7)
        {
            transform.rotation = Quaternion.Euler(0, 180 + (h*50), (h*10));
            Bip01.transform.localRotation  = Quaternion.Euler(-20,h*-50,90+(h*-20));
        }
		else
        {
            transform.rotation = Quaternion.Euler(0, 180+transform.rotation.y, 0);
			Bip01.transform.localRotation = Quaternion.Euler(-20, Bip01.transform.localRotation.y, 90);
        }
    }

    void KeyControl()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Fly();
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            FlyOf();
        }
    }

    public void Fly()
    {
        if (IsAir && FlyEnergy>0)
        {
            FlapSound.Play();
            IsFly = true;
            IsStart = true;
            BirdRigid.AddRelativeForce(new Vector3(0, 200, 100));
            Anim.SetTrigger("Flap");
            FlyEnergy -= 0.1F;
        }

    }
    public void FlyOf()
    {
        IsFly = false;
    }

    private void OnCollisionEnter(Collision coll)
    {
        AirSay++;
        if(coll.gameObject.name == "Ground")
        {
            Anim.SetTrigger("Ground");
        }
        
        if (AirSay > 1)
        {
            FlyEnergy = 0;
            FlyImage.transform.localScale = new Vector3(FlyEnergy, 1, 1);
            IsAir = false;
            StartCoroutine(_End());
            IsStart = false;
        }

    }
    IEnumerator _End()
    {
        // GetFloat returns 0 when no best is stored, so the first round with a positive distance
        // sets the record.
        float BestDistance = PlayerPrefs.GetFloat("BestDistance");
        if (FlyDistance> BestDistance)
        {
            BestDistance = FlyDistance;
            PlayerPrefs.SetFloat("BestDistance",FlyDistance);
        }
       txtBestDistance.text ="Best Distance: "+ BestDistance.ToString("#.##");
        txtCurrentDistance.text ="Current Distance: "+ FlyDistance.ToString("#.##");
        yield return new WaitForSeconds(2);
        PanelEnd.SetActive(true);
    }




    void SpawnFlag()
    {
        // Places 98 flag pairs at x = ±5, every 10 units from z = -45 to z = -1015. FlagKat
        // accumulates the offset, so ReStart zeroes it before each call.
        for (int i = 0; i < 98; i++)
        {

            FlagKat += 10;
            GameObject Fl = Instantiate(Flag, new Vector3(5, 7.5f,  -35-FlagKat), Flag.transform.rotation);
            GameObject Fl2 = Instantiate(Flag, new Vector3(-5, 7.5f, -35-FlagKat),Quaternion.identity);
            Fl.transform.parent = FlagMain.transform;
            Fl2.transform.parent = FlagMain.transform;
        }
    }
    public void ReStart()
    {
        FlapSound = GetComponent<AudioSource>();
        AirSay = 0; FlagKat = 0;
        FirstPoint = new Vector3(0,6.6f,-35);
        FlyEnergy = 1;
        IsStart = false;
        transform.position = FirstPoint;
        BirdRigid = GetComponent<Rigidbody>();
        Anim = GetComponent<Animator>();
        AirSay = 0;
        SpawnFlag();
        IsAir = true;
    }
    public void EndFly()
    {
        // Destroy takes effect at the end of the frame, so the child list stays intact during this
        // loop.
        foreach(Transform flag in FlagMain.transform)
        {
            Destroy(flag.gameObject);
        }
    }

}
