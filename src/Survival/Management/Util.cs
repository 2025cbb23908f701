using System.Text;
using UnityEngine;

namespace Survival.Management
{
    public static class Util
    {
        /// <summary>
        /// Chat text goes over the network as UTF-8 bytes.
        /// </summary>
        public static byte[] StringToBytes(string _text)
        {
            return Encoding.UTF8.GetBytes(_text);
        }

        public static string BytesToString(byte[] _bytes)
        {
            return Encoding.UTF8.GetString(_bytes);
        }

        /// <summary>
        /// Whether the pointer is inside the rect on screen.
        /// </summary>
        public static bool InsideRect(RectTransform _rect)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(_rect, Input.mousePosition);
        }
    }
}
