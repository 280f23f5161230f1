/*
 * Supplies its inspector-set float, boxed, as the value stored under the inherited Name.
 */
using UnityEngine;

namespace Cyvatix.Profiles
{
    [AddComponentMenu("Cyvatix/Profile/FloatValueProvider")]
    public class FloatValueProvider : BaseValueProvider
    {
        public float Value;

        public override object GetValue()
        {
            return Value;
        }
    }
}
