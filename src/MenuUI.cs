// The game's in-game pause menu: shows and hides itself and MenuBG, pauses game time, and raises its buttons' events.
using System;
using UnityEngine;

public class MenuUI : MonoBehaviour
{
	[Serializable]
	public class MenuUIGroup
	{
		public UISprite MenuBG = null;
		public UIImageButton ResumeButton = null;
		public UIImageButton RestartButton = null;
		public UIImageButton MainMenuButton = null;
		public UIImageButton CloseButton = null;
	}

	public MenuUIGroup InGameMenuUI;

	public delegate void OnNormalEvent();
	public delegate void OnNormalBoolEvent(bool show);

	// The close button: the scene is asked to hide the menu.
	public event OnNormalBoolEvent OnMenuUIShowEventHandler;
	public event OnNormalEvent OnMainMenuEventHandle;
	public event OnNormalEvent OnRestartEventHandle;
	public event OnNormalEvent OnResumeEventHandle;

	/// <summary>
	/// The buttons are bound here, and the menu starts closed, as the scene holds it.
	/// </summary>
	void Awake()
	{
		UIHelper.RegisterUIButtonHandler(InGameMenuUI.ResumeButton, gameObject, OnResumeButton, UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(InGameMenuUI.RestartButton, gameObject, OnRestartButton, UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(InGameMenuUI.MainMenuButton, gameObject, OnMainMenuButton, UIButtonMessage.Trigger.OnClick);
		UIHelper.RegisterUIButtonHandler(InGameMenuUI.CloseButton, gameObject, OnCloseButton, UIButtonMessage.Trigger.OnClick);

		InGameMenuUI.MenuBG.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// An open menu stops game time (ball, tweens and timers on game time wait); closing it lets
	/// time run again.
	/// </summary>
	public void ShowMenu(bool show)
	{
		gameObject.SetActive(show);
		InGameMenuUI.MenuBG.gameObject.SetActive(show);
		Time.timeScale = show ? 0f : 1f;
	}

	public void OnResumeButton(GameObject sender)
	{
		ShowMenu(false);
		if(OnResumeEventHandle != null)
			OnResumeEventHandle();
	}

	public void OnRestartButton(GameObject sender)
	{
		if(OnRestartEventHandle != null)
			OnRestartEventHandle();
	}

	public void OnMainMenuButton(GameObject sender)
	{
		// Closed first, so the lobby starts with game time running.
		ShowMenu(false);
		if(OnMainMenuEventHandle != null)
			OnMainMenuEventHandle();
	}

	public void OnCloseButton(GameObject sender)
	{
		if(OnMenuUIShowEventHandler != null)
			OnMenuUIShowEventHandler(false);
	}
}
