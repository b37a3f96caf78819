/*
 * Gives each derived MonoBehaviour type one instance that is found or created on first use and
 * then cached in a static field. Instance first reuses a component already in the scene. If there
 * is none, it adds the component to a GameObject named after the type, creating that object when
 * no such name is found. It then keeps that object alive across scene loads.
 */
using UnityEngine;

namespace DalbeBex
{
    public abstract class BUMonoSingleton<T> : MonoBehaviour
        where T : BUMonoSingleton<T> {

        protected static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (FindObjectsOfType<T>().Length > 1)
                    {
                        return instance;
                    }
                    if (instance == null)
                    {
                        string instanceName = typeof(T).Name;
                        GameObject instanceGo = GameObject.Find(instanceName);

                        if (instanceGo == null)
                            instanceGo = new GameObject(instanceName);

                        instance = instanceGo.AddComponent<T>();
                        DontDestroyOnLoad(instanceGo);
                    }
                }
                return instance;
            }
        }
    }
}
