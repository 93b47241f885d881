// Stands in for the Unity engine: Animator, Animation, AnimationCurve, ParticleSystem and AudioSource. They keep their state; nothing moves or sounds.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float normalizedTime)
        {
            shortNameHash = hash;
            fullPathHash = hash;
            this.normalizedTime = normalizedTime;
        }

        public int shortNameHash { get; }

        public int fullPathHash { get; }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == shortNameHash;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>Keeps the state it is told (the state played, parameters, triggers); it has no state machine of its own.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController controller;
        [NonSerialized] private Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] private int stateHash;
        [NonSerialized] private string stateName;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; }
        }

        public float speed { get; set; } = 1f;

        /// <summary>The name of the state last played (null before any).</summary>
        public string CurrentStateName
        {
            get { return stateName; }
        }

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

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            stateHash = StringToHash(stateName);
            AnimationClip.RunEvents(this, controller == null ? null : Array.Find(controller.animationClips, c => c != null && c.name == stateName));
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            stateName = null;
            stateHash = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateHash, 0f);
        }

        public void Rebind()
        {
            parameters.Clear();
            stateHash = 0;
            stateName = null;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is bool b && b;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is int i ? i : 0;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is float f ? f : 0f;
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

        public AnimationEvent[] events
        {
            get { return clipEvents.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            clipEvents.Add(evt);
        }

        // Plays the clip's events on the scripts of the animated object, as the clip runs.
        internal static void RunEvents(Component animated, AnimationClip clip)
        {
            MonoBehaviour runner = clip == null || clip.clipEvents.Count == 0 ? null : animated.GetComponent<MonoBehaviour>();
            if (runner != null)
            {
                Coroutines.Start(runner, clip.Run(animated.gameObject), null);
            }
        }

        private System.Collections.IEnumerator Run(GameObject animated)
        {
            float start = Time.time;
            foreach (AnimationEvent evt in clipEvents)
            {
                while (Time.time - start < evt.time)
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

    /// <summary>The legacy Animation component: keeps which clip was played last.</summary>
    public class Animation : Behaviour
    {
        [SerializeField] private AnimationClip defaultClip;
        [NonSerialized] private string playing;
        [NonSerialized] private List<AnimationClip> clips = new List<AnimationClip>();

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; }
        }

        public bool playAutomatically { get; set; } = true;

        public bool isPlaying
        {
            get { return playing != null; }
        }

        /// <summary>The name of the animation last played (null when stopped).</summary>
        public string CurrentAnimation
        {
            get { return playing; }
        }

        public bool Play()
        {
            playing = defaultClip == null ? "" : defaultClip.name;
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

        public bool Play(string animation)
        {
            playing = animation;
            AnimationClip.RunEvents(this, clips.Find(c => c.name == animation));
            return true;
        }

        /// <summary>Adds a clip that Play(name) plays, with its events.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        public void Stop()
        {
            playing = null;
        }

        public void Stop(string name)
        {
            if (playing == name)
            {
                playing = null;
            }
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

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Curve.Clone(); }
            set { m_Curve = value ?? new Keyframe[0]; }
        }

        public int length
        {
            get { return m_Curve.Length; }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }

        public int AddKey(float time, float value)
        {
            List<Keyframe> list = new List<Keyframe>(m_Curve);
            list.Add(new Keyframe(time, value));
            list.Sort((a, b) => a.time.CompareTo(b.time));
            m_Curve = list.ToArray();
            return list.FindIndex(k => k.time == time);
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

    /// <summary>Keeps whether it plays; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        public bool isStopped
        {
            get { return !playing; }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        public int particleCount
        {
            get { return 0; }
        }

        public void Play(bool withChildren = true)
        {
            playing = true;
            paused = false;
            if (withChildren)
            {
                ForChildren(p => p.Play(true));
            }
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
            paused = false;
            if (withChildren)
            {
                ForChildren(p => p.Stop(true));
            }
        }

        public void Pause(bool withChildren = true)
        {
            paused = true;
            if (withChildren)
            {
                ForChildren(p => p.Pause(true));
            }
        }

        public void Clear(bool withChildren = true)
        {
            if (withChildren)
            {
                ForChildren(p => p.Clear(true));
            }
        }

        private void ForChildren(Action<ParticleSystem> action)
        {
            foreach (Transform child in transform.children)
            {
                ParticleSystem p = child.GetComponent<ParticleSystem>();
                if (p != null)
                {
                    action(p);
                }
            }
        }
    }

    /// <summary>Keeps its clip, volume and what plays; a clip that does not loop stops after its length in scaled game time.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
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

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float time
        {
            get { return playing ? Time.time - playStart : 0f; }
        }

        /// <summary>The clip last started with PlayOneShot (null before any).</summary>
        public AudioClip LastOneShot { get; private set; }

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

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            LastOneShot = clip;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void UnPause()
        {
        }
    }
}
