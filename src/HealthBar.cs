/*
 * Two-layer health bar: on every hit hp1 snaps to the new health ratio, while hp2 tweens there
 * after a one-second delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HealthBar : MonoBehaviour
{
    public Hurtbox hb;
    public Image hp1;
    public Image hp2;

    private void Start()
    {
        hb.onHitEvents.AddListener(UpdateHP);
    }

    public void UpdateHP()
    {
        hp1.fillAmount = hb.healthRef.Ratio();
        hp2.DOKill();
        hp2.DOFillAmount(hb.healthRef.Ratio(), 0.5f).SetDelay(1);
    }
}
