using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    [Header("Common")]
    public CameraFollowTarget cameraFollow;
    public Transform cameraTrans;
    public Submarine player;
    public EnemySpawnManager enemySpawnManager;

    public static GameManager Instance { get; private set; }


    [Header("InGame")]
    public bool isPaused = false;
    public bool isGameStart = false;

    // 점수
    public int score;
    public int gameGetCoin; // 게임 중 획득한 화폐

    // 카메라 위치 변경시에만 갱신되도록 (이전 카메라 위치 기억)
    float prevCameraPosY = -99f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // 처음에는 꺼져 있다가 게임 스타트 버튼 누르면 켜진다. 
        player.gameObject.SetActive(false);
    }

    public void ShakeCamera()
    {
        // 카메라 쉐이킹
        if (cameraTrans)
        {
            // Kills the running shake without completing it, so its reset callback does not run.
            // The new shake's OnComplete restores identity rotation.
            cameraTrans.DOKill(false);
            cameraTrans.DOShakeRotation(0.4f, 0.8f, 100, 90f)
                .OnComplete(() => cameraTrans.rotation = Quaternion.identity);
        }
    }

    // 스타트 버튼 누르면 불러짐
    public void GameStart()
    {
        player.gameObject.SetActive(true);

        Reset();

        cameraTrans.position = new Vector3(0f, 0f, -10f);
        enemySpawnManager.SpawnStart();

        score = 0;
        gameGetCoin = 0;
        isGameStart = true;
    }

    // 게임 오버시 호출
    public void GameOver()
    {
        enemySpawnManager.GameOver();

        PlayerInfo.Instance.ScoreSave(); // 점수 저장
        // 소셜 플랫폼에 점수 리포트
        SocialPlatformManager.Instance.ScoreReport();

        isGameStart = false;
    }

    // 초기화
    public void Reset()
    {
        // 대상에 대한 position 초기화까지 필요함
        cameraFollow.Reset();
        cameraTrans.position = new Vector3(0f, 0f, -10f);
        player.transform.position = new Vector3(0f, 1f, 0f);
        player.Reset();
    }

    void FixedUpdate()
    {
        if (isGameStart == false)
            return;

        // score 갱신
        float cameraPosY = cameraTrans.position.y;

        // 카메라 위치가 바뀌었을 때만 점수 갱신 (카메라 높이 * 10)
        if (cameraPosY > 0 && prevCameraPosY != cameraPosY)
        {
            score = (int)(cameraPosY * 10f);
            prevCameraPosY = cameraPosY;
        }

    }

    // true pause, false resume
    public bool GamePause()
    {
        if (isPaused == false)
            Time.timeScale = 0f;
        else
            Time.timeScale = 1f;

        isPaused = !isPaused;

        return isPaused;
    }
}
