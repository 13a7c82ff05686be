// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): Behaviour, MonoBehaviour and the
// coroutine yield instructions WaitForSeconds (real time) and WaitWhile.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>A component that can be switched off.</summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of the scripts. The frame loop (Engine) calls Awake, Start, Update, OnGUI and the mouse messages by
    /// name, as Unity does.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>True once Start has been called.</summary>
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield, then on in later frames while the object is active.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.Log("StartCoroutine of " + GetType().Name + " skipped: its object is not active.");
                return;
            }
            Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>Resumes a coroutine after the given number of seconds (real time).</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes a coroutine in the first frame in which the predicate is false.</summary>
    public class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
