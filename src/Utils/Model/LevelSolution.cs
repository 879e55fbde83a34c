namespace Fillwords.Utils.Model
{
    /// <summary>
    /// One step of the best solution: the cell to swipe and where (left, right, up, down).
    /// </summary>
    [System.Serializable]
    public class LevelSolution
    {
        public int x;
        public int y;
        public string direction;
    }
}
