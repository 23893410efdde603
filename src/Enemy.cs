/*
 * An Actor with a reward value and a cheer chance that defaults to 0.3.
 */
using UnityEngine;

public class Enemy : Actor 
{
    public int reward;
    public float cheerChance = 0.3f;
}
