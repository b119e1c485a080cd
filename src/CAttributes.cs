/*
 * Serializable shield, health and damage values that PlayerControl keeps as its base, current and
 * final stats.
 */
using UnityEngine;

[System.Serializable]
public class CAttributes
{
    public int shield;
    public int health;
    public int damage;
};
