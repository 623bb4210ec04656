using UnityEngine;
using Spine.Unity;
namespace BRITEVEX.Battle
{
    public class EffectHitScripts : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;
        /// <summary>
        /// Destroys itself once the Spine animation completes; LauchEffect must start an animation
        /// or this never fires.
        /// </summary>
        private void Start()
        {
            skeletonAnimation.state.Complete += delegate
            {
                BattleManager.ins.DestroyGameObject(this.gameObject);
            };
        }
        public void LauchEffect()
        {
            skeletonAnimation.AnimationState.SetAnimation(0, "animation", false);
        }
    }
}
