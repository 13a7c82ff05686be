// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): renderers. Nothing is drawn;
// a SpriteRenderer keeps its sprite and reports the size it would cover.
namespace UnityEngine
{
    /// <summary>Draws a sprite at its object's place.</summary>
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// The sprite's size in world units (pixels / pixels per unit) times the object's own local scale,
        /// so a 64 pixel sprite at 100 pixels per unit with scale 100 measures 64 in its parent's units.
        /// Zero without a sprite.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(new Vector3(0f, 0f, 0f));
                Vector3 scale = new Vector3(1f, 1f, 1f);
                if (!ReferenceEquals(gameObject, null)) scale = transform.localScale;
                float ppu = sprite.PixelsPerUnit;
                var size = new Vector3(
                    System.Math.Abs(sprite.rect.width / ppu * scale.x),
                    System.Math.Abs(sprite.rect.height / ppu * scale.y),
                    0f);
                return new Bounds(size);
            }
        }
    }
}
