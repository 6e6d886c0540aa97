/*
 * State is two fields, the chosen track m_bgm and the pause flag m_isBGMPaused. The Play, Pause
 * and Stop methods only rewrite them, and isMenuBGM reads them back. Reading instance with no live
 * copy builds a GameObject and adds this component, whose Awake registers it. A second copy, such
 * as one placed in a scene, destroys its own GameObject in Awake.
 */
using UnityEngine;

/// <summary>
/// The game's music and sound cues. Nothing is heard here: it keeps which background music is on
/// (menu or run) and whether it is paused, and the cues play nothing. The first use makes it, kept
/// across scene loads.
/// </summary>
public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// None means no track is chosen; StopBGM returns to it.
    /// </summary>
    private enum BGM
    {
        None,
        Menu,
        Game,
    }

    /// <summary>
    /// Set by the first copy's Awake or by the instance getter.
    /// </summary>
    private static MusicManager s_instance;

    public AudioClip[] BigWheelAudios;

    private BGM m_bgm = BGM.None;
    private bool m_isBGMPaused;

    public static MusicManager instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a new manager is
            // built once the old GameObject is gone.
            if (s_instance == null)
            {
                GameObject go = new GameObject("MusicManager");
                // On the new active GameObject, AddComponent runs Awake at once, which registers
                // this component and marks it DontDestroyOnLoad; this assignment stores the same
                // component.
                s_instance = go.AddComponent<MusicManager>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        // A copy that arrives while another is registered removes its own GameObject and returns
        // before it can register.
        if (s_instance != null && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool isMenuBGM()
    {
        // This is true only while the menu track is chosen and not paused; a paused menu track or
        // the run track gives false.
        return m_bgm == BGM.Menu && !m_isBGMPaused;
    }

    public void PlayMenuBGM()
    {
        m_bgm = BGM.Menu;
        m_isBGMPaused = false;
    }

    public void PlayBGM1()
    {
        m_bgm = BGM.Game;
        m_isBGMPaused = false;
    }

    public void PlayBGM()
    {
        // This only resumes: the chosen track is kept, so after StopBGM it stays None.
        m_isBGMPaused = false;
    }

    public void PauseBGM()
    {
        // m_bgm is left as it is, so PlayBGM resumes the same track.
        m_isBGMPaused = true;
    }

    public void StopBGM()
    {
        m_bgm = BGM.None;
        m_isBGMPaused = false;
    }

    public void Play(AudioClip clip)
    {
    }

    public void PlayBigWheelAudio(AudioClip clip)
    {
    }

    public void PlayerSound(MusicType type)
    {
    }

    public void PlaySlogen()
    {
    }

    public void PlayChangePage()
    {
    }

    public void PlayRoleGift()
    {
    }

    public void PlayPetGift()
    {
    }

    public void PlayGunGift()
    {
    }

    public void PlayUpgradeRole(int roleIndex)
    {
    }

    public void PlayUpgradeRoleMax(int roleIndex)
    {
    }

    public void PlayPetLock(int petItemId)
    {
    }

    public void PlayPetUnlock(int petItemId)
    {
    }

    public void PlayPetUpgrade(int petItemId)
    {
    }

    public void PlayGunLock(int gunItemId)
    {
    }

    public void PlayGunUnlock(int gunItemId)
    {
    }

    public void PlayGunUpgrade(int gunItemId)
    {
    }

    public void PlayEnemyEnterByIndex(int index)
    {
    }

    public void PlayCoin()
    {
    }

    public void PlayJump()
    {
    }

    public void PlaySlide()
    {
    }

    public void PlayShift()
    {
    }

    public void PlayDuck()
    {
    }

    public void PlayHurt()
    {
    }

    public void PlayDie()
    {
    }

    public void PlayResurrect()
    {
    }

    public void PlayEndTutorial()
    {
    }

    public void PlayerScrollLeft()
    {
    }

    public void PlayerScrollRight()
    {
    }

    public void PlayerScrollUp()
    {
    }

    public void PlayerScrollDown()
    {
    }
}
