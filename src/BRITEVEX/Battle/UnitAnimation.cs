using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// The hero's animated child: the skeleton's bones (null where the skeleton has none), the hit
    /// flash and the animation speed.
    /// </summary>
    public class UnitAnimation : MonoBehaviour
    {
        public Bone HeadBone;
        public Bone SwordBone;
        public Bone Combo5Bone;
        public Bone ShootBone1;
        public Bone ShootBone2;
        public Bone Demon2_1_4Bone;
        public Bone Demon2_2_4Bone;
        public Bone Demon2_3_4Bone;
        public Bone BallSkillBone;

        public void OnFlashRoutine()
        {
            StartCoroutine(Flash());
        }

        /// <summary>
        /// Tints the skeleton red for a tenth of a second.
        /// </summary>
        private IEnumerator Flash()
        {
            Skeleton skeleton = GetComponent<SkeletonAnimator>().skeleton;
            skeleton.G = 0;
            skeleton.B = 0;
            yield return new WaitForSeconds(0.1f);
            skeleton.G = 1;
            skeleton.B = 1;
        }

        public void SetSpeedAnimation(float speed)
        {
            GetComponent<Animator>().speed = speed;
        }
    }
}
