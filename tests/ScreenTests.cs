/*
 * Checks window sizing, the side bars, the hand cursor and hint timing, reading Screen values and
 * the recorded GUI draws after Run commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	[Fact]
	public void ResizedWindowKeepsFourByThree()
	{
		// Each size is cut to the largest 4:3 area: 1000 wide gives 750 high, 600 high gives 800
		// wide, and 300 by 600 is raised to 512 by 384.
		Run("size 1000 768");
		Assert.Equal((1000, 750), (Screen.width, Screen.height));
		Run("size 1000 600");
		Assert.Equal((800, 600), (Screen.width, Screen.height));
		Run("size 300 600");
		Assert.Equal((512, 384), (Screen.width, Screen.height));
	}

	[Fact]
	public void WideScreenGetsSideBars()
	{
		Assert.DoesNotContain(GUI.draws, d => "bar" == d.texture);
		// At 1920 by 1080 the 4:3 area is 1440 wide, which leaves a 240-pixel bar on each side.
		Restart(1920, 1080);
		Assert.Equal(new[] { new Rect(0, 0, 240, 1080), new Rect(1680, 0, 240, 1080) },
			GUI.draws.Where(d => "bar" == d.texture).Select(d => d.rect));
	}

	[Fact]
	public void HandCursorReplacesTheSystemOne()
	{
		gm.EnableHandCursor();
		Run("tap 600 300");
		Assert.False(Cursor.visible);
		// GUI rects count y from the top, so tap y 300 becomes 768 - 300 = 468.
		Assert.Contains(("cursor", new Rect(582, 468, 21.5f, 28.5f)), GUI.draws);
		gm.DisableHandCursor();
		Run("wait 0.1");
		Assert.True(Cursor.visible);
		Assert.DoesNotContain(GUI.draws, d => "cursor" == d.texture);
	}

	[Fact]
	public void HintShowsFiveSecondsAfterEachRequest()
	{
		PetController cat = gm.GetPet(0);
		// The mark appears between 4.9 and 5.1 seconds after the request.
		Run("tap 162 704", "wait 4.9");
		Assert.False(cat.hintMark.activeSelf);
		Run("wait 0.2");
		Assert.True(cat.hintMark.activeSelf);
		// a pet selected: the hint goes to the player
		Run("tap 662 584", "tap 312 384", "tap 162 704", "wait 4.9");
		Assert.False(cat.hintMark.activeSelf);
		Assert.False(gm.player.hintMark.activeSelf);
		Run("wait 0.2");
		Assert.True(gm.player.hintMark.activeSelf);
	}
}
