/*
 * The installed package read as a zip archive (on Android Application.dataPath is the .apk, its
 * StreamingAssets under "assets/"). A path that is no zip file (a folder, as on desktop, or
 * nothing) is an empty package: nothing exists in it.
 */
using System.IO;
using System.IO.Compression;

namespace MileTro
{
    public class ZipFile
    {
        private ZipArchive archive;

        /// <summary>
        /// The package is only ever opened for reading (writable false).
        /// </summary>
        public ZipFile(string path, bool writable)
        {
            if (File.Exists(path))
            {
                archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read);
            }
        }

        public bool ExistFile(string path)
        {
            return archive != null && archive.GetEntry(path) != null;
        }

        /// <summary>
        /// Null when the entry does not exist.
        /// </summary>
        public byte[] ReadFile(string path)
        {
            ZipArchiveEntry entry = archive == null ? null : archive.GetEntry(path);
            if (entry == null)
            {
                return null;
            }
            using (Stream s = entry.Open())
            using (MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public void Dispose()
        {
            if (archive != null)
            {
                archive.Dispose();
                archive = null;
            }
        }
    }
}
