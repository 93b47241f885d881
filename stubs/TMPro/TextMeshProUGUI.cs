// Replaces TextMesh Pro's TextMeshProUGUI: the UI text component (all its behaviour is in TMP_Text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
