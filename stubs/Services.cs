// Stand-ins for the ad, sign-in and social services (the J* plug-ins and BigAd2017), which are not
// rebuilt: each prints one line of what it was asked and does nothing more, but for two. JUnityAds
// plays no video and reports it finished at once, so the game's own OnCallBackVideo grants the
// reward; JGameServices' sign-in connects and calls the menu back.
using UnityEngine;

public class JAdsHandler : MonoBehaviour
{
    public static JAdsHandler instance;
    void Awake() => instance = this;
    public void HideAll() => Debug.Log("JAdsHandler: hide all ads");
    public void ShowCBannerAds() => Debug.Log("JAdsHandler: show banner ad");
    public void ShowExitPage() => Debug.Log("JAdsHandler: show exit-page ad");
    public void ChangePositionOfCBanner(string at) => Debug.Log("JAdsHandler: banner to " + at);
    public void ShowCBigAds() => Debug.Log("JAdsHandler: show big ad");
    public void ShowMoreGame() => Debug.Log("JAdsHandler: show more games");
}

public class JAdController : MonoBehaviour
{
    public static JAdController instance;
    void Awake() => instance = this;
    public void ShowBanner() => Debug.Log("JAdController: show banner");
    public void HideBanner() => Debug.Log("JAdController: hide banner");
    public void ShowGPlus() => Debug.Log("JAdController: show G+ button");
    public void HideGPlus() => Debug.Log("JAdController: hide G+ button");
    public void ChangePositionToDefaultGplus() => Debug.Log("JAdController: G+ button to default position");
    public void ShowAd(string at) => Debug.Log("JAdController: show ad " + at);
}

public class JUnityAds : MonoBehaviour
{
    public static JUnityAds instance;
    void Awake() => instance = this;

    public void GiveRewards()
    {
        Debug.Log("JUnityAds: reward video finished");
        foreach (var menu in FindObjectsOfType<Menu>()) menu.OnCallBackVideo();
        foreach (var game in FindObjectsOfType<GameManager>()) game.OnCallBackVideo();
    }
}

public class JGameServices : MonoBehaviour
{
    public static JGameServices instance;
    bool connected;
    void Awake() => instance = this;
    public bool isAlreadyConnected() => connected;
    public void showLeaderBoard() => Debug.Log("JGameServices: show leaderboard");
    public void showAchievementsUI() => Debug.Log("JGameServices: show achievements");
    public void submitScore(int score) => Debug.Log("JGameServices: submit score " + score);
    public void UnLockAch() => Debug.Log("JGameServices: unlock achievement");

    public void SignIn()
    {
        connected = true;
        Debug.Log("JGameServices: signed in");
        foreach (var menu in FindObjectsOfType<Menu>()) menu.CallBackSignInGoogle();
    }
}

public class JFacebook : MonoBehaviour
{
    public static JFacebook instance;
    void Awake() => instance = this;
    public void PostMsg() => Debug.Log("JFacebook: post message");
}

public class BigAd2017 : MonoBehaviour
{
    public static bool showInvalid;
}
