/*
 * Checks that entering the room keeps the first GameController as the only one, and that a
 * restarted game reads its progress from PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void RoomKeepsTheFirstGameControllerAndTheSavedProgress()
	{
		GameManager first = gm;
		Assert.Same(GameObject.FindWithTag("GameController"), first.gameObject);
		Assert.Equal(1, first.LevelProgress);
		Run("key 0", "wait 0.1");
		Assert.Same(first.gameObject, Assert.Single(GameObject.FindGameObjectsWithTag("GameController")));
		Assert.True(first.GetComponent<HintManager>().isActiveAndEnabled);
		// Restart reads this stored value, so LevelProgress becomes 3.
		PlayerPrefs.SetInt("LUNA_DEMO_PROGRESS_VER_0.1", 3);
		Restart();
		Assert.Equal(3, gm.LevelProgress);
	}
}
