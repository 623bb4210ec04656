using System.Linq;
using UnityEngine;

namespace BRITEVEX.Contans
{
    /// <summary>
    /// Shared enums and tables. ExpLevel and NameLevel hold one entry per rank (20 ranks, 0-based);
    /// goldHero1 and goldHero2 hold the price of each stat level from 1 to 49.
    /// </summary>
    public static class CONSTANTS
    {
        public enum ButtonType { Attack, Shoot, Jump, Flash, Skill1, Skill2, Skill3, Skill4 }
        public enum Difficulty { Normal, Hard, Hell }
        public enum TypeManager { Normal, Arena }
        public enum EnemyType { Normal, Tower }
        public enum EnemyName { E1, F6 }

        public static readonly int[] ExpLevel = { 100, 250, 450, 700, 1000, 1350, 1750, 2200, 2700, 3250, 3850, 4500, 5200, 5950, 6750, 7600, 8500, 9450, 10450, 11500 };
        public static readonly string[] NameLevel =
        {
            "Bronze I", "Bronze II", "Bronze III", "Bronze IV", "Silver I", "Silver II", "Silver III", "Silver IV",
            "Gold I", "Gold II", "Gold III", "Gold IV", "Platinum I", "Platinum II", "Platinum III", "Platinum IV",
            "Diamond I", "Diamond II", "Diamond III", "Diamond IV"
        };
        public static readonly int[] goldHero1 = Enumerable.Range(1, 49).Select(level => level * 100).ToArray();
        public static readonly int[] goldHero2 = Enumerable.Range(1, 49).Select(level => level * 150).ToArray();

        public static readonly Vector3 halfOneX = new Vector3(0.5f, 0, 0);
        public static readonly Vector3 halfOneY = new Vector3(0, 0.5f, 0);
        public static readonly Vector3 TwoY = new Vector3(0, 2, 0);

        /// <summary>
        /// Turns the move-speed stat into units per second: 100 gives 2.5.
        /// </summary>
        public static float MoveSpeed(this float moveSpeed)
        {
            return moveSpeed / 40f;
        }
    }
}
