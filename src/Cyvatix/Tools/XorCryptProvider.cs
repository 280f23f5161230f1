/*
 * Unity component that hands out an XorCrypt built from the key string set in the inspector.
 */
using UnityEngine;

namespace Cyvatix.Tools
{
    [AddComponentMenu("Cyvatix/Tools/XorCryptProvider")]
    public class XorCryptProvider : CryptProvider
    {
        [SerializeField]
        private string key = "Cyvatix";

        public override ICrypt GetCrypt()
        {
            return new XorCrypt(key);
        }
    }
}
