using UnityEngine;
using UnityEngine.Events;

public class LevelManager : MonoBehaviour
{
	// the player and the camera keep inside these
	public float leftLimit = -4.0f;
	public float rightLimit = 4.0f;
	public string nextLevel = string.Empty;
	public string loadingScene = string.Empty;
	public bool reverseUpstairs = false;
	public UnityEvent onLeft = new UnityEvent();

	void Start()
	{
		GameManager.instance.levelManager = this;
	}
	public string GetNextLevel(out string loadingScene)
	{
		loadingScene = this.loadingScene;
		return nextLevel;
	}
	public void OnLeft()
	{
		onLeft.Invoke();
	}
}
