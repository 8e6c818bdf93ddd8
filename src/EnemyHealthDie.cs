/// <summary>
/// The death check after a hit: at 0 HP the enemy dies, and a kill during a round is one coin.
/// </summary>
public partial class EnemyHealth
{
    // 한 번만 죽도록 (OnEnable에서 해제)
    bool isDie;

    void DieCheck()
    {
        if (myHp > 0 || isDie)
        {
            return;
        }
        isDie = true;

        // 게임 중 처치하면 코인 1개
        if (GameManager.Instance.isGameStart)
        {
            GameManager.Instance.gameGetCoin += 1;
        }
        Die();
    }
}
