using UnityEngine;
using Spine.Unity;
namespace BRITEVEX.Battle
{
    public class EffectShoot : MonoBehaviour
    {
        [SerializeField]
        private SkeletonAnimation skeletonAnimation;
        void Start()
        {
            if (skeletonAnimation != null)
            {
                // Uses End rather than Complete, so the object is also removed if the track is
                // interrupted or replaced.
                skeletonAnimation.state.End += OnEndSpineAnimation;
                skeletonAnimation.AnimationState.SetAnimation(0, "animation", false);
            }
        }
        void OnEndSpineAnimation(Spine.TrackEntry trackEntry)
        {
            BattleManager.ins.DestroyGameObject(this.gameObject);
        }
    }
}
