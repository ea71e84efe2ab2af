/*
 * Shows the keycard an enemy carries. SetKeyCard switches the mesh, pickup collider and trail on
 * or off together, then tints the mesh and trail to the card's colour. Awake applies the inspector
 * value so the visuals match from the start, and KeycardGrabber blanks an enemy by passing NONE.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyKeycard : MonoBehaviour
{
    public List<Keycard> restrictedCards;
    public Material red, green, blue;
    public MeshRenderer mesh;
    public Collider col;
    public TrailRenderer lr;

    public Keycard setCard;

    public Keycard SetCard => setCard;

    private void Awake()
    {
        SetKeyCard(setCard);
    }

    public void SetKeyCard(Keycard kc)
    {
        mesh.gameObject.SetActive(kc != Keycard.NONE);
        col.enabled = kc != Keycard.NONE;
        lr.enabled = kc != Keycard.NONE;

        // Clearing drops old trail points, so a trail that is enabled again does not streak from
        // where it used to be.
        lr.Clear();

        setCard = kc;

        switch (kc)
        {
            // NONE leaves the last material in place, but the mesh is hidden anyway.
            case Keycard.NONE:
                break;
            case Keycard.RED:
                mesh.material = red;
                lr.startColor = lr.endColor = Color.red;
                break;
            case Keycard.GREEN:
                mesh.material = green;
                lr.startColor = lr.endColor = Color.green;
                break;
            case Keycard.BLUE:
                mesh.material = blue;
                lr.startColor = lr.endColor = Color.blue;
                break;
            default:
                break;
        }
    }
}
