using UnityEngine;

// On the main camera: the splash that covers the screen before a level loads.
public class SceneLoad : MonoBehaviour
{
	public Texture2D splashTex;
	private string level = null;

	public void StartSplash(string level, int seconds)
	{
		this.level = level;
		Invoke("LoadLevel", seconds);
	}
	void LoadLevel()
	{
		Application.LoadLevel(level);
	}
	void OnGUI()
	{
		if (null != level)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splashTex);
		}
	}
}
