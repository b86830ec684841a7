// Stand-in for the sound SDK's dClass, the decoder of its encoded sound files. The real decoder is
// not part of this code: this stand-in reads the file and hands its bytes on unchanged.
using System.IO;

public static class dClass
{
    /// <summary>
    /// The bytes of the file at path (not decoded).
    /// </summary>
    public static byte[] DE(string path)
    {
        return File.ReadAllBytes(path);
    }
}
