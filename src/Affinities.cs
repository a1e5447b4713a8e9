/*
 * Holds affinity constants; Modifier returns 0 for every pair of affinities.
 */
using UnityEngine;

public class Affinities
{
    public const int NONE = 0;
    public const int FIRE = 1;

    public static float Modifier(int attackingAffinity, int defendingAffinity)
    {
        return 0;
    }
}
