// Replaces RTLTMPro's RTLTextMeshPro: a TextMesh Pro text holder for right-to-left text (no glyph shaping here).
using TMPro;

namespace RTLTMPro
{
    public class RTLTextMeshPro : TextMeshProUGUI
    {
    }
}
