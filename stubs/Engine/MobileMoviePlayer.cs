// Stand-in for the mobile movie player plug-in that AdSnake plays its video with; a device's video
// player can't run here, so Play only records that the video plays.
using UnityEngine;

public class MobileMoviePlayer : MonoBehaviour
{
    public bool playing;

    public void Play()
    {
        playing = true;
        print("movie: playing");
    }
}
