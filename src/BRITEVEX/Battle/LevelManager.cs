using BRITEVEX.Contans;
using UnityEngine;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Where the next battle is and how it is played, kept across scenes. Worlds and maps are
    /// 1-based.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager ins;
        public bool[] boosterCanUse = new bool[6];
        public int indexWorld = 1;
        public int indexWorldNow = 1;
        public int indexMapBattle = 1;
        public CONSTANTS.Difficulty diff;
        public CONSTANTS.Difficulty maxDiff;
        public CONSTANTS.TypeManager typeManager;

        private void Awake()
        {
            if (ins == null)
            {
                ins = this;
                DontDestroyOnLoad(gameObject);
            }
            else
                Destroy(gameObject);
        }
    }
}
