using UnityEngine;

/// <summary>
/// The opening and the credits, played full-screen; a touch skips them.
/// </summary>
public static class VideoPlay
{
    public static void PlayingOpning()
    {
        Handheld.PlayFullScreenMovie("Opening.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    public static void PlayingCredit()
    {
        Handheld.PlayFullScreenMovie("Credit.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }
}
