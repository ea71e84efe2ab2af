/*
 * When the player enters the trigger, plays the assigned Animation and destroys objectToDestroy.
 * Start and Update are empty.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
    public Animation playedAnimation;
    public GameObject objectToDestroy;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playedAnimation.Play();
            Destroy(objectToDestroy);
        }
    }
}
