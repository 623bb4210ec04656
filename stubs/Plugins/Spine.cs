// Stand-in for the Spine runtime (Spine, Spine.Unity): skins, flips and animation tracks. A track
// that does not loop completes on the next frame and raises Complete, then End. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public int TrackIndex { get; internal set; }
        internal int frame;
    }

    public class AnimationState
    {
        public event TrackEntryDelegate Complete, End;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (tracks.TryGetValue(trackIndex, out var old)) End?.Invoke(old);
            var entry = new TrackEntry { Animation = animationName, Loop = loop, TrackIndex = trackIndex, frame = Time.frameCount };
            tracks[trackIndex] = entry;
            return entry;
        }

        internal void Update()
        {
            foreach (var entry in new List<TrackEntry>(tracks.Values))
                if (!entry.Loop && entry.frame < Time.frameCount)
                {
                    tracks.Remove(entry.TrackIndex);
                    Complete?.Invoke(entry);
                    End?.Invoke(entry);
                }
        }
    }

    public class Skeleton
    {
        public string Skin { get; private set; } = "default";
        public bool flipX;
        public float G = 1, B = 1;
        /// <summary>
        /// Any name is accepted here; real Spine throws when the skeleton data holds no skin of
        /// that name.
        /// </summary>
        public void SetSkin(string skinName) => Skin = skinName;
    }

    /// <summary>A bone at an offset from the skeleton's transform.</summary>
    public class Bone
    {
        public float X, Y;
        /// <summary>
        /// Adds the offset to the position only; the real call transforms the bone's point through
        /// the transform, so rotation and scale count there.
        /// </summary>
        public Vector3 GetWorldPosition(Transform parentTransform) => parentTransform.position + new Vector3(X, Y, 0);
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Skeleton skeleton = new Skeleton();
        public Spine.AnimationState AnimationState => state;
        void Update() => state.Update();
        internal override void OnCloned()
        {
            base.OnCloned();
            state = new Spine.AnimationState();
            skeleton = new Skeleton();
        }
    }

    public class SkeletonAnimator : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        internal override void OnCloned() { base.OnCloned(); skeleton = new Skeleton(); }
    }
}
