/*
 * Maps animator state hashes to lists of Spine animation steps and plays them on a
 * SkeletonGraphic. PlayAnimationForState takes the first entry whose state name hashes to the
 * given value and applies its steps in order. Each step either replaces its track's animation or
 * queues after it, and a null animation means an empty animation mixed over 0.25 seconds.
 * Disabling the component clears all tracks and returns the skeleton to its setup pose.
 */
using NaughtyAttributes;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class SpineController : MonoBehaviour
{
    [SerializeField] private SkeletonGraphic skeletonGraphic;
    [SerializeField] private List<StateToAnimation> animationMap;

    private void OnDisable()
    {
        Reset();
    }
    private void Reset()
    {
        skeletonGraphic.AnimationState.ClearTracks();
        skeletonGraphic.Skeleton.SetToSetupPose();
    }

    public void PlayAnimationForState(int state)
    {
        // Names are hashed with Animator.StringToHash on each call; with duplicate names the first
        // wins, and with no match nothing plays.
        int index = animationMap.FindIndex(x => Animator.StringToHash(x.state) == state);

        if (index >= 0)
        {
            List<SpineAnimationStep> animationList = animationMap[index].animationRoutine;

            for (int i = 0; i < animationList.Count; i++)
            {
                SpineAnimationStep step = animationList[i];

                if (step.add)
                {
                    if (step.animation == null)
                        skeletonGraphic.AnimationState.AddEmptyAnimation(step.track, 0.25f, step.delay);
                    else
                        skeletonGraphic.AnimationState.AddAnimation(step.track, step.animation, step.loop, step.delay);
                }
                else
                {
                    if (step.animation == null)
                        skeletonGraphic.AnimationState.SetEmptyAnimation(step.track, 0.25f);
                    else
                        skeletonGraphic.AnimationState.SetAnimation(step.track, step.animation, step.loop);
                }

                // Only the last step gets this: if it does not loop, an empty animation is queued
                // on its track to follow it.
                if (i == animationList.Count - 1 && !step.loop)
                    skeletonGraphic.AnimationState.AddEmptyAnimation(step.track, 0.25f, 0);
            }
        }
    }

    [System.Serializable]
    private class StateToAnimation
    {
        public string state;
        public List<SpineAnimationStep> animationRoutine;
    }

    [System.Serializable]
    private class SpineAnimationStep
    {
        public int track;
        public AnimationReferenceAsset animation;
        /// <summary>
        /// NaughtyAttributes shows loop only when an animation is set and delay only for queued
        /// steps.
        /// </summary>
        [AllowNesting, ShowIf("HasAnimation")] public bool loop;
        public bool add;
        [AllowNesting, ShowIf("add")] public float delay;

        public bool HasAnimation() { return animation != null; }
    }
}
