/*
 * Holds four inspector-assignable events that UiPanel raises with itself as argument, before and
 * after its show and hide animations.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Cyvatix.PanelSystem
{
    [AddComponentMenu("Cyvatix/PanelSystem/UiPanelEvents")]
    public class UiPanelEvents : MonoBehaviour
    {
        public EventPanel OnBeforeOpen = new EventPanel();

        public EventPanel OnAfterOpen = new EventPanel();

        public EventPanel OnBeforeClose = new EventPanel();

        public EventPanel OnAfterClose = new EventPanel();
    }

    [Serializable]
    public class EventPanel : UnityEvent<UiPanel> { }
}
