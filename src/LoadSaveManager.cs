using UnityEngine;

/// <summary>
/// Saved progress and settings; every value is read from and written to PlayerPrefs on each
/// access.
/// </summary>
public class LoadSaveManager
{
    static LoadSaveManager instance;

    public static LoadSaveManager GetInstance()
    {
        if (instance == null)
        {
            instance = new LoadSaveManager();
        }
        return instance;
    }

    public int isHideAds { get { return Get("isHideAds", 0); } set { Set("isHideAds", value); } }
    public int isTutorialHint { get { return Get("isTutorialHint", 0); } set { Set("isTutorialHint", value); } }
    public int currentVideos { get { return Get("currentVideos", 0); } set { Set("currentVideos", value); } }
    public int isRateUs { get { return Get("isRateUs", 0); } set { Set("isRateUs", value); } }
    public int countRestart { get { return Get("countRestart", 0); } set { Set("countRestart", value); } }
    public int countLose { get { return Get("countLose", 0); } set { Set("countLose", value); } }
    public int lastOpenLevel { get { return Get("lastOpenLevel", 1); } set { Set("lastOpenLevel", value); } }
    public int maxOpenLevel { get { return Get("maxOpenLevel", 1); } set { Set("maxOpenLevel", value); } }
    public int isSounds { get { return Get("isSounds", 1); } set { Set("isSounds", value); } }   //1 - on, 0 - off

    //Time in ticks, empty when never saved
    public string lastTimeVideo
    {
        get { return PlayerPrefs.GetString("lastTimeVideo", ""); }
        set { PlayerPrefs.SetString("lastTimeVideo", value); PlayerPrefs.Save(); }
    }
    public string lastRateUs
    {
        get { return PlayerPrefs.GetString("lastRateUs", ""); }
        set { PlayerPrefs.SetString("lastRateUs", value); PlayerPrefs.Save(); }
    }

    //Keeps the best result of the level
    public void SetStarsLevel(int level, int stars)
    {
        if (stars > GetStarsLevel(level))
        {
            Set("starsLevel_" + level, stars);
        }
    }

    public int GetStarsLevel(int level)
    {
        return Get("starsLevel_" + level, 0);
    }

    int Get(string key, int value)
    {
        return PlayerPrefs.GetInt(key, value);
    }

    void Set(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
