/*
 * Named inspector value source for profiles; the base GetValue returns null.
 */
using UnityEngine;

namespace Cyvatix.Profiles
{
    public abstract class BaseValueProvider : MonoBehaviour
    {
        public string Name;

        public virtual object GetValue()
        {
            return null;
        }
    }
}
