using BRITEVEX.Contans;
using BRITEVEX.UISystem;
using UnityEngine;

namespace BRITEVEX.UI.Map
{
    /// <summary>
    /// The world map. maps holds each world's map at each difficulty: world 1 Normal, Hard, Hell,
    /// then world 2, and so on; only the one shown is active.
    /// </summary>
    public class MapScreen : UISystemScreen
    {
        [SerializeField] private GameObject[] maps;

        public void InitMap1(CONSTANTS.Difficulty diff)
        {
            InitMap(1, diff);
        }

        public void InitMap2(CONSTANTS.Difficulty diff)
        {
            InitMap(2, diff);
        }

        public void InitMap3(CONSTANTS.Difficulty diff)
        {
            InitMap(3, diff);
        }

        public void InitMap4(CONSTANTS.Difficulty diff)
        {
            InitMap(4, diff);
        }

        private void InitMap(int world, CONSTANTS.Difficulty diff)
        {
            int index = (world - 1) * 3 + (int)diff;
            for (int i = 0; i < maps.Length; i++)
            {
                maps[i].SetActive(i == index);
            }
        }
    }
}
