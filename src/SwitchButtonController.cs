using UnityEngine;

public class SwitchButtonController : ClickHandler
{
	// 0 a pet, 1 the player
	public int target = 1;

	protected override void Start()
	{
		base.Start();
		GameManager.instance.switchButtonController = this;
		onClick.AddListener(GameManager.instance.SwitchTarget);
	}
	public void SetTarget(int t)
	{
		target = t;
	}
	public void PlaySwitchSound()
	{
		GetComponent<AudioSource>().Play();
	}
	public void PlayAppearAnimation()
	{
		GetComponent<Animator>().Play("Appear");
	}
}
