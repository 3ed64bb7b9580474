/*
 * Lists match end outcomes: victory, defeat, or the empty value.
 */
using UnityEngine;

public enum MatchEndType
{
    empty,
    victory,
    defeat
}
