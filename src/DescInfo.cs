/*
 * Plain data holder for a name and three stats, all starting null or zero.
 */
using UnityEngine;

public class DescInfo  {
    public string Name = null;
    public int Health = 0;
    public float Speed = 0f;
    public float Power = 0f;

}
