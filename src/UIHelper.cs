using UnityEngine;

/// <summary>
/// The game's NGUI helpers. A handler is registered as a UIButtonMessage on the widget: NGUI then
/// sends the handler's name to target, with the widget's own GameObject as the sender.
/// </summary>
public static class UIHelper
{
	public static void SetLabelText(UILabel label, string text)
	{
		label.text = text;
	}

	public static void RegisterUIButtonHandler(UIImageButton button, GameObject target, UiButtonHandlerWithSender handler, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
	{
		RegisterHandler(button.gameObject, target, handler, trigger);
	}

	public static void RegisterUIToggleHandler(UIToggle toggle, GameObject target, UiButtonHandlerWithSender handler)
	{
		RegisterHandler(toggle.gameObject, target, handler, UIButtonMessage.Trigger.OnClick);
	}

	static void RegisterHandler(GameObject widget, GameObject target, UiButtonHandlerWithSender handler, UIButtonMessage.Trigger trigger)
	{
		UIButtonMessage message = widget.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = handler.Method.Name;
		message.trigger = trigger;
	}
}
