/*
 * Counts down a timer each frame; when it reaches zero, it plays the movie, shows the ad UI and
 * restarts the countdown at 900 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class AdSnake : MonoBehaviour
{
    public MobileMoviePlayer MobileMoviePlayer;

    public float TimeAdSnake;

    public GameObject adsUI;
    public Text T1, T2;
    void Start()
    {
        // A nonzero stored value switches both labels to English text.
        if (PlayerPrefs.GetInt("LanguagesFile_##TT") != 0)
        {
            T1.text = "Install";
            T2.text = "My second game";
        }

        // First showing comes after 120 seconds.
        TimeAdSnake = 120;
    }

    void Update()
    {
        TimeAdSnake -= 1 * Time.deltaTime;

        if (TimeAdSnake <= 0)
        {
            MobileMoviePlayer.Play();
            TimeAdSnake = 900;
            adsUI.SetActive(true);
        }
    }
    public void OpenURL(string URL)
    {
        Application.OpenURL(URL);
    }
}
