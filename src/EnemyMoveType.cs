using UnityEngine;

/// <summary>
/// Base guard state. Init leaves it disabled and only SetMoveType enters it, so only the current
/// state's Update runs.
/// </summary>
public class EnemyMoveType : MonoBehaviour
{
    [HideInInspector]
    public EnemyController enemyController;

    public virtual void Init(EnemyController e)
    {
        enemyController = e;
        enabled = false;
    }
    public virtual void Enter()
    {
        enabled = true;
    }
    public virtual void Exit()
    {
        enabled = false;
    }
    public virtual void Update()
    {
    }
}
