// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): events with listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A listener without arguments.</summary>
    public delegate void UnityAction();

    /// <summary>An event that calls its listeners in the order they were added.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls the listeners registered when Invoke starts.</summary>
        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}
