/*
 * Draws a float between min and max from a System.Random, so a seeded generator repeats its
 * sequence.
 */
public static class RandomFloatRange
{
    public static float Next(System.Random random, float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }
}
