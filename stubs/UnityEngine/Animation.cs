// Stands in for the Unity engine: Animator, Animation, AnimationCurve, ParticleSystem and AudioSource. They keep their state; nothing moves or sounds.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Always 0 here, since nothing sets it; Unity gives the hash of the state's short name.
        /// </summary>
        public int shortNameHash { get; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    /// <summary>
    /// Keeps the state played and the parameters and triggers it is told, and runs the played state's clip events; it has no
    /// state machine of its own: a trigger goes to the state of the trigger's name when the controller holds its clip.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController controller;
        [NonSerialized] private Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The name of the state last played (null before any).</summary>
        public string CurrentStateName { get; private set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; }
        }

        /// <summary>
        /// Only stored: clip events here are timed without it, while Unity scales playback by it.
        /// </summary>
        public float speed { get; set; } = 1f;

        /// <summary>UnscaledTime runs the clips on unscaled time, while the game is paused too.</summary>
        public AnimatorUpdateMode updateMode { get; set; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        /// <summary>
        /// Layer and normalizedTime are ignored here; Unity plays the state on that layer from that
        /// time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentStateName = stateName;
            AnimationClip.RunEvents(this, controller == null ? null : Array.Find(controller.animationClips, c => c != null && c.name == stateName));
        }

        /// <summary>
        /// Does nothing here; Unity plays the state whose name hashes to the value.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        /// <summary>
        /// Only clears the stored parameters and keeps CurrentStateName; Unity rebinds the animated
        /// properties.
        /// </summary>
        public void Rebind()
        {
            parameters.Clear();
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (controller != null && Array.Exists(controller.animationClips, c => c != null && c.name == name))
            {
                Play(name);
            }
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }
    }

    /// <summary>Calls a function by name on the scripts of the animated object when its clip reaches the time.</summary>
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }

        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        public float length { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            clipEvents.Add(evt);
        }

        // Plays the clip's events on the scripts of the animated object, as the clip runs.
        internal static void RunEvents(Component animated, AnimationClip clip)
        {
            // Events run only when the object holds a MonoBehaviour to carry the coroutine, and
            // each fires once per play; Unity needs no script and repeats them on looping clips.
            MonoBehaviour runner = clip == null || clip.clipEvents.Count == 0 ? null : animated.GetComponent<MonoBehaviour>();
            if (runner != null)
            {
                Coroutines.Start(runner, clip.Run(animated.gameObject, animated is Animator animator && animator.updateMode == AnimatorUpdateMode.UnscaledTime), null);
            }
        }

        private System.Collections.IEnumerator Run(GameObject animated, bool unscaled)
        {
            float start = unscaled ? Time.unscaledTime : Time.time;
            foreach (AnimationEvent evt in clipEvents)
            {
                while ((unscaled ? Time.unscaledTime : Time.time) - start < evt.time)
                {
                    yield return null;
                }
                foreach (MonoBehaviour script in animated.GetComponents<MonoBehaviour>())
                {
                    if (Messages.Find(script.GetType(), evt.functionName) != null)
                    {
                        Messages.Send(script, evt.functionName);
                    }
                }
            }
        }
    }

    /// <summary>The legacy Animation component: keeps which clip was played last and runs its events.</summary>
    public class Animation : Behaviour
    {
        /// <summary>The name of the animation last played (null before any).</summary>
        public string CurrentAnimation { get; private set; }

        [SerializeField] private AnimationClip defaultClip;
        [NonSerialized] private List<AnimationClip> clips = new List<AnimationClip>();

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; }
        }

        public bool playAutomatically { get; set; } = true;

        public bool Play()
        {
            CurrentAnimation = defaultClip == null ? "" : defaultClip.name;
            AnimationClip.RunEvents(this, defaultClip);
            return true;
        }

        // As in Unity, the default clip plays when the component comes alive, if playAutomatically is set.
        private void OnEnable()
        {
            if (playAutomatically && defaultClip != null)
            {
                Play();
            }
        }

        /// <summary>
        /// Always returns true, while Unity returns false when there is no clip of that name.
        /// </summary>
        public bool Play(string animation)
        {
            CurrentAnimation = animation;
            AnimationClip.RunEvents(this, clips.Find(c => c.name == animation));
            return true;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Curve = keys ?? new Keyframe[0];
        }

        public AnimationCurve()
        {
            m_Curve = new Keyframe[0];
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }

        /// <summary>Hermite interpolation between keys with their tangents; clamped outside the keys.</summary>
        public float Evaluate(float time)
        {
            if (m_Curve.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Curve[0].time)
            {
                return m_Curve[0].value;
            }
            Keyframe last = m_Curve[m_Curve.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            for (int i = 0; i < m_Curve.Length - 1; i++)
            {
                Keyframe a = m_Curve[i];
                Keyframe b = m_Curve[i + 1];
                if (time < b.time)
                {
                    float dt = b.time - a.time;
                    float t = (time - a.time) / dt;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                        + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
                }
            }
            return last.value;
        }
    }

    /// <summary>Emits nothing.</summary>
    /// <summary>Keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// withChildren is ignored; Unity also plays child systems when it is true.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            isPlaying = true;
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
        }

        public void Clear(bool withChildren = true)
        {
        }
    }

    /// <summary>Keeps its clip, volume and what plays; a clip that does not loop stops after its length in scaled game time.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_PlayOnAwake = true;
        [NonSerialized] private bool playing;
        [NonSerialized] private float playStart;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Counts scaled game time from Play and cannot be set; Unity's playback position ignores
        /// Time.timeScale and is writable.
        /// </summary>
        public float time
        {
            get { return playing ? Time.time - playStart : 0f; }
        }

        public bool isPlaying
        {
            get
            {
                if (playing && !m_Loop && (m_Clip == null || Time.time - playStart >= m_Clip.length))
                {
                    playing = false;
                }
                return playing;
            }
        }

        // Plays on enable when playOnAwake is set and a clip is there, as Unity does.
        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            playStart = Time.time;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// Does nothing here; Unity plays the clip once at volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Acts as Stop here, so time drops to 0; Unity keeps the position for UnPause.
        /// </summary>
        public void Pause()
        {
            playing = false;
        }
    }
}
