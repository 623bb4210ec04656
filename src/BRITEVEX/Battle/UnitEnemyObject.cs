using BRITEVEX.Contans;
using UnityEngine;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// An enemy that takes the hero's hits. On death it leaves the battle and BattleManager pays
    /// out its exp and gold.
    /// </summary>
    public class UnitEnemyObject : MonoBehaviour
    {
        public CONSTANTS.EnemyType type;
        public CONSTANTS.EnemyName nameEnemy;
        public bool isCanDo = true;
        public float hitPoint = 100f;
        public int exp = 30;
        public int gold = 10;
        public bool dropHealth;
        public bool IsDead { get; private set; }

        /// <summary>
        /// Returns true only for the hit that kills.
        /// </summary>
        public bool TakeDamage(float damage, bool isCrit, bool isTakeDown, bool isFlag)
        {
            if (IsDead)
                return false;
            hitPoint -= damage;
            CombatTextManager.ins.Show(Mathf.RoundToInt(damage).ToString(), isCrit ? 40 : 32, isCrit ? Color.red : Color.white, transform.position + Vector3.up, CONSTANTS.TwoY, 0.75f);
            BattleManager.ins.OnEnemyHit();
            if (hitPoint > 0)
                return false;
            IsDead = true;
            gameObject.SetActive(false);
            BattleManager.ins.OnEnemyDie(this);
            return true;
        }

        public void HitDownDamage(float damage)
        {
            TakeDamage(damage, false, true, false);
        }
    }
}
