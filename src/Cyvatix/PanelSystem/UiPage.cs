/*
 * Groups panels into one named page and opens or closes them together while tracking page-level
 * state. Open and Close start a coroutine on the controller, then pass each trigger to the panel
 * with that name. The coroutine polls the panels each frame, keeping IsOpening or IsClosing set
 * while it waits and setting IsOpen once all the named panels are shown or hidden. After opening,
 * it stores each panel's CanvasGroup flags and shown state in the info array, which is also the
 * source of the Panels list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cyvatix.PanelSystem
{
    [Serializable]
    public class UiPage
    {
        // имя окна служит для выявления необходимого окна
        public string Name;

        // информация о состоянии открытой/закрытой панели
        [SerializeField]
        private UiPanelInfo[] m_panelsInfoList;

        // имена панелей, которые должны показаться после закрытия окна (ключи для выявления необходимых данных в словаре)
        private IList<string> m_panelsNameList = new List<string>();

        #region Publics

        // Открытие/закрытие окна
        public bool IsOpen { get; set; }
        public bool IsOpening { get; set; }
        public bool IsClosing { get; set; }

        // список панелей, принадлежащих окну
        public UiPanel[] Panels
        {
            get
            {
                // Built anew on each read from the serialized info array, so the page's panels are
                // exactly the Panel fields of those entries.
                return this.m_panelsInfoList.Select(x=>x.Panel).ToArray();
            }
        }

        // сохраняет текущие данные панелей
        public void UpdateInfoPanels()
        {
            var panels = Panels;
            // Replaces the array with fresh entries for the same panels in the same order; Panels
            // is read from the old array first.
            m_panelsInfoList = new UiPanelInfo[panels.Count()];
            int i = 0;
            foreach (var panel in panels)
            {
                var panelInfo = FillPanelInfo(panel);
                this.m_panelsInfoList[i] = panelInfo;
                i++;
            }
        }

        // возвращает состояние панелей при закрытии
        public void SetPreviousStatePanels()
        {
            foreach (var l_panel in Panels)
            {
                // Matched by panel name from the last snapshot; a panel with no entry keeps its
                // current flags.
                var panelProps = this.m_panelsInfoList.FirstOrDefault(x => x.Panel.name == l_panel.name);
                if (panelProps != null)
                {
                    l_panel.CanvasGroup.interactable = panelProps.PreviousValueIntrectable;
                    l_panel.CanvasGroup.blocksRaycasts = panelProps.PreviousValueBlocksRaycasts;
                }
            }
        }

        // открытие страницы
        public void Open(Dictionary<string, string> triggers)
        {
            // Started before any panel is told to show; the coroutine sets IsOpening straight
            // away, before its first yield.
            UiController.Instance.StartCoroutine(WaitAllShowing(triggers.Keys.ToList()));
            foreach (var l_trigger in triggers)
            {
                // A trigger key that names no panel of this page is skipped.
                var panel = this.Panels.FirstOrDefault(x => x.name == l_trigger.Key);
                if (panel != null)
                {
                    panel.Show(l_trigger.Value);
                }
            }
        }

        // закрытие открытой панели
        public void Close(Dictionary<string, string> triggers)
        {
            // The wait covers only the trigger keys absent from m_panelsNameList, and a key naming
            // no panel never holds it, because the check runs over actual panels.
            UiController.Instance.StartCoroutine(WaitAllUnshowing(triggers.Where(x=>this.m_panelsNameList.FirstOrDefault(y=>y==x.Key) == null).Select(x => x.Key).ToList()));
            foreach (var l_trigger in triggers)
            {
                var l_panel = this.Panels.FirstOrDefault(x => x.name == l_trigger.Key);
                if (l_panel == null)
                {
                    continue;
                }
                if (this.m_panelsNameList.Contains(l_panel.name))
                {
                    var panelWithUniqueName = this.m_panelsInfoList.FirstOrDefault(x=>x.Panel.name == l_panel.name); // окно с уникальным именем
                    if (panelWithUniqueName != null)
                    {
                        this.m_panelsNameList.Remove(l_panel.name);
                    }
                    else
                    {
                        l_panel.Hide(l_trigger.Value);
                    }
                }
                else
                {
                    l_panel.Hide(l_trigger.Value);
                }
            }
        }

        #endregion

        #region Privates

        // Заполняет и возвращает информацию о состоянии панели
        private UiPanelInfo FillPanelInfo(UiPanel panel)
        {
            var panelInfo = new UiPanelInfo();
            panelInfo.Panel = panel;
            // Without a CanvasGroup both previous flags stay false.
            if (panel.CanvasGroup != null)
            {
                panelInfo.PreviousValueBlocksRaycasts = panel.CanvasGroup.blocksRaycasts;
                panelInfo.PreviousValueIntrectable = panel.CanvasGroup.interactable;
            }
            // Records whether the panel had already reached its open state.
            panelInfo.IsOpen = panel.IsShowed;

            return panelInfo;
        }

        // судя по всему ждем открытия окна и обновляем информацию о панелях
        IEnumerator WaitAllShowing(IList<string> panelsNames)
        {
            this.IsOpening = true;
            // Checks only the panels whose names were passed, once per frame.
            while (this.Panels.Any(x => panelsNames.Contains(x.name) && !x.IsShowed))
            {
                yield return null;
            }
            // The snapshot is taken only once every panel is shown, so SetPreviousStatePanels
            // restores the flags as they were when the page had opened.
            this.UpdateInfoPanels();
            IsOpen = true;
            this.IsOpening = false;
            yield break;
        }

        // судя по всему ждем закрытия окна и обновляем информацию о панелях
        IEnumerator WaitAllUnshowing(IList<string> panelsNames)
        {
            this.IsClosing = true;
            while (this.Panels.Any(x => panelsNames.Contains(x.name) && x.IsShowed))
            {
                yield return null;
            }
            // IsOpen clears only after every waited panel has hidden; UiController.Wait watches
            // this flag.
            IsOpen = false;
            this.IsClosing = false;
            yield break;
        }

        #endregion
    }
}
