// Replaces the UI Extensions package's BetterScrollRect: a ScrollRect of the engine stand-in, declared in UnityEngine.UI where the scripts look for it.
namespace UnityEngine.UI
{
    public class BetterScrollRect : ScrollRect
    {
    }
}
