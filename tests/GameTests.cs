/*
 * Plays the example's scenes with its commands, as a player would, and checks what the scripts
 * computed. One class, so the tests run one at a time: the engine and the scripts keep statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game through Program.Command strings such as "click Egg 4", "wait 7" or "key Escape",
/// then reads results back from GameManager's statics, PlayerPrefs, scene objects found by name and
/// captured console output. Each test begins with Launch, or LaunchBird to start at the bird stage,
/// after setting any PlayerPrefs the start should read. The constructor points saving at a fresh
/// temporary folder and captures Console, and Dispose removes both again. Statics are zeroed on
/// every launch, so any value a test still sees after a relaunch must have come back from saved
/// storage.
/// </summary>
public class GameTests : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Saved files land in this per-test folder, for example the deneme.wav whose size the
        // recording test checks.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        // Ad and URL messages go to Console, and the ad and privacy tests search this writer for
        // them.
        Console.SetOut(output);
    }

    public void Dispose()
    {
        // Cleared so later tests record no microphone input from the recording test's file.
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
        Directory.Delete(dir, true);
    }

    /// <summary>A new start of the program: the scripts' statics as a new process has them, then the Main scene.</summary>
    static void Launch()
    {
        // Sets every static field in the scripts' assembly that is neither const nor readonly to
        // null, which is the default for value types. Readonly statics keep their values from one
        // launch to the next.
        foreach (var f in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
        // A timeScale of 0 left from an earlier run would freeze every wait, and a quit left set
        // would end the next run at once.
        Time.timeScale = 1;
        Engine.quit = false;
        Program.Start();
    }

    static void Play(params string[] commands)
    {
        foreach (var c in commands) Program.Command(c);
    }

    /// <summary>
    /// Finds inactive objects too. It throws when no object has the name.
    /// </summary>
    static T Get<T>(string name) => Engine.All.First(g => g.name == name).GetComponent<T>();
    /// <summary>
    /// True only if some object with that name is active in the hierarchy, so a hidden panel counts
    /// as not shown.
    /// </summary>
    static bool Shown(string name) => Engine.All.Any(g => g.name == name && g.activeInHierarchy);

    static void LaunchBird(int maturation = 0)
    {
        // Level 1 is the bird stage. Both values are written before Launch so that starting up
        // reads them.
        PlayerPrefs.SetInt("GameLevel", 1);
        PlayerPrefs.SetInt("Maturation", maturation);
        Launch();
    }

    [Fact]
    public void TapsCrackAndHatchTheEgg()
    {
        Launch();
        Play("click Egg 4");
        Assert.Equal(4f, GameManager.Maturation);
        // The counts are padded: 4 of 30 prints as "Maturation:  4 /   30".
        Assert.Equal("Maturation:  4 /   30", Get<Text>("Maturation").text);
        Play("click Egg 2");
        // Six taps in all are expected to reach the first crack mesh. 30 taps and 7 seconds are
        // expected to hatch the bird.
        Assert.Equal("Egg1", Get<MeshFilter>("Egg").mesh.name);
        Assert.Equal(1, PlayerPrefs.GetInt("EggCrackStatus"));
        Play("click Egg 24", "wait 7");
        Assert.Equal(1, GameManager.GameLevel);
        Assert.True(Shown("Bird"));
        Assert.False(Shown("Egg"));
    }

    [Fact]
    public void FastTapsOnTheBirdBurnItForABonus()
    {
        LaunchBird();
        Play("click Bird 35");
        // From 0, 35 quick taps are expected to reach 535, which is 500 more than one per tap.
        Assert.Equal(535f, GameManager.Maturation);
        Assert.True(Shown("BonusText(Clone)"));
    }

    [Fact]
    public void TheGrownBirdChangesIntoTheFinalScene()
    {
        LaunchBird(590);
        // From 590, ten taps and 9 seconds are expected to finish the sixth crack and save level
        // 2.
        Play("click Bird 10", "wait 9");
        Assert.Equal(6, BirdScript.BirdCrackStatus);
        Assert.Equal(2, PlayerPrefs.GetInt("GameLevel"));
        Assert.True(Shown("FinalManager"));
    }

    [Fact]
    public void FeedingTakesFoodAndFillsSatiety()
    {
        PlayerPrefs.SetFloat("FoodStock", 0.5f);
        LaunchBird();
        Play("button Bird BasicFeed", "wait 3");
        // One feed from 0.5 takes 0.1 and gives about 0.2 satiety. The relaunch below reuses
        // PlayerPrefs, and a stock of exactly 0.1 is expected to stay untouched.
        Assert.Equal(0.4f, GameManager.FoodStock, 4);
        Assert.InRange(GameManager.Satiety, 0.2f, 0.21f);
        PlayerPrefs.SetFloat("FoodStock", 0.1f);
        LaunchBird();
        Play("button Bird BasicFeed", "wait 1");
        Assert.Equal(0.1f, GameManager.FoodStock);
        Assert.Equal(0f, GameManager.Satiety);
    }

    [Fact]
    public void TheOvenHeatsUntilItsBarIsEmpty()
    {
        Launch();
        Play("button GameManager ActMainPanel", "button HeatPanel SetActive 1", "button Owen OpenFire", "scroll HeatBar 1", "wait 1");
        Assert.True(Shown("Burners"));
        Assert.True(GameManager.Heat > 0.02f);
        // Dropping the bar to 0.02 is expected to let the fire go out within 3 seconds.
        Play("scroll HeatBar 0.02", "wait 3");
        Assert.False(Shown("Burners"));
        // A second OpenFire, after the bar has run down, is expected to light the burners and
        // start the oven's sound again.
        Play("button Owen OpenFire", "scroll HeatBar 0.02", "wait 1.5", "button Owen OpenFire", "wait 1");
        Assert.True(Shown("Burners"));
        Assert.True(Get<AudioSource>("Owen").isPlaying);
    }

    [Fact]
    public void RainRaisesMagic()
    {
        Launch();
        Play("button Cleaner StartRain", "wait 2");
        Assert.True(GameManager.Magic > 0);
    }

    [Fact]
    public void TheXylophoneTrainsUntilItIsStopped()
    {
        Launch();
        Play("button Xylophone PlayMusic 2", "wait 0.5");
        Assert.True(GameManager.Training > 0);
        Assert.True(GameManager.IsPlayingMusic);
        Play("button Xylophone StopMusic", "wait 0.1");
        Assert.False(Get<AudioSource>("Xylophone").isPlaying);
        Assert.False(GameManager.IsPlayingMusic);
    }

    [Fact]
    public void TappedFoodCountsAndIsSavedOnLeaving()
    {
        Launch();
        Func<int> thrown = () => Engine.All.Count(g => g.name.EndsWith("(Clone)") && g.GetComponent<FoodScript>() != null);
        // The first session is left early. The second must throw nothing in its first 3 seconds
        // and nothing after Escape, and its time-up panel must stay hidden.
        Play("button GameManager ActMainPanel", "button GameManager LoadFoodCollect", "wait 2", "key Escape", "wait 0.5");
        Play("button GameManager ActMainPanel", "button GameManager LoadFoodCollect", "wait 3");
        Assert.Equal(0, thrown());
        Play("key Escape", "wait 30");
        Assert.Equal(0, thrown());
        Assert.False(Engine.All.First(g => g.name == "TimeUpPanel").activeSelf);
        Play("button GameManager ActMainPanel", "button GameManager LoadFoodCollect", "wait 4");
        var food = Engine.All.First(g => g.name.EndsWith("(Clone)") && g.GetComponent<FoodScript>() != null);
        // FoodClass indexes FoodManager.FoodSay, so one tap adds 1 to that kind only. Escape after
        // time-up writes the count to "FoodSay" plus the kind.
        int kind = food.GetComponent<FoodScript>().FoodClass;
        Play("click " + food.name);
        Assert.Equal(1, FoodManager.FoodSay[kind]);
        Play("wait 30");
        Assert.True(Shown("TimeUpPanel"));
        Play("key Escape");
        Assert.Equal(1, PlayerPrefs.GetInt("FoodSay" + kind));
        Assert.False(GameManager.IsFooding);
    }

    [Fact]
    public void FourOfEachFoodMixIntoStock()
    {
        foreach (var i in Enumerable.Range(0, 4)) PlayerPrefs.SetInt("FoodSay" + i, 5);
        Launch();
        OpenMixer();
        Action fill = () =>
        {
            // Each MoveFood and ReMove pair puts one food of that kind in the mixer, 16 in all.
            foreach (var icon in new[] { "AppleIcon", "BananaIcon", "BreadIcon", "CupCakeIcon" })
                for (int i = 0; i < 4; i++) Play("button " + icon + " MoveFood", "button " + icon + " ReMove");
        };
        fill();
        // Reopening the mixer is expected to empty it, so btnMix is hidden until the second fill.
        Play("button GameManager LoadFoodMixture", "button GameManager LoadFoodMixture", "wait 0.1", "button FoodPanel MixerIn");
        Assert.False(Shown("btnMix"));
        fill();
        Assert.True(Shown("btnMix"));
        Play("button FoodPanel MixerRun", "wait 6");
        Assert.InRange(GameManager.FoodStock, 0.45f, 0.55f);
        // Each count starts at 5 and mixing uses 4, so FoodSay3 drops to 1. The stock rises to
        // about 0.5.
        Assert.Equal(1, PlayerPrefs.GetInt("FoodSay3"));
        Assert.False(Shown("btnMix"));
    }

    static void OpenMixer() => Play("button GameManager ActMainPanel", "button FoodPanel SetActive 1", "button GameManager LoadFoodMixture", "wait 0.1", "button FoodPanel MixerIn");

    [Fact]
    public void FlyingGoesFarAndTheSecondLandingEndsIt()
    {
        Launch();
        var cam = Get<Transform>("MainCamera");
        // The camera gets a pitch of 20 before the flight, and afterwards it must still read 20 to
        // two decimals.
        cam.rotation = Quaternion.Euler(20, 180, 0);
        Play("button GameManager LoadFlyPanel", "wait 0.5", "key Space", "wait 2");
        // Flight runs toward negative z. The second Space is the landing that shows PanelEnd and
        // saves BestDistance.
        Assert.True(Get<Transform>("Bird2").position.z < -35);
        Assert.Equal(20f, cam.eulerAngles.x, 2);
        Assert.False(Shown("PanelEnd"));
        Play("key Space", "wait 3");
        Assert.True(Shown("PanelEnd"));
        Assert.True(PlayerPrefs.GetFloat("BestDistance") > 0);
    }

    [Fact]
    public void TheCameraZoomsAndMovesWithTheFingerAndResets()
    {
        Launch();
        var cam = Get<Transform>("MainCamera");
        Play("pinch 100");
        // The reset below puts the camera at z -8. A pinch of 100 is expected to move it to -7.5.
        Assert.Equal(-7.5f, cam.position.z, 3);
        Play("drag 100 100 50 20");
        Assert.True(cam.position.x > 0.5f && cam.rotation.y < 0);
        Play("button MainCamera ResetView");
        // Position (0, 5, -8) with w 1 means the camera is back at its start with no rotation.
        Assert.Equal((0f, 5f, -8f, 1f), (cam.position.x, cam.position.y, cam.position.z, cam.rotation.w));
    }

    [Fact]
    public void ARecordedVoiceIsPlayedBackAndSaved()
    {
        // One second of 44100 samples varying between 0.25 and 0.75. MICROPHONE_WAV makes the game
        // read this file as its recording.
        var tone = Enumerable.Range(0, 44100).Select(i => 0.5f + 0.25f * MathF.Sin(i * 0.06f)).ToArray();
        SavWav.Save("tone", new AudioClip { data = tone, frequency = 44100 });
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", Path.Combine(dir, "tone.wav"));
        LaunchBird();
        Play("button Talk MicrophoneRecord", "wait 2", "button Talk MicrophoneRecordEnd");
        Assert.Equal(1f, AudioScript.aud.clip.length, 3);
        Assert.True(AudioScript.aud.isPlaying);
        Play("wait 1.5");
        // 44 header bytes plus 2 bytes for each of the 44100 samples, which is one second of
        // 16-bit mono.
        Assert.Equal(44 + 2 * 44100, new FileInfo(Path.Combine(dir, "deneme.wav")).Length);
    }

    [Fact]
    public void TheChestBallAndTorchAnswerTaps()
    {
        Launch();
        Play("click Chest");
        // Taps alternate between the open and close triggers.
        Assert.Equal("OpenChest", Get<Animator>("Chest").trigger);
        Play("click Chest");
        Assert.Equal("CloseChest", Get<Animator>("Chest").trigger);
        var ball = Get<Transform>("Ball");
        var cam = Get<Transform>("MainCamera").position;
        var before = (ball.position - cam).magnitude;
        Play("click Ball", "wait 1");
        // The tapped ball must end more than one unit farther from the camera's position than it
        // started.
        Assert.True((ball.position - cam).magnitude > before + 1);
        Play("click Torch");
        Assert.True(Shown("Flame"));
    }

    [Fact]
    public void MenusOpenAndEscapeClosesTheInnermostFirst()
    {
        Launch();
        Play("button GameManager ActMainPanel", "button HeatPanel SetActive 1");
        Assert.False(GameManager.IsMovable);
        Play("key Escape");
        // Each Escape closes only the innermost panel. With none left open, Escape shows the exit
        // dialog.
        Assert.True(Shown("MainPanel") && !Shown("HeatPanel"));
        Play("key Escape");
        Assert.False(Shown("MainPanel"));
        Assert.True(GameManager.IsMovable);
        Play("key Escape");
        Assert.True(Shown("ExitPanel"));
        Play("button GameManager RealQuit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PauseSavesWhatTheNextStartRestores()
    {
        Launch();
        Play("click Egg 3");
        // Set directly, so only the save made on "pause" can bring it back after the relaunch
        // zeroes statics.
        GameManager.FoodStock = 0.5f;
        Play("pause");
        Launch();
        Assert.Equal(3f, GameManager.Maturation);
        Assert.Equal(0.5f, GameManager.FoodStock);
    }

    [Fact]
    public void TheFinalSceneOffersARestartThatWipesTheSave()
    {
        LaunchBird(100);
        SceneManager.LoadScene("Final");
        // The restart button appears within 33 seconds. Restarting is expected to wipe the save
        // back to the egg.
        Play("wait 33");
        Assert.True(Shown("btnRestart"));
        Play("button FinalManager RestartGame", "wait 0.1");
        Assert.Equal(0, GameManager.GameLevel);
        Assert.Equal(0f, GameManager.Maturation);
        Assert.True(Shown("Egg"));
    }

    [Fact]
    public void AdsShowABannerAndAnInterstitialWithin150Seconds()
    {
        Launch();
        Assert.Contains("Ad: a banner shows at the bottom", output.ToString());
        Play("wait 150");
        Assert.Contains("Ad: an interstitial is shown", output.ToString());
    }

    [Fact]
    public void ThePrivacyLinkIsOpened()
    {
        Launch();
        Play("button GameManager PrivacyLink");
        Assert.Contains("Open URL: http", output.ToString());
    }

    [Fact]
    public void EscapeLeavesNestedPanelsAndMiniGamesOneLayerAtATime()
    {
        Launch();
        OpenMixer();
        Play("key Escape");
        Assert.True(Shown("FoodPanel") && !Shown("FoodMixturePanel"));
        // Escape must leave the xylophone but keep TrainingPanel open. In the flying game, Escape
        // is expected to end the flight.
        Play("button GameManager OpenXylophone", "button FoodPanel SetActive 0", "button TrainingPanel SetActive 1", "key Escape");
        Assert.True(Shown("TrainingPanel") && !Shown("XylophonePanel"));
        Play("button GameManager LoadFlyPanel", "key Escape");
        Assert.False(GameManager.IsFlying);
    }

    [Fact]
    public void TheExitDialogStopsTheGauges()
    {
        Launch();
        // A nonzero Training makes Maturation grow, so a frozen gauge is visible. The second
        // QuitGame closes the dialog, after which Maturation must gain more than 1 within a
        // second.
        GameManager.Training = 0.5f;
        Play("button GameManager QuitGame");
        var maturation = GameManager.Maturation;
        Play("wait 5");
        Assert.Equal(maturation, GameManager.Maturation);
        Play("button GameManager QuitGame", "wait 1");
        Assert.True(GameManager.Maturation > maturation + 1);
    }

    [Fact]
    public void MaturationStopsAtItsMaximum()
    {
        Launch();
        GameManager.Maturation = 29;
        GameManager.Training = 1;
        Play("wait 2");
        // Starting from 29 with Training at 1, two seconds are expected to stop at the maximum of
        // 30, with 0.2 allowed for the last step.
        Assert.InRange(GameManager.Maturation, 30f, 30.2f);
    }

    [Fact]
    public void AFoodCountStopsAt20AndALandedFoodFadesOutOfPlay()
    {
        PlayerPrefs.SetInt("FoodSay0", 20);
        Launch();
        Play("button GameManager LoadFoodCollect");
        // A count already at 20 stays at 20.
        FoodManager.FoodKoy(0);
        Assert.Equal(20, FoodManager.FoodSay[0]);
        GameObject landed = null;
        // Waits up to 300 steps of 0.1 seconds, 30 seconds in all, for a food whose colour alpha
        // has fallen below 0.9, meaning it has landed and is fading.
        for (int i = 0; i < 300 && landed == null; i++)
        {
            Play("wait 0.1");
            landed = Engine.All.FirstOrDefault(g => g.GetComponent<FoodScript>() != null && g.GetComponent<MeshRenderer>().material.color.a < 0.9f);
        }
        Assert.Equal(0f, landed.transform.position.y);
        Play("click " + landed.name);
        // Tapping a fading food must add nothing, so the counts still total 20.
        Assert.Equal(20, FoodManager.FoodSay.Sum());
    }

    [Fact]
    public void TheMixerTakesAtMostFourOfAKindAndNoneThatIsUsedUp()
    {
        PlayerPrefs.SetInt("FoodSay0", 6);
        Launch();
        OpenMixer();
        Play(Enumerable.Repeat("button AppleIcon ReMove", 6).Append("button BananaIcon ReMove").ToArray());
        // Six apple taps move only 4 into the mixer, leaving 2 of the 6. Bananas have a count of
        // 0, so their tap moves nothing.
        Assert.Equal(new[] { 4, 0, 0, 0 }, FoodMixtureScript.MixerFoodSay);
        Assert.Equal(2, FoodMixtureScript.FoodSayInt[0]);
        Play("button FoodPanel MixerOut", "button AppleIcon ReMove");
        Assert.Equal(2, FoodMixtureScript.FoodSayInt[0]);
    }

    [Fact]
    public void AFlapNeedsEnergyAndAShorterFlightKeepsTheBest()
    {
        PlayerPrefs.SetFloat("BestDistance", 1000);
        Launch();
        // This flight is shorter than the stored 1000, which must stay saved and shown.
        Play("button GameManager LoadFlyPanel", "wait 0.5", "key Space", "wait 2", "key Space", "wait 3");
        Assert.Equal(1000f, PlayerPrefs.GetFloat("BestDistance"));
        Assert.Equal("Best Distance: 1000", Get<Text>("BestDistance").text);
        Play("button GameManager LoadFlyPanel", "button GameManager LoadFlyPanel");
        // Twelve flaps are expected to use up the energy, so a thirteenth leaves the vertical
        // velocity unchanged.
        Play(Enumerable.Repeat("button Bird2 Fly", 12).ToArray());
        var body = Get<Rigidbody>("Bird2");
        var speed = body.velocity.y;
        Play("button Bird2 Fly");
        Assert.Equal(speed, body.velocity.y);
    }

    [Fact]
    public void TheSaveLoopSkipsOnceTheEggChanges()
    {
        Launch();
        Play("click Egg 3", "wait 31");
        // Within 31 seconds the save loop has written the three taps.
        Assert.Equal(3, PlayerPrefs.GetInt("Maturation"));
        Play("click Egg 27", "wait 7", "click Bird 5", "wait 30");
        // After hatching and five bird taps, the saved Maturation is expected to read 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Maturation"));
    }
}
