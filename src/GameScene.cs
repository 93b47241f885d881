/// <summary>
/// The game's scenes. Each name is the name of its scene, so LoadingManager loads a scene by
/// the value's name.
/// </summary>
public enum GameScene
{
    None,
    Boot,
    World,
    Kitchen,
    Kitchen_Event_1,
    Upgrade
}
