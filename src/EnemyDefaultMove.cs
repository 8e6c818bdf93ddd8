/// <summary>
/// Adds nothing to EnemyMove, so it behaves exactly as its base class.
/// </summary>
public class EnemyDefaultMove : EnemyMove
{

}
