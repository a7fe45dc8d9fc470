using UnityEngine;

/// <summary>
/// A component of which one instance lives across scenes: the one in the scene, or one created on
/// a new GameObject when there is none.
/// </summary>
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : GlobalSingletonBehaviour<T> {
    private static T _instance;

    public static T instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<T>();
                if (_instance == null) {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void DoAwake() { }
    protected virtual void DoDestroy() { }

    void Awake() {
        if (_instance != null && _instance != this) {
            Destroy(gameObject);
            return;
        }
        _instance = (T)this;
        DontDestroyOnLoad(gameObject);
        DoAwake();
    }

    void OnDestroy() {
        if (_instance != this) {
            return;
        }
        _instance = null;
        DoDestroy();
    }
}
