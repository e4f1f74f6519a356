// Stand-in for Unity UI's UnityEngine.UI.Text: only named as a field type (FPSLog), so it holds nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }
}
