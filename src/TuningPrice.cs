/*
 * The tuning price tables of the Tunings prefab, one price a level; a level past a table's end
 * costs its last price.
 */
using UnityEngine;

public class TuningPrice : MonoBehaviour
{
    public int[] topSpeedPrices;
    public int[] maxPistonCapacityPrices;
    public int[] maxTurnAnglePrices;

    private static TuningPrice instance;

    public static TuningPrice Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TuningPrice>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public int GetTopSpeedPriceForLevel(int level)
    {
        return PriceForLevel(topSpeedPrices, level);
    }

    public int GetMaxPistonCapacityPriceForLevel(int level)
    {
        return PriceForLevel(maxPistonCapacityPrices, level);
    }

    public int GetMaxTurnAnglePriceForLevel(int level)
    {
        return PriceForLevel(maxTurnAnglePrices, level);
    }

    private static int PriceForLevel(int[] prices, int level)
    {
        return prices[Mathf.Clamp(level, 0, prices.Length - 1)];
    }
}
