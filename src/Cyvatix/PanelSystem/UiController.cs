/*
 * Keeps an inspector-filled list of named pages and opens or closes them by name through static
 * calls, which go to the single instance stored in Awake. Each open or close finds the page,
 * builds a panel-name-to-trigger map, adds the page to or removes it from the open list, and tells
 * the page to animate its panels. It then starts a coroutine that waits for the page's IsOpen to
 * flip before running the callback and setting panel alpha. Opening a page as modal stops every
 * page already open from receiving raycasts, and closing that page turns raycasts back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cyvatix.PanelSystem
{
    // Контроллер для управления открытыми и закрытыми панелями
    [DisallowMultipleComponent]
    [AddComponentMenu("Cyvatix/PanelSystem/UiController")]
    public class UiController : MonoBehaviour
    {
        /// <summary>
        /// Pages known to the controller, set in the inspector; lookups by name take the first page
        /// whose Name matches.
        /// </summary>
        [SerializeField]
        private List<UiPage> m_pagesList = new List<UiPage>();
        // список открытых окон
        private List<OpenPageInfo> m_openPagesList = new List<OpenPageInfo>();
        // экзмепляр текущего контроллера
        private static UiController instance = null;

        // для получения экземпляра контроллера
        public static UiController Instance
        {
            get
            {
                // Null until Awake has run; every static method below calls through it, so calling
                // them before then throws a NullReferenceException.
                return instance;
            }
        }

        /// <summary>
        /// Uses one trigger for every panel of the page; e.g. panels Header and Body with trigger
        /// "Show" give {Header: "Show", Body: "Show"}. An unknown page name does nothing.
        /// </summary>
        public static void Open(string name, string trigger, Action onAfterOpen = null)
        {
            var page = Instance.GetPage(name);
            if (page != null)
            {
                var triggers = new Dictionary<string, string>();
                foreach (var panel in page.Panels)
                {
                    // Panels sharing a name get a single entry, since the panel name is the
                    // dictionary key.
                    if (!triggers.Keys.Contains(panel.name))
                        triggers.Add(panel.name, trigger);
                }
                Instance.OpenPage(page, triggers, onAfterOpen);
            }
        }

        /// <summary>
        /// The caller supplies a trigger per panel; keys that match no panel of the page are
        /// skipped by the page.
        /// </summary>
        public static void Open(string name, Dictionary<string, string> triggers, Action onAfterOpen = null)
        {
            var page = Instance.GetPage(name);
            if (page != null)
            {
                Instance.OpenPage(page, triggers, onAfterOpen);
            }
        }

        /// <summary>
        /// Same as Open, except the page is recorded as modal so the pages already open stop
        /// receiving raycasts until it closes.
        /// </summary>
        public static void OpenModal(string name, string trigger, Action onAfterOpen = null)
        {
            var page = Instance.GetPage(name);
            if (page != null)
            {
                var triggers = new Dictionary<string, string>();
                foreach (var panel in page.Panels)
                {
                    if (!triggers.Keys.Contains(panel.name))
                        triggers.Add(panel.name, trigger);
                }
                Instance.OpenPage(page, triggers, onAfterOpen, true);
            }
        }

        public static void OpenModal(string name, Dictionary<string, string> triggers, Action onAfterOpen = null)
        {
            var page = Instance.GetPage(name);
            if (page != null)
            {
                Instance.OpenPage(page, triggers, onAfterOpen, true);
            }
        }

        /// <summary>
        /// onBeforeClose runs only after the page's IsOpen has become false, through the Wait
        /// coroutine.
        /// </summary>
        public static void Close(string name, string trigger, Action onBeforeClose = null)
        {
            var page = Instance.GetPage(name);
            if (page != null)
            {
                var triggers = new Dictionary<string, string>();
                foreach (var panel in page.Panels)
                {
                    if (!triggers.Keys.Contains(panel.name))
                        triggers.Add(panel.name, trigger);
                }
                Instance.ClosePage(page, triggers, onBeforeClose);
            }
        }

        public static void Close(string name, Dictionary<string, string> triggers, Action onBeforeClose = null)
        {
            var page = Instance.GetPage(name);
            if (page != null)
            {
                Instance.ClosePage(page, triggers, onBeforeClose);
            }
        }

        /// <summary>
        /// An unknown name reports false here and in the two state queries below.
        /// </summary>
        public static bool IsOpen(string name)
        {
            var page = Instance.GetPage(name);
            return page != null ? page.IsOpen : false;
        }

        public static bool IsOpening(string name)
        {
            var page = Instance.GetPage(name);
            return page != null ? page.IsOpening : false;
        }

        public static bool IsClosing(string name)
        {
            var page = Instance.GetPage(name);
            return page != null ? page.IsClosing : false;
        }

        public bool CheckValidName(string name)
        {
            // False for a null or empty name or for a name shared by two or more pages; a name
            // with no page at all still returns true.
            return string.IsNullOrEmpty(name) || this.m_pagesList.Count((UiPage x) => x.Name == name) > 1 ? false : true; 
        }

        void Awake()
        {
            // The last instance to run Awake becomes Instance; DisallowMultipleComponent only
            // prevents two on one GameObject.
            instance = this;
        }

        // обновляет список открытых страниц
        void DeleteFromOpens(UiPage page)
        {
            // Matches by name, so every entry whose page has this Name is removed.
            if (Instance.m_openPagesList.Any(x=>x.Page.Name == page.Name))
            {
                Instance.m_openPagesList.RemoveAll(x => x.Page.Name == page.Name);
            }
        }

        // обновляет список открытых страниц
        void AddToOpens(UiPage page, bool isModal = false)
        {
            // A page already in the list keeps its original modal flag.
            if (!Instance.m_openPagesList.Any(x => x.Page.Name == page.Name))
            {
                Instance.m_openPagesList.Add(new OpenPageInfo() { Page = page, IsModal = isModal });
            }
        }

        /// <summary>
        /// Walks the pages in the open list, so the pages the controller knows but has not opened
        /// are unaffected.
        /// </summary>
        void SetInteractiveOpenedPages(bool isActive)
        {
            foreach (var page in this.m_openPagesList)
            {
                foreach (var panel in page.Page.Panels)
                {
                    panel.SetInteractive(isActive);
                }
            }
        }

        #region Privates

        // данная функция вызывается извне и изменяет состояние окна
        void OpenPage(UiPage page, Dictionary<string, string> triggers, Action onAfterOpen = null, bool isModal = false)
        {
            // IsOpen is set by the page only after its panels finish showing, so this skips pages
            // that are fully open.
            if (!page.IsOpen)
            {
                if (isModal)
                {
                    // Runs before AddToOpens so the modal page's own panels keep receiving
                    // raycasts.
                    Instance.SetInteractiveOpenedPages(false);
                }
                Instance.AddToOpens(page, isModal);
                page.Open(triggers);

                StartCoroutine(Wait(true, page, onAfterOpen));
            }
        }

        // данная функция вызывается извне и изменяет состояние окна
        void ClosePage(UiPage page, Dictionary<string, string> triggers, Action onBeforeClose = null)
        {
            if (page.IsOpen)
            {
                // The modal flag is read here because DeleteFromOpens removes the entry just
                // after.
                var openPage = Instance.m_openPagesList.FirstOrDefault(x => x.Page.Name == page.Name);
                if (openPage != null && openPage.IsModal)
                {
                    // Restores raycasts on every listed page, the closing one included, since its
                    // removal comes next.
                    Instance.SetInteractiveOpenedPages(true);
                }
                Instance.DeleteFromOpens(page);
                page.Close(triggers);

                StartCoroutine(Wait(false, page, onBeforeClose));
            }
        }

        UiPage GetPage(string name)
        {
            return Instance.m_pagesList.FirstOrDefault(x=>x.Name == name);
        }

        // судя по всему ждем завершения открытия/закрытия окна и делаем необходимые действия
        IEnumerator Wait(bool expectedState, UiPage page, Action action)
        {
            // Polls once per frame; the page's own coroutines flip IsOpen after all the waited
            // panels finish animating.
            while (page.IsOpen != expectedState)
            {
                yield return null;
            }
            if (action != null)
            {
                action.Invoke();
            }
            foreach (var panel in page.Panels)
            {
                if (panel.GetComponent<CanvasGroup>() != null)
                {
                    // Snaps alpha to fully visible after an open or fully transparent after a
                    // close.
                    panel.GetComponent<CanvasGroup>().alpha = expectedState ? 1 : 0;
                }
            }
            yield break;
        }
        #endregion
    }
}
