using UnityEngine;

/// <summary>
/// A button handler; sender is the widget's own GameObject.
/// </summary>
public delegate void UiButtonHandlerWithSender(GameObject sender);

/// <summary>
/// A map trigger's enter event: the collider that entered and the trigger's own object.
/// </summary>
public delegate void OnTriggerEnterHandler(Collider other, GameObject self);
