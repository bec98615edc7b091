/*
 * What the buy panel sells.
 */
public enum BuyPanelType
{
    CarUpgrade,
    NightRace
}
