/*
 * Runs a panel with sign-in, achievements, leaderboard and close buttons. The panel keeps its
 * buttons in step with the authentication state reported by GoogleServiceManager. Start wires the
 * button handlers and localizes the close label. GoogleUIShow styles the buttons before showing
 * the panel and swaps banner ads when it shows or hides. FixedUpdate polls authentication on every
 * physics step. It uses the sign-in button's pressedSprite name as the record of which state was
 * last drawn, so it restyles only when that state changes.
 */
using UnityEngine;
using System;

public class GoogleUI : MonoBehaviour {

	public delegate void OnNormalVoidEvent ();
	/// <summary>
	/// Raised only from OnLoginEvent, when the user is already authenticated; the caller checks for
	/// null first, so having no listener is allowed.
	/// </summary>
	public event OnNormalVoidEvent OnSubMessageBoxOpen;

	[System.Serializable]
	public class GoogleUIGroups
	{
		public UIImageButton GoogleSignInButton;
		public UIImageButton AchievementsButton;
		public UIImageButton LeaderBoardButton;
		public UIImageButton Close;
		public UILabel CloseName;
		public UILabel TitleName;
	}
	/// <summary>
	/// Filled in the Inspector; Start, GoogleUIShow and FixedUpdate use every member without null
	/// checks.
	/// </summary>
	public GoogleUIGroups GoogleGroup;

	// Use this for initialization
	void Start ()
	{
		// Each handler fires on release rather than on press.
		UIHelper.RegisterUIButtonHandler( GoogleGroup.GoogleSignInButton, gameObject, OnLoginEvent, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler( GoogleGroup.AchievementsButton, gameObject, OnAchievementEvent, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler( GoogleGroup.LeaderBoardButton, gameObject, OnLeaderBoardEvent, UIButtonMessage.Trigger.OnRelease);
		UIHelper.RegisterUIButtonHandler( GoogleGroup.Close, gameObject, OnCloseEvent, UIButtonMessage.Trigger.OnRelease);

		string closeText = Singleton<GameManager>.Instance.GameLocalTextManager.GetTextDesc("Close");
		UIHelper.SetLabelText( GoogleGroup.CloseName, closeText );
	}

	/// <summary>
	/// The default of false hides the panel, and in that case the button styling is skipped.
	/// </summary>
	public void	GoogleUIShow( bool show = false)
	{
		if(show)
		{
			if(GoogleServiceManager.GetInstance().IsAuthenticated())
			{
				GoogleGroup.LeaderBoardButton.target.color = Color.white;
				GoogleGroup.AchievementsButton.target.color = Color.white;
				GoogleGroup.LeaderBoardButton.isEnabled = true;
				GoogleGroup.AchievementsButton.isEnabled = true;
				GoogleGroup.GoogleSignInButton.pressedSprite 	= "GoogleOut";
				GoogleGroup.GoogleSignInButton.disabledSprite	= "GoogleOut";
				GoogleGroup.GoogleSignInButton.hoverSprite 		= "GoogleOut";
				GoogleGroup.GoogleSignInButton.normalSprite 	= "GoogleOut";

			}
			else
			{
				// 194/255 is about 0.76, an opaque light grey that marks the two buttons as
				// unavailable until sign-in.
				GoogleGroup.LeaderBoardButton.target.color = new Color(194.0f/255.0f, 194.0f/255.0f, 194.0f/255.0f);
				GoogleGroup.AchievementsButton.target.color = new Color(194.0f/255.0f, 194.0f/255.0f, 194.0f/255.0f);
				GoogleGroup.LeaderBoardButton.isEnabled = false;
				GoogleGroup.AchievementsButton.isEnabled = false;

				GoogleGroup.GoogleSignInButton.pressedSprite 	= "Google Play Sign";
				GoogleGroup.GoogleSignInButton.disabledSprite	= "Google Play Sign";
				GoogleGroup.GoogleSignInButton.hoverSprite 		= "Google Play Sign";
				GoogleGroup.GoogleSignInButton.normalSprite 	= "Google Play Sign";
			}
		}

		// Activation comes after the styling, so the panel never appears with the previous state's
		// sprites.
		gameObject.SetActive(show);
		if( show )
		{
			GoogleServiceManager.GetInstance().AdmobBannerShow();
		}
		else
		{
			// On hide, the panel's banner gives way to the main banner, but only while the game is
			// in the lobby state.
			GoogleServiceManager.GetInstance().AdmobBannerHide();
			// Admob Main Banner Show
			if( Singleton<GameManager>.Instance.CurLobbyState == SharedData.LobbyState.eLobbyScene_Lobby_State)
			{
				GoogleServiceManager.GetInstance().AdmobMainBannerShow();
			}
		}
	}

	/// <summary>
	/// Acts as a toggle: when signed in it raises OnSubMessageBoxOpen, otherwise it starts
	/// authentication, whose result FixedUpdate picks up later.
	/// </summary>
	void OnLoginEvent(GameObject obj)
	{
		if(GoogleServiceManager.GetInstance().IsAuthenticated())
		{
			if (OnSubMessageBoxOpen != null)
			{
				OnSubMessageBoxOpen();
			}
		}
		else
		{
			GoogleServiceManager.GetInstance().GooglePlayServiceAuthenticate( );
		}
	}

	void OnAchievementEvent(GameObject obj)
	{
		// The button is already disabled when not signed in, but the state is checked again at
		// press time.
		if(GoogleServiceManager.GetInstance().IsAuthenticated())
		{
			GoogleServiceManager.GetInstance().ShowAchievement();
		}
	}

	void OnLeaderBoardEvent(GameObject obj)
	{
		if(GoogleServiceManager.GetInstance().IsAuthenticated())
		{
			GoogleServiceManager.GetInstance().ShowLeaderBoard();
		}
	}

	void OnCloseEvent(GameObject obj)
	{
		GoogleUIShow(false);
		GoogleServiceManager.GetInstance().AdmobBannerHide();

	}

	/// <summary>
	/// Example: once sign-in completes, pressedSprite is still "Google Play Sign", so this runs
	/// once and sets "GoogleOut"; on every later tick the early return skips the work until
	/// authentication is lost.
	/// </summary>
	void FixedUpdate()
	{
		if(GoogleServiceManager.GetInstance().IsAuthenticated())
		{
			if(GoogleGroup.GoogleSignInButton.pressedSprite.Equals("GoogleOut"))
				return;
			
			GoogleGroup.LeaderBoardButton.target.color = Color.white;
			GoogleGroup.AchievementsButton.target.color = Color.white;
			GoogleGroup.LeaderBoardButton.isEnabled = true;
			GoogleGroup.AchievementsButton.isEnabled = true;
			

			// The sign-in button is disabled while its four sprite names change and enabled again
			// afterward, so it ends enabled in both states.
			GoogleGroup.GoogleSignInButton.isEnabled = false;
			GoogleGroup.GoogleSignInButton.pressedSprite 	= "GoogleOut";
			GoogleGroup.GoogleSignInButton.disabledSprite	= "GoogleOut";
			GoogleGroup.GoogleSignInButton.hoverSprite 		= "GoogleOut";
			GoogleGroup.GoogleSignInButton.normalSprite 	= "GoogleOut";
			
			GoogleGroup.GoogleSignInButton.isEnabled = true;
		}
		else
		{
			if(GoogleGroup.GoogleSignInButton.pressedSprite.Equals("Google Play Sign"))
				return;
			
			GoogleGroup.LeaderBoardButton.target.color = new Color(194.0f/255.0f, 194.0f/255.0f, 194.0f/255.0f);
			GoogleGroup.AchievementsButton.target.color = new Color(194.0f/255.0f, 194.0f/255.0f, 194.0f/255.0f);
			GoogleGroup.LeaderBoardButton.isEnabled = false;
			GoogleGroup.AchievementsButton.isEnabled = false;
			
			GoogleGroup.GoogleSignInButton.isEnabled = false;
			GoogleGroup.GoogleSignInButton.pressedSprite 	= "Google Play Sign";
			GoogleGroup.GoogleSignInButton.disabledSprite	= "Google Play Sign";
			GoogleGroup.GoogleSignInButton.hoverSprite 		= "Google Play Sign";
			GoogleGroup.GoogleSignInButton.normalSprite 	= "Google Play Sign";
			
			GoogleGroup.GoogleSignInButton.isEnabled = true;
		}
	}
}
