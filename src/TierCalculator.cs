/*
 * The 0-based tier of an owned car, its class plus the tiers it has gone up, which indexes the
 * per-tier traffic tables and score lists (five tiers).
 */
using UnityEngine;

public static class TierCalculator
{
    public static int GetTier(PlayerCarTuning car)
    {
        return Mathf.Clamp(car.carID / 10 - 1 + car.tierIncrement, 0, 4);
    }
}
