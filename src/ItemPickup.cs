/*
 * World pickup that holds either a gadget or, when gadget is null, health. Start shows the
 * matching box model. When the player touches it, the pickup adds one gadget charge or heals 5 HP,
 * refreshes the matching UI, shows a name notification and destroys itself, and its audio source
 * plays from OnDestroy.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    public Gadget gadget;
    public GameObject hpBox;
    public GameObject gBox;

    public AudioSource audioSource;
    public WorldTextNotif notif;

    void Start()
    {
        hpBox.gameObject.SetActive(gadget == null);
        gBox.gameObject.SetActive(gadget != null);
    }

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
        // Only objects tagged Player can grab the pickup; anything else touching it is ignored.
        if (g.tag == "Player")
        {
            if (gadget)
            {
                gadget.Count++;
                GagdetInventory.Instance.selectedItem.Set();
            }
            else
            {
                PlayerMoveController.Instance.healthBar.hb.healthRef.Heal(5);
                PlayerMoveController.Instance.healthBar.UpdateHP();
            }
            // A health pickup has no gadget name, so it is labelled MEALWORM.
            var str = gadget == null ? "MEALWORM": gadget.gadgetNameShort;
            notif?.Play(str);
            Destroy(gameObject);
        }
    }

    public void OnDestroy()
    {
        if (audioSource)
        {
            audioSource.Play();
        }
    }
}
