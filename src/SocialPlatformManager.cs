/*
 * Connects the game to Google Play Games: it activates the platform, signs the player in at start,
 * reports the high score and achievement progress, and opens the built-in achievement and
 * leaderboard screens. Awake keeps the first instance across scenes and destroys later copies, and
 * Instance returns only that Awake-set object, so it is null until one exists in a scene. Every
 * report and screen call checks Social.localUser.authenticated first; reports are dropped when the
 * player is signed out, while the screen calls start a sign-in instead.
 */
using System.Text;
using System;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialPlatformManager : MonoBehaviour
{
    #region Global Score LeaderBoard
    public const string HIGH_SCORE_LEADER_BOARD = "YOUR_LEADERBOARD_ID";
    #endregion

    #region #Instance                                               
    private static SocialPlatformManager sInstance = null;
    public static SocialPlatformManager Instance
    {
        get
        {
            return sInstance;
        }

        private set
        {
        }
    }
    #endregion

    #region #Google Play Games                                                 
    private static Action<bool> OnAuthenticated_LoginHandler;
    private static Action<bool> OnAchievementsReported_Handler;
    private static Action<bool> OnScoreReported_Handler;

    private StringBuilder sb = new StringBuilder();
    #endregion

    #region #2. Manager Start Update Destroy 함수들                                               
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
    // Use this for initialization
    void Start()
    {
        // PlayGames Client Customize Setting!
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
        // Activate makes Play Games the Social.Active platform, so it must come before the
        // Social.localUser calls below.
        PlayGamesPlatform.Activate();

        if (Social.localUser.authenticated == false)
        {
            // LocalUser Authenticate Start 
            Social.localUser.Authenticate((bool success) =>
                {
                    // The result is only logged, with no retry, so a failed sign-in leaves later
                    // reports skipped until a sign-in succeeds.
                    if (success) 
                        Debug.Log("GPGS Login yesyes");
                    else
                        Debug.Log("GPGS Login nonono");
                });
        }
    }

    // 자동 로그인할때 결과값이 통과되는 함수
    private void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success"+ success);
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }
    #endregion

    #region #4. 점수 리포트                                        

    public void ScoreReport()
    {
        // Reads the current score straight from GameManager and reports it with no decimal
        // scaling.
        LeaderBoardReport(GameManager.Instance.score);
    }

    /// <summary>
    /// Multiplies the score by 10 to the power of decimals, e.g. score 123 with decimals 2 is
    /// reported as 12300; the multiplication is done in int before widening to long.
    /// </summary>
    public void LeaderBoardReport(int score, int decimals = 0)
    {
        int power = 1;
        // A zero or negative decimals leaves power at 1.
        for(int i = 0; i < decimals; i++)
        {
            power *= 10;
        }

        Debug.Log("LeaderBoard Report Score: " + score);
        // Only the global high score board is reported; scores are sent unchanged when decimals is
        // 0.
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, score * power);
    }

    //  Leader Board에 등록하기.                     
    public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        // indicates if the local user is authenticated to any player services service on the platform
        if (Social.localUser.authenticated)
        {
            // Runs asynchronously; the callback only logs, so callers get no result back.
            PlayGamesPlatform.Instance.ReportScore(score, leaderboardID,
                (bool success) => 
                { 
                    if (success)
                    {
                        Debug.Log("****GoogleplayService Leaderboard Report Success****");
                    }
                    else
                    {
                        Debug.Log("****GoogleplayService Leaderboard Report Failed****");
                    }
                });
        }
    }
    /// <summary>
    /// Progress goes to Play Games unchanged and the callback ignores the outcome; nothing is sent
    /// while signed out.
    /// </summary>
    public void ReportAchievementProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, (bool success) =>
            {
            });
        }
    }


    void HandleAchieVEmentReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchieVEmentReported Success" + success);
        }
        else
        {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success);
        }
    }

    void HandleProgressReported(bool success)
    {

    }
    #endregion

    #region #6. Game Center                    업적보여주기 
    public void ShowAchieVEments()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // Only signs in; the achievements screen is not opened afterwards, so the player must
            // tap again.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // As with achievements, a successful sign-in here does not open the leaderboard.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
    #endregion
}
