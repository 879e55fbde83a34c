/*
 * Keeps the sprite arrays alive across scene loads; an instance whose Awake finds another of its
 * type destroys itself.
 */
using UnityEngine;
using Fillwords.Utils;

public class PreloadResourcesManager : Singleton<PreloadResourcesManager> {

    public Sprite[] mapSprites;
    public Sprite[] backgroundSprites;

    void Awake() {
        DontDestroyOnLoad(gameObject);
        if (FindObjectsOfType(GetType()).Length > 1)
            Destroy(gameObject);
    }
}
