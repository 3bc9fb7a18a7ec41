using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static bool Splash()
	{
		return GUI.draws.Exists(d => "splash" == d.texture);
	}

	[Fact]
	public void LeavingRoomSplashesTheLoadingSceneThenGarden()
	{
		Run("tap 992 484", "wait 2.5");
		Assert.True(Splash());
		Run("wait 3");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Same(GameObject.Find("LevelManager").GetComponent<LevelManager>(), gm.levelManager);
		Assert.False(gm.player);
		Run("wait 4");
		Assert.True(Splash());
		Run("wait 3");
		Assert.Equal("Garden", Application.loadedLevelName);
		Assert.Same(GameObject.FindWithTag("Player"), gm.player.gameObject);
		Assert.Equal(0, Camera.main.transform.position.x);
		Assert.Equal(1, gm.LevelProgress);
	}

	[Fact]
	public void ProgressIsSavedWhenItRises()
	{
		Run("key 2", "wait 0.1", "tap 32 484", "wait 2.5");
		Assert.Equal(3, gm.LevelProgress);
		Restart();
		Assert.Equal(3, gm.LevelProgress);
	}

	[Fact]
	public void RetryReloadsTheLevelAfterASecond()
	{
		Run("tap 700 300", "wait 1", "tap 62 704");
		PlayerController player = gm.player;
		Assert.True(Splash());
		Run("wait 1.1");
		Assert.False(player);
		Assert.Equal(0, gm.player.charaPosition);
	}

	[Fact]
	public void ShortcutKeysLoadLevelsAndToggleTheControlMode()
	{
		Run("key E");
		Assert.Equal("Garden", Application.loadedLevelName);
		Run("key 5");
		Assert.Equal("Garden", Application.loadedLevelName);
		Run("key Q", "key M");
		Assert.Equal("Room", Application.loadedLevelName);
		Assert.False(gm.useSpecialControlMode);
		gm.enableShotcut = false;
		Run("key 1", "key M");
		Assert.Equal("Room", Application.loadedLevelName);
		Assert.False(gm.useSpecialControlMode);
	}
}
