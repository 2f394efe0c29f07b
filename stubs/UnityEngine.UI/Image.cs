// Stand-in for UnityEngine.UI.Image: keeps the sprite a renderer would draw.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}
