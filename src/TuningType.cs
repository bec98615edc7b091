/*
 * The three tuning parts; their order is the order in which the tuning prices are read: top
 * speed, piston capacity, turn angle.
 */
public enum TuningType
{
    Engine,
    Body,
    RunningGear
}
