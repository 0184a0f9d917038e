// Stand-in for the object store (Amazon S3) that media files are uploaded to: the bytes of a key are kept as a file
// under the folder of the setting MediaStorePath, and the key's public URL is the setting MediaBaseURL + key.
using System.Configuration;
using System.IO;

namespace PrivoRo.Stubs
{
    public static class ObjectStore
    {
        /// <summary>Stores the bytes under the key and returns the key's URL.</summary>
        public static string Put(string Key, byte[] Contents)
        {
            string _Path = Path.Combine(ConfigurationManager.AppSettings["MediaStorePath"], Key);
            Directory.CreateDirectory(Path.GetDirectoryName(_Path));
            File.WriteAllBytes(_Path, Contents);
            return ConfigurationManager.AppSettings["MediaBaseURL"] + Key;
        }
    }
}
