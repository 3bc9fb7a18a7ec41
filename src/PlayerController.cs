using UnityEngine;

public class PlayerController : CharaController
{
	public float interactiveTime = 1.0f;

	void Start()
	{
		GameManager.instance.player = this;
	}
	// The level's limits hold unless breakLimitation.
	public bool StartMoving(float x, bool breakLimitation = false)
	{
		LevelManager level = GameManager.instance.levelManager;
		if (!breakLimitation)
		{
			x = Mathf.Clamp(x, level.leftLimit, level.rightLimit);
		}
		return WalkTo(x);
	}
	// stops a walk without the arrival call
	public void ClearTarget()
	{
		if (IsMoving())
		{
			state = State.Idle;
		}
	}
	public void SetPosition(float x)
	{
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
	public void StartInteractive(string anim)
	{
		GetComponent<Animator>().Play(anim);
		state = State.Interactive;
		Invoke("FinishInteractive", interactiveTime);
	}
	void FinishInteractive()
	{
		state = State.Idle;
		GameManager.instance.HandlePlayerFinishInteractive();
	}
	public void PauseAnimation()
	{
		GetComponent<Animator>().speed = 0;
	}
	public void ResumeAnimation()
	{
		GetComponent<Animator>().speed = 1;
	}
	protected override void OnArrive()
	{
		state = State.Idle;
		GameManager.instance.HandlePlayerFinishWalking();
	}
}
