/*
 * Works through a queue of read requests one at a time, one step per frame. Update copies the
 * front PostTags entry into Tag, Piorytet and IdPost and sets Post. FinctionProcess then posts the
 * request through PostGet, waits for returnPost, splits the reply into id, tag and value lines,
 * appends a GetDateReturn to ReturnTags, drops the sent entry from PostTags and clears its state
 * so the next entry can start. A failed request still yields a reply in the same three-part shape,
 * so callers find an answer in ReturnTags by IdPost either way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;
using System.IO;

public class GetDateFunction : MonoBehaviour {
    public string URL;
    /// <summary>
    /// Pending requests; only index 0 is taken, and it stays in the list until its reply has been
    /// stored.
    /// </summary>
    public List < GetDatePost > PostTags;
    /// <summary>
    /// Finished replies, appended in step 3; nothing here removes them, so readers take out the
    /// ones they match.
    /// </summary>
    public List < GetDateReturn > ReturnTags;
    public string Tag;
    public string Piorytet;
    public string IdPost;
    public string Username;
    public string KeyApp;
    private string tagPost = "";
    private string piorytetPost = "";
    private string idPost = "";
    private string GameVersion;
    /// <summary>
    /// True from the moment a request is taken until step 5, so a new front entry is not picked up
    /// mid-request.
    /// </summary>
    private bool Post;
    /// <summary>
    /// Step of FinctionProcess: 0 send, 1 wait, 2 parse, 3 store, 4 dequeue, 5 reset.
    /// </summary>
    private int process;
    private string returnPost;
    private string returnValue;
    private string returnTag;
    private string returnId;
    /// <summary>
    /// Counts reply lines while parsing; it must be 0 when step 2 starts, which step 5 ensures.
    /// </summary>
    private int lineId;

    void Start () {
        GameVersion = PlayerPrefs.GetString("VersionGame");
    }
	
	void Update () {
        if(PostTags.Count > 0 && Post == false){
            Tag = PostTags[0].Tag;
            Piorytet = PostTags[0].Piorytet + "";
            IdPost = PostTags[0].IdPost + "";
            process = 0;
            Post = true;
        }
        if(Post == true){
            FinctionProcess(Tag, Piorytet, IdPost);
        }
    }
    private void FinctionProcess(string tag, string piorytet, string idpost)
    {
        if (process == 0)
        {
            // Read again for each request, so a key stored after startup is used by the next post.
            KeyApp = PlayerPrefs.GetString("KeyAppTTJ");
            tagPost = tag;
            piorytetPost = piorytet;
            idPost = idpost;
            StartCoroutine(PostGet(tagPost, piorytetPost, idPost));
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
            // Example: reply "42\nScore\n10\n20" gives id "42", tag "Score" and value "10\n20"; a
            // one-line reply sets only the id.
            while ((line = reader.ReadLine()) != null) {
                if(lineId == 0){
                    returnId = line;
                }else if(lineId == 1){
                    returnTag = line;
                }else if(lineId == 2){
                    // On the first request returnValue is still null, and null plus a string gives
                    // just that string.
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
            GetDateReturn ADD = new GetDateReturn();
            ADD.IdPost = returnId;
            ADD.Tag = returnTag;
            ADD.Return = returnValue;

            ReturnTags.Add(ADD);
            process = 4;
        }
        else if(process == 4){
            // Removes every queue entry whose IdPost matches the one sent, whatever the reply's id.
            for (int i = 0; i < PostTags.Count; i++)
            {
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
    IEnumerator PostGet (string tag, string piorytet, string idPost) {
        WWWForm Data = new WWWForm(); 

        Data.AddField("version", GameVersion);
        Data.AddField("username", Username);
        Data.AddField("IdPost", idPost);
        Data.AddField("tag", tag);
        Data.AddField("KeyApp", KeyApp);
        Data.AddField("Piorytet", piorytet);

        WWW OpenUrl = new WWW(URL, Data);
        yield return OpenUrl;
        if (OpenUrl.error == null) {
            returnPost = OpenUrl.text;
        }else{
            // Example: id "42" and tag "Score" give "42\nScore\n" followed by the message, which
            // step 2 parses like a server reply.
            returnPost = idPost + "\n" + tag + "\nThere was an unexpected problem with the server!";
        }
	}
}
[System.Serializable]
public class GetDateReturn
{
    public string Tag;
    public string Return;
    public string IdPost;
}
[System.Serializable]
public class GetDatePost
{
    public string Tag;
    public string IdPost;
    public int Piorytet;
}
[System.Serializable]
public class GetDate
{
    public string Tag;
    public string Return;
    public int Piorytet;
}
