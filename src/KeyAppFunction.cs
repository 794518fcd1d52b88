/*
 * Posts a single KeyApp field to URL once a caller raises StartFuction. It puts the reply text, or
 * a fixed error message, into ReturnFuction, and raises StopFuction once that text is non-empty.
 * The raised stop halts it until StartFuction is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class KeyAppFunction : MonoBehaviour {
    public string URL;
    public bool StartFuction;
    public bool StopFuction;
    public string ReturnFuction;
    public string KeyApp;
    private string keyapp = "";
    private int process;

	void Start () {
	
	}
	
	void Update () {
        if(StartFuction == true && StopFuction == false){
            FinctionProcess(KeyApp);
        }else{
            // Any stop resets to step 0, and clearing StartFuction clears the stop too, so raising
            // StartFuction again sends a fresh request.
            process = 0;
            if(StartFuction == false){
                StopFuction = false;
            }
        }
	}
    private void FinctionProcess(string KeyApp)
    {
        if (process == 0)
        {
            // Cleared first, so step 1 waits for this request's reply; an empty reply body keeps
            // it waiting.
            ReturnFuction = "";
            keyapp = KeyApp;
            StartCoroutine(PostKeyApp(keyapp));
            process = 1;
        }else if (process == 1)
        {
            if (ReturnFuction != "")
            {
                StopFuction = true;
            }
        }
    }
    IEnumerator PostKeyApp(string KeyApp) {
        WWWForm Data = new WWWForm(); 

        Data.AddField("KeyApp", KeyApp);

        WWW OpenUrl = new WWW(URL, Data);
        yield return OpenUrl;
        if (OpenUrl.error == null) {
            ReturnFuction = OpenUrl.text;
        }else{
            ReturnFuction = "There was an unexpected problem with the server!";
        }
	}
}
