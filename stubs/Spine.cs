// Stand-in for the skeletal animation kit (namespaces Spine and Spine.Unity): a SkeletonAnimation
// whose AnimationState records what plays on each track. Not the kit: no skeletons, meshes or
// timing.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public string animationName;
        public bool loop;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { animationName = animationName, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineAnimation : System.Attribute { }
}
