using UnityEngine;

// On the main camera: follows the player inside the level's limits.
public class CameraController : MonoBehaviour
{
	private float leftLimit;
	private float rightLimit;
	private Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.position;
	}
	public void ResetLimitation()
	{
		LevelManager level = GameManager.instance.levelManager;
		leftLimit = level.leftLimit;
		rightLimit = level.rightLimit;
	}
	public void ResetPosition()
	{
		transform.position = startPosition;
	}
	void Update()
	{
		PlayerController player = GameManager.instance.player;
		if (player)
		{
			transform.position = new Vector3(Mathf.Clamp(player.charaPosition, leftLimit, rightLimit), startPosition.y, startPosition.z);
		}
	}
}
