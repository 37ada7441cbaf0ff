/*
 * Fidelity.Singleton: a component of which the scene holds one instance.
 */
using UnityEngine;

namespace Fidelity.Singleton
{
    public abstract class SingleInstanceBehavior<T> : MonoBehaviour where T : SingleInstanceBehavior<T>
    {
        /*
         * Returns the live instance in the scene, or null when there is none.
         */
        public static T GetInstance()
        {
            // The scene is searched on every call and nothing is cached.
            return FindObjectOfType<T>();
        }
    }
}
