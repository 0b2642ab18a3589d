// Stand-in for the Spine skeleton animation runtime (Spine, Spine.Unity): the animation component
// keeps the animation asked for; a skeleton's data holds the names and durations the scene gives.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;
    }

    public class SkeletonData
    {
        public List<Animation> animations = new List<Animation>();

        /// <summary>
        /// Null when the skeleton has no animation of that name.
        /// </summary>
        public Animation FindAnimation(string animationName) => animations.Find(a => a.name == animationName);
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
        public SkeletonData skeletonData = new SkeletonData();

        public SkeletonData GetSkeletonData(bool quiet) => skeletonData;
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string AnimationName;
        public bool loop;
        public float timeScale = 1f;
    }
}
