/*
 * Destroys its own GameObject m_TimeOut seconds after Awake, optionally detaching its children
 * first.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        private void Awake ()
        {
            Invoke ("DestroyNow", m_TimeOut);
        }


        private void DestroyNow ()
        {
            if (m_DetachChildren)
            {
                // Detached children move to the scene root and survive this object's destruction.
                transform.DetachChildren();
            }
            DestroyObject (gameObject);
        }
    }
}
