/*
 * Unity component whose Start and Update are empty, so it adds no behaviour.
 */
using MyDebug;
using UnityEngine;
using SharedData;
using Data;
using Util;


public class GamePart : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {

    }
}
