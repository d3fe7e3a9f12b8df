/*
 * Makes a food icon draggable: MoveFood keeps it at the mouse position. On release, ReMove moves
 * one unit of its class into the mixer when the pointer is over the mixer, some of that food
 * remains, and the mixer holds fewer than 4 of that class. The icon then returns to where it
 * started.
 */
using UnityEngine;

public class FoodMoveScript : MonoBehaviour
{
   private Vector3 StartPos;
    public int Class;
    private AudioSource PutSound;
    
    // Start is called before the first frame update
    void Start()
    {
        StartPos = transform.position;
        PutSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void MoveFood()
    {
        FoodMixtureScript.IsMoving = true;
        transform.position = Input.mousePosition;       
    }

    public void ReMove()
    {
        // Example: with 2 apples left and 4 already in the mixer, nothing moves and no sound
        // plays.
        if (FoodMixtureScript.IsMixer && FoodMixtureScript.FoodSayInt[Class] > 0 && FoodMixtureScript.MixerFoodSay[Class]<4)
        {
            FoodMixtureScript.FoodSayInt[Class]--;
            FoodMixtureScript.MixerFoodSay[Class]++;
            FoodMixtureScript.Guncelle(Class);
            PutSound.Play();
        }

        FoodMixtureScript.IsMoving = false;
        transform.position = StartPos;
    }
}
