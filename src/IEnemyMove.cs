/// <summary>
/// What an enemy's movement offers to Enemy: start, stop, and the per-spawn setting.
/// </summary>
public interface IEnemyMove
{
    void StartMove();
    void StopMove();
    void SpawnSetting();
}
