/*
 * Runs the level 2 start scene against the local test server at Url and plays frames to check
 * several behaviours. These are the skip countdown and date refresh, the offline block screen and
 * its star-paid pass, and the key creation, registration and login chain in MySql. The tests also
 * cover the queued get and set requests and the rewarded ad that leads to level 3. Post talks to
 * the same server directly, either to seed keys and values before the scene starts or to confirm
 * afterwards what the server holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class StartScreenTests : SceneTests
{
    /// <summary>
    /// Every request component reports this exact reply when the server cannot be reached.
    /// </summary>
    private const string ServerProblem = "There was an unexpected problem with the server!";

    [Fact]
    public void OnlineTheSkipCountdownRunsToLevel3WhileTheDateIsAskedForEveryFiveSeconds()
    {
        Online(true);
        Scenes.Level2(Url);
        GeyData geyData = Get<GeyData>();
        Play(1f / 30f);
        // The countdown starts at ten seconds.
        Assert.Equal("Skip: 10s", geyData.S.text);

        // Once a date has arrived, it is overwritten by hand. It is still in place after 4.5
        // seconds and replaced by 5.5 seconds, which shows the refetch runs every five seconds.
        PlayUntil(() => geyData.Date != "", 1f);
        geyData.Date = "earlier";
        Play(4.5f);
        Assert.Equal("earlier", geyData.Date);
        Play(1f);
        Assert.NotEqual("earlier", geyData.Date);
        Assert.Equal("Skip: 4s", geyData.S.text);
        Assert.False(Get<InternetChec>().AccessTransform.gameObject.active);

        // When online, the countdown alone carries the scene to level 3.
        PlayUntil(() => Application.loadedLevel == 3, 5f);
    }

    [Fact]
    public void OfflineTheBlockScreenStopsTheCountdownUntilFiveStarsBuyAPass()
    {
        Scenes.Level2(Url);
        Stalled();
        // The stopwatch proves that three seconds of play take under five real seconds. A stalled
        // connection must therefore not hold up frames, and it must not raise the block screen.
        Stopwatch clock = Stopwatch.StartNew();
        Play(3f);
        Assert.True(clock.Elapsed.TotalSeconds < 5);
        Assert.False(Get<InternetChec>().AccessTransform.gameObject.active);

        Scenes.Level2(Url);
        Online(false);
        InternetChec internetChec = Get<InternetChec>();
        PlayUntil(() => internetChec.AccessTransform.gameObject.active, 8f);
        // While the block screen is up, time2 stays frozen.
        float left = internetChec.GeyData.time2;
        Play(2f);
        Assert.Equal(left, internetChec.GeyData.time2);

        // With four stars the pass is refused, and both the screen and the star count stay
        // unchanged.
        PlayerPrefs.SetInt("StarsAds", 4);
        internetChec.BUY();
        Assert.True(internetChec.AccessTransform.gameObject.active);
        Assert.Equal(4, PlayerPrefs.GetInt("StarsAds"));

        // With six stars the pass costs five, leaving 1. It also records Offline = 1, and level 3
        // loads between 0.9 and 1.1 seconds later.
        PlayerPrefs.SetInt("StarsAds", 6);
        internetChec.BUY();
        Assert.False(internetChec.AccessTransform.gameObject.active);
        Assert.Equal(1, PlayerPrefs.GetInt("StarsAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("Offline"));
        Play(0.9f);
        Assert.Equal(2, Application.loadedLevel);
        Play(0.2f);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void OnFirstStartANewKeyIsCheckedStoredAndRegisteredBeforeLogin()
    {
        Scenes.Level2(Url);
        MySql mySql = Get<MySql>();
        PlayUntil(() => mySql.Login, 2f);

        string key = PlayerPrefs.GetString("KeyAppTTJ");
        // A new key is four groups of four letters or digits joined by dashes.
        Assert.Matches("^[a-zA-Z0-9]{4}(-[a-zA-Z0-9]{4}){3}$", key);
        Assert.True(mySql.Register);
        // Both server answers confirm that the key was created and registered as the username.
        Assert.Equal("the KeyApp does exist!", Post("/keyapp", ("KeyApp", key)));
        Assert.Equal("Gracz o takiej nazwie użytkownika już istnieje.", Post("/register", ("username", key)));
    }

    [Fact]
    public void AKeyThatTheServerHasMakesMySqlDrawAnother()
    {
        Post("/keyapp", ("KeyApp", "aaaa-aaaa-aaaa-aaaa"));
        Scenes.Level2(Url);
        MySql mySql = Get<MySql>();
        // Limiting all three character pools to "a" forces the key aaaa-aaaa-aaaa-aaaa, which the
        // server already holds, so nothing is stored. Switching the pools to "b" then lets a fresh
        // key through.
        mySql.lowerCase = mySql.upperCase = mySql.numbers = new List<string> { "a" };
        Play(0.5f);
        Assert.Equal("", PlayerPrefs.GetString("KeyAppTTJ"));

        mySql.lowerCase = mySql.upperCase = mySql.numbers = new List<string> { "b" };
        PlayUntil(() => mySql.Login, 2f);
        Assert.Equal("bbbb-bbbb-bbbb-bbbb", PlayerPrefs.GetString("KeyAppTTJ"));
    }

    [Fact]
    public void AFailedKeyCreationOrRegistrationIsSentAgainAndTheKeyIsStoredOnlyOnceRegistered()
    {
        Scenes.Level2(Url);
        MySql mySql = Get<MySql>();
        // Port 1 makes both calls fail. After the key URL is restored, the chain moves on to
        // registration, which fails again. The key is stored, and login happens, only once
        // registration succeeds.
        mySql.keyAppFunction.URL = mySql.registerFunction.URL = "http://127.0.0.1:1";
        PlayUntil(() => mySql.keyAppFunction.ReturnFuction == ServerProblem, 1f);
        mySql.keyAppFunction.URL = Url + "/keyapp";
        PlayUntil(() => mySql.registerFunction.ReturnFuction == ServerProblem, 1f);
        Play(1f);
        Assert.Equal("", PlayerPrefs.GetString("KeyAppTTJ"));
        Assert.False(mySql.Login);

        mySql.registerFunction.URL = Url + "/register";
        PlayUntil(() => mySql.Login, 1f);
        Assert.True(mySql.Register);
        Assert.Equal(mySql.KeyApp, PlayerPrefs.GetString("KeyAppTTJ"));
    }

    [Fact]
    public void TheKeyCheckAndTheRegistrationSendAgainWhenTheirStartIsRaisedAgain()
    {
        Scenes.Level2(Url);
        PlayerPrefs.SetString("KeyAppTTJ", "abcd-efgh-ijkl-mnop");
        KeyAppFunction keyApp = Get<KeyAppFunction>();
        RegisterFunction register = Get<RegisterFunction>();
        keyApp.KeyApp = register.Username = "qwer-tyui-opas-dfgh";
        // Raising StartFuction sends a request, and StopFuction marks it done. Lowering
        // StartFuction for one frame and raising it again sends the same request once more, and
        // this time the server reports that the key and the username already exist.
        keyApp.StartFuction = register.StartFuction = true;
        PlayUntil(() => keyApp.StopFuction && register.StopFuction, 1f);
        Assert.Equal(("utworzono nowy KeyApp.", "Rejestracja przebiegła pomyślnie."), (keyApp.ReturnFuction, register.ReturnFuction));

        keyApp.StartFuction = register.StartFuction = false;
        Play(1f / 30f);
        keyApp.StartFuction = register.StartFuction = true;
        PlayUntil(() => keyApp.ReturnFuction == "the KeyApp does exist!" && register.ReturnFuction == "Gracz o takiej nazwie użytkownika już istnieje.", 1f);
    }

    [Fact]
    public void AStoredKeySkipsRegistration()
    {
        Scenes.Level2(Url);
        PlayerPrefs.SetString("KeyAppTTJ", "abcd-efgh-ijkl-mnop");
        MySql mySql = Get<MySql>();
        PlayUntil(() => mySql.Login, 1f);

        Assert.False(mySql.Register);
        // An empty ReturnFuction shows the key check never ran for a stored key.
        Assert.Equal("", mySql.keyAppFunction.ReturnFuction);
        Assert.Equal("abcd-efgh-ijkl-mnop", mySql.KeyApp);
    }

    [Fact]
    public void OnceLoggedInTheDailyReportSendsTheDateHistoryWithTheKey()
    {
        Scenes.Level2(Url);
        PlayerPrefs.SetString("AllActive1", "2026-12-01 10:00:00\n");
        MySql mySql = Get<MySql>();
        PlayUntil(() => PlayerPrefs.GetInt("LastActive") != 0, 3f);

        // LastActive holds the day of the year multiplied by the year.
        Assert.Equal(DateTime.Now.DayOfYear * DateTime.Now.Year, PlayerPrefs.GetInt("LastActive"));
        Assert.Equal("OK", mySql.LoginKeyApp);
        // The history gets the current date and a newline placed in front of its earlier entries.
        Assert.Equal(mySql.geyData.Date + "\n2026-12-01 10:00:00\n", PlayerPrefs.GetString("AllActive1"));
    }

    [Fact]
    public void AQueuedGetComesBackWithTheStoredValueAndLeavesTheQueue()
    {
        // The server is seeded with the key and the value 7 under tag Level for this user before
        // the scene starts.
        Post("/keyapp", ("KeyApp", "abcd-efgh-ijkl-mnop"));
        Post("/set", ("KeyApp", "abcd-efgh-ijkl-mnop"), ("username", "gracz"), ("tag", "Level"), ("value", "7"), ("IdPost", "1"));
        Scenes.Level2(Url);
        PlayerPrefs.SetString("KeyAppTTJ", "abcd-efgh-ijkl-mnop");
        GetDateFunction getDate = Get<GetDateFunction>();
        getDate.Username = "gracz";
        getDate.PostTags.Add(new GetDatePost { Tag = "Level", IdPost = "42", Piorytet = 1 });
        PlayUntil(() => getDate.ReturnTags.Count > 0, 1f);

        // The reply keeps the local IdPost 42 and the server's value. The request then leaves the
        // queue.
        Assert.Equal(("42", "Level", "7"), (getDate.ReturnTags[0].IdPost, getDate.ReturnTags[0].Tag, getDate.ReturnTags[0].Return));
        PlayUntil(() => getDate.PostTags.Count == 0, 1f);
    }

    [Fact]
    public void AOneLineReplyWithAnotherIdStillEndsEachQueuedRequest()
    {
        Scenes.Level2(Url);
        GetDateFunction getDate = Get<GetDateFunction>();
        SetDateFunction setDate = Get<SetDateFunction>();
        // This path answers with one line carrying another id. Every queued get and set must still
        // leave its queue, and each reply is recorded with IdPost "ok".
        getDate.URL = setDate.URL = Url + "/other";
        getDate.PostTags.Add(new GetDatePost { Tag = "Level", IdPost = "1" });
        getDate.PostTags.Add(new GetDatePost { Tag = "Level", IdPost = "2" });
        setDate.PostTags.Add(new SetDate { Tag = "Level", Value = "1", IdPost = "3" });
        setDate.PostTags.Add(new SetDate { Tag = "Level", Value = "2", IdPost = "4" });
        PlayUntil(() => getDate.ReturnTags.Count == 2 && setDate.ReturnTags.Count >= 2 && getDate.PostTags.Count == 0 && setDate.PostTags.Count == 0, 1f);

        Assert.All(getDate.ReturnTags.Concat(setDate.ReturnTags), reply => Assert.Equal("ok", reply.IdPost));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheRewardedAdComesUnderSixtySecondsAndItsEndGivesAStarAndLevel3ButAFailedLoadNeither(bool loadFails)
    {
        Online(true);
        Scenes.Level2(Url);
        // FailNextLoad makes the next ad load fail, so IsLoaded is false.
        RewardBasedVideoAd.FailNextLoad = loadFails;
        MySql mySql = Get<MySql>();
        Play(1f / 30f);
        Assert.True(mySql.RequestRewarded);
        Assert.Equal(!loadFails, RewardBasedVideoAd.Instance.IsLoaded());

        // The scene is still on level 2 after 9.5 seconds and reaches level 3 within a further
        // second. The star is granted only when the ad loaded.
        Play(9.5f);
        Assert.Equal(2, Application.loadedLevel);
        PlayUntil(() => Application.loadedLevel == 3, 1f);
        Assert.Equal(loadFails ? 0 : 1, PlayerPrefs.GetInt("StarsAds"));
    }

    [Fact]
    public void WhenTheServerDoesNotAnswerEachRequestGetsTheProblemReply()
    {
        // With no server answering, the key check, the registration and both queued requests all
        // get the problem reply, and no key is stored.
        Scenes.Level2("http://127.0.0.1:1");
        MySql mySql = Get<MySql>();
        mySql.registerFunction.StartFuction = true;
        mySql.getDateFunction.PostTags.Add(new GetDatePost { Tag = "Level", IdPost = "5" });
        mySql.setDateFunction.PostTags.Add(new SetDate { Tag = "Level", Value = "1", IdPost = "6" });
        PlayUntil(() => mySql.getDateFunction.ReturnTags.Count > 0 && mySql.setDateFunction.ReturnTags.Count > 0, 1f);

        Assert.Equal(ServerProblem, mySql.keyAppFunction.ReturnFuction);
        Assert.Equal(ServerProblem, mySql.registerFunction.ReturnFuction);
        Assert.Equal(ServerProblem, mySql.getDateFunction.ReturnTags[0].Return);
        Assert.Equal(ServerProblem, mySql.setDateFunction.ReturnTags[0].Return);
        Assert.Equal("", PlayerPrefs.GetString("KeyAppTTJ"));
    }

    /// <summary>
    /// Sends the fields as a URL-encoded form and blocks on .Result until the response body has
    /// been read.
    /// </summary>
    private string Post(string path, params (string name, string value)[] fields)
    {
        using HttpClient client = new HttpClient();
        FormUrlEncodedContent form = new FormUrlEncodedContent(Array.ConvertAll(fields, f => new KeyValuePair<string, string>(f.name, f.value)));
        return client.PostAsync(Url + path, form).Result.Content.ReadAsStringAsync().Result;
    }
}
