/*
 * Plays races, either from the menu or through the Race helper, and checks the countdown, win and
 * loss flows, pause, slow motion, the chain effects and the patrol car. Steps such as finish,
 * snap, hit, slowmo, Pause and Restart go to Act alongside timed waits, and assertions placed just
 * before and just after a wait bracket the moment a timed change must happen. Outcomes are read
 * back through PlayerPrefs keys, the Said log, the banner lists and the objects left in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests : Game
{
    /// <summary>
    /// Every banner id that the race screens can show; Restart and Home must leave none of these in
    /// either banner list.
    /// </summary>
    static readonly string[] RaceBanners = { "P", "P1", "BP", "BP1", "F", "F1", "BF", "BF1", "C", "C1", "BC", "BC1" };

    [Fact]
    public void The_race_switches_on_the_chosen_level_and_dresses_both_cars()
    {
        Program.Start();
        // One PlayerCars press and two EnemyCars presses move the player to car 2 and the opponent
        // to car 3, which the state string then expects as body2+body6 and body3+body7.
        Act("wait 4", "Play", "PlayerCars", "EnemyCars", "EnemyCars", "CSNext", "Levels 4", "wait 4.1");
        Assert.Equal(1, Application.loadedLevel);
        // Of all the objects whose names start with Level, only the chosen one, here Level4, may
        // be active.
        Assert.Equal(new[] { "Level4" }, Scenes.Shown.Where(g => g.name.StartsWith("Level") && g.activeSelf).Select(g => g.name));
        Assert.Contains("cars body2+body6 body3+body7", Program.State());
    }

    [Fact]
    public void The_countdown_runs_from_the_orbit_camera_to_go_then_releases_the_opponent()
    {
        Race("1");
        var manager = Object.FindObjectOfType<Level_Manager>();
        var orbit = Object.FindObjectOfType<RG_RotateAround>();
        var opponent = Object.FindObjectOfType<RCC_AICarController>();
        Assert.True(orbit.enabled);
        Assert.False(opponent.enabled);
        var shown = new List<string>();
        // Sampling once a second from 0.5 reads the text at 0.5 through 7.5 seconds: three blanks,
        // then the engines message twice, then 3, 2 and 1, with Go! showing by 8.5.
        Act("wait 0.5");
        for (int i = 0; i < 8; i++)
        {
            shown.Add(manager.Startimage.text);
            Act("wait 1");
        }
        Assert.Equal(new[] { "", "", "", "Start Your Engines", "Start Your Engines", "3", "2", "1" }, shown);
        Assert.Equal("Go!", manager.Startimage.text);
        Assert.True(Active("RacingPanel"));
        // At Go! the orbit camera is off and the opponent is still held. One second later the
        // opponent is enabled, the orbit speed reads 10 and Startimage has been destroyed, which
        // Unity's overloaded == reports as null.
        Assert.False(orbit.enabled || opponent.enabled);
        Act("wait 1");
        Assert.True(opponent.enabled);
        Assert.Equal(10f, orbit.rotationSpeed);
        Assert.True(manager.Startimage == null);
    }

    [Fact]
    public void A_finish_brakes_the_opponent_and_shows_the_win_panel_at_eight_seconds_with_its_rewards()
    {
        Race("4");
        // finish brakes the opponent at once, and 1.1 seconds later its AI controller must be gone
        // and both car controllers disabled.
        Act("wait 9", "finish");
        var opponent = GameObject.FindGameObjectWithTag("Enemy");
        Assert.Equal(1f, opponent.GetComponent<RCC_CarControllerV3>().brakeInput);
        Assert.False(Active("RacingPanel"));
        Act("wait 1.1");
        Assert.Null(opponent.GetComponent<RCC_AICarController>());
        Assert.False(opponent.GetComponent<RCC_CarControllerV3>().enabled || GameObject.FindGameObjectWithTag("Player").GetComponent<RCC_CarControllerV3>().enabled);
        // The waits after finish add up to 1.1 + 6.8 = 7.9 seconds with no win panel and to 8.1
        // seconds with it, which places the panel at eight seconds.
        Act("wait 6.8");
        Assert.False(Active("WinPanel"));
        Act("wait 0.2");
        Assert.True(Active("WinPanel"));
        // Starting from zero, winning level 4 must save 4000 XP and Level4 as 1, report the second
        // achievement at 100 and play a rewarded video.
        Assert.Equal(4000, Pref("XPs"));
        Assert.Equal(1, Pref("Level4"));
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_2 100\n1st achievement Success", Said);
        Assert.Contains("Unity Ads video", Said);
        Assert.Equal(new[] { "BC", "BC1" }, Banners);
        Assert.Equal(new[] { "LN", "C", "C1" }, NativeBanners);
    }

    /// <summary>
    /// The XP column is not linear: level 2 gives 2000 while levels 9 and 10 both give 10000. Level
    /// 10 saves no level flag, and level 9 reports no achievement, so its regex group comes back as
    /// the empty string.
    /// </summary>
    [Theory]
    [InlineData("2", 2000, "Level2", "YOUR_ACHIEVEMENT_ID_1")]
    [InlineData("9", 10000, "Level9", "")]
    [InlineData("10", 10000, null, "YOUR_ACHIEVEMENT_ID_5")]
    public void A_win_saves_its_level_row(string level, int xp, string flag, string achievement)
    {
        Race(level);
        Act("finish", "wait 8.1");
        Assert.Equal(xp, Pref("XPs"));
        // The search skips the plain Level key, which holds the chosen level string, and
        // SingleOrDefault throws if more than one numbered Level key was saved.
        Assert.Equal(flag, PlayerPrefs.Saved.Keys.SingleOrDefault(k => k.StartsWith("Level") && k != "Level"));
        Assert.Equal(achievement, Regex.Match(Said, @"^achievement (\S+) 100", RegexOptions.Multiline).Groups[1].Value);
    }

    [Fact]
    public void A_snapped_chain_blows_both_cars_apart_and_shows_the_loss_panel_at_six_seconds()
    {
        Race("3");
        var enemyParts = Object.FindObjectOfType<ECB>().transform;
        // A second copy of the opponent's chain part is made first, so the snap must remove every
        // ECB and not just one of them.
        Object.Instantiate(enemyParts.gameObject, enemyParts.position, enemyParts.rotation);
        Act("wait 9", "snap");
        Assert.Null(Object.FindObjectOfType<PCB>());
        Assert.Null(Object.FindObjectOfType<ECB>());
        var parts = Object.FindObjectsOfType<MeshFilter>();
        // Exactly six loose meshes must remain after the snap, each unparented and given a 30-unit
        // mass.
        Assert.Equal(6, parts.Length);
        Assert.All(parts, p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody>().mass == 30));
        Assert.All(new[] { "Player", "Enemy" }, tag => Assert.True(GameObject.FindGameObjectWithTag(tag).transform.position.y > 0));
        Assert.All(new[] { "PD1", "PD2" }, tag => Assert.False(GameObject.FindGameObjectWithTag(tag).GetComponent<Rigidbody>().isKinematic));
        Assert.All(new[] { "Start", "End" }, tag => Assert.False(GameObject.FindGameObjectWithTag(tag).GetComponent<MeshRenderer>().enabled));
        Assert.All(Object.FindObjectsOfType<CharacterJoint>(), joint => Assert.Equal(0f, joint.breakForce));
        // The loss panel must appear between 5.9 and 6.1 seconds after the snap, together with its
        // own interstitial and banners.
        Act("wait 5.9");
        Assert.False(Active("LossPanel"));
        Act("wait 0.2");
        Assert.True(Active("LossPanel"));
        Assert.Contains("Heyzap interstitial", Said);
        Assert.Equal(new[] { "BF", "BF1" }, Banners);
        Assert.Equal(new[] { "LN", "F", "F1" }, NativeBanners);
    }

    [Theory]
    [InlineData("snap", "finish", "LossPanel", "WinPanel", 0)]
    [InlineData("finish", "snap", "WinPanel", "LossPanel", 1000)]
    public void After_a_loss_or_a_win_the_other_changes_nothing(string first, string second, string shown, string never, int xp)
    {
        Race("1");
        // Whichever of snap and finish comes first decides the outcome. The other event, a second
        // later, must neither show the second panel nor change XP, so a loss leaves 0 and a level
        // 1 win leaves 1000.
        Act(first, "wait 1", second, "wait 9");
        Assert.True(Active(shown));
        Assert.False(Active(never));
        Assert.Equal(xp, Pref("XPs"));
    }

    [Fact]
    public void A_race_restarted_after_a_loss_can_be_lost_again()
    {
        Race("1");
        // Restarting after a loss and running through the countdown must reset the loss state, so
        // a second snap shows the panel again.
        Act("snap", "wait 6.1", "Restart", "wait 9");
        Assert.False(Active("LossPanel"));
        Act("snap", "wait 6.1");
        Assert.True(Active("LossPanel"));
    }

    [Fact]
    public void Only_the_player_sets_off_the_finish_and_the_slow_motion_and_the_finish_only_once()
    {
        Race("1");
        var enemy = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Collider>();
        // Sending OnTriggerEnter with the opponent's collider must neither end the race nor
        // consume the slow-motion trigger, and two player finishes must still add 1000 XP only
        // once.
        Object.FindObjectOfType<Level_Complete>().SendMessage("OnTriggerEnter", enemy);
        Object.FindObjectOfType<Camerangles>().SendMessage("OnTriggerEnter", enemy);
        Act("wait 9");
        Assert.False(Active("WinPanel"));
        Assert.NotNull(Object.FindObjectOfType<Camerangles>());
        Act("finish", "finish", "wait 9");
        Assert.Equal(1000, Pref("XPs"));
    }

    [Fact]
    public void Something_hitting_a_chain_link_makes_sparks_there()
    {
        Race("1");
        Act("hit");
        // Single throws unless the hit spawns exactly one Sparks clone, and that clone must sit at
        // the chain link's position.
        var sparks = Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.name == "Sparks(Clone)");
        Assert.Equal(Object.FindObjectOfType<OnJointBreaks>().transform.position, sparks.position);
    }

    [Fact]
    public void Pause_all_but_stops_time_and_resume_brings_it_back()
    {
        Race("1");
        Act("Pause");
        // Pause scales time to 0.001 rather than zero, so five waited seconds move the countdown
        // about 0.005 seconds and its text stays blank.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(Active("PausePanel"));
        Assert.Contains("Unity Ads video", Said);
        Assert.Equal(new[] { "BP", "BP1" }, Banners);
        Act("wait 5");
        Assert.Equal("", Object.FindObjectOfType<Level_Manager>().Startimage.text);
        Act("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("PausePanel"));
        // Resume must leave Sound saved as 0 and only the LN native banner up.
        Assert.Equal(0, Pref("Sound"));
        Assert.Empty(Banners);
        Assert.Equal(new[] { "LN" }, NativeBanners);
    }

    [Theory]
    [InlineData("Restart", 1)]
    [InlineData("Home", 0)]
    public void Restart_and_home_load_their_scene_and_take_every_race_banner_off(string button, int scene)
    {
        Race("1");
        Act("snap", "wait 6.1", "Pause", button);
        Assert.Equal(scene, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        // The intersection with RaceBanners checks only race ids, so menu banners may still be up
        // after either scene loads.
        Assert.Empty(Banners.Concat(NativeBanners).Intersect(RaceBanners));
        Assert.Contains("admob interstitial", Said);
    }

    [Fact]
    public void The_slow_motion_trigger_slows_time_and_films_the_player_for_one_and_a_half_scaled_seconds()
    {
        Race("1");
        var camera = Object.FindObjectOfType<Camerangles>().GetComponentInChildren<Camera>();
        Assert.False(camera.enabled);
        Act("slowmo");
        // Slow motion halves timeScale, so 1.5 scaled seconds take 3 waited seconds. Time must
        // still be slow at 2.9, and at 3.1 it must be back to 1 with the trigger object destroyed.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(camera.enabled);
        Assert.NotEqual(Quaternion.identity, camera.transform.rotation);
        Act("wait 2.9");
        Assert.Equal(0.5f, Time.timeScale);
        Act("wait 0.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<Camerangles>());
    }

    [Fact]
    public void The_patrol_car_loops_over_its_points_turning_its_wheels()
    {
        Race("1");
        var patrol = Object.FindObjectOfType<agentpetroling>();
        // destPoint is recorded only when it changes. Over ten seconds in 0.1 steps it must go 1,
        // 2, 0, 1, wrapping after the last point, and the first wheel must have turned.
        var heading = new List<int> { patrol.destPoint };
        for (int i = 0; i < 100; i++)
        {
            Act("wait 0.1");
            if (patrol.destPoint != heading.Last()) heading.Add(patrol.destPoint);
        }
        Assert.Equal(new[] { 1, 2, 0, 1 }, heading);
        Assert.NotEqual(Quaternion.identity, patrol.Wheels[0].transform.rotation);
    }
}
