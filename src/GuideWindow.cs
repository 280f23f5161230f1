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
    public void OpenGuideWindow(Level currentlevel, GuideLevelData _guidelevelData)
    {
        _headereader.text = string.Format(LocalizationManager.Instance.GetText("gui_txt7"), currentlevel.Number);
        // The customer count is the total of clients across all the level's tables; for example,
        // tables with 3 and 4 clients show 7.
        _clientCount.text = GetClientCount(currentlevel).ToString();
        _moneyGoal.text = currentlevel.Goal.ToString();
        _moneyExpert.text = currentlevel.Expert.ToString();
        _tips.text = GetTipsString(_guidelevelData);

        // GuideManager reuses this same window for every level, so each optional section is shown
        // or hidden on every call and no text from the last level stays visible.
        if (_guidelevelData.UpgradeObjects.Count.Equals(0))
        {
            _hintUpgrade.gameObject.SetActive(false);
        }
        else
        {
            _hintUpgrade.gameObject.SetActive(true);
            _hintUpgrade.text = GetHintString(_guidelevelData);
        }
        
        if (currentlevel.BonusTasks.Count.Equals(0))
        {
            _bonusTasks.gameObject.SetActive(false);
        }
        else
        {
            _bonusTasks.text = GetBonusTasksString(currentlevel);
            _bonusTasks.gameObject.SetActive(true);
        }
        
        if (_guidelevelData.NewObjects.Count.Equals(0))
        {
            _newObjects.gameObject.SetActive(false);
        }
        else
        {
            _newObjects.text = GetNewObjectsString(_guidelevelData);
            _newObjects.gameObject.SetActive(true);
        }
        
        // If the guide asset has no sprite, the image is hidden instead of keeping the last
        // level's picture.
        if (_guidelevelData.Sprite == null)
        {
            _image.gameObject.SetActive(false);
        }
        else
        {
            _image.sprite = _guidelevelData.Sprite;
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
        string tips = LocalizationManager.Instance.GetText("guide_txt_upgrade");
        int count = 0;
        
        foreach (var newObject in guideLevelData.UpgradeObjects)
        {
            if (count == 0)
                tips += LocalizationManager.Instance.GetText(string.Format("guide_txt_upgrade_{0}", newObject));
            else
                tips += ", " + LocalizationManager.Instance.GetText(string.Format("guide_txt_upgrade_{0}", newObject));
            count++;
        }
        
        return tips;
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
        string tips = LocalizationManager.Instance.GetText("guide_txt_new");
        int count = 0;
        
        foreach (var newObject in guideLevelData.NewObjects)
        {
            if (count == 0)
                tips += LocalizationManager.Instance.GetText(string.Format("guide_txt_{0}", newObject));
            else
                tips += ", " + LocalizationManager.Instance.GetText(string.Format("guide_txt_{0}", newObject));
            count++;
        }
        
        return tips;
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
            tips += "\n" + LocalizationManager.Instance.GetText(newTip.ToString());
        }
        
        return tips;
    }
    
    /// <summary>
    /// Maps a bonus task name to the localisation key of its title; names not listed return null.
    /// </summary>
    private string GetBonusTask(string task)
    {
        string rightName = string.Empty;
        switch (task)
        {
            case "FireworkTask":
                rightName = "game_txt_task01_title";
                return rightName;
            case "SnapshotTask":
                rightName = "game_txt_task02_title";
                return rightName;
            case "NotToMissTask":
                rightName = "game_txt_task03_title";
                return rightName;
            case "TakeMoneyTask":
                rightName = "game_txt_task04_title";
                return rightName;
            case "GiveOrderTask":
                rightName = "game_txt_task05_title";
                return rightName;
            case "GiveMenuTask":
                rightName = "game_txt_task06_title";
                return rightName;
            case "ServeCustomersTask":
                rightName = "game_txt_task07_title";
                return rightName;
            case "EarnTask":
                rightName = "game_txt_task08_title";
                return rightName;
            case "GiveMainMenuTask":
                rightName = "game_txt_task09_title";
                return rightName;
            case "GiveAdditionalMenuTask":
                rightName = "game_txt_task10_title";
                return rightName;
        }

        return null;
    }
}
