/*
 * Lists the two sizes a card can take: small or large.
 */
using UnityEngine;

public enum CardSize
{
    small,
    large
}
