/*
 * Plays the game's sound effects and theme music through two AudioSource components on the same
 * object, with each kind switched on or off by a flag kept in the player's save game. Start binds
 * the first AudioSource to music and the second to effects, then starts or stops the theme from
 * the saved music flag. OnPlayOneShot maps an sfx_e value to one clip and fires it on the effects
 * source. OnMusic and OnSfx flip the saved flags and write the save game, and OnMusic also starts
 * or stops the theme at once.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
    public AudioClip    m_BallLost;
    public AudioClip    m_BallLostLast;
    public AudioClip    m_BallMagician;
    public AudioClip    m_BallToggle;
    public AudioClip    m_BallWall;
    public AudioClip    m_BrickMiss;
    public AudioClip    m_BrickHit;
    public AudioClip    m_GameOverLoose;
    public AudioClip    m_GameOverMedals;
    public AudioClip    m_GameOverScore;
    public AudioClip    m_GameOverWin;
    public AudioClip    m_GameStart;
    public AudioClip    m_GuiButton;
    public AudioClip    m_GuiError;
    public AudioClip    m_PoweUpBigShot;
    public AudioClip    m_PoweUpConvertShot;
    public AudioClip    m_PoweUpEasySpell;
    public AudioClip    m_PoweUpLargeBeam;
    public AudioClip    m_PoweUpNormalShot;
    public AudioClip    m_PoweUpPickup;
    public AudioClip    m_PoweUpShield;
    public AudioClip    m_PoweUpSlowDown;
    public AudioClip    m_PoweUpSuperBall;
    public AudioClip    m_PoweUpExtraLife;
	public AudioClip    m_MedalPickUp;

    /// <summary>
    /// Start overwrites both sources from the component order, so any value assigned here before
    /// Start is not kept.
    /// </summary>
    public AudioSource  m_AudioSourceThemeMusic;
    public AudioSource  m_AudioSourceSfx;
    
    // Manager sfx
    public void OnPlayOneShot(sfx_e sfx)
    {
        
        // The flag is read again on every call, so flipping it through OnSfx takes effect from the
        // next effect without any restart.
        if (!PlayerControls.control.GetSaveGame().m_SfxEnable)
        {
            return;
        }
        
        // Each case plays exactly one clip, and an sfx_e value without a case plays nothing.
        // PlayOneShot lets several effects overlap on the single effects source instead of cutting
        // each other off.
        switch (sfx)
        {
            case sfx_e.MedalPickUp:
            m_AudioSourceSfx.PlayOneShot(m_MedalPickUp);
            break;
            
            case sfx_e.PoweUpBigShot:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpBigShot);
            break;
            
            case sfx_e.PoweUpConvertShot:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpConvertShot);
            break;
            
            case sfx_e.PoweUpEasySpell:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpEasySpell);
            break;
            
            case sfx_e.PoweUpLargeBeam:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpLargeBeam);
            break;
            
            case sfx_e.PoweUpNormalShot:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpNormalShot);
            break;
            
            case sfx_e.PoweUpPickup:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpPickup);
            break;
            
            case sfx_e.PoweUpShield:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpShield);
            break;
            
            case sfx_e.PoweUpSlowDown:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpSlowDown);
            break;
            
            case sfx_e.PoweUpSuperBall:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpSuperBall);
            break;
            
            case sfx_e.BallLost:
            m_AudioSourceSfx.PlayOneShot(m_BallLost);
            break;
            
            // BallLostAll plays the clip held in m_BallLostLast, so the enum name and the field
            // name differ here.
            case sfx_e.BallLostAll:
            m_AudioSourceSfx.PlayOneShot(m_BallLostLast);
            break;
            
            case sfx_e.BallMagician:
            m_AudioSourceSfx.PlayOneShot(m_BallMagician);
            break;
            
            case sfx_e.BallToggle:
            m_AudioSourceSfx.PlayOneShot(m_BallToggle);
            break;
            
            case sfx_e.BallWall:
            m_AudioSourceSfx.PlayOneShot(m_BallWall);
            break;
            
            case sfx_e.BrickMiss:
            m_AudioSourceSfx.PlayOneShot(m_BrickMiss);
            break;
            
            case sfx_e.BrickHit:
            m_AudioSourceSfx.PlayOneShot(m_BrickHit);
            break;
            
            case sfx_e.GameOverLoose:
            m_AudioSourceSfx.PlayOneShot(m_GameOverLoose);
            break;
            
            case sfx_e.GameOverMedals:
            m_AudioSourceSfx.PlayOneShot(m_GameOverMedals);
            break;

            case sfx_e.GameOverScore:
            m_AudioSourceSfx.PlayOneShot(m_GameOverScore);
            break;

            case sfx_e.GameOverWin:
            m_AudioSourceSfx.PlayOneShot(m_GameOverWin);
            break;

            case sfx_e.GameStart:
            m_AudioSourceSfx.PlayOneShot(m_GameStart);
            break;

            case sfx_e.GuiButton:
            m_AudioSourceSfx.PlayOneShot(m_GuiButton);
            break;

            case sfx_e.GuiError:
            m_AudioSourceSfx.PlayOneShot(m_GuiError);
            break;

            case sfx_e.PoweUpExtraLife:
            m_AudioSourceSfx.PlayOneShot(m_PoweUpExtraLife);
            break;
        }
    }

    // Manager sounds
    public void OnMusic()
    {
        // The flag is flipped and saved first so the choice survives a restart, and playback then
        // follows the new value. For example, true becomes false, the save is written, and Stop is
        // called.
        PlayerControls.control.GetSaveGame().m_MusicThemeEnable = !PlayerControls.control.GetSaveGame().m_MusicThemeEnable;
		PlayerControls.control.WriteSaveGame();
        if (PlayerControls.control.GetSaveGame().m_MusicThemeEnable)
        {
            m_AudioSourceThemeMusic.Play();
        }
        else
        {
            m_AudioSourceThemeMusic.Stop();
        }
    }
    
    public void OnSfx()
    {
		// Only the flag and the save change here. Effects already playing keep going, and later
		// OnPlayOneShot calls return early while the flag is false.
		PlayerControls.control.GetSaveGame().m_SfxEnable = !PlayerControls.control.GetSaveGame().m_SfxEnable;
		PlayerControls.control.WriteSaveGame();
    }

    void Start()
    {
        // This relies on the object holding at least two AudioSource components in this order,
        // with index 0 for music and index 1 for effects. With fewer than two, reading index 1
        // throws.
        m_AudioSourceThemeMusic = GetComponents<AudioSource>()[0];
        m_AudioSourceSfx = GetComponents<AudioSource>()[1];
        
        // When the saved flag is false, the theme started here is stopped again by the else branch
        // below, so it ends up silent.
        m_AudioSourceThemeMusic.Play();
        if (PlayerControls.control.GetSaveGame().m_MusicThemeEnable)
        {
            m_AudioSourceThemeMusic.Play();
        }
        else
        {
            m_AudioSourceThemeMusic.Stop();
        }
    }
}
