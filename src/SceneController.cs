/*
 * Lazily created plain singleton that switches the background music and then loads the main, map
 * or game scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fillwords.Utils;

public class SceneController
{
    private static SceneController _instance = null;

    private SceneController()
    { }

    public static SceneController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneController();
            }
            return _instance;
        }
    }

    public enum ESceneType { Main, Map, Game}

    private const string pathBackgrounds = "Backgrounds/Background_";

    public static ESceneType type;

    public void LoadMainScene() {
        SoundsController.controller.SwipeToMainBackgroundMusic();
        SceneManager.LoadScene("Main");
    }

    public void LoadMapScene() {
        SoundsController.controller.SwipeToMainBackgroundMusic();
        SceneManager.LoadScene("Map");
    }

    public void LoadGameScene() {

        // The level model is parsed before the game scene loads, so it is already held by Parcer.
        // pack_id is 1-based, so pack 1 selects music index 0.
        Parcer.Instance().modelJson = Parcer.Instance().LoadModels(GameController.numberLevel);
        SoundsController.controller.SwipeToGameBackgroundMusic(Parcer.Instance().modelJson.levelInfo.pack_id - 1);
        SceneManager.LoadScene("Game");
    }
}
