/*
 * Keycard lying in the level: when the player touches it, the card goes to the player, its name is
 * shown in upper case and the pickup is destroyed.
 */
using UnityEngine;

public class KeyCardPickup : MonoBehaviour
{
    public Keycard keycard;
    public WorldTextNotif notif;

    void OnTriggerEnter(Collider other)
    {
        TryGrab(other.gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        TryGrab(collision.collider.gameObject);
    }

    void TryGrab(GameObject g)
    {
        if (g.tag == "Player")
        {
            PlayerMoveController.Instance.AddKeyCard(keycard);

            notif?.Play(keycard.ToString().ToUpper());

            Destroy(gameObject);
        }
    }
}
