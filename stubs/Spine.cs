// Stand-in for the Spine runtime (Spine.Unity): a skeleton component that holds which animation
// plays, whether it loops and at what speed; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
        public bool loop;
        public float timeScale = 1f;
    }
}
