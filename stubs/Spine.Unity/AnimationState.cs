// Replaces the Spine runtime's AnimationState, TrackEntry, Animation and Skeleton: tracks that keep the current and queued animations.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Delay { get; internal set; }
        public float MixDuration { get; internal set; }
        public float TrackTime { get; internal set; }
        public TrackEntry Next { get; internal set; }

        /// <summary>
        /// True for the empty animation that SetEmptyAnimation and AddEmptyAnimation play.
        /// </summary>
        public bool IsEmptyAnimation => Animation == AnimationState.EmptyAnimation;
    }

    public class AnimationState
    {
        internal static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// The entry playing on a track, or null when the track is empty.
        /// </summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>
        /// Plays the animation on the track at once, dropping what was queued there.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues the animation after the last one on the track (or plays it, when the track is empty). A delay above 0
        /// counts seconds from the start of the previous entry; a delay of 0 or less counts from that entry's end.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            return Queue(trackIndex, animation, loop, delay, 0f);
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, EmptyAnimation, false);
            entry.MixDuration = mixDuration;
            return entry;
        }

        /// <summary>
        /// Queues the empty animation; with a delay of 0 or less its mix ends when the previous entry ends.
        /// </summary>
        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            return Queue(trackIndex, EmptyAnimation, false, delay, mixDuration);
        }

        private TrackEntry Queue(int trackIndex, Animation animation, bool loop, float delay, float mixDuration)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animation, loop);
                first.MixDuration = mixDuration;
                return first;
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            if (delay <= 0f)
            {
                float previousDuration = last.Animation != null ? last.Animation.Duration : 0f;
                delay = previousDuration - mixDuration + delay;
                if (delay < 0f)
                {
                    delay = 0f;
                }
            }
            var entry = new TrackEntry
            {
                TrackIndex = trackIndex,
                Animation = animation,
                Loop = loop,
                Delay = delay,
                MixDuration = mixDuration
            };
            last.Next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        /// <summary>
        /// Advances every track; a queued entry starts once the one before it has played for the entry's delay.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                {
                    continue;
                }
                current.TrackTime += delta;
                while (current.Next != null && current.TrackTime >= current.Next.Delay)
                {
                    float over = current.TrackTime - current.Next.Delay;
                    current = current.Next;
                    current.TrackTime = over;
                }
                tracks[i] = current;
            }
        }
    }

    public class Skeleton
    {
        /// <summary>
        /// Puts bones and slots back in the setup pose; with no bones here, there is nothing to reset.
        /// </summary>
        public void SetToSetupPose()
        {
        }
    }
}
