/*
 * Contract for serializing the contents of one memory stream into another.
 */
using System.IO;

namespace LorraLin.ClientServer.Binary
{
    public interface IContainerSerializer
    {
        void Serialize(MemoryStream inStream, MemoryStream outStream);
    }
}
