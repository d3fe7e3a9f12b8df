using UnityEngine;

public class ChestScript : MonoBehaviour
{
	Animator ChestAnim;
	bool IsChestOpen;
	// Use this for initialization
	void Start()
	{
		IsChestOpen = false;
		ChestAnim = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnMouseDown()
	{
		if (IsChestOpen)
		{
			ChestAnim.SetTrigger("CloseChest");
			IsChestOpen = false;
		}
		else
		{
			ChestAnim.SetTrigger("OpenChest");
			IsChestOpen = true;
		}
	}
}
