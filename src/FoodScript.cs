/*
 * Handles one thrown food piece, which is destroyed after 5 seconds in any case. Clicking it while
 * it is still in play swaps it for its cut version under the shared collector and adds one to its
 * class count through FoodManager.FoodKoy. Hitting an object named "Ground" makes it unclickable
 * and starts _Fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodScript : MonoBehaviour
{
    public GameObject Cutted;
    private bool IsOnPlay;
    private MeshRenderer FoodRenderer;
    public int FoodClass;

    // Start is called before the first frame update
    void Start()
    {
        FoodRenderer = GetComponent<MeshRenderer>();
        IsOnPlay = true;
        Destroy(this.gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        if (IsOnPlay)
        {
            GameObject go = Instantiate(Cutted, transform.position, Cutted.transform.localRotation);
            go.transform.parent = FoodManager.STCollecter;
            // Destroy takes effect at the end of the frame, so the count is still reported on the
            // next line.
            Destroy(this.gameObject);
            FoodSayGonder();
        }       
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.name=="Ground")
        {
            IsOnPlay = false;
            StartCoroutine(_Fade());
        }
    }

    IEnumerator _Fade()
    {
        yield return new WaitForSeconds(0.1f);
        // Each step lowers alpha by one frame's deltaTime, about 0.017 at 60 fps, roughly every
        // 0.1 s.
        FoodRenderer.material.color = new Color(FoodRenderer.material.color.r, FoodRenderer.material.color.g, FoodRenderer.material.color.b, FoodRenderer.material.color.a - Time.deltaTime);
        StartCoroutine(_Fade());
    }

    private void FoodSayGonder()
    {
        FoodManager.FoodKoy(FoodClass);
    }
}
