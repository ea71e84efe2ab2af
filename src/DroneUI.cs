/*
 * A singleton panel for the drone view: Awake registers the instance and hides it, and Show
 * switches it on or off.
 */
using UnityEngine;
using UnityEngine.UI;
public class DroneUI : MonoBehaviour
{
    public static DroneUI Instance;
    public DroneCam cam;
    public Image batteryBar;


    private void Awake()
    {
        Instance = this;
        Show(false);
    }

    public void Show(bool val, DroneCam cam = null)
    {
        gameObject.SetActive(val);
        cam = null;
    }
}
