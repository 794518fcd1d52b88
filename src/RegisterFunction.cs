/*
 * Sends a registration request with the stored game version, Username and Password to URL while
 * StartFuction is raised and StopFuction is clear. It writes the reply text, or a fixed error
 * message, to ReturnFuction, and raises StopFuction once that text is non-empty. Callers poll
 * ReturnFuction, then clear StartFuction to make it ready again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RegisterFunction : MonoBehaviour {
    public string URL;
    public bool StartFuction;
    public bool StopFuction;
    public string ReturnFuction;
    public string Username;
    public string Password;
    public string ConfirmPassword;
    private string username = "";
    private string password = "";
    private string confirmPassword = "";
    private string GameVersion;
    private int process;

    void Start () {
        // Read once at start, so a version stored later in the session is not sent.
        GameVersion = PlayerPrefs.GetString("VersionGame");
	}
	
	void Update () {
        // Clearing StartFuction or setting StopFuction resets to step 0; clearing StartFuction
        // clears the stop too, ready for a new request.
        if(StartFuction == true && StopFuction == false){
            FinctionProcess(Username, Password, ConfirmPassword);
        }else{
            process = 0;
            if(StartFuction == false){
                StopFuction = false;
            }
        }
	}
    private void FinctionProcess(string Username, string Password, string ConfirmPassword)
    {
        if (process == 0)
        {
            // Cleared so the wait in step 1 ends only on this request's reply; an empty reply body
            // never ends it.
            ReturnFuction = "";
            username = Username;
            password = Password;
            confirmPassword = ConfirmPassword;
            // Only username, password and version go into the form.
            StartCoroutine(PostRegister(username, password, GameVersion));
            process = 1;
        }
        else if (process == 1)
        {
            if (ReturnFuction != "")
            {
                StopFuction = true;
            }
        }
    }
    IEnumerator PostRegister(string Username, string Password, string GameVersion) {
        WWWForm Data = new WWWForm(); 

        Data.AddField("version", GameVersion);
        Data.AddField("username", Username);
        Data.AddField("password", Password);

        WWW OpenUrl = new WWW(URL, Data);
        yield return OpenUrl;
        if (OpenUrl.error == null) {
            ReturnFuction = OpenUrl.text;
        }else{
            ReturnFuction = "There was an unexpected problem with the server!";
        }
	}
}
