// Replaces Spine's AnimationReferenceAsset (Spine.Unity): an asset naming one animation of a skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public class AnimationReferenceAsset : ScriptableObject
    {
        [SerializeField]
        protected string animationName;

        /// <summary>
        /// The length of the animation in seconds; there is no skeleton data to read it from, so the asset holds it.
        /// </summary>
        [SerializeField]
        protected float duration = 1f;

        [System.NonSerialized]
        private Spine.Animation animation;

        public Spine.Animation Animation
        {
            get
            {
                if (animation == null || animation.Name != animationName || animation.Duration != duration)
                {
                    animation = new Spine.Animation(animationName, duration);
                }
                return animation;
            }
        }

        public static implicit operator Spine.Animation(AnimationReferenceAsset asset)
        {
            return asset == null ? null : asset.Animation;
        }
    }
}
