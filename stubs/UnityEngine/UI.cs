// Stand-in for UnityEngine.UI, which can't run here: the UI parts that the game's scripts use,
// written from their callers.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Outline : Behaviour
    {
    }
}
