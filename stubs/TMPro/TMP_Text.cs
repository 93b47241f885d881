// Replaces TextMesh Pro's TMP_Text: a text holder that lays its text out into characters, lines and quads (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = string.Empty;

        [System.NonSerialized]
        private TMP_TextInfo m_textInfo;

        [System.NonSerialized]
        private bool m_layoutDirty = true;

        public virtual string text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value ?? string.Empty;
                m_layoutDirty = true;
            }
        }

        /// <summary>
        /// The layout of the text; built again when it is read after the text changed.
        /// </summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null || m_layoutDirty)
                {
                    ForceMeshUpdate();
                }
                return m_textInfo;
            }
        }

        /// <summary>
        /// Rebuilds textInfo from the current text: one entry per character (rich text tags left out), lines split at
        /// line breaks, and a quad of four vertex colours, in the component's colour, for each visible character.
        /// </summary>
        public void ForceMeshUpdate()
        {
            m_textInfo = TMP_TextInfo.Build(m_text, color);
            m_layoutDirty = false;
        }

        /// <summary>
        /// Pushes the changed vertex data to the renderer; with no renderer here, textInfo keeps it as it is.
        /// </summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags)
        {
        }
    }
}
