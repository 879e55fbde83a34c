using UnityEngine;
using Fillwords.Utils.Model;

namespace Fillwords.Utils
{
    /// <summary>
    /// Reads level files (Resources/Levels/level_N) and keeps the level being played.
    /// </summary>
    public class Parcer
    {
        static Parcer instance;

        public ModelJson modelJson;

        public static Parcer Instance()
        {
            if (instance == null)
            {
                instance = new Parcer();
            }
            return instance;
        }

        public ModelJson LoadModels(int level)
        {
            TextAsset asset = Resources.Load<TextAsset>("Levels/level_" + level);
            return JsonUtility.FromJson<ModelJson>(asset.text);
        }

        [System.Serializable]
        public class ModelJson
        {
            public LevelInfo levelInfo;
            public LevelSize size;
            public LevelBlock[] blocks;
            public LevelSolution[] solutions;
        }
    }
}
