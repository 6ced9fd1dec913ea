// Stand-in for the Unity engine's UI (UnityEngine.UI): a text label, no rendering.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
