/*
 * Invokes onDestroy when the object is destroyed, except after the level is over. Spawn lets
 * listeners create a prefab at this object's position and rotation.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnDestroyTrigger : MonoBehaviour
{
    public UnityEvent onDestroy;

    private void OnDestroy()
    {
        if (LevelManager.Instance.IsOver) return;

        onDestroy?.Invoke();
    }

    public void Spawn(GameObject g)
    {
        Instantiate(g, transform.position, transform.rotation);
    }

    void OnApplicationQuit()
    {
        onDestroy.RemoveAllListeners();
    }
}
