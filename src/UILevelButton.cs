/*
 * Map button for one level number set in the inspector. Init pairs the level with its saved
 * result, shows the lock and passed markers, and enables clicking only when the level is opened. A
 * click hands this button to the map's level flag as the selection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Кнопка уровня на карте мира
public class UILevelButton : MonoBehaviour
{
    [SerializeField] private int numberLevel;
    [SerializeField] private TextMeshProUGUI textNumber;
    [SerializeField] private GameObject lockObject;
    [SerializeField] private GameObject passedObject;

    public int NumberLevel { get { return numberLevel; } }

    public LevelInfo LevelInfo { get; private set; }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(SendSetSelection);
    }

    void OnDestroy()
    {
        // Removing the listener added in Awake keeps the button from holding a handler after
        // destruction.
        GetComponent<Button>().onClick.RemoveListener(SendSetSelection);
    }

    public bool LevelExist()
    {
        return GlobalSingletonBehaviour<LevelsData>.I.IsExist(numberLevel);
    }

    // isOpened - пройден предыдущий уровень (или это первый), index и world - место кнопки на карте
    public void Init(int index, bool isOpened, DumpLevel dump, Worlds world)
    {
        LevelInfo = new LevelInfo(dump, GlobalSingletonBehaviour<LevelsData>.I.GetLevel(numberLevel));
        textNumber.text = numberLevel.ToString();
        lockObject.SetActive(!isOpened);
        // The passed marker appears when a saved result exists and its score reaches the level
        // goal, regardless of isOpened.
        passedObject.SetActive(LevelInfo.IsPassed());
        // Locked buttons stay visible but ignore clicks, so SendSetSelection runs only for opened
        // levels.
        GetComponent<Button>().interactable = isOpened;
    }

    public void SendSetSelection()
    {
        LocalSingletonBehaviour<MetaMapManager>.I.UILevelFlag.SetSelection(this);
    }
}
