/*
 * Turns an int, float, bool or any other value into a type-tagged string. It XORs the string's
 * UTF-8 bytes with the repeating key and Base64-encodes the result; Decrypt runs the same steps in
 * reverse.
 */
using System;
using System.Globalization;
using System.Text;

namespace Cyvatix.Tools
{
    // XOR с ключом и Base64. Перед шифрованием к тексту значения дописывается его тип
    // (i - int, f - float, b - bool, s - string), чтобы Decrypt вернул значение того же типа
    public class XorCrypt : ICrypt
    {
        private readonly byte[] m_key;

        public XorCrypt(string key)
        {
            m_key = Encoding.UTF8.GetBytes(key);
        }

        public object Encrypt(object value)
        {
            string text;
            switch (value)
            {
                case int i:
                    text = "i" + i.ToString(CultureInfo.InvariantCulture);
                    break;
                case float f:
                    // "R" keeps enough digits for the float to parse back to the same value.
                    text = "f" + f.ToString("R", CultureInfo.InvariantCulture);
                    break;
                case bool b:
                    text = b ? "b1" : "b0";
                    break;
                default:
                    // Any other type is stored as its text and comes back as a string.
                    text = "s" + value;
                    break;
            }
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
        }

        public object Decrypt(object value)
        {
            string text = Encoding.UTF8.GetString(Xor(Convert.FromBase64String((string)value)));
            string data = text.Substring(1);
            // The first character is the tag, e.g. "i42" returns int 42.
            switch (text[0])
            {
                case 'i':
                    return int.Parse(data, CultureInfo.InvariantCulture);
                case 'f':
                    return float.Parse(data, CultureInfo.InvariantCulture);
                case 'b':
                    return data == "1";
                default:
                    return data;
            }
        }

        private byte[] Xor(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                // XOR is its own inverse, so one routine serves both directions. Byte i uses key
                // byte i mod key length, and the array is changed in place.
                bytes[i] ^= m_key[i % m_key.Length];
            }
            return bytes;
        }
    }
}
