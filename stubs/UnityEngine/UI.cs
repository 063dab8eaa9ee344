// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): the state of texts, images,
// buttons and sliders; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    /// <summary>A moved value calls the method the scene wired to it, on its target.</summary>
    public class Slider : Selectable
    {
        public MonoBehaviour onValueChangedTarget;
        public string onValueChangedMethod;
        float current;

        public float value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChangedTarget?.Send(onValueChangedMethod);
                }
            }
        }
    }
}
