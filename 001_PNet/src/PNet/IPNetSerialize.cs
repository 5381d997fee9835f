/*
 * Contract for writing a value to, and reading it from, a pNetStream.
 */
namespace PNet
{
    public interface IPNetSerialize
    {
        int Serialize(pNetStream stream);
        int Deserialize(pNetStream stream);
    }
}
