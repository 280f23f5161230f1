using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyvatix.PanelSystem;
using UnityEngine;

namespace RENDATIA
{
    // Окна - страницы UiController сцены; менеджер открывает и закрывает их по имени
    public class RENDATIA_WindowManager : LocalSingletonBehaviour<RENDATIA_WindowManager>
    {
        const string OPEN_TRIGGER = "Open";
        const string CLOSE_TRIGGER = "Close";

        // список страниц UiController (закрытое сериализуемое поле контроллера)
        static readonly FieldInfo pagesField = typeof(UiController).GetField("m_pagesList", BindingFlags.NonPublic | BindingFlags.Instance);

        #region Publics

        // unusedFlag, unusedFlag2 и unusedValue вызывающие всегда передают как false/0; менеджер их не использует
        public void OpenWindow(Action onAfterOpen, Action onBeforeOpen, string name, bool unusedFlag, bool isModal, bool unusedFlag2 = false, int unusedValue = 0)
        {
            if (GetPage(name) == null)
            {
                return;
            }
            if (onBeforeOpen != null)
            {
                onBeforeOpen.Invoke();
            }
            if (isModal)
            {
                UiController.OpenModal(name, OPEN_TRIGGER, onAfterOpen);
            }
            else
            {
                UiController.Open(name, OPEN_TRIGGER, onAfterOpen);
            }
        }

        // isModal не нужен при закрытии: UiController сам помнит, модальной ли открыта страница
        public void CloseWindow(Action onBeforeClose, Action onAfterClose, string name, bool unusedFlag, bool isModal)
        {
            if (GetPage(name) == null)
            {
                return;
            }
            if (onBeforeClose != null)
            {
                onBeforeClose.Invoke();
            }
            // третий параметр UiController.Close вызывается, когда страница закрылась
            UiController.Close(name, CLOSE_TRIGGER, onAfterClose);
        }

        // объект первой панели окна
        public GameObject GetWindow(string name)
        {
            UiPage page = GetPage(name);
            return page != null ? page.Panels[0].gameObject : null;
        }

        public bool IsOpen(string name)
        {
            return UiController.IsOpen(name);
        }

        public bool IsOpening(string name)
        {
            return UiController.IsOpening(name);
        }

        public bool IsClosing(string name)
        {
            return UiController.IsClosing(name);
        }

        public bool IsOpenOrOpening(string name)
        {
            return IsOpen(name) || IsOpening(name);
        }

        #endregion

        #region Privates

        UiPage GetPage(string name)
        {
            var pages = (List<UiPage>)pagesField.GetValue(UiController.Instance);
            return pages.FirstOrDefault(x => x.Name == name);
        }

        #endregion
    }
}
