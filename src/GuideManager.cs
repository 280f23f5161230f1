/*
 * Builds the level list of the guide screen and switches between that list and the guide window
 * for a single level. Start loads the level definitions and the saved level results, works out how
 * far the player has got, and spawns one button per level. It enables the buttons up to one level
 * past the last passed one. A button calls OpenGuide, which passes the level's definition and its
 * GuideLevelData asset to GuideWindow, then sets the previous and next buttons from _openedLevel
 * and _lastLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideManager : LocalSingletonBehaviour<GuideManager>
{
    [SerializeField] private GameObject _buttonPrefab;
    [SerializeField] private Transform _content;
    [SerializeField] private GuideWindow _guideWindow;
    [SerializeField] private GameObject _levelsWindow;
    [SerializeField] private List<GuideLevelData> _guideLevelsData;
    [SerializeField] private Text _header;

    [SerializeField] private Button _nextGuideButton;
    [SerializeField] private Button _prevGuideButton;
    [SerializeField] private GameObject _backButton;

    private int _openedLevel;
    private int _lastLevel;
    private Dictionary<int, Level> _levelsData;
    private void Start()
    {
        if (!LevelsData.I.IsLoaded)
        {
            LevelsData.I.LoadLevels();
        }
        UserData.I.LoadDumps();

        _levelsData = LevelsData.I.GetLevels();

        // Adds one to the returned index so the first level not yet passed is also unlocked; with
        // no saved dumps this is 1.
        _lastLevel = GetLastLevel() + 1;
        bool opened = false;
        foreach (var level in _levelsData.Keys)
        {
            opened = level <= _lastLevel ? true : false;
            var buttonLevel = Instantiate(_buttonPrefab, _content);
            buttonLevel.GetComponent<GuideUIButton>().Init(level, opened);
        }

        _header.text = LocalizationManager.Instance.GetText("guide_txt_header");
    }

    public void ChangeScene()
    {
        TransitionManager.I.LoadMainMenu(true);
    }

    public void OpenNextGuide()
    {
        OpenGuide(_openedLevel + 1);
    }

    public void OpenPreviousGuide()
    {
        OpenGuide(_openedLevel - 1);
    }

    public void OpenGuide(int level)
    {
        _levelsWindow.SetActive(false);
        _guideWindow.gameObject.SetActive(true);
        
        // _levelsData is keyed by level number, but _guideLevelsData is zero-based. So level must
        // be at least 1 and must have both a level entry and a guide asset.
        _guideWindow.OpenGuideWindow(_levelsData[level], _guideLevelsData[level - 1]);
        // Set this before CheckGuideButtons, which reads it.
        _openedLevel = level;
        CheckGuideButtons();
        _backButton.SetActive(false);
    }

    private void CheckGuideButtons()
    {
        // When only level 1 is unlocked there is nowhere to move, so both arrows are disabled.
        if (_lastLevel == 1)
        {
            _prevGuideButton.interactable = false;
            _nextGuideButton.interactable = false;
            return;
        }
        else
        {
            _nextGuideButton.interactable = true;
            _prevGuideButton.interactable = true;
        }

        if (_openedLevel == 1)
        {
            _prevGuideButton.interactable = false;
            return;
        }
        else
        if (_openedLevel == _guideLevelsData.Count || _openedLevel == _lastLevel)
        {
            _nextGuideButton.interactable = false;
            return;
        }
    }

    /// <summary>
    /// Returns the index of the first dump that is null or below its level's goal; for example,
    /// [passed, passed, failed] gives 2. If every dump passes, the loop ends on the last index.
    /// </summary>
    private int GetLastLevel()
    {
        var dumps = UserData.I.LoadedDumps;
        int lastIndex = 0;

        for (int i = 0, length = dumps.Length; i < length; i++)
        {
            lastIndex = i;
            if (!CheckLevelPassed(dumps[i]))
                break;
        }
        return lastIndex;
    }

    private bool CheckLevelPassed(DumpLevel dump)
    {
        if (dump == null)
        {
            return false;
        }
        if (dump != null && dump.Scores >= LevelsData.I.GetLevel(dump.Number).Goal)
        {
            return true;
        }
        return false;
    }

}
