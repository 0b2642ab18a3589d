// Stand-in for Unity's UI (UnityEngine.UI): text with a simple mesh that mesh effects modify,
// images, buttons, sliders and input fields, with the members the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public void SetVerticesDirty()
        {
            if (this is Text text)
            {
                Engine.dirtyTexts.Add(text);
            }
        }
    }

    /// <summary>
    /// A changed or dirty text builds its mesh at the end of the frame: a quad of 6 vertices for
    /// each character, line breaks included, fontSize / 2 apart, a new line at each break; then
    /// each mesh effect on its object modifies it.
    /// </summary>
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public int fontSize = 14;
        public TextAnchor alignment;

        /// <summary>
        /// The built mesh, read by the host.
        /// </summary>
        public List<UIVertex> mesh = new List<UIVertex>();

        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                }
            }
        }

        internal void rebuild()
        {
            var vertices = new List<UIVertex>();
            float advance = fontSize / 2f;
            int line = 0;
            int column = 0;
            foreach (char c in m_Text ?? "")
            {
                float x = column * advance;
                float y = -line * fontSize;
                foreach (Vector2 corner in new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) })
                {
                    vertices.Add(new UIVertex { position = new Vector3(x + corner.x * advance, y + corner.y * fontSize) });
                }
                if (c == '\n')
                {
                    line++;
                    column = 0;
                }
                else
                {
                    column++;
                }
            }
            var helper = new VertexHelper(vertices);
            foreach (BaseMeshEffect effect in gameObject.GetComponents<BaseMeshEffect>())
            {
                Engine.call(() => effect.ModifyMesh(helper));
            }
            mesh = helper.stream;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        internal List<UIVertex> stream;

        internal VertexHelper(List<UIVertex> stream)
        {
            this.stream = stream;
        }

        public void GetUIVertexStream(List<UIVertex> output) => output.AddRange(stream);

        public void Clear() => stream = new List<UIVertex>();

        public void AddUIVertexTriangleStream(List<UIVertex> vertices) => stream.AddRange(vertices);
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();

        public bool IsActive() => gameObject.activeInHierarchy && enabled;

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
