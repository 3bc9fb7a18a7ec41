using UnityEngine;
using UnityEngine.Events;

public class ClickHandler : MonoBehaviour
{
	public GameObject popup = null;
	public bool isResponsable = true;
	public string interactiveAnim = string.Empty;
	public bool doubleDirection = false;
	public float targetPosOffset = 0.0f;
	public float activeRange = 0.0f;
	public bool responseImmediately = false;
	public bool needPlayerBeClose = true;
	public bool breakLimitation = false;
	public bool lockOnFirstClick = false;
	public bool isFixed = false;
	public float leftFixedPos = 0.0f;
	public float rightFixedPos = 0.0f;
	// what the object does, wired by the scene
	public UnityEvent onClick = new UnityEvent();

	public bool IsClicked { get; set; }

	protected virtual void Start()
	{
		GameManager.instance.AddClickBehavior(this);
	}
	public void HandleClick()
	{
		onClick.Invoke();
	}
}
