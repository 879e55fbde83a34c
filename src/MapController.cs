/*
 * Builds the level map. Each child under a map image becomes a numbered level button whose open
 * state and stars come from saved progress, and the star total is shown as earned over possible.
 * At the end of the frame the view scrolls to the last opened level, makes it pulse and removes
 * the loading panel. Each frame, buttons far outside the visible area are hidden, and the back and
 * play actions cover the screen before switching scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using SwipeElements.Controllers;
using BelreZa.Utils.GooglePlusOne;

public class MapController : MonoBehaviour {

    [SerializeField]
    private RectTransform canvas;

    [SerializeField]
    private LoadingController loadingController;

    [SerializeField]
    private Image[] mapImages;

    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private RectTransform levelButtonInstance;

    [SerializeField]
    private Text textCountStars;

    private const string pathBackgrounds = "Backgrounds/Background_";

    public static MapController map = null;

    public List<RectTransform> placesForLevel;
    public List<RectTransform> maps;
	
    void Start() {
        AdsSDK.ads.HideBanner();
        GooglePlusOneButton.Instance.HideGooglePlusOneButton();
        // Not animated, so the loading panel is switched on immediately while the buttons are
        // built.
        loadingController.FadeInLoadingView(null, false);

        map = this;

        placesForLevel = new List<RectTransform>();
        maps = new List<RectTransform>();

        int numberLevel = 1;
        int count = 0;

        foreach (Image mapImage in mapImages) {
            maps.Add(mapImage.GetComponent<RectTransform>());
            bool isSlot = false;
            // The first element returned is the map image's own transform, which isSlot skips;
            // every later descendant becomes a slot. The array is taken before the loop, so
            // buttons created inside it are not revisited.
            foreach (RectTransform child in mapImage.GetComponentsInChildren<RectTransform>()) {
                if (isSlot) {
                    // Pads to two digits: level 7 becomes Level_07, and level 12 stays Level_12.
                    child.name = "Level_" + (numberLevel < 10 ? "0" + numberLevel : numberLevel.ToString());
                    RectTransform place = Instantiate(levelButtonInstance);
                    place.SetParent(child, false);
                    place.anchoredPosition = Vector2.zero;
                    place.GetComponentInChildren<Text>().text = numberLevel.ToString();

                    LevelButton lb = place.GetComponent<LevelButton>();
                    lb.numberLevel = numberLevel;
                    lb.isOpen = numberLevel <= LoadSaveManager.GetInstance().maxOpenLevel;
                    lb.UpdateStars(LoadSaveManager.GetInstance().GetStarsLevel(numberLevel));
                    count += LoadSaveManager.GetInstance().GetStarsLevel(numberLevel);
                    
                    // Numbering carries on across map images, so the second map starts where the
                    // first one ended.
                    numberLevel++;
                    
                    placesForLevel.Add(place);
                } else {
                    isSlot = true;
                }
            }
        }
        GameController.maxLevel = placesForLevel.Count;
        // Three stars per level: 20 slots with 35 stars earned shows 35/60.
        textCountStars.text = count + "/" + (placesForLevel.Count * 3);
        // lastOpenLevel is 1-based, so level 1 is list index 0. The button's parent slot is what
        // gets centered.
        StartCoroutine(CenterToItem(placesForLevel[LoadSaveManager.GetInstance().lastOpenLevel - 1].parent.GetComponent<RectTransform>()));
	}

    public IEnumerator CenterToItem(RectTransform obj) {
        // Waits until the frame ends so that layout sizes and positions are final before they are
        // measured.
        yield return new WaitForEndOfFrame();

        RectTransform parent = obj.transform.parent.GetComponent<RectTransform>();
        
        float posY = obj.anchoredPosition.y;
        float posYParent = parent.anchoredPosition.y;

        // Turns the slot's position inside its map into a content scroll offset. Half the canvas
        // height is subtracted so the slot lands mid-screen.
        float offset = Mathf.Abs(posYParent) - Mathf.Abs(parent.sizeDelta.y / 2.0f) - posY - canvas.sizeDelta.y / 2;
        offset = offset > scrollRect.content.sizeDelta.y - canvas.sizeDelta.y ? scrollRect.content.sizeDelta.y - canvas.sizeDelta.y : offset;
        // Clamped to the scrollable range: with content 3000 high and a canvas 1000 high, offsets
        // above 2000 become 2000 and negative offsets become 0.
        offset = offset < 0 ? 0 : offset; 
        scrollRect.content.anchoredPosition = new Vector2(scrollRect.content.anchoredPosition.x, offset);

        AnimationHeart heart = new AnimationHeart(1.0f, 1.1f, DG.Tweening.LoopType.Yoyo, DG.Tweening.Ease.OutBounce);
        obj.gameObject.AddComponent<AnimationHeart>();
        obj.gameObject.GetComponent<AnimationHeart>().SetAnimation(heart);

        loadingController.FadeOutLoadingView(null, true);
    }

    void Update() {

        foreach (RectTransform rect in placesForLevel) {
            RectTransform parent = rect.parent.GetComponent<RectTransform>();
            RectTransform content = parent.transform.parent.GetComponent<RectTransform>();
            float posY = parent.anchoredPosition.y;
            float posYContent = content.anchoredPosition.y;
            float offset = Mathf.Abs(posYContent) - Mathf.Abs(content.sizeDelta.y / 2.0f) - posY;

            // Uses the same position math as CenterToItem, without the half-screen shift. A button
            // stays active only within 100 units beyond either edge of the visible window.
            rect.gameObject.SetActive(offset >= scrollRect.content.anchoredPosition.y - 100 && offset <= scrollRect.content.anchoredPosition.y + canvas.sizeDelta.y + 100);
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            MainClick();
        }
    }

    public void MainClick() {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        loadingController.FadeInLoadingView
        (
            () =>
            {
                map = null;
                SceneController.Instance.LoadMainScene();
            },
            true
        );
    }

    public void LoadGame() {
        SoundsController.controller.PlaySound(SoundsController.SoundType.Click);
        
        loadingController.FadeInLoadingView
        (
            () =>
            {
                map = null;
                // SceneController.LoadGameScene reads GameController.numberLevel, so the selected
                // level must be set before this runs.
                SceneController.Instance.LoadGameScene();
            },
            true
        );
    }
}
