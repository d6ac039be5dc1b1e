// Stand-in for the Spine runtime's Unity components (Spine.Unity): no skeleton is drawn; Initialize records
// the skin that the skeleton would show.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName;
        public string skinName;

        /// <summary>
        /// overwrite is ignored here; in Spine, false keeps a skeleton that is already built.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            skinName = initialSkinName;
        }
    }

    public class SkeletonAnimator : SkeletonRenderer
    {
    }
}
