using UnityEngine;

/// <summary>
/// The game's NGUI helpers. A button's handler is registered as a UIButtonMessage on the widget: NGUI
/// then sends the handler's name to target, with the widget's own GameObject as the sender. A toggle's
/// handler runs from its onChange whenever it turns on, by a tap or by code.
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
		toggle.onChange.Add(new EventDelegate(delegate { if (toggle.value) handler(toggle.gameObject); }));
	}

	static void RegisterHandler(GameObject widget, GameObject target, UiButtonHandlerWithSender handler, UIButtonMessage.Trigger trigger)
	{
		UIButtonMessage message = widget.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = handler.Method.Name;
		message.trigger = trigger;
	}
}
