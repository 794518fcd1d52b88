/*
 * Plays the game screen that Scenes.Level4 builds and checks its timed behaviour: the sliding
 * alert, the video ad, the connection block, IMGUI scaling, the message window with its buttons
 * and update notes, rewarded ads and the bug report panel. Every test starts from Level4, whose
 * reset empties PlayerPrefs and Application.Requests, so prefs set afterwards apply to that test
 * only. Time passes through the inherited Play and PlayUntil, and taps are given through
 * Engine.Tap in IMGUI coordinates.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class GameScreenTests : SceneTests
{
    /// <summary>
    /// The 1280 by 720 diagonal is about 1468.6, and 979.6509 below is the 854 by 480 reference
    /// diagonal. A style of size 24 is therefore expected to become (int)(24 * 1.4991) = 35, and
    /// size 14 becomes 20.
    /// </summary>
    private static readonly float Diagonal = Mathf.Sqrt(1280f * 1280f + 720f * 720f);

    [Fact]
    public void AlertSlidesUpAfterAMinutePagesWithinItsEndsAndComesBackAfterClosing()
    {
        Scenes.Level4(Url);
        // Offline 1 turns InternetGamePlay off on its first frame, as the end of
        // AFailedConnectionCheckBlocksTheGameUntilACheckSucceeds checks, so no connection block
        // gets in the way.
        PlayerPrefs.SetInt("Offline", 1);
        Alert alert = Get<Alert>();
        Transform news = alert.GUIT[0];
        Play(1f);
        Assert.True(news.gameObject.active);
        alert.AdSnake.SetActive(true);
        Play(1f / 30f);
        Assert.False(news.gameObject.active);
        alert.AdSnake.SetActive(false);
        Play(56f);
        // After 1 + 1/30 + 56 s the popup is still down at -390; by 61 s it has slid to 0 and
        // shows page 1/4.
        Assert.Equal(-390f, alert.GUIR[1].localPosition.y);
        Assert.True(news.gameObject.active);

        Play(4f);
        Assert.Equal(0f, alert.GUIR[1].localPosition.y);
        Assert.Equal("1/4", alert.ModeText.text);
        Assert.False(news.gameObject.active);
        Assert.Equal(-500f, alert.GUITra[1].localPosition.y);
        alert.Back();
        Assert.Equal(0, alert.InMenuId);

        // Four Next presses from page 1 must stop at page 4 of 4, not wrap around.
        for (int page = 0; page < 4; page++)
            alert.Next();
        Play(1.5f);
        Assert.Equal("4/4", alert.ModeText.text);
        Assert.Equal(-690f, alert.GUITra[0].localPosition.x, 0);
        Assert.Equal(-165f, alert.GUITra[1].localPosition.y);
        Assert.Equal(-500f, alert.GUITra[2].localPosition.y);

        alert.CloseButton();
        Play(1.5f);
        Assert.Equal(-390f, alert.GUIR[1].localPosition.y);
        Assert.True(news.gameObject.active);
        // Counted from CloseButton, the window is still off after 1496.5 s and is on again by
        // 1501.5 s.
        Play(1495f);
        Assert.False(alert.animWindowOn);
        Play(5f);
        Assert.True(alert.animWindowOn);

        alert.OpenURL("https://studio.example/game");
        Assert.Contains("OpenURL https://studio.example/game", Application.Requests);
    }

    [Theory]
    [InlineData(0, "Zainstaluj")]
    [InlineData(1, "Install")]
    public void AdSnakePlaysItsMovieAfterTwoMinutesAndEveryFifteenThen(int language, string install)
    {
        Scenes.Level4(Url);
        PlayerPrefs.SetInt("LanguagesFile_##TT", language);
        AdSnake adSnake = Get<AdSnake>();
        // There is no ad at 119 s and one is playing by 121 s. After playback is stopped, there is
        // again none at 898 s and one by 900 s, fifteen minutes later.
        Play(119f);
        Assert.Equal(install, adSnake.T1.text);
        Assert.False(adSnake.MobileMoviePlayer.playing || adSnake.adsUI.active);
        Play(2f);
        Assert.True(adSnake.MobileMoviePlayer.playing && adSnake.adsUI.active);

        adSnake.MobileMoviePlayer.playing = false;
        Play(898f);
        Assert.False(adSnake.MobileMoviePlayer.playing);
        Play(2f);
        Assert.True(adSnake.MobileMoviePlayer.playing);
    }

    [Fact]
    public void AFailedConnectionCheckBlocksTheGameUntilACheckSucceeds()
    {
        Scenes.Level4(Url);
        InternetGamePlay internet = Get<InternetGamePlay>();
        Play(59f);
        Assert.False(internet.AccessTransform.gameObject.active);
        PlayUntil(() => internet.AccessTransform.gameObject.active, 30f);
        Assert.False(internet.GUIOFF.gameObject.active || internet.alert.enabled);

        Online(true);
        internet.Restert();
        PlayUntil(() => !internet.AccessTransform.gameObject.active, 10f);
        Assert.True(internet.GUIOFF.gameObject.active && internet.alert.enabled);

        Stalled();
        internet.Restert();
        // The stopwatch measures real time: 2 s of play after restarting against a stalled server
        // must take under 5 s, and the game must stay unblocked.
        Stopwatch clock = Stopwatch.StartNew();
        Play(2f);
        Assert.True(clock.Elapsed.TotalSeconds < 5);
        Assert.True(internet.GUIOFF.gameObject.active && internet.alert.enabled);

        // A second Level4 resets the engine, so the Offline pref below applies to a fresh
        // InternetGamePlay.
        Scenes.Level4(Url);
        PlayerPrefs.SetInt("Offline", 1);
        Play(1f / 30f);
        Assert.False(Get<InternetGamePlay>().enabled);
    }

    [Fact]
    public void TheMessageWindowAndTheBugReportPanelAreScaledToTheScreen()
    {
        Scenes.Level4(Url);
        Play(1f / 30f);
        OknoKomunikatu okno = Get<OknoKomunikatu>();
        BugRaport bugRaport = Get<BugRaport>();

        // 127 * 1280 / 854 ≈ 190.35 and 400 * 720 / 480 = 600, each checked to three decimals.
        Assert.Equal(127f * 1280f / 854f, okno.GUI_R[5].x, 3);
        Assert.Equal(400f * 720f / 480f, okno.GUI_R[5].height, 3);
        Assert.Equal((int)(24 * Diagonal / 979.6509f), okno.GUI_S[1].fontSize);
        Assert.Equal(600f, bugRaport.GUI_R[2].y, 3);
        Assert.Equal((int)(14 * Diagonal / 979.6509f), bugRaport.GUI_S[0].fontSize);
    }

    [Theory]
    [InlineData(0, "Pobierz nową grę", "Pobierz", "Później")]
    [InlineData(1, "Download the new game", "Download", "Later")]
    public void TheNewGamePromptComesAfterTenMinutesAndEachTappedAnswerPutsTheNextFarAway(int language, string title, string download, string later)
    {
        Scenes.Level4(Url);
        PlayerPrefs.SetInt("LanguagesFile_##TT", language);
        OknoKomunikatu okno = Get<OknoKomunikatu>();
        Play(599f);
        Assert.False(okno.Stop);
        Play(2f);
        Assert.StartsWith(title, okno.Tytul);
        Assert.Equal((download, later), (okno.Lewy, okno.Prawy));

        // A tap at x 400 answers the left button, Download, and a tap at x 850 the right one,
        // Later. After Download the prompt stays away for 1490 s and is back within 15 s more;
        // after Later, TimeNewGame is 1500 and no further link is opened.
        Engine.Tap(400f, 570f);
        PlayUntil(() => !okno.Stop, 5f);
        Assert.Single(Application.Requests, request => request.StartsWith("OpenURL https://play.google.com/store/"));
        Engine.Tap(400f, 570f);
        Play(1490f);
        Assert.False(okno.Stop);
        Assert.Single(Application.Requests, request => request.StartsWith("OpenURL"));
        PlayUntil(() => okno.Stop, 15f);

        Engine.Tap(850f, 570f);
        PlayUntil(() => !okno.Stop, 5f);
        Assert.Equal(1500f, okno.TimeNewGame, 0);
        Assert.Single(Application.Requests, request => request.StartsWith("OpenURL"));
    }

    [Fact]
    public void MessageButtonsLabelledWithLanguageEntriesCloseQuitOrRecord()
    {
        Scenes.Level4(Url);
        Play(1f / 30f);
        OknoKomunikatu okno = Get<OknoKomunikatu>();
        Languages texts = Get<Languages>();
        // Each of entries 178 and 166, used as the right label, closes the window for a moment.
        // Entry 179 on the left quits, and entry 167 on the left sets GuiGra.Nagraj.
        foreach (int entry in new[] { 178, 166 })
        {
            okno.Prawy = texts.TextString[entry];
            okno.P = true;
            Play(1f / 30f);
            Assert.True(okno.OFF);
            PlayUntil(() => !okno.OFF, 1f);
        }

        okno.Lewy = texts.TextString[179];
        okno.L = true;
        Play(1f / 30f);
        Assert.Contains("Quit", Application.Requests);

        okno.Lewy = texts.TextString[167];
        okno.L = true;
        Play(1f / 30f);
        Assert.True(Get<GuiGra>().Nagraj);
    }

    [Fact]
    public void UpdateNotesSlideInOneAfterTheOtherAndTheLastStoresTheVersionFlag()
    {
        Scenes.Level4(Url);
        PlayerPrefs.SetString("IdWersja", "1.1");
        OknoKomunikatu okno = Get<OknoKomunikatu>();
        okno.InformacjaUpdate = true;
        Play(1f / 30f);
        Assert.Equal("Nowa wersja", okno.Tytul);
        Assert.True(okno.comments.BlockGUI);

        PlayUntil(() => okno.etapIndormacji == 2, 5f);
        // The left button stays empty for 4.9 s after note stage 2 and reads DALEJ by 5.1 s.
        Play(4.9f);
        Assert.Equal("", okno.Lewy);
        Play(0.2f);
        Assert.Equal("DALEJ", okno.Lewy);
        okno.L = true;
        PlayUntil(() => okno.Tytul == "Zgłaszanie błędów", 5f);
        Assert.True(okno.comments.BlockGUI);

        PlayUntil(() => okno.Lewy == "ROZPOCZNIJ!    ", 10f);
        okno.L = true;
        PlayUntil(() => !okno.InformacjaUpdate, 5f);
        Assert.False(okno.comments.BlockGUI);
        // The flag's key is the IdWersja value followed by "_InformacjeUpdate".
        Assert.Equal(1, PlayerPrefs.GetInt("1.1_InformacjeUpdate"));
    }

    [Fact]
    public void TheGameScreensRewardedAdGivesAStarAndComesAgainFiveMinutesLater()
    {
        Scenes.Level4(Url);
        OknoKomunikatu okno = Get<OknoKomunikatu>();
        Play(1f);
        Assert.True(okno.RequestRewarded);
        PlayUntil(() => PlayerPrefs.GetInt("StarsAds") == 1, 60f);
        // After the first star, TimeNewAds is 300 and no ad is requested. After another 241 s one
        // is requested again, and StarsAds stays 1 until that ad pays out.
        Assert.Equal(300f, okno.TimeNewAds, 0);
        Assert.False(okno.RequestRewarded);

        Play(241f);
        Assert.True(okno.RequestRewarded);
        Assert.Equal(1, PlayerPrefs.GetInt("StarsAds"));
        PlayUntil(() => PlayerPrefs.GetInt("StarsAds") == 2, 60f);
    }

    [Fact]
    public void TheBugReportPanelOpensByItselfAndOnATapWhileOpenATapFollowsTheLink()
    {
        Scenes.Level4(Url);
        PlayerPrefs.SetString("Wersja", "1.3");
        BugRaport bugRaport = Get<BugRaport>();
        Play(1.5f);
        Assert.Equal(1f, bugRaport.przesun);
        Assert.Contains(GUI.Drawn, drawn => drawn.kind == "Box" && drawn.text == "1.3");
        // The tap at (120, 645) lands on the panel, which opened during the first 1.5 s, so it
        // follows the link. The same tap after the panel has shut only reopens it, leaving a
        // single request.
        Engine.Tap(120f, 645f);
        Play(1f / 30f);
        Assert.Contains("OpenURL https://studio.example/", Application.Requests);

        Play(10f);
        Assert.False(bugRaport.On);
        Assert.Equal(bugRaport.Liczba_116_W, bugRaport.przesun);
        // Counted from the start, the panel is shut at 189.5 s and open again by 192.5 s.
        Play(178f);
        Assert.False(bugRaport.On);
        Play(3f);
        Assert.True(bugRaport.On);

        Play(12f);
        Assert.False(bugRaport.On);
        Engine.Tap(120f, 645f);
        Play(1f / 30f);
        Assert.True(bugRaport.On);
        Assert.Single(Application.Requests);
    }
}
