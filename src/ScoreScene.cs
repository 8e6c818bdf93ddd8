/*
 * Result-screen logic. ScoreSceneOn shows the best score and this round's coins, doubled when the
 * player's coin-doubler flag is set. It offers the same amount as the ad reward, then counts the
 * displayed score up from 0 to the round's score. AddADCoin pays that stored reward. GoldSprite
 * only holds image and sprite references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoldSprite : MonoBehaviour
{
    public Image img;
    public Sprite gold;
    public Sprite x2Gold;
}

public class ScoreScene : MonoBehaviour
{
    [SerializeField]
    private GameObject[] downButtons;

    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text bestScoreText;

    [SerializeField]
    private Text getCoinAdsText;

    [SerializeField]
    private Text getCoinAdsBalloonText;
    [SerializeField]
    private Text thisRoundGetCoinText;



    /// <summary>
    /// Set by ScoreSceneOn, so AddADCoin pays 0 if the screen was never opened.
    /// </summary>
    public int showADSGetCoin = 0;
    public void AddADCoin()
    {
        AudioManager.Instance.PlaySFX("ui_getcoin");


        PlayerInfo.Instance.AddCoin(showADSGetCoin, false);
    }

    /// <summary>
    /// 스코어 화면이 열릴 때 (UIManager.ScoreSceneDirection): 최고 점수, 이번 판 코인, 광고 보상 코인 표시 후 점수 연출
    /// </summary>
    public void ScoreSceneOn()
    {
        int getCoin = GameManager.Instance.gameGetCoin;
        if (PlayerInfo.Instance.myData.isCoinX2)
        {
            getCoin *= 2;
        }
        bestScoreText.text = PlayerInfo.Instance.myData.bestScore + "M";
        thisRoundGetCoinText.text = getCoin.ToString();

        // 광고를 보면 이번 판 코인만큼
        showADSGetCoin = getCoin;
        getCoinAdsText.text = showADSGetCoin.ToString();
        getCoinAdsBalloonText.text = "+" + showADSGetCoin;

        StartCoroutine(ScoreDirection());
    }

    private IEnumerator ScoreDirection()
    {
        int startScore = 0;
        int targetScore = GameManager.Instance.score;

        float totalTime = 0f;
        float duration = 1.3f;

        while (true)
        {
            totalTime += Time.deltaTime;
            // The ratio passes 1 on the last frame and Mathf.Lerp clamps it, so the final text is
            // exactly the target; with a target of 500, the text shows 250M at 0.65 s and 500M at
            // the end.
            float ratio = totalTime / duration;

            int directionScore = (int)Mathf.Lerp(startScore, targetScore, ratio);

            scoreText.text = directionScore.ToString() + "M";

            if (ratio >= 1f)
            {
                break;
            }

            yield return null;
        }
    }
}
