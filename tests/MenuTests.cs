/*
 * Drives the menu scene by feeding step strings to Act, such as timed waits and button names, then
 * checks which panels are active, which banner ids are up, what was logged to Said and what ended
 * up in PlayerPrefs. Each test calls Program.Start first and most wait four seconds for the splash
 * before pressing menu buttons. Banners and NativeBanners are compared as ordered sequences, so a
 * change in the order the ads go up breaks these assertions even when the same ids are shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void The_splash_gives_way_to_the_main_panel_after_four_seconds()
    {
        Program.Start();
        Assert.Contains("StartApp splash", Said);
        Assert.True(admob.Admob.Instance().isInterstitialReady());
        Assert.Equal(new[] { "BM" }, Banners);
        Assert.Equal(new[] { "LN" }, NativeBanners);
        // The 3.9 and 0.2 waits straddle the four-second mark, so the splash must still be up at
        // 3.9 seconds and the main panel must be up by 4.1.
        Act("wait 3.9");
        Assert.True(Active("LoadingStart"));
        Assert.False(Active("MainPanel"));
        Act("wait 0.2");
        Assert.False(Active("LoadingStart"));
        Assert.True(Active("MainPanel"));
    }

    [Fact]
    public void The_menu_shows_the_saved_progress()
    {
        // Setting these flags to 1 checks that the menu reads them on start: the sound flag must
        // show S_Off, and the rate, remove-ads and unlock-all offers must stay hidden.
        foreach (var key in new[] { "Level1", "Level9", "Sound", "Rate", "ADSUNLOCK", "UNLOCKLEVELS" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("XPs", 2500);
        Program.Start();
        // Range(2, 7) yields Lock2 through Lock8, so with Level1 and Level9 saved these seven
        // locks are expected to be active, in this order.
        Assert.Equal(Enumerable.Range(2, 7).Select(i => "Lock" + i), Scenes.Shown.Where(g => g.name.StartsWith("Lock") && g.activeSelf).Select(g => g.name));
        Assert.Equal("2500", Object.FindObjectOfType<Main_Menu>().Money.text);
        Assert.True(Active("S_Off"));
        Assert.False(Active("S_on"));
        Assert.False(Active("rateuspanel") || Active("Removeads") || Active("Unlockalllevels"));
    }

    [Fact]
    public void Play_opens_the_car_selection_with_car_one_for_both_cars()
    {
        Program.Start();
        Act("wait 4", "Play");
        Assert.True(Active("CarSelectionPanel"));
        Assert.False(Active("MainPanel"));
        // Play resets both saved car choices to 1, and the state string expects the body1 and
        // body5 pair on each car.
        Assert.Equal(1, Pref("Player"));
        Assert.Equal(1, Pref("Enemy"));
        Assert.Contains("cars body1+body5 body1+body5", Program.State());
        Assert.Equal(new[] { "BC" }, Banners);
        Assert.Empty(NativeBanners);
    }

    [Theory]
    [InlineData("PlayerCars", "Player")]
    [InlineData("EnemyCars", "Enemy")]
    public void A_car_button_cycles_its_car_from_one_to_four(string button, string key)
    {
        Program.Start();
        Act("wait 4", "Play");
        var menu = Object.FindObjectOfType<Main_Menu>();
        var car = key == "Player" ? menu.playercar : menu.Enemycar;
        // Each press advances the saved index and swaps the body pair, with body n paired with
        // body n+4: from 1, four presses give 2, 3, 4 and then wrap back to 1.
        var seen = Enumerable.Range(0, 4).Select(_ => { Act(button); return Pref(key) + " " + Program.Body(car); }).ToList();
        Assert.Equal(new[] { "2 body2+body6", "3 body3+body7", "4 body4+body8", "1 body1+body5" }, seen);
    }

    [Fact]
    public void Each_screen_puts_up_its_own_banners_and_shows_the_interstitial()
    {
        Program.Start();
        Act("wait 4", "Play", "CSNext");
        Assert.True(Active("levelselectionpanel"));
        Assert.Equal(new[] { "BL", "BL1" }, Banners);
        Act("LSB");
        Assert.True(Active("CarSelectionPanel"));
        Assert.Equal(new[] { "BC" }, Banners);
        Act("CSB");
        Assert.True(Active("MainPanel"));
        Assert.Equal(new[] { "BM" }, Banners);
        Assert.Equal(new[] { "LN" }, NativeBanners);
        // Said is split into lines so that only exact interstitial lines count, and exactly two
        // are expected across Play, CSNext, LSB and CSB.
        Assert.Equal(2, Said.Split('\n').Count(l => l == "admob interstitial"));
        Act("Setting");
        Assert.True(Active("OptionPanel"));
        // The options panel takes every banner down, and closing it and then answering NO to the
        // rate prompt must bring back the main-menu pair.
        Assert.Empty(Banners.Concat(NativeBanners));
        Act("S_close", "NO");
        Assert.False(Active("OptionPanel") || Active("rateuspanel"));
        Assert.Equal(new[] { "BM" }, Banners);
        Assert.Equal(new[] { "LN" }, NativeBanners);
    }

    [Fact]
    public void Ads_at_one_hold_back_every_ad()
    {
        // Ads at 1 must suppress every banner at each stage from the menu through a won race, as
        // well as the interstitial, video and splash logs.
        PlayerPrefs.SetInt("Ads", 1);
        Program.Start();
        // Each string is split on commas into steps, so the banner check runs after every stage
        // rather than only once at the end.
        foreach (var steps in new[] { "wait 4,Play,CSNext,LSB", "CSNext,Levels 1", "wait 4.1,Pause", "Resume,finish,wait 8.1" })
        {
            Act(steps.Split(','));
            Assert.Empty(Banners.Concat(NativeBanners));
        }
        Assert.True(Active("WinPanel"));
        Assert.DoesNotContain("admob interstitial", Said);
        Assert.DoesNotContain("Unity Ads video", Said);
        Assert.DoesNotContain("StartApp splash", Said);
    }

    [Fact]
    public void A_level_button_loads_the_race_four_seconds_later_under_its_name()
    {
        Program.Start();
        Act("wait 4", "Levels 7");
        EventSystem.current.currentSelectedGameObject = null;
        Assert.True(Active("loadingFinal"));
        Assert.Equal(new[] { "LN", "LNL", "LNL2" }, NativeBanners);
        // A level press adds two loading native banners after the menu's one, and the scene index
        // must stay 0 until four seconds pass, then become 1 with the level saved as the string 7.
        Act("wait 3.9");
        Assert.Equal(0, Application.loadedLevel);
        Act("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("7", PlayerPrefs.GetString("Level"));
    }

    [Fact]
    public void The_sound_buttons_switch_the_sound_and_show_the_other_button()
    {
        Program.Start();
        // Each sound button flips Main_Menu.Sound and swaps which of S_Off and S_on is visible, so
        // the button just pressed is no longer shown.
        Act("SoundOn");
        Assert.True(Main_Menu.Sound);
        Assert.True(Active("S_Off"));
        Assert.False(Active("S_on"));
        Act("SoundOff");
        Assert.False(Main_Menu.Sound);
        Assert.False(Active("S_Off"));
        Assert.True(Active("S_on"));
    }

    [Fact]
    public void Rate_us_and_the_privacy_policy_open_their_pages()
    {
        Program.Start();
        Act("Rateus", "PP");
        // Each button is expected to log an OpenURL line carrying its fixed address.
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", Said);
        Assert.Contains("OpenURL https://privacy.example/p/privacy-policy.html", Said);
    }
}
