/*
 * Fills the guide window for one level from two sources. The runtime Level gives the number, the
 * tables with their clients, the money goal, the expert target and the bonus tasks. The
 * GuideLevelData asset gives the picture, the new and upgradeable objects, and the tips.
 * OpenGuideWindow writes every text field and hides any optional section that has nothing to show.
 * Each list section starts from a localised heading and appends localised entries, separated by
 * commas for objects and placed one per line for tasks and tips.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvatix.Core;
using Cyvatix.Audio;

public class GuideWindow : MonoBehaviour
{
    [SerializeField] private Text _headereader;
    [SerializeField] private Text _clientCount;
    [SerializeField] private Text _moneyGoal;
    [SerializeField] private Text _moneyExpert;
    [SerializeField] private Text _bonusTasks;
    [SerializeField] private Text _newObjects;
    [SerializeField] private Text _hintUpgrade;
    [SerializeField] private Image _image;
    [SerializeField] private Text _tips; 
    public void OpenGuideWindow(Level currentLevel, GuideLevelData guideLevelData)
    {
        _headereader.text = string.Format(LocalizationManager.Instance.GetText("gui_txt7"), currentLevel.Number);
        // The customer count is the total of clients across all the level's tables; for example,
        // tables with 3 and 4 clients show 7.
        _clientCount.text = GetClientCount(currentLevel).ToString();
        _moneyGoal.text = currentLevel.Goal.ToString();
        _moneyExpert.text = currentLevel.Expert.ToString();
        _tips.text = GetTipsString(guideLevelData);

        // GuideManager reuses this same window for every level, so each optional section is shown
        // or hidden on every call and no text from the last level stays visible.
        if (guideLevelData.UpgradeObjects.Count.Equals(0))
        {
            _hintUpgrade.gameObject.SetActive(false);
        }
        else
        {
            _hintUpgrade.gameObject.SetActive(true);
            _hintUpgrade.text = GetHintString(guideLevelData);
        }
        
        if (currentLevel.BonusTasks.Count.Equals(0))
        {
            _bonusTasks.gameObject.SetActive(false);
        }
        else
        {
            _bonusTasks.text = GetBonusTasksString(currentLevel);
            _bonusTasks.gameObject.SetActive(true);
        }
        
        if (guideLevelData.NewObjects.Count.Equals(0))
        {
            _newObjects.gameObject.SetActive(false);
        }
        else
        {
            _newObjects.text = GetNewObjectsString(guideLevelData);
            _newObjects.gameObject.SetActive(true);
        }
        
        // If the guide asset has no sprite, the image is hidden instead of keeping the last
        // level's picture.
        if (guideLevelData.Sprite == null)
        {
            _image.gameObject.SetActive(false);
        }
        else
        {
            _image.sprite = guideLevelData.Sprite;
            _image.gameObject.SetActive(true);
        }
    }
    
    public void CloseGuide()
    {
        AudioManager.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx, false);
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelGuide", false, false);
    }
    
    private int GetClientCount(Level currentLevel)
    {
        int clientCount = 0;
        foreach (var table in currentLevel.Tables)
        {
            clientCount += table.Clients.Count;
        }
        return clientCount;
    }

    /// <summary>
    /// Puts the heading first, then each upgrade's text under guide_txt_upgrade_ plus the enum
    /// name. The count only decides when a comma is needed; for example, [tables, floor] gives the
    /// heading, the tables text, a comma and the floor text.
    /// </summary>
    private string GetHintString(GuideLevelData guideLevelData)
    {
        string hint = LocalizationManager.Instance.GetText("guide_txt_upgrade");
        int count = 0;
        
        foreach (var upgradeObject in guideLevelData.UpgradeObjects)
        {
            if (count == 0)
                hint += LocalizationManager.Instance.GetText(string.Format("guide_txt_upgrade_{0}", upgradeObject));
            else
                hint += ", " + LocalizationManager.Instance.GetText(string.Format("guide_txt_upgrade_{0}", upgradeObject));
            count++;
        }
        
        return hint;
    }

    /// <summary>
    /// GetBonusTask maps each task key to a title key. The title is a format string that receives
    /// the task's value, and entries after the first start on a new line.
    /// </summary>
    private string GetBonusTasksString(Level currentLevel)
    {
        string tasks = LocalizationManager.Instance.GetText("guide_txt_bonusTasks");
        int count = 0;
        
        foreach (var task in currentLevel.BonusTasks)
        {
            if (count == 0)
                tasks += string.Format(LocalizationManager.Instance.GetText(GetBonusTask(task.Key)), task.Value);
            else
                tasks += "\n" + string.Format(LocalizationManager.Instance.GetText(GetBonusTask(task.Key)), task.Value);
            count++;
        }
        
        return tasks;
    }
    
    /// <summary>
    /// Follows the same pattern as GetHintString, but reads NewObjects and uses keys of the form
    /// guide_txt_{name}.
    /// </summary>
    private string GetNewObjectsString(GuideLevelData guideLevelData)
    {
        string objects = LocalizationManager.Instance.GetText("guide_txt_new");
        int count = 0;
        
        foreach (var newObject in guideLevelData.NewObjects)
        {
            if (count == 0)
                objects += LocalizationManager.Instance.GetText(string.Format("guide_txt_{0}", newObject));
            else
                objects += ", " + LocalizationManager.Instance.GetText(string.Format("guide_txt_{0}", newObject));
            count++;
        }
        
        return objects;
    }
    
    /// <summary>
    /// Unlike the other helpers, this one puts every tip, including the first, on its own line
    /// under the heading.
    /// </summary>
    private string GetTipsString(GuideLevelData guideLevelData)
    {
        string tips = LocalizationManager.Instance.GetText("guide_txt_tips");
        
        foreach (var newTip in guideLevelData.Tips)
        {
            tips += "\n" + LocalizationManager.Instance.GetText(newTip);
        }
        
        return tips;
    }
    
    /// <summary>
    /// Maps a bonus task name to the localisation key of its title; names not listed return null.
    /// </summary>
    private string GetBonusTask(string task)
    {
        switch (task)
        {
            case "FireworkTask":
                return "game_txt_task01_title";
            case "SnapshotTask":
                return "game_txt_task02_title";
            case "NotToMissTask":
                return "game_txt_task03_title";
            case "TakeMoneyTask":
                return "game_txt_task04_title";
            case "GiveOrderTask":
                return "game_txt_task05_title";
            case "GiveMenuTask":
                return "game_txt_task06_title";
            case "ServeCustomersTask":
                return "game_txt_task07_title";
            case "EarnTask":
                return "game_txt_task08_title";
            case "GiveMainMenuTask":
                return "game_txt_task09_title";
            case "GiveAdditionalMenuTask":
                return "game_txt_task10_title";
        }

        return null;
    }
}
