// Stand-in for Unity's UI module (UnityEngine.UI): the images and texts of the game's screen,
// with only the fields that the scripts and the start program use. Nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture2D texture;
        public Color color = Color.white;
        public Material material;

        /// <summary>
        /// The stand-in has no layout and its textures no size, so there is nothing to resize.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
