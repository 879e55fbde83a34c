using UnityEngine;

/// <summary>
/// A level on the map: its stars and lock; a click on an open level starts it.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public int numberLevel;
    public bool isOpen;

    [SerializeField] GameObject lockObject;
    [SerializeField] GameObject[] stars;

    public void UpdateStars(int count)
    {
        lockObject.SetActive(!isOpen);
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < count);
    }

    public void OnClick()
    {
        if (!isOpen) return;
        GameController.numberLevel = numberLevel;
        MapController.map.LoadGame();
    }
}
