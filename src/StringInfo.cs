/*
 * Holds a button, its text label and background sprite.
 */
using System;
using UnityEngine;

public class StringInfo : MonoBehaviour
{
    public UIImageButton Btn;
    public UILabel       String;
    public UISprite      BtnBg;
}
