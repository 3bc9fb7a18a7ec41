using UnityEngine;
using UnityEngine.Events;

// An object that only pets reach.
public class PetClickHandler : MonoBehaviour
{
	public Vector2 landPos;
	public bool needPetBeClose = true;
	public int layer = 1;
	public float rightPosOffset = 0.0f;
	public UnityEvent onClick = new UnityEvent();

	void Start()
	{
		GameManager.instance.AddPetClickBehavior(this);
	}
	// Taken by the pet on its way: it takes no other tap.
	public void Ocuupy()
	{
		GetComponent<Collider2D>().enabled = false;
	}
	public void Release()
	{
		GetComponent<Collider2D>().enabled = true;
	}
	public void HandleClick()
	{
		onClick.Invoke();
		Release();
	}
}
