/*
 * Holds a list of GameTrigger components set in the inspector and has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRewindTrigger : MonoBehaviour
{
	public List<GameTrigger> RewindTriggerList;
}
