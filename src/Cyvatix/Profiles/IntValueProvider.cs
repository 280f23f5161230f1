/*
 * Supplies its inspector-set int, boxed, as the value stored under the inherited Name.
 */
using UnityEngine;

namespace Cyvatix.Profiles
{
    [AddComponentMenu("Cyvatix/Profile/IntValueProvider")]
    public class IntValueProvider : BaseValueProvider
    {
        public int Value;

        public override object GetValue()
        {
            return Value;
        }
    }
}
