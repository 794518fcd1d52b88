/*
 * Queues write requests and sends them one at a time, one step per frame. Update takes the front
 * SetDate entry into the public Tag, Value, Piorytet and IdPost fields. FinctionProcess posts
 * these through PostSet, waits for the reply, parses it line by line into id, tag and value, and
 * appends a GetDateReturn to ReturnTags. The sent entry is then removed from PostTags and the
 * per-request state is cleared before the next entry is taken. A network failure is turned into a
 * reply of the same shape, so the caller polling ReturnTags by IdPost, as MySql does, gets an
 * answer then too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System.IO;

public class SetDateFunction : MonoBehaviour {
    public string URL;
    public List < SetDate > PostTags;
    public List < GetDateReturn > ReturnTags;
    public string Tag;
    public string Value;
    public string Piorytet;
    public string IdPost;
    public string Username;
    public string KeyApp;
    private string tagPost = "";
    private string valuePost = "";
    private string piorytetPost = "";
    private string idPost = "";
    private string GameVersion;
    /// <summary>
    /// Set when a front entry is taken and cleared in step 5; while true, Update does not look at
    /// PostTags again.
    /// </summary>
    private bool Post;
    private int process;
    private string returnPost;
    private string returnValue;
    private string returnTag;
    private string returnId;
    private int lineId;

    void Start () {
        GameVersion = PlayerPrefs.GetString("VersionGame");
    }
    void Update () {
        // Only the front entry is taken; later ones wait until Post is cleared.
        if(PostTags.Count > 0 && Post == false){
            Tag = PostTags[0].Tag;
            Value = PostTags[0].Value;
            Piorytet = PostTags[0].Piorytet + "";
            IdPost = PostTags[0].IdPost + "";
            process = 0;
            Post = true;
        }
        if(Post == true){
            FinctionProcess(Tag, Value, Piorytet, IdPost);
        }
    }
    private void FinctionProcess(string tag, string value, string piorytet, string idpost)
    {
        if (process == 0)
        {
            // Taken from PlayerPrefs for each request, overwriting any value set on the component.
            KeyApp = PlayerPrefs.GetString("KeyAppTTJ");
            tagPost = tag;
            valuePost = value;
            piorytetPost = piorytet;
            idPost = idpost;
            StartCoroutine(PostSet(tagPost, valuePost, piorytetPost, idPost));
            process = 1;
        }
        else if (process == 1) {
            // returnPost is null until the reply arrives, and is reset to null after each request.
            if(returnPost != null) {
                process = 2;
            }
        }
        else if (process == 2) {
            byte[] byteArray = Encoding.UTF8.GetBytes(returnPost);
            MemoryStream stream = new MemoryStream(byteArray);
            StreamReader reader = new StreamReader(stream);
            string line;
            // Example: reply "7\nAllActive\nok" gives id "7", tag "AllActive" and value "ok"; any
            // lines after the third are joined back with newlines.
            while ((line = reader.ReadLine()) != null) {
                if(lineId == 0){
                    returnId = line;
                }else if(lineId == 1){
                    returnTag = line;
                }else if(lineId == 2){
                    returnValue = returnValue + line;
                }else if(lineId > 2){
                    returnValue = returnValue + "\n" + line;
                }
                lineId ++;
            }
            reader.Close();
            // The whole reply is read in this one step, so the step ends here.
            process = 3;

        }
        else if(process == 3) {
            // Stored in the same result type the read function uses, filled from the parsed reply.
            GetDateReturn ADD = new GetDateReturn();
            ADD.IdPost = returnId;
            ADD.Tag = returnTag;
            ADD.Return = returnValue;

            ReturnTags.Add(ADD);
            process = 4;
        }
        else if(process == 4){
            for (int i = 0; i < PostTags.Count; i++)
            {
                // Matched by the id sent, so a reply with another first line still ends the request.
                if (idPost == PostTags[i].IdPost)
                {
                    PostTags.RemoveAt(i);
                    process = 5;
                }
            }
        }else if(process == 5){
            tagPost = "";
            piorytetPost = "";
            idPost = "";
            // Reset to null, so the step 1 check on the next request waits for its reply.
            returnPost = null;
            returnValue = "";
            returnTag = "";
            returnId = "";
            lineId = 0;
            Post = false;
        }
    }
    IEnumerator PostSet (string tag, string value, string piorytet, string idPost) {
        WWWForm Data = new WWWForm(); 

        Data.AddField("version", GameVersion);
        Data.AddField("username", Username);
        Data.AddField("IdPost", idPost);
        Data.AddField("tag", tag);
        // The one field this form sends that the read function's form does not.
        Data.AddField("value", value);
        Data.AddField("KeyApp", KeyApp);
        Data.AddField("Piorytet", piorytet);

        WWW OpenUrl = new WWW(URL, Data);
        yield return OpenUrl;
        if (OpenUrl.error == null) {
            returnPost = OpenUrl.text;
        }else{
            // Example: id "7" and tag "AllActive" give "7\nAllActive\n" plus the message, which
            // step 2 splits like a real reply.
            returnPost = idPost + "\n" + tag + "\nThere was an unexpected problem with the server!";
        }
	}
}
/// <summary>
/// One queued write: the tag, the value text, the id used to find the reply, and an int priority
/// sent as text.
/// </summary>
[System.Serializable]
public class SetDate
{
    public string Tag;
    public string Value;
    public string IdPost;
    public int Piorytet;
}
