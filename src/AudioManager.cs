/*
 * Plays background music and sound effects through one looping music AudioSource and two effect
 * AudioSources, all kept as children of a single object that survives scene loads. Clips are
 * loaded from Resources on first request, or up front in LoadSound, and cached by name with their
 * volume. Effects also carry a priority that picks which effect source plays them. The Instance
 * getter builds the object hierarchy when none exists, and Awake then finds or recreates the three
 * named children, so both entry points end with the same setup. The sfxOff and bgmOff flags gate
 * playback, and the music flag is checked only after the clip is assigned so the music can be
 * resumed later.
 */
using UnityEngine;
using System.Collections.Generic;

// Audio 사운드 클립 담는 데이터 클래스
public class Audio
{
    public AudioClip clip;
    public float volume;
    /// <summary>
    /// Only effects read this priority: 1 routes a clip to sfxSource, and 2, the default, routes it
    /// to sfxSource2.
    /// </summary>
    public int priority = 2;
}

// 1. sfx ..... 2개
// 2. bgm .... 1개
public class AudioManager : MonoBehaviour
{
    // 효과음 On/Off
    public bool sfxOff = false;
    // 배경음 On/Off
    public bool bgmOff = false;

    // 싱글톤
    static AudioManager sInstance = null;
    // sfx 오디오 하나
    public AudioSource sfxSource;
    /// <summary>
    /// Awake sets this source's AudioSource.priority to 128, against 10 for sfxSource and 0 for the
    /// music. In Unity a lower number is more important, so when too many sources play this is the
    /// one Unity drops first.
    /// </summary>
    public AudioSource sfxSource2;
    // bgm 오디오 하나
    public AudioSource bgmSource;

    // 효과음 캐싱한 리스트
    Dictionary<string, Audio> sfxMap;
    // 배경음 캐싱한 리스트
    Dictionary<string, Audio> bgmMap;

    /// <summary>
    /// The getter never assigns sInstance itself. AddComponent runs the new component's Awake at
    /// once, which stores the instance and finds the three children by name, so it reuses the
    /// sources created here.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            // sInstance가 아직 초기화되지 않았으면 게임 오브젝트를 생성한다.
            if (sInstance == null)
            {
                // 1. 부모 게임오브젝트 
                GameObject parent = new GameObject("_AudioMananger");
                // 2. 자식게임오브젝트 (sfx, bgm)
                GameObject sfx = new GameObject("_SFXSource");
                GameObject sfx2 = new GameObject("_SFXSource2");
                GameObject bgm = new GameObject("_BGMSource");
                // 3. 계층 형태로 만든다.
                sfx.transform.SetParent(parent.transform);
                sfx2.transform.SetParent(parent.transform);
                bgm.transform.SetParent(parent.transform);
                
                // 4. 게임 오브젝트에 AudioSource 컴퍼넌트 추가
                AudioSource sfxSource = sfx.AddComponent<AudioSource>();
                AudioSource sfxSource2 = sfx2.AddComponent<AudioSource>();
                AudioSource bgmSource = bgm.AddComponent<AudioSource>();

                sfxSource.playOnAwake = false;
                sfxSource2.playOnAwake = false;
                bgmSource.playOnAwake = false;
                // bgm 반복을 하도록 
                bgmSource.loop = true;
                // 5. 부모 게임오브젝트에 AudioManager를 부착한다. 
                parent.AddComponent<AudioManager>();
            }
            return sInstance;
        }
    }

    void Awake()
    {
        // Instance -> singleton pattern 
        if (sInstance == null)
        {
            // Only the first manager becomes the instance and survives scene loads. A later one
            // still runs the rest of Awake, but Instance does not return it.
            sInstance = this;
            // 씬 전환시 파괴 안됨
            DontDestroyOnLoad(gameObject);
        }

        // The children are looked up by exact name, so these names must match the ones the
        // Instance getter creates. A manager placed in a scene without them gets fresh children
        // created below.
        Transform sfxTrans = transform.Find("_SFXSource");
        Transform sfxTrans2 = transform.Find("_SFXSource2");
        Transform bgmTrans = transform.Find("_BGMSource");

        // null 체크를 해서 null 이라면 새로 AudioSource 생성 
        if (sfxTrans == null)
        {
            GameObject sfx = new GameObject("_SFXSource");
            sfx.transform.SetParent(this.transform);
            sfxSource = sfx.AddComponent<AudioSource>();
            sfxSource.playOnAwake = false;
        }
        else
        {
            sfxSource = sfxTrans.GetComponent<AudioSource>();
            sfxSource.playOnAwake = false;
        }

        if (sfxTrans2 == null)
        {
            GameObject sfx2 = new GameObject("_SFXSource2");
            sfx2.transform.SetParent(this.transform);
            sfxSource2 = sfx2.AddComponent<AudioSource>();
            sfxSource2.playOnAwake = false;
        }
        else
        {
            sfxSource2 = sfxTrans2.GetComponent<AudioSource>();
            sfxSource2.playOnAwake = false;
        }

        if (bgmTrans == null)
        {
            GameObject bgm = new GameObject("_BGMSource");
            bgm.transform.SetParent(this.transform);
            bgmSource = bgm.AddComponent<AudioSource>();
            bgmSource.playOnAwake = false;
            bgmSource.loop = true;
        }
        else
        {
            bgmSource = bgmTrans.GetComponent<AudioSource>();
            bgmSource.playOnAwake = false;
            bgmSource.loop = true;
        }

        sfxSource2.priority = 128;
        sfxSource.priority = 10;
        bgmSource.priority = 0;

        // 초기화 
        sfxMap = new Dictionary<string, Audio>();
        bgmMap = new Dictionary<string, Audio>();

        // Runs after both maps exist, since ReadySFX adds to sfxMap.
        LoadSound();
    }

    // 배경음 사운드 파일 로드해서 캐싱을 함 (캐싱 : 미리 보관함) 
    public bool ReadyBGM(string name, float volume = 1f)
    {
        // 현재 게임오브젝트 bgmMap에 없으면 
        if (!bgmMap.ContainsKey(name))
        {
            // Resources 폴더에 있는 사운드 클립을 filename으로 매칭해서 파일 로드
            AudioClip clip = Resources.Load<AudioClip>("Sound/BGM/" + name);
            // 로드 한 파일이 null 이 아니면
            if (clip != null)
            {
                // 새로(동적)생성
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;

                // The method returns false both when the name is already cached and when no clip
                // exists at Resources path Sound/BGM/name, so callers check the map first. A
                // repeat call with another volume leaves the cached volume unchanged.
                bgmMap.Add(name, audio);
                return true;
            }
        }
        return false;
    }

    // 효과음 사운드 파일 로드해서 캐싱을 함 (캐싱 : 미리 보관함) 
    public bool ReadySFX(string name, float volume = 1f, int priority = 2)
    {
        // 현재 게임오브젝트 sfxMap에 없으면 
        if (!sfxMap.ContainsKey(name))
        {
            // Resources 폴더에 있는 사운드 클립을 filename으로 매칭해서 파일 로드
            AudioClip clip = Resources.Load<AudioClip>("Sound/SFX/" + name);
            // 로드 한 파일이 null 이 아니면
            if (clip != null)
            {
                // 새로(동적)생성
                Audio audio = new Audio();
                audio.clip = clip;
                audio.volume = volume;
                // A priority other than 1 or 2 is stored as given, but PlaySFX then plays the clip
                // on neither source.
                audio.priority = priority;

                // For example, ReadySFX("enemy_die", 0.4f) caches volume 0.4 with priority 2, so
                // PlaySFX("enemy_die") plays it on sfxSource2 at 0.4.
                sfxMap.Add(name, audio);

                return true;
            }
        }
        return false;
    }

    public void PlayBGM(string name)
    {
        // 현재 게임오브젝트 bgmMap에 없으면 
        if (!bgmMap.ContainsKey(name))
        {
            // 먼저 로드
            if (ReadyBGM(name))
            {
                // bgmSource에 bgmMap에 있는 clip 과 volume을 적용
                bgmSource.clip = bgmMap[name].clip;
                // If the clip cannot be loaded, the method returns before touching bgmSource and
                // leaves any current music as it was.
                bgmSource.volume = bgmMap[name].volume;
            }
            else
            {
                return;
            }
        }
        // 현재 게임오브젝트 bgmMap에 있을때   
        else
        {
            // bgmSource에 bgmMap에 있는 clip 과 volume을 적용
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = bgmMap[name].volume;
        }

        // The clip and volume are set even while music is off, so BGMStart can later play this
        // clip.
        if (bgmOff == true)
            return;

        bgmSource.Play();
    }

    /// <summary>
    /// Same flow as PlayBGM(name), but the given volume goes only to bgmSource; the cached volume
    /// stays as it was loaded.
    /// </summary>
    public void PlayBGM(string name, float volume)
    {
        // 현재 게임오브젝트 bgmMap에 없으면 
        if (!bgmMap.ContainsKey(name))
        {
            // 먼저 로드
            if (ReadyBGM(name))
            {
                // bgmSource에 bgmMap에 있는 clip 과 지정한 volume을 적용
                bgmSource.clip = bgmMap[name].clip;
                bgmSource.volume = volume;
            }
            else
            {
                return;
            }
        }
        // 현재 게임오브젝트 bgmMap에 있을때   
        else
        {
            // bgmSource에 bgmMap에 있는 clip 과 지정한 volume을 적용
            bgmSource.clip = bgmMap[name].clip;
            bgmSource.volume = volume;
        }

        if (bgmOff == true)
            return;

        bgmSource.Play();
    }

    public void PlaySFX(string name)
    {
        // Effects are dropped, not queued, while sfxOff is set. Nothing is stored to replay when
        // SFXStart clears the flag.
        if (sfxOff == true)
            return;

        if (!sfxMap.ContainsKey(name))
        {
            if (ReadySFX(name))
            {
                // PlayOneShot lets clips overlap on the same source, so repeated effects do not
                // cut each other off.
                switch (sfxMap[name].priority)
                {
                    case 1:
                        sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                    case 2:
                        sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                        break;
                }
            }
        }
        else
        {
            switch (sfxMap[name].priority)
            {
                case 1:
                    sfxSource.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
                case 2:
                    sfxSource2.PlayOneShot(sfxMap[name].clip, sfxMap[name].volume);
                    break;
            }
        }
    }

    public void PauseBGM()
    {
        if (bgmOff == true)
            return;

        // Pause keeps the playback position for UnPauseBGM. Both methods do nothing while bgmOff
        // is set.
        if (bgmSource.isPlaying)
        {
            bgmSource.Pause();
        }
    }

    public void UnPauseBGM()
    {
        if (bgmOff == true)
            return;

        if (!bgmSource.isPlaying)
        {
            bgmSource.UnPause();
        }
    }

    public void StopBGM(string name)
    {
        if (bgmOff == true)
            return;

        if (bgmMap.ContainsKey(name))
        {
            // Stops the music only when the named clip is the one loaded and playing, so a caller
            // cannot stop music started under another name.
            if (bgmSource.clip == bgmMap[name].clip && bgmSource.isPlaying)
            {
                bgmSource.Stop();
            }
        }
    }

    public void StopBGM()
    {
        if (bgmOff == true)
            return;

        // Stops whatever music is playing without changing bgmOff, unlike BGMStop.
        if (bgmSource.isPlaying)
        {
            bgmSource.Stop();
        }
    }

    public void BGMStop()
    {
        // BGMStop also sets bgmOff, so later PlayBGM calls assign their clip but stay silent until
        // BGMStart.
        bgmSource.Stop();
        bgmOff = true;
    }

    public void SFXStop()
    {
        // Stops one-shots already playing on both effect sources, then blocks new ones until
        // SFXStart.
        sfxSource.Stop();
        sfxSource2.Stop();
        sfxOff = true;
    }

    public void BGMStart()
    {
        // Replays the last assigned clip from the start. With no clip yet, it only clears the
        // flag.
        if (bgmSource.clip != null)
        {
            bgmSource.Play();
        }

        bgmOff = false;
    }

    public void SFXStart()
    {
        sfxOff = false;
    }

    void LoadSound()
    {
        //SFX
        ReadySFX("cannon_barrier", 0.3f);
        // Preloads effects at their own volumes, all with the default priority 2. Names absent
        // from Resources/Sound/SFX just return false and stay uncached.
        ReadySFX("cannon_rush", 0.8f);
        ReadySFX("cannon_lightning", 1f);
        ReadySFX("cannon_splash_explo", 0.6f);
        ReadySFX("cannon_shield_core", 0.7f);
        ReadySFX("enemy_boss_die_s", 1f);
        ReadySFX("enemy_boss_die_e", 1f);
        ReadySFX("enemy_die", 0.4f);
        ReadySFX("enemy_explosion_explo", 1f);
        ReadySFX("enemy_gameover", 1f);
        ReadySFX("enemy_hit", 1f);
        ReadySFX("item_get", 0.8f);
        ReadySFX("plane_gameover", 1f);
        ReadySFX("plane_change", 1f);
        ReadySFX("plane_hit", 1f);
        ReadySFX("ui_btn_play", 1f);
        ReadySFX("ui_buy", 1f);
        ReadySFX("ui_equip", 1f);
        ReadySFX("ui_getcoin", 1f);
        ReadySFX("ui_inapp_purchase", 1f);
        ReadySFX("ui_upgrade", 1f);
    }

    public static void PlayButtonClick()
    {
        // This name is not among those LoadSound preloads, so the first click loads it through
        // ReadySFX, and nothing plays if no such clip exists. Going through Instance also creates
        // the manager when none exists.
        AudioManager.Instance.PlaySFX("ui_btn_click");
    }
}
