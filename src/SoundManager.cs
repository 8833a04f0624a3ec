/*
 * Keeps one audio object alive across scenes and exposes static methods the rest of the game calls
 * to play sounds. Awake stores this object in the static instance fields, sets a 60 fps target and
 * runs InitAudio, which reads the per-user music and sound settings, enables or disables the bgm,
 * sfx and sfx2 child sources to match and loads every clip from Resources. The play and stop
 * methods return silently when no instance exists or the relevant source is disabled. Some clips
 * play through PlayClipAtPoint at the origin, others through sfxSrc, and the looping score and
 * glide sounds occupy sfxSrc and sfxSrc2. On disable it saves money, and on each level load it
 * sets the music volume.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// s_BGM stays false until InitAudio reads the saved setting.
    /// </summary>
    public static bool s_BGM = false;
    public static bool s_SFX;

    /// <summary>
    /// instanceObj is this object's transform; SetBGM, SetSFX and InitAudio find the bgm, sfx and
    /// sfx2 children through it.
    /// </summary>
    public static Transform instanceObj;
    public static SoundManager instance;

    public AudioSource bgmSrc;
    public AudioSource sfxSrc;
    public AudioSource sfxSrc2;

    // sfx consts
    private static AudioClip m_buttonSfx;
    private static AudioClip m_collectSfx;
    private static AudioClip m_jumpSfx;
    private static AudioClip m_jump2Sfx;
    private static AudioClip m_deadSfx;
    private static AudioClip m_countDownSfx;
    private static AudioClip m_notificationSfx;
    private static AudioClip m_dashSfx;

    private static AudioClip m_best;
    private static AudioClip m_score;
    private static AudioClip m_glide;

    /// <summary>
    /// PlayClipAtPoint plays on a temporary source at the origin, so the clip is heard even while
    /// sfxSrc loops the score sound; sfxSrc's enabled flag serves only as the sound-on switch.
    /// </summary>
    public static void PlayButtonSfx()
    {
        if (instance == null)
            return;

        // The source's enabled flag, set by InitAudio or SetSFX, decides whether effects play, not
        // s_SFX directly.
        if (!instance.sfxSrc.enabled)
            return;

        AudioSource.PlayClipAtPoint(m_buttonSfx, Vector3.zero);
    }

    public static void PlayCollectMoneySfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        AudioSource.PlayClipAtPoint(m_collectSfx, Vector3.zero);
    }

    /// <summary>
    /// PlayOneShot goes through sfxSrc itself, so the jump mixes with whatever that source is
    /// already playing.
    /// </summary>
    public static void PlayJumpSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        instance.sfxSrc.PlayOneShot(m_jumpSfx);
    }
    
    public static void PlayJump2Sfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        instance.sfxSrc.PlayOneShot(m_jump2Sfx);
    }

    public static void PlayDeadSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        AudioSource.PlayClipAtPoint(m_deadSfx, Vector3.zero);
    }

    public static void PlayCountDownSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        AudioSource.PlayClipAtPoint(m_countDownSfx, Vector3.zero);
    }

    public static void PlayNotificationSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        AudioSource.PlayClipAtPoint(m_notificationSfx, Vector3.zero);
    }

    public static void PlayDashSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        instance.sfxSrc.PlayOneShot(m_dashSfx);
    }

    /// <summary>
    /// Loads the score clip into sfxSrc and loops it, replacing any clip already there until
    /// StopScoreSfx ends it.
    /// </summary>
    public static void PlayScoreSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        instance.sfxSrc.clip = m_score;
        instance.sfxSrc.loop = true;
        instance.sfxSrc.Play();
    }

    /// <summary>
    /// Turns looping off after each frame and waits until the current pass finishes, so the score
    /// sound ends at the end of a full play instead of being cut off; then it clears the clip and
    /// stops the source.
    /// </summary>
    static IEnumerator WaitToStopScoreSfx()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();


            instance.sfxSrc.loop = false;
            if (!instance.sfxSrc.isPlaying)
                break;
        }

        instance.sfxSrc.clip = null;
        instance.sfxSrc.Stop();
    }

    public static void StopScoreSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        // The coroutine runs on the instance because a static method has no MonoBehaviour of its
        // own to start it.
        instance.StartCoroutine(WaitToStopScoreSfx());
    }

    /// <summary>
    /// The glide loop uses sfxSrc2, so it can play alongside the score loop on sfxSrc, and it
    /// checks sfxSrc2's own enabled flag.
    /// </summary>
    public static void PlayGlideSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc2.enabled)
            return;

        instance.sfxSrc2.clip = m_glide;
            instance.sfxSrc2.loop = true;
            instance.sfxSrc2.Play();
   }

    public static void StopGlideSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc2.enabled)
            return;

        instance.sfxSrc2.clip = null;
        instance.sfxSrc2.loop = false;
        instance.sfxSrc2.Stop();
    }

    public static void PlayBestSfx()
    {
        if (instance == null)
            return;

        if (!instance.sfxSrc.enabled)
            return;

        AudioSource.PlayClipAtPoint(m_best, Vector3.zero);
    }

    /// <summary>
    /// Saves the choice as 1 or 0 under the per-user BGM key that OptionsManager and InitAudio read
    /// back; turning music on enables the bgm source and starts it playing.
    /// </summary>
    public static void SetBGM(bool p_isOn)
    {
        s_BGM = p_isOn;

        PlayerPrefs.SetInt(Kongregate.username + "_BGM_ON", p_isOn?1:0);
        PlayerPrefs.Save();

        instanceObj.FindChild("bgm").audio.enabled = s_BGM;
        if (s_BGM == true)
            instanceObj.FindChild("bgm").audio.Play();
    }
    
    /// <summary>
    /// Both effect sources are enabled or disabled together under the per-user SFX key, and Play is
    /// called only on the sfx source.
    /// </summary>
    public static void SetSFX(bool p_isOn)
    {
        s_SFX = p_isOn;

        PlayerPrefs.SetInt(Kongregate.username + "_SFX_ON", p_isOn?1:0);
        PlayerPrefs.Save();

        instanceObj.FindChild("sfx").audio.enabled = s_SFX;
        instanceObj.FindChild("sfx2").audio.enabled = s_SFX;
        if (s_SFX == true)
            instanceObj.FindChild("sfx").audio.Play();
    }
    
    void SetFps()
    {
        Application.targetFrameRate = 60;
    }

    void InitAudio()
    {
        // Only a stored 1 counts as on; a missing key defaults to 1, so new users start with music
        // and sound on.
        s_BGM = PlayerPrefs.GetInt(Kongregate.username + "_BGM_ON", 1) == 1;
        s_SFX = PlayerPrefs.GetInt(Kongregate.username + "_SFX_ON", 1) == 1;

        bgmSrc = instanceObj.FindChild("bgm").audio;
        sfxSrc = instanceObj.FindChild("sfx").audio;
        sfxSrc2 = instanceObj.FindChild("sfx2").audio;

        bgmSrc.enabled = s_BGM;
        sfxSrc.enabled = s_SFX;
        sfxSrc2.enabled = s_SFX;

        if (s_BGM == true)
            bgmSrc.Play();

        m_buttonSfx = Resources.Load("audio/sfx/button") as AudioClip;
        m_collectSfx = Resources.Load("audio/sfx/collect") as AudioClip;
        m_jumpSfx = Resources.Load("audio/sfx/jump") as AudioClip;
        m_jump2Sfx = Resources.Load("audio/sfx/djump") as AudioClip;
        m_deadSfx = Resources.Load("audio/sfx/dead") as AudioClip;
        m_countDownSfx = Resources.Load("audio/sfx/countdown") as AudioClip;
        m_notificationSfx = Resources.Load("audio/sfx/levelup") as AudioClip;
        m_dashSfx = Resources.Load("audio/sfx/dash") as AudioClip;

        // m_best shares the levelup clip with notifications, and m_score shares the collect clip.
        m_best = Resources.Load("audio/sfx/levelup") as AudioClip;
        m_score = Resources.Load("audio/sfx/collect") as AudioClip;
        m_glide = Resources.Load("audio/sfx/glide") as AudioClip;
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object, and so the music, alive across scene loads; the static
    /// fields are set before InitAudio because it reads instanceObj.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        instanceObj = this.transform;
        instance = this;

        CanBuyManager.Instance.InitProducts();

        SetFps();
        InitAudio();

        // The GameManager run counter is reset to zero each time this component wakes.
        GameManager.s_runTimes = 0;
    }

    /// <summary>
    /// Saves money whenever the component is disabled, which includes quitting or destruction;
    /// nothing is saved in the splash scene or when money is 0, and the value is stored as a
    /// string.
    /// </summary>
    void OnDisable()
    {
        if(Application.loadedLevelName == "splash")
            return;

        if (PlayerStats.s_money != 0)
        {
            PlayerPrefs.SetString(Kongregate.username + "_MONEY", PlayerStats.s_money + "");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Build index 4 gets full music volume and every other scene gets half; music is restarted
    /// only if it has stopped, so it carries on across scene changes.
    /// </summary>
    void OnLevelWasLoaded(int level) 
    {
        if (level == 4)
        {
            bgmSrc.volume = 1.0f;
        }
        else
            bgmSrc.volume = 0.5f;

        if(!bgmSrc.isPlaying)
            bgmSrc.Play();
    }
}
