// Stand-in for the ad plug-in's AdsManager (outside code, ads not rebuilt): each call is logged, nothing shown.
public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public static AdsManager SharedObject()
    {
        return Instance;
    }

    public void ShowInterstitial() { Log("ShowInterstitial"); }
    public void ShowAppLovinOrStartApp() { Log("ShowAppLovinOrStartApp"); }
    public void HideBanner() { Log("HideBanner"); }
    public void ShowBannerAtTop() { Log("ShowBannerAtTop"); }
    public void ShowUnityOrAndHeyzapp() { Log("ShowUnityOrAndHeyzapp"); }
    public void showHezap_elseAplovin_elseAdmob() { Log("showHezap_elseAplovin_elseAdmob"); }
    public void ShowUnityApplovinReward() { Log("ShowUnityApplovinReward"); }
    public void ShowUnityAdd() { Log("ShowUnityAdd"); }

    private static void Log(string method)
    {
        System.Console.Error.WriteLine("Ad: " + method);
    }
}
