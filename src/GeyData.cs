using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GeyData : MonoBehaviour {
    public string URL;
    public string Date;
    private bool Post;
    public float time;
    public Text S;
    private int process;
    public float time2 = 10f;

    void Update () {
        // The countdown shows whole seconds and loads scene 3 once it reaches zero, whatever the
        // request state.
        S.text = "Skip: " + time2.ToString("f0") + "s";
        time2 -= 1f*Time.deltaTime;
        if(time2 <= 0){
            Application.LoadLevel(3);
        }
        FinctionProcess();
    }
    private void FinctionProcess()
    {
        // Polls the server repeatedly: after a non-empty reply, waits 5 seconds and then requests
        // again.
        if (process == 0)
        {
            StartCoroutine(PostGet());
            process = 1;
        }
        else if (process == 1)
        {
            // Date starts null as a public default unless serialized, and only an empty string
            // blocks here; an error sets "" and moves the machine on to the 5-second wait itself.
            if (Date != "")
            {
                time = 5;
                process = 2;
            }
        }
        else if (process == 2)
        {
            time -= 1f * Time.deltaTime;
            if(time <= 0){
                process = 0;
            }
        }
    }
    IEnumerator PostGet () {
        WWWForm Data = new WWWForm(); 

        Data.AddField("test", "sss");

        WWW OpenUrl = new WWW(URL, Data);
        yield return OpenUrl;
        if (OpenUrl.error == null) {
            Date = OpenUrl.text;
        }else{
            Date = "";
            time = 5;
            process = 2;
        }
	}
}
