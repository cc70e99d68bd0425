/*
 * Decodes count bytes of the array, starting at index, as UTF-8 text.
 */
using System.Text;

namespace SysaTro.Module.Wms.Infrastructure
{
    public static class SerializerExtension
    {
        public static string GetString(this byte[] bytes, int index,int count)
        {
            return Encoding.UTF8.GetString(bytes, index, count);
        }
    }
}
