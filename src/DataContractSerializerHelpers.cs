/*
 * Serializes an object to DataContract XML: a serializer for its runtime type writes into a memory
 * stream, whose bytes are decoded as UTF-8 text.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace GP
{
    static class DataContractSerializerHelpers
    {
        /// <summary>
        /// The object as DataContract XML.
        /// </summary>
        public static string Serialize(object obj)
        {
            // GetType() uses the runtime type, so a derived object keeps its own contract; a null
            // obj throws here.
            var serializer = new DataContractSerializer(obj.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
