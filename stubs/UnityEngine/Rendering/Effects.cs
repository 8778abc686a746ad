// Stand-in for Unity's ParticleSystem, Animator, Animation, Gizmos, GUI and StaticBatchingUtility: plain, enough
// for the game's code to run. Particles and animations keep what they are told; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] MinMaxGradient startColor = Color.white;
        [SerializeField] MinMaxCurve startSpeed = 5f;
        [SerializeField] float rateOverTimeMultiplier = 10f;
        [SerializeField] bool playing;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// Play only records a flag; no particles are emitted.
        /// </summary>
        public void Play() { playing = true; }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constant;
            public float curveMultiplier;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
                curveMultiplier = 1f;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
            public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public float rateOverTimeMultiplier
            {
                get { return system.rateOverTimeMultiplier; }
                set { system.rateOverTimeMultiplier = value; }
            }
        }
    }

    public class Animator : Behaviour
    {
        static Dictionary<int, string> names = new Dictionary<int, string>();
        public List<string> triggers = new List<string>();

        // FNV-1a, so a name always gives the same id; the name is kept to record triggers by name.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name)
                h = (h ^ c) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }

        /// <summary>
        /// Each trigger is appended to the list by name and never consumed, unlike Unity, where the
        /// state machine uses it up.
        /// </summary>
        public void SetTrigger(int id) { triggers.Add(names.TryGetValue(id, out string n) ? n : id.ToString()); }

        /// <summary>
        /// Does nothing here, so the name stays in triggers; in Unity this clears a set trigger.
        /// </summary>
        public void ResetTrigger(int id)
        {
        }
    }

    public class Animation : Behaviour
    {
        public void Rewind()
        {
        }

        public void Sample()
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public static class GUI
    {
        public static int depth { get; set; }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which combines the meshes for batching.
        /// </summary>
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
        }
    }
}
