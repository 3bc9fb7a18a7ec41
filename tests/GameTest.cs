using System.IO;
using UnityEngine;
using Xunit;

// The engine is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the example does, with its own saved progress.
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.path = Path.GetTempFileName();
		Restart();
	}
	protected static GameManager gm
	{
		get { return GameManager.instance; }
	}
	protected static void Restart(int width = 1024, int height = 768)
	{
		Engine.Reset();
		GameManager.gmInstance = null;
		Example.Start(width, height);
	}
	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.True(Example.Command(command), command);
		}
	}
	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
