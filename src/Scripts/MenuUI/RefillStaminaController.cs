/*
 * Runs the stamina refill box, used in a level when m_GameManager is set and in the main menu when
 * m_MenuManager is set. While idle, Update draws each heart from the shared StaminaManager.
 * Tapping a heart spends XP and switches to Filling, where Fill animates over m_FillDuration along
 * m_FillingCurve. A heart that reaches full starts its tween, and OnTweenFinished grants the
 * stamina point. Exit stops all updates and grants the paid heart if its tween never completed.
 */
using UnityEngine;

public delegate void RefillCallback();

public class RefillStaminaController : MonoBehaviour
{
	/// <summary>
	/// Idle mirrors the real stamina, Filling runs the paid animation, and WaitForTween pauses
	/// while a full heart plays its tween.
	/// </summary>
	private enum State
	{
		Idle, Filling, WaitForTween
	}
	public GameManager m_GameManager;
	public MainMenuManager m_MenuManager;
	public StaminaHeart[] m_Staminas;
	public GameObject m_TimeObject;
	public AnimationCurve m_FillingCurve;
	private float m_FillDuration = 0.5f;
	
	public tk2dTextMesh m_TitleText;
	public tk2dTextMesh m_TimeText;
	public tk2dTextMesh m_TimeValue;
	public tk2dTextMesh m_PriceText;
	private State m_State;
	
	private StaminaManager Stamina
	{
		get { return PlayerControls.control.GetStamina (); }
	}

	private StaminaHeart FillingHeart
	{
		// The heart at index Count is the first one not yet full, so this is the one a purchase
		// animates.
		get { return m_Staminas [Stamina.Count]; }
	}
		
	/// <summary>
	/// GameManager is checked first, then MainMenuManager; with neither set, reading the price
	/// throws.
	/// </summary>
	private int m_Price
	{
		get
		{
			if (m_GameManager) return m_GameManager.m_LevelDataLoaderComponent.m_StaminaPriceOnXp;
			if (m_MenuManager) return m_MenuManager.m_LevelDataLoaderComponent.m_StaminaPriceOnXp;
			throw new System.FieldAccessException("RefillStaminaController needs a reference either on MainMenuManager or on GameManager");
		}		
	}

	private bool m_IsExiting  = false;
	internal GameObject m_OldUI;
	
	void OnEnable()
	{
		m_State = State.Idle;
		m_IsExiting = false;
		// The tapjoy listener is only hooked in a level and is removed again in OnDisable.
		if (m_GameManager) PlayerControls.control.tapjoyMb.onTapPointSpent += m_GameManager.m_HudManager.m_TapJoy.Show;
	}
	
	void OnDisable()
	{
		if (m_GameManager) PlayerControls.control.tapjoyMb.onTapPointSpent -= m_GameManager.m_HudManager.m_TapJoy.Show;
	}

	public void Start()
	{
		m_TitleText.text = LangComponent.control.GetString("STAMINA_REFILL_TITLE");
		m_TitleText.font = LangComponent.control.m_FontTitle;
		m_TimeText.text = LangComponent.control.GetString("STAMINA_REFILL_NEXT");
		m_TimeText.font = LangComponent.control.m_FontText;
		
		m_PriceText.text = m_Price.ToString();
		
		foreach (StaminaHeart sHeart in m_Staminas)
		{
			// These handlers are added once in Start and removed in OnDestroy, so enabling and
			// disabling the box does not stack them.
			sHeart.SelectionCallback += OnTryFillHeart;
		}
        PlayerControls.control.tapjoyMb.onShowOfferWallFailed += OnShowOfferFailed;
    }

	private void OnDestroy()
	{
		foreach (StaminaHeart sHeart in m_Staminas)
		{
			sHeart.SelectionCallback -= OnTryFillHeart;
		}
        PlayerControls.control.tapjoyMb.onShowOfferWallFailed -= OnShowOfferFailed;
    }

	private float m_Timer;
	private float m_StartFillValue;
	private float m_FillValue;
	private bool m_HasTweened;

	private void Update()
	{
		if (m_IsExiting) return;
		RefreshTime ();
		switch (m_State)
		{
			case State.Idle:
				// Hearts below Count are full, those above it are empty, and the one at Count
				// shows elapsed refill time: with a fill time of 10 and 2.5 minutes left, it shows
				// 0.75.
				for (int iStam = 0; iStam < m_Staminas.Length; ++iStam)
				{
					if (Stamina.Count > iStam)
					{
						m_Staminas [iStam].Value = 1;
					}
					else if (Stamina.Count == iStam)
					{
						m_Staminas [iStam].Value = 1 - (float)Stamina.TimeToNext.TotalMinutes / StaminaManager.FillTime;
					}
					else
					{
						m_Staminas [iStam].Value = 0;
					}
				}
				break;
			case State.Filling:
				Fill ();
				break;
			case State.WaitForTween:
				break;
		}
	}

	private void RefreshTime()
	{
		if (Stamina.Count < StaminaManager.MAX)
		{
			PlayerControls.ActiveGO(m_TimeObject, true);
			System.TimeSpan ts = Stamina.TimeToNext;
			// Seconds are zero-padded, so 3 minutes 7 seconds reads "3:07".
			m_TimeValue.text = ts.Minutes.ToString() + ":" + (ts.Seconds < 10 ? "0" + ts.Seconds.ToString() : ts.Seconds.ToString() );
		}
		else
		{
			PlayerControls.ActiveGO(m_TimeObject, false);
		}
	}

	private void Exit()
	{
		// Leaving during a purchase before OnTweenFinished ran still grants the heart whose XP was
		// already deducted.
		if ((m_State == State.Filling || m_State == State.WaitForTween) && !m_HasTweened)
		{
			Stamina.GetOne();
		}
		m_IsExiting = true;
	}

	private void StartFill()
	{
		m_State = State.Filling;
		m_Timer = 0;
		// The fill starts from the heart's current time-based value, so only the rest of the heart
		// is animated.
		m_StartFillValue = m_Staminas [Stamina.Count].Value;
		m_HasTweened = false;
	}
	
	private void Fill()
	{
		m_Timer += Time.deltaTime;
		if (m_Timer < m_FillDuration)
		{
			if (m_HasTweened)
			{
				// After the first heart has been granted, the curve progress already used on it is
				// subtracted, and the leftover spills into the next heart.
				FillingHeart.Value = m_FillingCurve.Evaluate (m_Timer / m_FillDuration) - m_FillValue;
			}
			else
			{
				m_FillValue = m_FillingCurve.Evaluate (m_Timer / m_FillDuration);
				FillingHeart.Value = m_StartFillValue + m_FillValue;
				// The value is capped at 1 before the tween starts, and WaitForTween halts Fill
				// until the callback arrives.
				if (FillingHeart.Value >= 1)
				{
					FillingHeart.Value = 1;
					FillingHeart.StartTween (OnTweenFinished);
					m_State = State.WaitForTween;
				}
			}
		}
		else
		{
			// When the duration runs out, Idle redraws every heart from the real stamina,
			// replacing any animated spill-over.
			m_State = State.Idle;
		}
	}

	private void OnTryFillHeart()
	{
		if (m_State != State.Idle) return;
		// Taps are ignored unless the box is idle, so a fill cannot be bought twice at once.
		if (PlayerControls.control.GetXp () >= m_Price)
		{
			PlayerControls.control.AddXp(-m_Price);
			if (m_MenuManager)
			{
				m_MenuManager.m_mainMenuHudController.m_Xp.text = PlayerControls.control.GetXp ().ToString ();
			}
			StartFill ();
		}
		else
		{
			// The message gets the shortfall, so a price of 50 against 30 XP inserts 20.
			string message = string.Format(LangComponent.control.GetString("PAY_STAMINA_NOT_ENOUGH"), m_Price - PlayerControls.control.GetXp() );
			if(m_GameManager)
			{
				m_GameManager.m_HudManager.ShowMessageBoxUI (true,message);
			}
			else if(m_MenuManager)
			{
				m_MenuManager.m_mainMenuHudController.ShowErrorMsg(true, message);
			}
		}
	}

	private void OnTweenFinished()
	{
		Stamina.GetOne();
		m_HasTweened = true;
		// Filling continues only while stamina is below MAX, letting the remaining animation run
		// on the next heart.
		m_State = (Stamina.Count < StaminaManager.MAX ? State.Filling : State.Idle);
	}

	public void OnExitFromGame()
	{
		Exit ();
		if(m_OldUI)
		m_GameManager.m_HudManager.ShowUI (m_OldUI, true);
		m_GameManager.m_HudManager.ShowRefillStaminaBoxUI (false, false);
	}

	public void OnExitFromMenu()
	{
        Exit();
        m_MenuManager.m_mainMenuHudController.ShowRefillStaminaBox(false, false);
	}

    public void OnTapJoy()
    {
        TapjoyMagicBreaker.Instance.ShowOffers();
    }

    public void OnShowOfferFailed()
    {
        if (m_GameManager) m_GameManager.m_HudManager.ShowMessageBoxUI(true, LangComponent.control.GetString("MSG_ERROR_TJ"));
    }
}
