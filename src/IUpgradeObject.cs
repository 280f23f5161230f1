// Объект, который строится по улучшениям уровня (в магазине - превью)
public interface IUpgradeObject
{
    void Init();
    void PreviewInit();
    void ShowUpgrade(UpgradeValue upgradeValue);
}
