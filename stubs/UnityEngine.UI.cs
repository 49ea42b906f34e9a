// Stand-in for Unity's UI (UnityEngine.UI): the image and slider that the scripts set.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
