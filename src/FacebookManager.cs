/*
 * Component holding only a private static instance field, with no behaviour.
 */
using UnityEngine;

public class FacebookManager : MonoBehaviour {

    private static FacebookManager instance;
}
