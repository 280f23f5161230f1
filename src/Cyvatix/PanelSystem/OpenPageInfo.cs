namespace Cyvatix.PanelSystem
{
    // Информация об открытой странице
    internal class OpenPageInfo
    {
        // Модальное ли окно
        public bool IsModal { get; set; }

        // Открытая страница
        public UiPage Page { get; set; }
    }
}
