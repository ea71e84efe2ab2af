/*
 * Goal zone: trigger or collision contact from an object tagged Player calls the win UI on
 * LevelManager.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        TryWin(other.gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        TryWin(collision.gameObject);
    }

    void TryWin(GameObject g)
    {
        if (g.tag == "Player")
        {
            LevelManager.Instance.UIWin();
        }
    }
}
