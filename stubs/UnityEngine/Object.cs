/*
 * A stand-in for Unity's own Object, Component, MonoBehaviour, ScriptableObject, Transform
 * and serialization attributes: only the members that this project calls.
 */
using System;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /*
         * Returns the first component of type T on the live GameObjects, or null.
         */
        public static T FindObjectOfType<T>() where T : Object
        {
            // GameObjects stay in live for good in this stub, while Unity skips destroyed and
            // inactive objects.
            foreach (GameObject gameObject in GameObject.live)
            {
                T found = gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }


    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get
            {
                return gameObject.transform;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }


    public class MonoBehaviour : Component
    {
    }


    public class ScriptableObject : Object
    {
    }


    public class Transform : Component
    {
        public Transform parent { get; set; }
    }


    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }


    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }


    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }
}
