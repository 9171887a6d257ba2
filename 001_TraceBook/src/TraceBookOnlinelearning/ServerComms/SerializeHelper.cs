/*
 * Converts serializable objects to and from byte arrays with BinaryFormatter, and saves or loads
 * raw bytes on disk. The file methods report failure through their return value instead of
 * throwing: saving returns false, loading returns null.
 */
namespace TraceBookOnlinelearning.ServerComms
{
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// 序列化辅助工具
    /// </summary>
    public class SerializeHelper
    {
        /// <summary>
        /// 获取序列化二进制流数据
        /// </summary>
        /// <typeparam name="T">序列类型</typeparam>
        /// <param name="value">数据实例</param>
        /// <returns>序列化二进制流数据</returns>
        public static byte[] GetSerializeBytes<T>(T value)
        {
            MemoryStream stream = new MemoryStream();

            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, value);

            // The formatter leaves the position at the end of the stream, so it is rewound before
            // the bytes are read back out.
            stream.Position = 0;

            byte[] retValue = new byte[stream.Length];
            stream.Read(retValue, 0, retValue.Length);

            stream.Close();

            return retValue;
        }

        /// <summary>
        /// 从二进制流反序列化得到对象实例
        /// </summary>
        /// <typeparam name="T">反序列化后得到的对象类型</typeparam>
        /// <param name="value">序列化二进制流数据</param>
        /// <returns>序列化后得到的对象实例</returns>
        public static T GetDeserializeObject<T>(byte[] value)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter f = new BinaryFormatter();

            // Copies the input into a fresh stream and rewinds it so Deserialize starts at the
            // first byte; the cast throws if the stored object is not a T.
            stream.Write(value, 0, value.Length);
            stream.Position = 0;

            return (T)f.Deserialize(stream);
        }

        public static bool SaveBytesToFile(string filePath, byte[] bytes)
        {
            // Null or empty input is rejected before any directory or file is touched.
            if (bytes == null || (bytes != null && bytes.Length == 0))
            {
                return false;
            }

            try
            {
                // Creates missing parent folders first; FileMode.Create then replaces any existing
                // file at the path.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static byte[] ReadBytesForFile(string filePath)
        {
            byte[] bytes = null;

            try
            {
                if (File.Exists(filePath))
                {
                    using (FileStream stream = new FileStream(filePath, FileMode.Open))
                    {
                        // Only files shorter than 51200 bytes are read; a larger file, a missing
                        // file or any error leaves the result null.
                        if (stream.Length < 51200)
                        {
                            bytes = new byte[stream.Length];
                            stream.Read(bytes, 0, bytes.Length);
                            return bytes;
                        }
                    }
                }
            }
            catch
            {
            }
            return bytes;
        }
    }
}
