// Stand-in for LitJson's JsonWriter and IJsonWrapper: named only by the LitJson fragments in src, so they have no members.
namespace LitJson
{
    public class JsonWriter
    {
    }

    public interface IJsonWrapper
    {
    }
}
