namespace Fillwords.Utils.Model
{
    [System.Serializable]
    public class LevelBlock
    {
        public int x;
        public int y;
        public string type;     //Name of a Block.EBlockType value
    }
}
