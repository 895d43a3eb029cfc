// Stand-in for the video ad plug-in's VideoAd (outside code): a blank ad plays to its end at once.
public class VideoAd
{
    public static VideoAd instance = new VideoAd();

    public bool show, cached, loaded, watched, videoRequested;

    public void PlayUnityVideoAd(string zone)
    {
        show = true;
        cached = true;
        loaded = true;
        watched = true;
        videoRequested = false;
        // The real plug-in's finish callback.
        GUIEvents.instance.WatchVideoCompleted();
    }
}
