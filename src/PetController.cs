using UnityEngine;

public class PetController : CharaController
{
	public bool IsSelectable = true;
	public int charaLayer = 0;
	public float jumpTime = 0.5f;
	private int targetLayer;

	// its place in GameManager's pet list
	public int Index
	{
		get
		{
			int i = 0;
			while (GameManager.instance.GetPet(i) != this)
			{
				++i;
			}
			return i;
		}
	}
	void Start()
	{
		GameManager.instance.AddPet(this);
	}
	public bool IsJumping()
	{
		return State.Jumping == state;
	}
	// A move to another layer walks below the spot, then jumps.
	public bool StartMoving(Vector2 pos, int layer)
	{
		targetLayer = layer;
		return WalkTo(pos.x);
	}
	protected override void OnArrive()
	{
		if (targetLayer != charaLayer)
		{
			state = State.Jumping;
			Invoke("Land", jumpTime);
		}
		else
		{
			Land();
		}
	}
	void Land()
	{
		state = State.Idle;
		GameManager.instance.HandlePetFinishMoving(Index);
	}
}
