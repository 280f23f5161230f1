using System;

namespace Cyvatix.PanelSystem
{
    // Информация о состоянии закрытой/открытой панели
    [Serializable]
    public class UiPanelInfo
    {
        // Панель
        public UiPanel Panel;

        // Открыта ли страница
        public bool IsOpen;

        // Состояние интерактивности пагенели при закрытии
        public bool PreviousValueIntrectable;

        // Состояние блокировки клика мыши при закрытии
        public bool PreviousValueBlocksRaycasts;
    }
}
