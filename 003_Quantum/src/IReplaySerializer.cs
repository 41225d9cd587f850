/*
 * Loads typed objects from text, a byte array or a stream, and saves any object to a stream.
 */
using System.IO;

namespace Quantum
{
    public interface IReplaySerializer
    {
        T LoadFrom<T>(string text);
        T LoadFrom<T>(byte[] buffer);
        T LoadFrom<T>(Stream stream);
        void SaveTo(object obj, Stream stream);
    }
}
