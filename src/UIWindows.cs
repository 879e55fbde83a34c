using UnityEngine;
using UnityEngine.UI;

//Windows of the game screen

public class UIWin : MonoBehaviour
{
    [SerializeField] GameObject[] stars;

    public void UpdateStars(int count)
    {
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < count);
    }
}

public class UILose : MonoBehaviour
{
}

public class UIRateUs : MonoBehaviour
{
}

public class UISettings : MonoBehaviour
{
    [SerializeField] Image soundImage;
    [SerializeField] Sprite[] sounds;   //Indexed by isSounds: off, on

    public void UpdateSound()
    {
        soundImage.sprite = sounds[LoadSaveManager.GetInstance().isSounds];
    }
}
