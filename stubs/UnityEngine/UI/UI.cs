// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the UI widgets the scene's
// objects carry (Text, Image, Button). Nothing is drawn; each widget keeps what it was given.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A text label.</summary>
    public class Text : Behaviour
    {
        private string m_text = string.Empty;

        /// <summary>The shown text; null is kept as an empty string, as in Unity.</summary>
        public string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }
    }

    /// <summary>A picture. A new Image carries a blank placeholder sprite, standing for the scene's art.</summary>
    public class Image : Behaviour
    {
        /// <summary>Name of the placeholder's texture.</summary>
        private const string PlaceholderName = "placeholder";

        public Image()
        {
            var texture = new Texture2D(64, 64) { name = PlaceholderName };
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public Sprite sprite { get; set; }
    }

    /// <summary>A clickable button; a click runs onClick.</summary>
    public class Button : Behaviour
    {
        private readonly UnityEvent m_onClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return m_onClick; }
        }
    }
}
