using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game screen panel: level number, moves made and the stars a win would earn.
/// </summary>
public class UIGameView : MonoBehaviour
{
    public int optimalCount;     //Moves of the best solution
    public int countStars = 3;

    [SerializeField] Text textLevel;
    [SerializeField] Text textMoves;
    [SerializeField] GameObject[] stars;

    public void UpdateLevelNumber(int level)
    {
        textLevel.text = level.ToString();
    }

    public void UpdateMoves(int moves)
    {
        textMoves.text = moves + "/" + optimalCount;
    }

    public void ResetStars()
    {
        ShowStars(3);
    }

    //Stars for a win on the next move
    public void UpdateStars(int moves)
    {
        ShowStars(moves < optimalCount ? 3 : moves == optimalCount ? 2 : 1);
    }

    void ShowStars(int count)
    {
        countStars = count;
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < count);
    }
}
