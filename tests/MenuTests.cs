/*
 * Plays the menu scene and checks the banner ad count, scene loads, the loading text's pulse and
 * delay, a single music player that survives scene changes, and the random skybox. Printed counts
 * accumulate from Start, so the second banner comes from the main scene once it has loaded.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

public class MenuTests
{
    [Fact]
    public void MenuShowsTheBannerAndStartLoadsTheMainSceneWithAnother()
    {
        Start("menu");
        Assert.Equal(1, Count("banner ad shown"));
        Do("click StartBTN");
        Assert.Equal(2, Count("banner ad shown"));
        Assert.Equal(1, Count("scene mainscene loaded"));
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void LoadingScreenPulsesAndLoadsOnceAfterThreeSeconds()
    {
        Start("menu");
        var text = Script<UnityEngine.UI.Text>("LoadingText");
        Assert.Equal("", text.text);
        Do("click GoGame");
        Assert.Equal("Loading...", text.text);
        var alphas = new List<float>();
        // Alpha is sampled over 100 frames. It must dip below 0.05, peak above 0.95 and never
        // leave the range 0 to 1.
        for (int frame = 0; frame < 100; frame++)
        {
            Do("wait");
            alphas.Add(text.color.a);
        }
        Assert.True(alphas.Min() < 0.05f && alphas.Max() > 0.95f && alphas.All(a => a >= 0 && a <= 1));
        // Even 0.8 s after a second click the scene has not loaded. After 3.2 s more it has loaded
        // exactly once, so the extra click adds no second load.
        Do("click GoGame", "wait 0.8");
        Assert.DoesNotContain("scene mainscene loaded", Printed);
        Do("wait 0.2", "wait 3");
        Assert.Equal(1, Count("scene mainscene loaded"));
    }

    [Fact]
    public void OneMusicPlayerGoesOnAcrossScenesAndPicksTheNextClip()
    {
        Start("menu");
        var music = Assert.Single(Object.FindObjectsOfType<AudioManager>());
        var source = music.GetComponent<AudioSource>();
        Assert.Contains(source.clip.name, new[] { "tension1", "tension2" });
        Do("click StartBTN", "wait");
        // The main scene's own AudioManager is destroyed, which leaves the menu's instance as the
        // only one, and it is still the only one after a restart.
        Assert.Contains("AudioManager destroyed", Printed);
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
        Do("click endGameRestartBTN", "wait");
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
        // The number of tension plays is recorded first. Until then waits up to 41 s, which is
        // 2050 frames, for one more play, and the new clip must again be one of the two names.
        int played = Printed.Split('\n').Count(l => l.Contains("AudioManager plays tension"));
        Until(() => Printed.Split('\n').Count(l => l.Contains("AudioManager plays tension")) > played, 41);
        Assert.Contains(source.clip.name, new[] { "tension1", "tension2" });
    }

    [Fact]
    public void SkyboxIsOneOfTwoAtRandom()
    {
        Start();
        var seen = new HashSet<string>();
        for (int load = 0; load < 20; load++)
        {
            Do("click endGameRestartBTN", "wait");
            seen.Add(RenderSettings.skybox.name);
        }
        // Across 20 reloads both skies must appear and no other, compared after sorting.
        Assert.Equal(new[] { "skyDay", "skyNight" }, seen.Order());
    }
}
