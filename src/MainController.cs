/*
 * Drives the main menu scene: it keeps the screen awake, caps the frame rate, shows the banner and
 * the no-ads button, and routes the menu buttons to sound, settings, leaderboard, achievements,
 * purchase and the map scene. Each button first plays a click sound. The static isFirstStart
 * survives scene reloads. On the app's first visit the loading panel is removed without animation,
 * and later returns from the map animate it away.
 */
using DG.Tweening;
using BelreZa.Utils.GooglePlusOne;
using SwipeElements.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class MainController : MonoBehaviour 
{
    [SerializeField]
    public static MainController controller;

    [SerializeField]
    private LoadingController loadingController;

    [SerializeField]
    private BackgroundEffectsController backgroundEffectsController;

    [SerializeField]
    private Animator noAdsAnimator;

    public GameObject noAdsObject;

    [SerializeField]
    private Image soundImage;

    [SerializeField]
    private Sprite[] sounds;

    [SerializeField]
    readonly float maxTimeAdsAnimation = 3.0f;

    [SerializeField]
    readonly float minTimeAdsAnimation = 2.0f;

    static bool isFirstStart = true;

    public Button settingsButton;
    public GameObject uiSettings;
    public RectTransform uiSettingsPanel;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 40;

        // Stored statically so other scripts can reach the menu. It is cleared again just before
        // the map scene loads.
        controller = this;
    }

	void Start () {

        // The no-ads button is shown only while the saved isHideAds flag is 0.
        noAdsObject.SetActive(LoadSaveManager.GetInstance().isHideAds == 0);

        loadingController.FadeOutLoadingView(null, !isFirstStart);
        backgroundEffectsController.SetActiveBackground(0);

        AdsSDK.ads.ShowBanner();

        Invoke("AnimationAds", Random.Range(minTimeAdsAnimation, maxTimeAdsAnimation));
        UpdateSound();
        // On the first start the plus-one button appears after 0.1 seconds. On later visits it is
        // scheduled with no delay.
        Invoke("OnSceneShow", isFirstStart ? 0.1f : 0.0f);

        isFirstStart = false;
        settingsButton.gameObject.SetActive(false);
    }

    void OnSceneShow() {
        GooglePlusOneButton.Instance.ShowGooglePlusOneButton();
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // Display button when the game returns from the Pause menu
        if (pauseStatus == false)
        {
            GooglePlusOneButton.Instance.UpdateGooglePlusOneButton();
        }
    }

    public void PlayButtonClick()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        GooglePlusOneButton.Instance.HideGooglePlusOneButton();
        loadingController.FadeInLoadingView
        (
            () =>
            {
                // Cleared inside the completion callback, after the screen is covered, right
                // before the scene load replaces this object.
                controller = null;
                SceneController.Instance.LoadMapScene();
            },
            true
        );
    }

    public void SwitchSound()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        // Flips the stored flag between 0 and 1. UpdateSound then uses the same value as an index
        // into the sounds array, so that array needs at least two sprites.
        LoadSaveManager.GetInstance().isSounds = LoadSaveManager.GetInstance().isSounds == 0 ? 1 : 0;
        SoundsController.controller.SwitchMusic();
        SoundsController.controller.SwitchSounds(); 
        UpdateSound();
    }

    public void UpdateSound()
    {
        soundImage.sprite = sounds[LoadSaveManager.GetInstance().isSounds];
    }

    void AnimationAds()
    {
        noAdsAnimator.SetTrigger("rotate");
        // Reschedules itself, so the rotate trigger keeps firing at random intervals of 2 to 3
        // seconds.
        Invoke("AnimationAds", Random.Range(minTimeAdsAnimation, maxTimeAdsAnimation));
    }

    public void ShowLeaderboardButton()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        GameServicesSDK.gs.ShowLeaderboard();
    }

    public void ShowAchivementButton()
    {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        GameServicesSDK.gs.ShowAchievements();
    }

    public void RemoveAds() {
        if (Purchaser.purchaser != null)
        {
            SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
            Purchaser.purchaser.BuyNoAds();
        }
    }

    public void OnSettingsClick() {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        uiSettings.SetActive(true);
        // Starts from zero scale so the panel pops out. It overshoots to 1.1 in 0.2 seconds, then
        // settles at 1 in 0.1 seconds.
        uiSettingsPanel.localScale = new Vector3(0, 0, 1);
        uiSettingsPanel.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).OnComplete(
            () =>
            {
                uiSettingsPanel.DOScale(new Vector3(1, 1, 1), 0.1f);
            }
        );
    }

    public void OnCloseSettings() {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        // The panel swells to 1.1, then shrinks to zero, and only then is deactivated, so it stays
        // visible through the whole close animation.
        uiSettingsPanel.DOScale(new Vector3(1.1f, 1.1f, 1), 0.1f).OnComplete(
            () =>
            {
                uiSettingsPanel.DOScale(new Vector3(0, 0, 1), 0.2f).OnComplete(
                    () =>
                    {
                        uiSettings.SetActive(false);
                    }
                );
            }
        );
    }

    void AdsAction() {
        // The event is logged only when an analytics object exists.
        if (Analitycs.analitycs != null)
        {
            Analitycs.analitycs.LogEvent("Event", "Event", "remove_ads");
        }
    }
}
