using UnityEngine;

/// <summary>
/// Music and sound effects for the whole game; the first instance lives across scenes.
/// </summary>
public class SoundsController : MonoBehaviour
{
    public static SoundsController controller;

    public enum SoundType { Swipe, Destroy, Click, Win, Lose }

    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource soundSource;
    [SerializeField] AudioClip mainMusic;
    [SerializeField] AudioClip[] gameMusic;   //One track per pack
    [SerializeField] AudioClip[] sounds;      //In SoundType order

    void Awake()
    {
        if (controller != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        controller = this;
        DontDestroyOnLoad(gameObject);
        SwitchMusic();
        SwitchSounds();
        SwipeToMainBackgroundMusic();
    }

    public void PlaySound(SoundType type)
    {
        soundSource.PlayOneShot(sounds[(int)type]);
    }

    //Applies the saved setting
    public void SwitchMusic()
    {
        MuteMusic(false);
    }

    public void SwitchSounds()
    {
        MuteSounds(false);
    }

    //Mutes while true (a video plays); false returns to the saved setting
    public void MuteMusic(bool mute)
    {
        musicSource.mute = mute || LoadSaveManager.GetInstance().isSounds == 0;
    }

    public void MuteSounds(bool mute)
    {
        soundSource.mute = mute || LoadSaveManager.GetInstance().isSounds == 0;
    }

    public void SwipeToMainBackgroundMusic()
    {
        PlayMusic(mainMusic);
    }

    public void SwipeToGameBackgroundMusic(int pack)
    {
        PlayMusic(gameMusic[pack]);
    }

    void PlayMusic(AudioClip clip)
    {
        if (musicSource.clip == clip && musicSource.isPlaying) return;
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }
}
