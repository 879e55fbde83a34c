/*
 * Wraps Google Play Games sign-in, leaderboards, achievements and Android toasts behind one object
 * that persists across scenes. Awake keeps only the first instance in the static gs, and Start
 * activates the platform and then tries to sign in. The show methods fall back to Login, whose
 * callback reopens the requested screen once sign-in succeeds. Scores and achievements are
 * reported only while signed in, and toasts are queued through the shared time field so each waits
 * for the ones before it.
 */
using UnityEngine; 
using UnityEngine.SocialPlatforms;
using System.Collections;
using BelreZa.Utils.GooglePlusOne;

public class GameServicesSDK : MonoBehaviour
{
    public delegate void CallbackAuth();
    public static event CallbackAuth OnAuth;
    public static GameServicesSDK gs;

    private float time;

    void Awake()
    {
        // A second copy that arrives with a later scene is destroyed at once, so gs keeps pointing
        // to the first one.
        if (gs != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        gs = this;
        DontDestroyOnLoad(this.gameObject);
    }
    void Start ()
    {
        Active();
        Login(TypeAuth.Login);
    }
 
    void Update () {
     
    }
    public void Active()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
    }
    public enum TypeAuth {Login, ShowLeaderboard, ShowAchievements }
    /// <summary>
    /// Does nothing when already signed in, so OnAuth is raised only after a real sign-in attempt,
    /// whether it succeeds or fails.
    /// </summary>
    public void Login(TypeAuth type)
    {
        if (!IsAuthenticated())
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    GooglePlusOneButton.Instance.UpdateGooglePlusOneButton();
                    if (type == TypeAuth.ShowLeaderboard)
                        ShowLeaderboard();
                    else if (type == TypeAuth.ShowAchievements)
                        ShowAchievements();
                }
                if (OnAuth != null) OnAuth();
            });
        }
    }
    public bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public void Logout()
    {
        if (IsAuthenticated())
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        }
    }
    public void ShowLeaderboard()
    {
        // After sign-in succeeds, Login calls this method again with the user now authenticated,
        // which opens the UI.
        if (!IsAuthenticated()) Login(TypeAuth.ShowLeaderboard);
        else
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPSConst.leaderboard_swipe_elements); 
    }
    public void ShowAchievements()
    {
        if (!IsAuthenticated()) Login(TypeAuth.ShowAchievements);
        else
        { 
            Social.ShowAchievementsUI();
        }
    }
    public void ReportLeaderboard(string id, int count)
    {
        if (IsAuthenticated())
        {
            Social.ReportScore(count, id, (bool success) =>
            {
            });
        }
    }
    public void ReportAchievement(string id)
    {
        if (IsAuthenticated())
        {
            // Progress 100 marks the achievement as fully unlocked in one report.
            Social.ReportProgress(id, 100.0f, (bool success) =>
            {
            });
        }
    }
    public void ShowToast(string text)
    {
        StartCoroutine(WaitShowToast(text));
        // Each queued toast pushes the next one back 4 seconds. Three quick calls wait 0, 4 and 8
        // seconds, because the coroutine reads time before this increment.
        time += 4;
    }

    IEnumerator WaitShowToast(string text)
    {
        yield return new WaitForSeconds(time);
        AndroidJavaClass nativeJavaClass = new AndroidJavaClass("ozgurgorgulu.unitydeviceinfoplugin.Native");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        nativeJavaClass.CallStatic("SetContext", unityActivity);
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowToast", text, true);
        }
        unityActivity.Dispose();
        unityPlayer.Dispose();
        nativeJavaClass.Dispose();
        yield return new WaitForSeconds(4);
        time -= 4;
    }
}
