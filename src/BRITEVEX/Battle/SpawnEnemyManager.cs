using System.Collections.Generic;
using UnityEngine;

namespace BRITEVEX.Battle
{
    public class SpawnEnemyManager : MonoBehaviour
    {
        public static SpawnEnemyManager ins;
        [SerializeField] private List<UnitEnemyObject> enemies = new List<UnitEnemyObject>();

        private void Awake()
        {
            if (ins == null)
                ins = this;
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// A new list each call, so callers may keep it as a snapshot.
        /// </summary>
        public List<UnitEnemyObject> GetEnemyAlive()
        {
            return enemies.FindAll(enemy => !enemy.IsDead && enemy.gameObject.activeInHierarchy);
        }
    }
}
