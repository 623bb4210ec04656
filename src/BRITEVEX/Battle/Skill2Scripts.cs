/*
 * Plays the strike's Spine animation once on track 0 and, in the same call, damages each living
 * enemy that SpawnEnemyManager reports inside a box in front of the hero.
 */
using Spine.Unity;
using UnityEngine;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Skill 2's strike: plays and hits every enemy in front of the hero within range.
    /// </summary>
    public class Skill2Scripts : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation skeletonAnimation;
        [SerializeField] private float range = 5f;

        public void SetAnim(bool isFacingRight, float damage)
        {
            skeletonAnimation.skeleton.flipX = isFacingRight;
            skeletonAnimation.AnimationState.SetAnimation(0, "animation", false);
            foreach (UnitEnemyObject enemy in SpawnEnemyManager.ins.GetEnemyAlive())
            {
                Vector3 distance = enemy.transform.position - transform.position;
                bool isInFront = isFacingRight ? distance.x >= 0 : distance.x <= 0;
                // The box runs range units ahead, including level with the hero, and under 1 unit
                // up or down; facing left with range 5, an enemy 4 units left and 0.5 up is hit.
                if (isInFront && Mathf.Abs(distance.x) <= range && Mathf.Abs(distance.y) < 1f)
                {
                    enemy.TakeDamage(damage, false, false, false);
                }
            }
        }
    }
}
