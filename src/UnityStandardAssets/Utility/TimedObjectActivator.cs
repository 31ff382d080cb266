using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Runs timed actions from an inspector list when this object wakes. Each entry runs
    /// independently with its own delay.
    /// </summary>
    public class TimedObjectActivator : MonoBehaviour
    {

        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call,
        };


        public Entries entries = new Entries();


        /// <summary>
        /// Scheduling happens only once, in Awake. Pending coroutines stop if this object is
        /// deactivated or destroyed before their delay runs out.
        /// </summary>
        private void Awake ()
        {
            foreach (var entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;
                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;
                    case Action.Destroy:
                        // Object.Destroy accepts a delay itself, so this case needs no coroutine.
                        Destroy(entry.target, entry.delay);
                        break;
                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }


        private IEnumerator Activate (Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);

            entry.target.SetActive(true);
        }


        private IEnumerator Deactivate (Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);

            entry.target.SetActive(false);
        }


        private IEnumerator ReloadLevel (Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // Reloads the scene that is currently loaded, found by its build index.
            Application.LoadLevel(Application.loadedLevel);
        }


        // Serializable class used to show a list of entries in the inspector
        [System.Serializable]
        public class Entry
        {
            public GameObject target;                    // the game object to target
            public Action action;                              // the action to perform on the target
            public float delay;                                // the delay after which to perform the action
        }


        [System.Serializable]
        public class Entries
        {
            public Entry[] entries;                     // Used to be able to show a list of items in the inspecter
        }
    }
}
