using UnityEngine;
using Xunit;

public class PetTests : GameTest
{
	const string BELL = "tap 662 584", CAT = "tap 312 384", DOG = "tap 212 384", SWITCH = "tap 962 704";

	[Fact]
	public void TapsSelectAndMovePetsOnlyWhenAvailable()
	{
		Run(CAT);
		Assert.Equal(-1, gm.GetSelectedPet());
		Run(BELL, CAT);
		Assert.Equal(0, gm.GetSelectedPet());
		Assert.Equal(0, gm.switchButtonController.target);
		Assert.True(gm.switchButtonController.GetComponent<AudioSource>().isPlaying);
		Run("tap 100 300", "wait 1.5");
		Assert.Equal(-4.12, gm.GetPet(0).charaPosition, 2);
		Run(DOG);
		Assert.Equal(1, gm.GetSelectedPet());
		Assert.False(gm.GetPet(0).selectedMark.activeSelf);
		Run("tap 512 384");
		Assert.Equal(-1, gm.GetSelectedPet());
		Assert.Equal(1, gm.switchButtonController.target);
		Assert.True(gm.player.selectedMark.activeSelf);
	}

	[Fact]
	public void SwitchButtonCyclesEligibleTargetsAndStopsWhenThereIsNone()
	{
		Run(SWITCH);
		Assert.Equal(0, gm.GetSelectedPet());
		Run(SWITCH);
		Assert.Equal(1, gm.GetSelectedPet());
		Run(SWITCH);
		Assert.Equal(-1, gm.GetSelectedPet());
		Assert.Equal(1, gm.switchButtonController.target);
		gm.DisablePlayer();
		gm.GetPet(1).IsSelectable = false;
		Run(SWITCH, SWITCH);
		Assert.Equal(0, gm.GetSelectedPet());
		gm.GetPet(0).gameObject.SetActive(false);
		Run(SWITCH);
		Assert.Equal(-1, gm.GetSelectedPet());
		Assert.False(gm.GetPet(0).selectedMark.activeSelf);
	}

	[Fact]
	public void ShelfTakesTheSelectedPetAndFiresOnArrival()
	{
		PetClickHandler shelf = Find<PetClickHandler>("Shelf");
		Collider2D collider = shelf.GetComponent<Collider2D>();
		int fired = 0;
		shelf.onClick.AddListener(() => ++fired);
		Run(BELL, CAT, "tap 212 634");
		Assert.False(collider.enabled);
		Run("wait 1");
		Assert.Equal(-2.5f, gm.GetPet(0).charaPosition);
		Assert.Equal(1, fired);
		Assert.True(collider.enabled);
		// from the left, and a tap on the ground before arrival
		Run("tap 100 300", "wait 1", "tap 212 634");
		Assert.False(collider.enabled);
		Run("tap 612 300");
		Assert.True(collider.enabled);
		shelf.layer = 0;
		Run("tap 212 634", "wait 3");
		Assert.Equal(1, gm.GetPet(0).charaPosition, 2);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void BellShowsTheSwitchButtonAndPetsCanBeTakenAway()
	{
		Run(BELL);
		Assert.Equal("Appear", gm.switchButtonController.GetComponent<Animator>().state);
		gm.DisableSwitchButton();
		Run(SWITCH);
		Assert.Equal(-1, gm.GetSelectedPet());
		gm.EnableSwitchButton();
		Run(SWITCH);
		Assert.Equal(0, gm.GetSelectedPet());
		gm.DisablePet();
		Run(DOG);
		Assert.Equal(-1, gm.GetSelectedPet());
		Assert.False(gm.GetPet(1).selectedMark.activeSelf);
	}
}
