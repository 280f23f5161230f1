/*
 * One level entry in the guide list. Init stores the level number, shows the localised label and
 * sets whether the button can be clicked; a click asks GuideManager to open that level's guide.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideUIButton : MonoBehaviour
{
    private int _level;
    public void Init(int level, bool opened)
    {
        _level = level;
        GetComponentInChildren<Text>().text = string.Format(LocalizationManager.Instance.GetText("gui_txt7"), _level);
        GetComponent<Button>().interactable = opened;
    }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OpenGuideWindow);
    }
    void OnDestroy()
    {
        GetComponent<Button>().onClick.RemoveListener(OpenGuideWindow);
    }

    private void OpenGuideWindow()
    {
        LocalSingletonBehaviour<GuideManager>.Instance.OpenGuide(_level);
    }
}
