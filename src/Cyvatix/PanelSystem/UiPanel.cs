/*
 * One animated part of a page. Show and Hide fire an Animator trigger, and a coroutine polls the
 * base layer each frame until it reaches the open or entry state. It then updates IsShowed and
 * raises the optional UiPanelEvents callbacks. A panel starts inactive, is activated to show and
 * deactivated once hidden. Each Show or Hide first stops the panel's running coroutines, so a
 * newer request cancels the wait of an earlier one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cyvatix.PanelSystem
{
    // Панель - часть окна. Окно состоит из панелей
    [RequireComponent(typeof(CanvasGroup))]
    [RequireComponent(typeof(Animator))]
    [DisallowMultipleComponent]
    [AddComponentMenu("Cyvatix/PanelSystem/UiPanel")]
    public class UiPanel : MonoBehaviour, IUiPanel
    {
        /// <summary>
        /// When false, the Animator is disabled once the open state is reached, so it stops
        /// updating the panel.
        /// </summary>
        public bool UseOpenStateAnimation = false;

        // название первого состояния аниматора (состояния закрытого окна)
        public string EntryPointState = "Entry point";

        // название открытого состояния аниматора
        public string OpenState = "Open state";

        // Группа компонентов UI для установки свойств интерактивности и блокировки луча ввода
        private CanvasGroup m_canvasGroup;

        // Аниматор данной панели
        private Animator m_animator;

        // События панели
        private UiPanelEvents m_events;

        #region Publics

        // Группа компонентов UI для установки свойств интерактивности и блокировки луча ввода
        public CanvasGroup CanvasGroup
        {
            get
            {
                // Fetched lazily on first use; RequireComponent keeps one on the object.
                if (m_canvasGroup == null)
                {
                    m_canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
                }
                return m_canvasGroup;
            }
        }

        // Показана ли панель или нет
        public bool IsShowed { get; protected set; }

        // Данная функция вызывается извне и меняет состояния панели через аниматор
        public void Show(string trigger)
        {
            // IsShowed stays true until a hide finishes animating, so Show is ignored both on a
            // shown panel and during a hide.
            if (IsShowed)
            {
                return;
            }
            // Cancels a pending WaitOpenAnimate so only the latest request completes.
            StopAllCoroutines();
            // Activated before the trigger check so the Animator and coroutines can run; an empty
            // trigger thus leaves the panel active but not shown.
            this.gameObject.SetActive(true);
            if (string.IsNullOrEmpty(trigger))
            {
                Debug.LogError("Trigger cannot be empty");
                return;
            }
            else
            {
                if (this.m_events != null)
                {
                    if (this.m_events.OnBeforeOpen != null)
                    {
                        this.m_events.OnBeforeOpen.Invoke(this);
                    }
                }

                if (m_animator != null)
                {
                    m_animator.enabled = true;
                    m_animator.SetTrigger(trigger);
                }
                // Moves the panel to the end of its parent's children, so it draws above its
                // siblings.
                transform.SetAsLastSibling();
                StartCoroutine(WaitOpenAnimate());
            }
        }

        // Данная функция вызывается извне и меняет состояния панели через аниматор
        public void Hide(string trigger)
        {
            // Also returns while a show is still animating, since IsShowed becomes true only when
            // the open state is reached.
            if (!IsShowed)
            {
                return;
            }
            StopAllCoroutines();
            if (string.IsNullOrEmpty(trigger))
            {
                Debug.LogError("Trigger cannot be empty");
                return;
            }
            else
            { 
                if (this.m_events != null)
                {
                    if (this.m_events.OnBeforeClose != null)
                    {
                        this.m_events.OnBeforeClose.Invoke(this);
                    }
                }

                if (m_animator != null)
                {
                    m_animator.enabled = true;
                    m_animator.SetTrigger(trigger);
                }
                StartCoroutine(WaitCloseAnimate());
            }
        }

        /// <summary>
        /// Устанавливает интерактивность панели
        /// </summary>
        /// <param name="blocksRaycasts"></param>
        public void SetInteractive(bool blocksRaycasts)
        {
            if (this.CanvasGroup != null)
            {
                this.CanvasGroup.blocksRaycasts = blocksRaycasts;
            }
        }

        #endregion

        #region Privates

        IEnumerator WaitCloseAnimate()
        {
            // Polls layer 0 by state name each frame; if EntryPointState names a state the
            // animator never reaches, the wait never ends.
            while (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(EntryPointState))
            {
                yield return null;
            }
            this.IsShowed = false;
            if (this.m_events != null)
            {
                if (this.m_events.OnAfterClose != null)
                {
                    this.m_events.OnAfterClose.Invoke(this);
                }
            }
            // Deactivation comes after OnAfterClose, so listeners run while the object is still
            // active.
            this.gameObject.SetActive(false);
            yield break;
        }

        IEnumerator WaitOpenAnimate()
        {
            // Same polling as the close wait, against OpenState; IsShowed flips only when that
            // state is current.
            while (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(OpenState))
            {
                yield return null;
            }
            this.IsShowed = true;
            if (this.m_events != null)
            {
                if (this.m_events.OnAfterOpen != null)
                {
                    this.m_events.OnAfterOpen.Invoke(this);
                }
            }
            if (!UseOpenStateAnimation)
            {
                this.m_animator.enabled = false;
            }
            yield break;
        }

        #endregion

        void Awake()
        {
            // Cached once; UiPanelEvents is optional, so m_events may stay null and every event
            // call checks for it.
            m_animator = this.gameObject.GetComponent<Animator>();
            this.m_events = this.gameObject.GetComponent<UiPanelEvents>();
            // Panels start hidden until Show activates them.
            this.gameObject.SetActive(false);
        }
    }
}
