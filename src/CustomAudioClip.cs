using UnityEngine;

/// <summary>
/// A sound asset; guards within range hear it as a distraction of the given priority.
/// </summary>
[CreateAssetMenu]
public class CustomAudioClip : ScriptableObject
{
    public AudioClip clip;
    public float volume = 1;
    public float range;
    public int priority;

    public AudioReference Play(Vector3 position)
    {
        return Play(position, range, priority);
    }

    public AudioReference Play(Vector3 position, float range)
    {
        return Play(position, range, priority);
    }

    /// <summary>
    /// A negative range reaches no guard.
    /// </summary>
    public AudioReference Play(Vector3 position, float range, int priority)
    {
        GameObject audioObject = new GameObject(name);
        audioObject.transform.position = position;
        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Destroy(audioObject, clip.length);

        foreach (EnemyController e in FindObjectsOfType<EnemyController>())
        {
            if (Vector3.Distance(e.transform.position, position) <= range)
                e.investigate.Detect(new Distraction(priority, Distraction.DistractionType.SOUND, position));
        }

        return new AudioReference(audioObject, source);
    }
}
