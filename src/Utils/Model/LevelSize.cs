namespace Fillwords.Utils.Model
{
    [System.Serializable]
    public class LevelSize
    {
        public int x;
        public int y;
    }
}
