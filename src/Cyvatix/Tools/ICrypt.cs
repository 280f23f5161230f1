/*
 * Reversible transform of profile values: Decrypt undoes Encrypt.
 */
namespace Cyvatix.Tools
{
    // Шифр значений профиля
    public interface ICrypt
    {
        object Encrypt(object value);

        object Decrypt(object value);
    }
}
