/// <summary>
/// Guard state that runs at the player's position every frame.
/// </summary>
public class Chase : EnemyMoveType
{
    public override void Update()
    {
        base.Update();

        enemyController.movement.MoveTo(PlayerMoveController.Instance.transform.position);
    }
}
