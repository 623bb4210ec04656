using UnityEngine;

namespace BRITEVEX.DB
{
    /// <summary>
    /// A weapon asset, loaded from Resources/Weapon by its asset name, such as "WP2Lv3". type is
    /// 1 to 4, rank is the player rank it needs, index is the asset name before "Lv".
    /// </summary>
    public class Weapon : ScriptableObject
    {
        public string nameWeapon;
        public string des;
        public int level;
        public int type;
        public int rank;
        public string index;
        public float value;
        public float crit;
        public float speedAnim;
    }
}
