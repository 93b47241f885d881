/// <summary>
/// Closes the shop panel by playing its close animation and sound, only when the window panel is
/// active.
/// </summary>
public class shopPanelController : WindowController
{
    public override void CloseWindow()
    {
        if (windowPanel.activeSelf)
        {
            animator.Play("ShopPanel_Close");
            closingAudio.Play();
        }
    }
}
