using UnityEngine;

// What the player and the pets share: position, facing, walking, selection and hint.
public abstract class CharaController : MonoBehaviour
{
	protected enum State { Idle, Moving, Jumping, Interactive }

	public float speed = 2.0f;
	public GameObject selectedMark;
	public GameObject hintMark;
	protected State state = State.Idle;
	private float targetX;
	private bool facingRight = true;

	public float charaPosition
	{
		get { return transform.position.x; }
	}
	public bool IsIdle()
	{
		return State.Idle == state;
	}
	public bool IsMoving()
	{
		return State.Moving == state;
	}
	public bool IsFacingRight()
	{
		return facingRight;
	}
	public void Flip()
	{
		facingRight = !facingRight;
	}
	// A hint shows until the next selection.
	public void SetSelected(bool selected)
	{
		selectedMark.SetActive(selected);
		if (selected)
		{
			hintMark.SetActive(false);
		}
	}
	public void StartShowingHint()
	{
		hintMark.SetActive(true);
	}
	// Walks to x facing the way it goes; false when it is already there.
	protected bool WalkTo(float x)
	{
		if (x == charaPosition)
		{
			return false;
		}
		if ((x > charaPosition) != facingRight)
		{
			Flip();
		}
		targetX = x;
		state = State.Moving;
		return true;
	}
	protected abstract void OnArrive();

	void Update()
	{
		if (State.Moving == state)
		{
			Vector3 pos = transform.position;
			pos.x = Mathf.MoveTowards(pos.x, targetX, speed * Time.deltaTime);
			transform.position = pos;
			if (targetX == pos.x)
			{
				OnArrive();
			}
		}
	}
}
