/*
 * The names under which GuiRootPanelLoader registers each loaded GUI panel in GameUIPanels; the
 * last four name panels that only the views register.
 */
public enum PanelName
{
    Main_Menu_Panel,
    Main_Menu_Plus_Panel,
    Options_Panel,
    Credits_Panel,
    Mission_Panel,
    Ingame_Panel,
    Pause_Panel,
    Finish_Panel,
    Moving_Elements_Panel,
    Swiper_Or_Tap_Panel,
    LeaderBoard_Panel,
    Buy_Panel,
    Message_Panel,
    Debug_Panel
}
