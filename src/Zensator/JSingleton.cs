using UnityEngine;

namespace Zensator
{
    // Instance is the scene's component, found on first use (inactive ones too); null if none.
    public class JSingleton<T> : MonoBehaviour where T : JSingleton<T>
    {
        private static T _instance;
        public static T Instance => _instance != null ? _instance : (_instance = FindObjectOfType<T>(true));
    }

    public class JWindowManager : JSingleton<JWindowManager>
    {
        public void CloseWindow(JWindow_base window, bool destroy)
        {
            if (window == null)
                return;
            if (destroy)
                Destroy(window.gameObject);
            else
                window.gameObject.SetActive(false);
        }
    }
}
