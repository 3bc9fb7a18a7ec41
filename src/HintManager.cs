/*
 * Five seconds after StartTimer is called, the next frame shows a hint once: on the player while a
 * pet is selected, and otherwise on the first registered pet.
 */
using UnityEngine;

public class HintManager : MonoBehaviour {

	bool isHintShowed;
	bool readyToShow = false;

	GameManager gm;
	public void StartTimer()
	{
		isHintShowed = false;
		readyToShow = false;
		Invoke("ModifyFlag", 5);
	}
	void ModifyFlag()
	{
		readyToShow = true;
	}
	// Use this for initialization
	void Start () {
		gm = GameManager.instance;
	}
	
	// Update is called once per frame
	void Update () {
	if (readyToShow && !isHintShowed)
	{
		if (gm.GetSelectedPet() != -1)
		{
			gm.player.StartShowingHint();
			isHintShowed = true;
		}
		else if (gm.GetSelectedPet() != 0 )
		{
			gm.GetPet(0).StartShowingHint();
			isHintShowed = true;
		}
		}
	}
}
