/*
 * Drives the game with Run commands (taps at screen pixels, waits in seconds), then checks the
 * shared gm's player and the main camera. The tests cover walking within the limits, walking to
 * and using the sign and the box, and the camera following the player.
 */
using UnityEngine;
using Xunit;

// At the start, the screen's pixel (512 + 100x, 384 + 100y) is the world's (x, y).
public class PlayerTests : GameTest
{
	[Fact]
	public void TapOnGroundWalksThePlayerInsideTheLimits()
	{
		Run("tap 0 300", "wait 0.5");
		Assert.True(gm.player.IsMoving());
		Assert.False(gm.player.IsFacingRight());
		Run("tap 1024 300", "wait 0.1");
		Assert.True(gm.player.IsFacingRight());
		// Pixel x 0 is world x -5.12, past the left limit, so the player stops and rests at -4.
		Run("tap 0 300", "wait 3");
		Assert.Equal(-4, gm.player.charaPosition);
		Assert.True(gm.player.IsIdle());
	}

	[Fact]
	public void TapOnTheSignWalksNextToItInteractsAndOpensThePopup()
	{
		GameObject popup = Find<ClickHandler>("Sign").popup;
		Animator animator = gm.player.GetComponent<Animator>();
		// Pixel (812, 484) is world (3, 1), and the player stops at 2, beside it rather than on
		// it.
		Run("tap 812 484", "wait 1");
		Assert.Equal(2, gm.player.charaPosition);
		Assert.Equal("Read", animator.state);
		Assert.False(gm.player.IsIdle());
		Run("wait 1.1");
		Assert.True(popup.activeSelf);
		Assert.Equal(0, animator.speed);
		// A tap while the popup is open closes it and restores the animator speed from 0 to 1.
		Run("tap 812 100");
		Assert.False(popup.activeSelf);
		Assert.Equal(1, animator.speed);
		Assert.True(gm.player.IsIdle());
		// from the right and in range: it turns and interacts at once
		Run("tap 1024 300", "wait 2", "tap 412 484");
		Assert.Equal(4, gm.player.charaPosition);
		Assert.False(gm.player.IsFacingRight());
		Assert.False(gm.player.IsIdle());
	}

	[Fact]
	public void LockedObjectTakesControlUntilThePlayerArrives()
	{
		ClickHandler box = Find<ClickHandler>("Box");
		bool opened = false;
		box.onClick.AddListener(() => opened = true);
		// The second tap lands while the box holds control, so it is ignored and the player still
		// ends at -1.
		Run("tap 412 584", "wait 0.2", "tap 100 300");
		Assert.False(gm.playerControllable);
		Assert.False(opened);
		Run("wait 0.5");
		Assert.Equal(-1, gm.player.charaPosition);
		Assert.True(opened);
		Assert.True(gm.playerControllable);
	}

	[Fact]
	public void CameraFollowsThePlayerInsideTheLimits()
	{
		// Pixel 992 is world x 4.8. The camera tracks the player to within 0.1 until it reaches
		// its own limit of 4.
		Run("tap 992 484", "wait 1");
		Assert.Equal(gm.player.charaPosition, Camera.main.transform.position.x, 0.1);
		Run("wait 1.5");
		// the door lets the player pass the limit
		Assert.Equal(4.8f, gm.player.charaPosition);
		Assert.Equal(4, Camera.main.transform.position.x);
	}
}
