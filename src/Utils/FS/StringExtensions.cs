using System;
using System.Linq;

namespace EvviRex.Utils.FS;

public static class StringExtensions
{
    /// <summary>
    /// Writes a GUID given in FSX notation ("xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx", braces optional) as FS2004
    /// writes it: the GUID's 16 bytes read as four little-endian 32-bit words, each as 8 hex digits, separated by
    /// spaces. So 01020304-0506-0708-090a-0b0c0d0e0f10 becomes "01020304 07080506 0c0b0a09 100f0e0d".
    /// </summary>
    public static string FSXtoFS2004(this string guid)
    {
        var bytes = Guid.Parse(guid).ToByteArray();
        return string.Join(" ", Enumerable.Range(0, 4).Select(i => BitConverter.ToUInt32(bytes, i * 4).ToString("x8")));
    }
}
