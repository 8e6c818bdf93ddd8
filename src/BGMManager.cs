using UnityEngine;

/// <summary>
/// 배경음 제어. 음악은 AudioManager의 bgmSource에 있으니 그것을 쓴다.
/// </summary>
public class BGMManager
{
    private static BGMManager sInstance = null;
    public static BGMManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new BGMManager();
            }
            return sInstance;
        }
    }

    // PauseBGM으로 멈춘 소스 (UnPauseBGM으로 다시 틀 수 있는지)
    private AudioSource pausedSource = null;

    public float masterVolume
    {
        get { return AudioManager.Instance.bgmSource.volume; }
        set { AudioManager.Instance.bgmSource.volume = value; }
    }

    public void PlayBGM(string name)
    {
        pausedSource = null;
        AudioManager.Instance.PlayBGM(name);
    }

    public void PauseBGM()
    {
        AudioSource bgm = AudioManager.Instance.bgmSource;
        if (bgm.isPlaying)
        {
            bgm.Pause();
            pausedSource = bgm;
        }
    }

    /// <summary>
    /// 멈춰 둔 배경음이 있고 음악이 켜져 있으면 다시 틀고 true, 아니면 false.
    /// </summary>
    public bool UnPauseBGM()
    {
        AudioSource bgm = AudioManager.Instance.bgmSource;
        if (pausedSource == null || !PlayerInfo.Instance.myData.isMusicOn)
        {
            return false;
        }
        pausedSource = null;
        bgm.UnPause();
        return true;
    }
}
