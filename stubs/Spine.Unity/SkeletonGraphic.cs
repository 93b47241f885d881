// Replaces Spine's SkeletonGraphic (Spine.Unity): a UI skeleton that keeps the animations it is told and advances them each frame.
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        [System.NonSerialized]
        private AnimationState animationState;

        [System.NonSerialized]
        private Skeleton skeleton;

        public AnimationState AnimationState
        {
            get
            {
                if (animationState == null)
                {
                    animationState = new AnimationState();
                }
                return animationState;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (skeleton == null)
                {
                    skeleton = new Skeleton();
                }
                return skeleton;
            }
        }

        /// <summary>
        /// Only advances the animation state; unlike Spine's, it poses no skeleton and builds no
        /// mesh.
        /// </summary>
        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
