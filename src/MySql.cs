/*
 * Drives first-run setup and a daily activity report from Update through integer-step machines
 * that advance at most one step per frame. InstalKeyApp reuses the key stored under "KeyAppTTJ".
 * Without one, it has FinctionGenerate get a new key accepted through KeyAppFunction and RegisterF
 * register it through RegisterFunction, then stores it and sets Login. After that, ActiveAnalityc
 * once per day queues GeyData's date text to SetDateFunction and waits for the reply by its id. A
 * rewarded video ad is loaded once GeyData's countdown is under 60 and shown when it passes 0.
 * Every exchange with the helper components goes through their public fields.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;
using System.Security.Cryptography;

public class MySql : MonoBehaviour{
    private void Start(){
        this.RewardBasedVideoAd = RewardBasedVideoAd.Instance;
        RewardBasedVideoAd.OnAdClosed += HandlerOnAdClosed;
        RewardBasedVideoAd.OnAdFailedToLoad += HandlerOnAdFailedToLoad;
        RewardBasedVideoAd.OnAdLeavingApplication += HandlerOnAdLeavingApplication;
        RewardBasedVideoAd.OnAdLoaded += HandlerOnAdLoaded;
        RewardBasedVideoAd.OnAdOpening += HandlerOnAdOpening;
        RewardBasedVideoAd.OnAdRewarded += HandlerOnAdRewarded;
        RewardBasedVideoAd.OnAdStarted += HandlerOnAdStarted;
    }

    private RewardBasedVideoAd RewardBasedVideoAd;

    public List < string > lowerCase;
    public List < string > upperCase;
    public List < string > numbers;
    public Languages languages;
    public bool RequestRewarded;
    public Text T;
    public GeyData geyData;
    public RegisterFunction registerFunction;
    public KeyAppFunction keyAppFunction;
    public GetDateFunction getDateFunction;
    public SetDateFunction setDateFunction;
    private string keyApp = "";
    public string KeyApp;
    private bool GenerateKeyApp;
    public string LoginKeyApp;
    public bool Login;
    public bool Register;
    private string LoginKeyApp1;
    private int etap_StartTools;
    private int etap_key;
    private int etap_otherKeyApp;
    private string ReturnSetPost;
    private string IDPost1;
    private string IDPost2;
    private int etap_RegisterNow;
    public int etap_last;

    private void Update(){
        // RequestRewarded limits this to one load; with GeyData's field default of 10 this happens
        // on the first frame.
        if (RequestRewarded == false && geyData.time2 < 60) {
            LoadRewardBasedAd();
            RequestRewarded = true;
        }
		if (RewardBasedVideoAd.IsLoaded() && geyData.time2 < 0){
			ShowRewardBasedVideo();
		}
        T.text = languages.TextString[1] + "\n" + languages.TextString[2];
        // Clearing GenerateKeyApp resets the generator, so the next request starts from a fresh
        // key.
        if(GenerateKeyApp == true){
            FinctionGenerate();
        }
        else{
            etapGenerate = 0;
        }
        if (Login == false){
            InstalKeyApp();
        }
        else{
            ActiveAnalityc();
        }
    }
    private void ActiveAnalityc(){
        // The day stamp is DayOfYear times Year; PlayerPrefs gives 0 when nothing is stored, so a
        // first run always reports.
        if (DateTime.Now.DayOfYear * DateTime.Now.Year != PlayerPrefs.GetInt("LastActive")){
            // Steps 0 to 2 take one call each, and step 3 runs in the same call that moves from 2,
            // so the report is queued on the third call at the earliest.
            if (etap_last == 0)
            {
                etap_last = 1;
            }else if(etap_last == 1){
                etap_last = 2;
            }else if (etap_last == 2)
            {
                etap_last = 3;
            }
            if (etap_last == 3)
            {
                // Waits for GeyData to have fetched the date text; an empty string holds this
                // step.
                if (geyData.Date != "")
                {
                    // Random.Range with ints excludes the upper bound, giving ids 0 to 9999998 as
                    // text; this id is how the reply is found in ReturnTags.
                    IDPost2 = UnityEngine.Random.Range(0, 9999999) + "";
                    SetDate ADD = new SetDate();
                    ADD.Tag = "AllActive";
                    string date = geyData.Date;
                    // Each report prepends the new date to the stored history and sends the whole
                    // history, newest first, so the value grows by one line per reported day.
                    PlayerPrefs.SetString("AllActive1", date + "\n" + PlayerPrefs.GetString("AllActive1"));
                    ADD.Value = PlayerPrefs.GetString("AllActive1");
                    ADD.IdPost = IDPost2;
                    ADD.Piorytet = 1;
                    setDateFunction.Username = PlayerPrefs.GetString("KeyAppTTJ");
                    setDateFunction.PostTags.Add(ADD);
                    etap_last = 4;
                }
            }
            else if(etap_last == 4){
                // Takes out the matching reply and copies its value into LoginKeyApp; with no
                // match yet the step stays at 4 and is checked next frame.
                for(int i = 0; i < setDateFunction.ReturnTags.Count; i++)
                {
                    if(setDateFunction.ReturnTags[i].IdPost == IDPost2)
                    {
                        LoginKeyApp = setDateFunction.ReturnTags[i].Return;
                        setDateFunction.ReturnTags.RemoveAt(i);
                        etap_last = 5;
                    }
                }
            }else if (etap_last == 5) {
                if (LoginKeyApp == "error(version)") {
                    etap_last = 6;
                }else if (LoginKeyApp == "#ERROR KeyApp") {
                    etap_last = 6;
                }else if (LoginKeyApp == "There was an unexpected problem with the server!"){
                    etap_last = 6;
                }else{
                    etap_last = 6;
                }
            }
            else if(etap_last == 6){
                // Stored only after a reply came back, so until then the day still counts as
                // unreported.
                PlayerPrefs.SetInt("LastActive", DateTime.Now.DayOfYear * DateTime.Now.Year);
                // Back to the start, so a new day is reported in the same session.
                etap_last = 0;
            }
        }
    }
    /// <summary>
    /// Month, day, minute and second get a leading zero below 10 but the hour does not: day 5,
    /// month 3 at 9:07:03 gives the year followed by "-03-05 9:07:03".
    /// </summary>
    private string DataAndTime()
    {
        string D = "";
        string M = "";
        string Mi = "";
        string S = "";
        string dateAndTime = "";
        if(DateTime.Now.Day < 10)
        {
            D = "0" + DateTime.Now.Day;
        }
        else
        {
            D = "" + DateTime.Now.Day;
        }
        if(DateTime.Now.Month < 10)
        {
            M = "0" + DateTime.Now.Month;
        }
        else
        {
            M = "" + DateTime.Now.Month;
        }
        if(DateTime.Now.Minute < 10)
        {
            Mi = "0" + DateTime.Now.Minute;
        }
        else
        {
            Mi = "" + DateTime.Now.Minute;
        }
        if(DateTime.Now.Second < 10)
        {
            S = "0" + DateTime.Now.Second;
        }
        else
        {
            S = "" + DateTime.Now.Second;
        }
        dateAndTime = DateTime.Now.Year + "-" + M + "-" + D + " " + DateTime.Now.Hour + ":" + Mi + ":" + S;
        return dateAndTime;
    }
    private void InstalKeyApp()
    {
        if (etap_StartTools == 0)
        {
            etap_key = 0;
            KeyApp = "";
            etap_StartTools = 1;
        }
        else if(etap_StartTools == 1){
            string getKeyApp = PlayerPrefs.GetString("KeyAppTTJ");
            // An empty stored key means first run: a new key is generated and must be registered
            // before it is stored.
            if (getKeyApp == "")
            {
                if(etap_key == 0)
                {
                    GenerateKeyApp = true;
                    etap_key = 1;
                }else if(etap_key == 1)
                {
                    // FinctionGenerate fills KeyApp only after the server accepted the key, so
                    // this waits for that reply.
                    if(KeyApp != "")
                    {
                        GenerateKeyApp = false;
                        // Only a newly generated key goes on to registration, and is stored once it
                        // is registered; a stored key skips straight to login.
                        etap_StartTools = 4;
                    }
                }
            }
            else
            {
                KeyApp = getKeyApp;
                etap_StartTools = 2;
            }
        }else if(etap_StartTools == 2)
        {
            // Both paths pass through here; for a stored key this writes back the same value.
            PlayerPrefs.SetString("KeyAppTTJ", KeyApp);
            etap_StartTools = 10;
        }else if(etap_StartTools == 4)
        {
            RegisterF();
            if(Register == true)
            {
                etap_StartTools = 2;
            }
        }else if(etap_StartTools == 10)
        {
            // Setting Login makes Update switch to ActiveAnalityc from the next frame; this step
            // stays at 10.
            Login = true;
        }
    }
    private void RegisterF()
    {
        if (etap_RegisterNow == 0)
        {
            // A request starts only while the register component is idle; otherwise its inputs are
            // blanked and this step is tried again next frame.
            if (registerFunction.StartFuction == false)
            {
                registerFunction.Username = KeyApp;
                registerFunction.Password = "";
                registerFunction.ConfirmPassword = "";
                registerFunction.StartFuction = false;
                registerFunction.StopFuction = false;
                registerFunction.StartFuction = true;
                etap_RegisterNow = 1;
            }
            else
            {
                registerFunction.Username = "";
                registerFunction.Password = "";
                registerFunction.ConfirmPassword = "";
                etap_RegisterNow = 0;
            }
        }
        else if (etap_RegisterNow == 1)
        {
            // Gives RegisterFunction a frame to run its step 0, which clears ReturnFuction, before
            // step 2 reads it.
            etap_RegisterNow = 2;
        }
        else if (etap_RegisterNow == 2)
        {
            // Only the success reply moves on; a failed registration or a server problem sends it
            // again, and every other reply leaves the step at 2 with nothing changed.
            if (registerFunction.ReturnFuction == "error(version)"){

            }else if (registerFunction.ReturnFuction == "this passwords are not the same.") {

            }
            else if (registerFunction.ReturnFuction == "please fill all fields.") {

            }
            else if (registerFunction.ReturnFuction == "this username is too short.") {

            }
            else if (registerFunction.ReturnFuction == "this password is too short.") {

            }
            else if (registerFunction.ReturnFuction == "Gracz o takiej nazwie użytkownika już istnieje.") {

            }
            else if (registerFunction.ReturnFuction == "Nie udało się zarejestrować.") {
                // Clearing StartFuction also makes RegisterFunction clear its stop flag, so step 0
                // can send again.
                registerFunction.StartFuction = false;
                etap_RegisterNow = 0;
            }
            else if (registerFunction.ReturnFuction == "Rejestracja przebiegła pomyślnie.")
            {
                etap_RegisterNow = 3;
            }
            else if(registerFunction.ReturnFuction == "There was an unexpected problem with the server!")
            {
                registerFunction.StartFuction = false;
                etap_RegisterNow = 0;
            }
        }
        else if (etap_RegisterNow == 3) {
            // Register stays true; InstalKeyApp sees it and moves on to storing the key.
            Register = true;
            etap_RegisterNow = 0;
        }
    }
    private int etapGenerate;
    private void FinctionGenerate()
    {
        // Builds 16 characters as four groups of four joined by dashes, 19 characters in all; a
        // dash goes in before characters 5, 9 and 13, when b reaches 4.
        if(etapGenerate == 0){
            keyApp = "";
            int a = 0;
            int b = 0;
            while (a < 16)
            {
                if (b == 4)
                {
                    b = 0;
                    keyApp = keyApp + "-";
                }
                // KeyRange(1, 4) returns 1, 2 or 3 with equal chance, so each character comes from
                // one of the three lists; each list needs at least one entry, since an empty list
                // still gives index 0.
                int n = KeyRange(1, 4);
                if (n == 1)
                {
                    keyApp = keyApp + lowerCase[KeyRange(0, lowerCase.Count)];
                }else if (n == 2)
                {
                    keyApp = keyApp + upperCase[KeyRange(0, upperCase.Count)];
                }else if (n == 3)
                {
                    keyApp = keyApp + numbers[KeyRange(0, numbers.Count)];
                }
                a++;
                b++;
            }
            etapGenerate = 1;
        }else if(etapGenerate == 1){
            keyAppFunction.KeyApp = keyApp;
            keyAppFunction.StartFuction = true;
            etapGenerate = 2;
        }
        else if (etapGenerate == 2)
        {
            // A key that already exists, or one that could not be created, leads to generating a
            // new one.
            if (keyAppFunction.ReturnFuction == "the KeyApp does exist!")
            {
                keyAppFunction.StartFuction = false;
                keyAppFunction.StopFuction = false;
                keyAppFunction.ReturnFuction = "";
                etapGenerate = 0;
            }else if (keyAppFunction.ReturnFuction == "utworzono nowy KeyApp.")
            {
                // On acceptance KeyApp is filled, which InstalKeyApp waits for; the step stays at
                // 2 until InstalKeyApp clears GenerateKeyApp and Update resets it.
                KeyApp = keyAppFunction.KeyApp;
                keyAppFunction.StartFuction = false;
                keyAppFunction.StopFuction = false;
            }else if (keyAppFunction.ReturnFuction == "Nie udało się utworzyć nowego KeyApp.") {
                keyAppFunction.StartFuction = false;
                keyAppFunction.StopFuction = false;
                etapGenerate = 0;
            }
            else if (keyAppFunction.ReturnFuction == "There was an unexpected problem with the server!")
            {
                keyAppFunction.StartFuction = false;
                keyAppFunction.StopFuction = false;
                etapGenerate = 0;
            }
        }
    }
    private static readonly RNGCryptoServiceProvider keyRandom = new RNGCryptoServiceProvider();
    /// <summary>
    /// Returns an int from min up to but not including max, from cryptographic random bytes; max
    /// &lt;= min returns min.
    /// </summary>
    private static int KeyRange(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        uint range = (uint)(max - min);
        // limit is the largest multiple of range not above uint.MaxValue, and values at or above
        // it are drawn again so every result is equally likely. Example: for range 10, 4294967295
        // % 10 = 5, so limit is 4294967290 and the top six values are redrawn; range 3 divides
        // uint.MaxValue exactly, so only uint.MaxValue itself is redrawn.
        uint limit = uint.MaxValue - (uint.MaxValue % range);
        byte[] buffer = new byte[4];
        uint value;
        do
        {
            keyRandom.GetBytes(buffer);
            value = BitConverter.ToUInt32(buffer, 0);
        } while (value >= limit);
        return min + (int)(value % range);
    }
    public void ShowRewardBasedVideo() {
        if (RewardBasedVideoAd.IsLoaded()) {
            RewardBasedVideoAd.Show();
        } else {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }

    private void LoadRewardBasedAd() {
        string adUnitId = "YOUR_AD_UNIT_ID";
        RewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    public void FinishAds()
    {
        // Only in build scene 2 does finishing an ad add one to "StarsAds" and go on to scene 3.
        if (Application.loadedLevel == 2)
        {
            PlayerPrefs.SetInt("StarsAds", PlayerPrefs.GetInt("StarsAds") + 1);
            Application.LoadLevel(3);
        }
    }

    public void HandlerOnAdLoaded(object sender, EventArgs args) {
    }

    public void HandlerOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        // A failed load is no finished ad: no star, and the skip timer still leads to scene 3.
    }

    public void HandlerOnAdOpening(object sender, EventArgs args) {
    }

    public void HandlerOnAdStarted(object sender, EventArgs args) {
    }

    public void HandlerOnAdClosed(object sender, EventArgs args) {
        // Closing the ad and leaving the app through it both count as finishing it.
        FinishAds();
    }

    public void HandlerOnAdRewarded(object sender, Reward args) {
        MonoBehaviour.print(string.Format("You just got {0} {1}!", args.Amount, args.Type));
    }

    public void HandlerOnAdLeavingApplication(object sender, EventArgs args) {
        FinishAds();
    }

    private delegate void OnButtonClicked();
}
