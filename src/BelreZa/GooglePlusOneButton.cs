using Fillwords.Utils;
using UnityEngine;

namespace BelreZa.Utils.GooglePlusOne
{
    /// <summary>
    /// The native Google +1 button for the game's store page, drawn over the screen by an Android
    /// plugin.
    /// </summary>
    public class GooglePlusOneButton : Singleton<GooglePlusOneButton>
    {
        const string pluginClass = "com.example.plusone.PlusOneButton";

        bool isShown;

        public void ShowGooglePlusOneButton()
        {
            isShown = true;
            CallPlugin("show");
        }

        public void HideGooglePlusOneButton()
        {
            isShown = false;
            CallPlugin("hide");
        }

        //Refreshes the button (after sign-in or a return from pause) while it is shown
        public void UpdateGooglePlusOneButton()
        {
            if (isShown) CallPlugin("update");
        }

        void CallPlugin(string method)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaClass plugin = new AndroidJavaClass(pluginClass))
                plugin.CallStatic(method, activity, "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        }
    }
}
