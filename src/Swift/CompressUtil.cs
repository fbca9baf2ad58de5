/*
 * Compresses and decompresses a slice of a byte array (offset, len) through three pairs of static
 * methods: raw Deflate and GZip from System.IO.Compression, and GZip through SharpZipLib. Each
 * compressor pushes the slice through a compression stream into an in-memory buffer and returns
 * that buffer's bytes. Each decompressor exposes the slice as a memory stream, pulls decompressed
 * bytes out in fixed-size chunks until a read returns zero, and returns the collected output.
 * Calls share no state, so the methods can be used independently.
 */
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.GZip;

namespace Swift
{
    /// <summary>
    ///  压缩和解压缩工具类
    /// </summary>
    public class CompressUtil
    {
        /// <summary>
        /// Deflate压缩
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] DeflateCompress(byte[] data, int offset, int len)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // This inner using must end before ms is read, because the deflate stream writes
                // its final compressed block only when it is disposed; reading ms inside the block
                // would return truncated data.
                using (DeflateStream zip = new DeflateStream(ms, CompressionMode.Compress))
                {
                    zip.Write(data, offset, len);
                }

                // Disposing the deflate stream also closes ms, but MemoryStream.ToArray still
                // returns its contents after the stream is closed.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deflate解压
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] DeflateDecompress(byte[] data, int offset, int len)
        {
            // The stream reads the given slice in place, so position 0 corresponds to data[offset]
            // and only len bytes are visible to the decompressor.
            using (MemoryStream ms = new MemoryStream(data, offset, len))
            {
                ms.Position = 0;

                using (DeflateStream zip = new DeflateStream(ms, CompressionMode.Decompress))
                {
                    using (MemoryStream output = new MemoryStream())
                    {
                        byte[] buf = new byte[1024];
                        int length = -1;
                        // A read of zero marks the end of decompressed data. For example, 2500
                        // output bytes arrive as reads of 1024, 1024 and 452, then 0.
                        while ((length = zip.Read(buf, 0, buf.Length)) > 0)
                        {
                            output.Write(buf, 0, length);
                        }

                        return output.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// gzip压缩
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] GZipCompress(byte[] data, int offset, int len)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress))
                {
                    zip.Write(data, offset, len);
                }

                return ms.ToArray();
            }

        }

        /// <summary>
        /// gzip解压
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] GZipDecompress(byte[] data, int offset, int len)
        {
            // Unlike DeflateDecompress, this copies the slice into a new expandable stream instead
            // of wrapping the array.
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(data, offset, len);
                // After writing, the position sits at the end of the copied bytes; rewinding is
                // required or the gzip reader would see no input.
                ms.Position = 0;

                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    using (MemoryStream output = new MemoryStream())
                    {
                        byte[] buf = new byte[1024];
                        int length = -1;
                        while ((length = zip.Read(buf, 0, buf.Length)) > 0)
                        {
                            output.Write(buf, 0, length);
                        }

                        return output.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// SharpZip压缩
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] SharpZipCompress(byte[] data, int offset, int len)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // SharpZipLib's gzip writer completes its output when disposed, so ToArray is
                // called only after this block closes.
                using (GZipOutputStream zip = new GZipOutputStream(ms))
                {
                    zip.Write(data, offset, len);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// SharpZip解压
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] SharpZipDecompress(byte[] data, int offset, int len)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(data, offset, len);
                ms.Position = 0;

                using (GZipInputStream zip = new GZipInputStream(ms))
                {
                    using (MemoryStream output = new MemoryStream())
                    {
                        // Reads in 64-byte chunks, so larger outputs take many more reads than the
                        // 1024-byte loops above.
                        byte[] buf = new byte[64];
                        int length = -1;
                        // A first read before the loop, repeated at the end of each pass, ends the
                        // copy as soon as a read returns zero.
                        length = zip.Read(buf, 0, buf.Length);
                        while (length > 0)
                        {
                            output.Write(buf, 0, length);
                            length = zip.Read(buf, 0, buf.Length);
                        }
                        zip.Close();

                        return output.ToArray();
                    }
                }
            }
        }
    }
}
