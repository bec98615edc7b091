/*
 * What a mission asks the player to do.
 */
public enum eMissonTask
{
    distance,
    hit,
    lane_switch,
    near_miss,
    overtake,
    pit_usage,
    screwdriver,
    black_car_hit
}
