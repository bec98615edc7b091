/*
 * The scenes that have GUI panels. A scene's name is its member with '_' as a space, and
 * GuiRootPanelLoader casts 0..n-1 to it; AllScene marks panels that load in every scene.
 */
public enum SceneType
{
    Main_Menu,
    Game,
    Game_Night,
    AllScene
}
