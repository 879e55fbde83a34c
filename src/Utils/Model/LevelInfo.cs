namespace Fillwords.Utils.Model
{
    [System.Serializable]
    public class LevelInfo
    {
        public int pack_id;     //Pack number, from 1
        public bool isTutorial;
    }
}
