/*
 * A base for deployed gadgets: subclasses override Launch, and Start calls it when launchOnAwake
 * is true.
 */
using UnityEngine;

public class GadgetObject : MonoBehaviour
{
    bool launchOnAwake;

    private void Start()
    {
        if (launchOnAwake) Launch();
    }

    public virtual void Launch() { }
}
