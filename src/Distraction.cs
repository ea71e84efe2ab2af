using UnityEngine;

/// <summary>
/// Something a guard may investigate; a higher priority replaces a lower one.
/// </summary>
public class Distraction
{
    public enum DistractionType
    {
        INFO, SOUND
    }

    public int priority;
    public DistractionType type;
    public Vector3 position;

    public Distraction(int priority, DistractionType type, Vector3 position)
    {
        this.priority = priority;
        this.type = type;
        this.position = position;
    }
}
