/*
 * Supplies its inspector-set string, which may be null or empty, as the value stored under the
 * inherited Name.
 */
using UnityEngine;

namespace Cyvatix.Profiles
{
    [AddComponentMenu("Cyvatix/Profile/StringValueProvider")]
    public class StringValueProvider : BaseValueProvider
    {
        public string Value;

        public override object GetValue()
        {
            return Value;
        }
    }
}
