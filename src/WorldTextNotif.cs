using TMPro;
using UnityEngine;

/// <summary>
/// Floating text left where a pickup stood; it is detached so it outlives the pickup.
/// </summary>
public class WorldTextNotif : MonoBehaviour
{
    public TMP_Text text;
    public float showTime = 1.5f;

    public void Play(string value)
    {
        transform.SetParent(null);
        gameObject.SetActive(true);
        text.text = value;
        Destroy(gameObject, showTime);
    }
}
