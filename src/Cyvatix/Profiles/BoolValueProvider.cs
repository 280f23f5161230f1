/*
 * Supplies its inspector-set bool, boxed, as the value stored under the inherited Name.
 */
using UnityEngine;

namespace Cyvatix.Profiles
{
    [AddComponentMenu("Cyvatix/Profile/BoolValueProvider")]
    public class BoolValueProvider : BaseValueProvider
    {
        public bool Value;

        public override object GetValue()
        {
            return Value;
        }
    }
}
