/*
 * Collects keycards from nearby enemies. Trigger enter and exit keep toTake as the list of
 * in-range enemies carrying a card, and the grab prompt shows while that list is not empty.
 * Pressing E takes every listed card at once. Disabling the component switches off the collider
 * and forgets all candidates.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeycardGrabber : MonoBehaviour
{
    public List<EnemyKeycard> toTake = new List<EnemyKeycard>();
    public GameObject grabUI;
    public PlayerMoveController pcm;
    public Collider col;

    private void OnEnable()
    {
        UpdateUI();
        col.enabled = true;
    }

    private void OnDisable()
    {
        col.enabled = false;
        toTake.Clear();
        UpdateUI();
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger messages still reach a disabled component, so the check is needed here.
        if (!this.enabled) return;

        if (other.gameObject.TryGetComponent(out EnemyKeycard pkey))
        {
            // Enemies already stripped of their card are never listed, so the prompt does not
            // appear for them.
            if (pkey.SetCard == Keycard.NONE) return;

            if (!toTake.Contains(pkey))
            {
                toTake.Add(pkey);
                UpdateUI();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!this.enabled) return;

        if (other.gameObject.TryGetComponent(out EnemyKeycard pkey))
        {
            if (toTake.Contains(pkey))
            {
                toTake.Remove(pkey);
                UpdateUI();
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            TryTake();
        }
    }

    public void TryTake()
    {
        if (toTake.Count > 0)
        {
            pcm.anim.SetTrigger("grab");
        }
        // Each listed enemy gives its card to the player and is set to NONE, which hides its mesh,
        // collider and trail.
        foreach (var tTake in toTake)
        {
            pcm.AddKeyCard(tTake.SetCard);

            tTake.SetKeyCard(Keycard.NONE);
        }
        toTake.Clear();
        UpdateUI();
    }

    public void UpdateUI()
    {
        grabUI.gameObject.SetActive(toTake.Count > 0);
    }
}
