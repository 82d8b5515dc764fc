// Stand-in for the Spine runtime (Spine, Spine.Unity): nothing is drawn; it records which animation each track plays.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public readonly Dictionary<int, string> Tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Tracks[trackIndex] = animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
    }
}
