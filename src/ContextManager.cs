/*
 * Spawns one GameManager from a prefab on the first ContextManager Awake and keeps it across scene
 * loads, so later scenes' ContextManagers find the static set and skip.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextManager : MonoBehaviour
{
    private static GameManager _contextInstance;

    [SerializeField]
    private GameManager _contextPrefab;

    private void Awake()
    {
        // Creates singleton
        if (_contextInstance == null)
        {
            // Instantiate prefab
            _contextInstance = Instantiate(_contextPrefab);
            // Instantiate appends "(Clone)" to the name; copying the prefab name removes it.
            _contextInstance.name = _contextPrefab.name;
            DontDestroyOnLoad(_contextInstance.gameObject);
        }
    }
}
