/*
 * Gives static code a place to run coroutines. The instance getter creates a GameObject kept
 * across scene loads on first use, and StartStaticCoroutine starts the coroutine on it.
 */
using System.Collections;
using UnityEngine;

namespace naichilab.Scripts.Internal
{
    /// <summary>
    /// 簡易的にStart Coroutineを動かせるようにするためのスクリプト
    /// </summary>
    public class CoroutineHandler : MonoBehaviour
    {
        protected static CoroutineHandler m_Instance;

        public static CoroutineHandler instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject ob = new GameObject("CoroutineHandler");
                    DontDestroyOnLoad(ob);
                    m_Instance = ob.AddComponent<CoroutineHandler>();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Disabling any handler destroys the shared instance's object, which stops its coroutines.
        /// Unity's null check then lets the getter create a new one.
        /// </summary>
        public void OnDisable()
        {
            if (m_Instance)
            {
                Destroy(m_Instance.gameObject);
            }
        }

        public static Coroutine StartStaticCoroutine(IEnumerator coroutine)
        {
            return instance.StartCoroutine(coroutine);
        }
    }
}
