/*
 * Checks the main menu: the arrow buttons step through the guests, wrap at both ends and save the
 * choice in PlayerPrefs, reward models appear only for enabled keys, and Play slides the panels,
 * fades the screen and loads the level of the chosen guest. A new menu built by Engine.Start(0)
 * shows the saved guest and rewards, and Play reads the guest only when its delay ends.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The i-th object in GuestSelection's Guests list.
    /// </summary>
    static GameObject Guest(int i) => Get<GuestSelection>("GuestSelection").Guests[i];

    [Fact]
    public void ClickingAnArrowShowsTheNextGuestAndSavesTheChoice()
    {
        Begin(0);
        Run("wait 0.5", "click Right");
        Assert.False(Guest(0).activeSelf);
        Assert.True(Guest(1).activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("GuestSelection", 0));
    }

    [Fact]
    public void GuestChoiceWrapsBothWaysIgnoresClicksBesideAndSurvivesANewMenu()
    {
        Begin(0);
        // Left from guest 0 wraps to guest 1, so the list holds two guests.
        Run("wait 0.5", "click Left");
        Assert.True(Guest(1).activeSelf);
        Assert.False(Guest(0).activeSelf);
        Run("click Right");
        Assert.True(Guest(0).activeSelf);
        // A click beside the arrows, at pixel (270, 700), changes nothing.
        Run("click 270 700");
        Assert.True(Guest(0).activeSelf);
        Assert.False(Guest(1).activeSelf);
        Run("click Right");
        // Engine.Start(0) rebuilds the menu without clearing prefs, so the saved guest 1 is shown.
        Engine.Start(0);
        Run("wait 0.1");
        Assert.True(Guest(1).activeSelf);
        Assert.False(Guest(0).activeSelf);
    }

    [Fact]
    public void RewardModelShowsOnlyWhenItsModelIsEnabled()
    {
        Begin(0);
        PlayerPrefs.SetInt("ModelEnabled1", 1);
        // The menu is rebuilt after the pref is set, so only Reward1 exists.
        Engine.Start(0);
        Run("wait 0.1");
        Assert.Null(Find("Reward0"));
        Assert.NotNull(Find("Reward1"));
    }

    [Fact]
    public void PlaySlidesThePanelsInFadesAndLoadsTheGuestsLevel()
    {
        Begin(0);
        Transform title = Find("Title").transform;
        Material overlay = Get<Renderer>("ScreenTransition").material;
        Run("wait 0.1");
        // The title starts off to the right, beyond x 20, and reaches x 0 within about 2 s while
        // the overlay fades to alpha 0.5–0.7.
        Assert.True(title.position.x > 20);
        Run("wait 2");
        Assert.Equal(0, title.position.x, 1);
        Assert.InRange(overlay.color.a, 0.5f, 0.7f);
        float shipZ = Find("Ship").transform.position.z;
        Run("click Play", "wait 1");
        // Play sends the ship forward more than 20 units and thins the overlay, but the level
        // loads between 1 and 1.5 s after the click.
        Assert.True(Find("Ship").transform.position.z > shipZ + 20);
        Assert.InRange(overlay.color.a, 0.15f, 0.25f);
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.5");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find("Player"));
        Assert.True(Find("PlayAudioClip").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PlayReadsTheGuestWhenItsDelayEnds()
    {
        Begin(0);
        // The guest is switched half a second after Play, and level 2 is still loaded, whose
        // BossSpawner holds the ProtoBoss.
        Run("wait 1", "click Play", "wait 0.5", "click Right", "wait 1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Get<Spawner>("BossSpawner").Enemies[0].GetComponent<ProtoBoss>());
    }
}
