/*
 * Holds the launched tutorials and the single shared arrow. It instantiates tutorial prefabs by
 * postfix, counts OnTutorialEnd notifications to hide the tutorial button, and stops all tutorials
 * on request or after the player confirms turning them off. The SetArrow overloads place and
 * rotate the arrow around a target and remember the placement in lastPositionArrow.
 * GetPositionPanelHint reads that stored placement, so each hint position must be computed after
 * the SetArrow call it belongs to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#region Sidestypes
/// <summary>
/// Order matters: LeftBot is 0 and None is 5, so Random.Range(1, 5) below picks only Left, Right,
/// Top or Bot.
/// </summary>
public enum SidesTutorialArrow
{
    LeftBot,
    Left,
    Right,
    Top,
    Bot,
    None,
}
#endregion

// <summary>
//  Управляет туториалами
// </summary>
public class TutorialManager : LocalSingletonBehaviour<TutorialManager>
{
    #region Public vars
    /// <summary>
    /// Every launched tutorial is appended here; the end counter and the stop-all methods both work
    /// over this list.
    /// </summary>
    [SerializeField] private List<TutorialImplementation> tutorialImplements = new List<TutorialImplementation>();
    public GameObject ArrowTutorial;
    /// <summary>
    /// Default arrow distance, used when a caller passes -1 as the offset.
    /// </summary>
    [SerializeField] private float OffsetArrow = 200f;

    public GameObject TutorialButton;	
    /// <summary>
    /// Arrow position from the last SetArrow or SetArrowMinigame call; the hint-position methods
    /// are measured from it.
    /// </summary>
    private Vector3 lastPositionArrow;
    #endregion

    /// <summary>
    /// Number of OnTutorialEnd notifications received; it is never reset.
    /// </summary>
    private int countTutorialsEnd;
    private string postfix;

    /// <summary>
    /// Must run before the parameterless LaunchTutorialImplementation, which reads the stored
    /// postfix.
    /// </summary>
    public void DoInit(string postfix)
    {
        this.postfix = postfix;
    }

    public override void DoAwake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTutorialEnd");
    }

    private void OnTutorialEnd(Notification notification)
    {
        countTutorialsEnd++;

        // Compared with the list size at the moment of the notification: with two tutorials
        // launched, the second end hides the button.
        if (countTutorialsEnd.Equals(tutorialImplements.Count))
        {
            TutorialButton.SetActive(false);            
        }
    }  

    public void LaunchTutorialImplementation()
    {
        // A missing prefab for the postfix evaluates to false, so nothing is launched and the
        // button stays as it was.
        if(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix))
        {
            var tutorialObject = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
            tutorialObject.name = "TutorialImplement" + postfix;
            tutorialImplements.Add(tutorialObject.GetComponent<TutorialImplementation>());
            // Launches the component just added, then shows the tutorial button so the player can
            // stop it.
            tutorialImplements[tutorialImplements.Count - 1].Launch();
            TutorialButton.SetActive(true);
        }
    }

    /// <summary>
    /// Same as the parameterless version, but uses the given postfix; the parameter hides the
    /// field, so the stored postfix is left unchanged.
    /// </summary>
    public void LaunchTutorialImplementation(string postfix)
    {
        if(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix))
        {
            var tutorialObject = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
            tutorialObject.name = "TutorialImplement" + postfix;
            tutorialImplements.Add(tutorialObject.GetComponent<TutorialImplementation>());
            tutorialImplements[tutorialImplements.Count - 1].Launch();
            TutorialButton.SetActive(true);
        }
    }

    public void StopTutorialsImplementation(GameObject go)
    {
        Cyvatix.Audio.AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        // A running siren is stopped along with the tutorials.
        if (!LocalSingletonBehaviour<SirenUpgradesManager>.I.SirenEnd)
            LocalSingletonBehaviour<SirenUpgradesManager>.I.StopSiren();
        // Calls StopTutorial on every tutorial in the list, including ones that have already
        // ended, then hides the given object.
        int count = tutorialImplements.Count;
        for (int i = 0; i < count; i++)
        {
            tutorialImplements[i].StopTutorial();
        }

        go.SetActive(false);
    }

    public void StopTutorialsImplementation()
    {
		Cyvatix.Audio.AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        if (!LocalSingletonBehaviour<SirenUpgradesManager>.I.SirenEnd)
            LocalSingletonBehaviour<SirenUpgradesManager>.I.StopSiren();

        int count = tutorialImplements.Count;
        for (int i = 0; i < count; i++)
        {
            tutorialImplements[i].StopTutorial();
        }
    }

    /// <summary>
    /// Opens a confirmation box; the game pauses once it is open, and the answer goes to
    /// CallbackTurnOffTutorials.
    /// </summary>
    public void TurnOffTutorials()
    {
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I
                           .OpenWindow(TurnOffTutorialWindowOpened, null, "PanelShowBox", false, true);

        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelShowBox")
                           .GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt12"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt04"), CallbackTurnOffTutorials);
    }

    #region "Internal methods

    private void TurnOffTutorialWindowOpened()
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = true;
    }

    private void CallbackTurnOffTutorials(bool accept)
    {
        if (accept)
        {
            StopTutorialsImplementation();
            // Only a positive answer stops the tutorials and saves the turned-off state; declining
            // changes nothing.
            GlobalSingletonBehaviour<UserData>.I.SaveTutorialTurnState(true);
        }
    }

    // <summary>
    // Задает очередность отображения стрелок и панелей с текстом подсказок
    // </summary>
    public void UpdateSiblingIndexArrow()
    {
        // Moves the arrow to the hint window's current sibling index, which changes the draw order
        // of the two.
        ArrowTutorial.transform.SetSiblingIndex(LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("PanelHint").transform.GetSiblingIndex());
    }

    // <summary>
    // Указывает стрелку. Методы SetArrow перегружены. При выборе метода меняются параметры.
    // offset - расстояние
    // target - цель 
    // side - направление
    // </summary>
    public void SetArrow(Vector3 pos, float offset = -1)
    {
        // -1 means "use OffsetArrow"; any other value, including 0, is used as given.
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (ArrowTutorial != null)
        {
            // Without a side, a random one of the four sides is chosen, so the arrow can appear on
            // a different side each call.
            SetArrow(pos, (SidesTutorialArrow)Random.Range(1, 5), offset);
        }
    }

    public void SetArrow(GameObject target, float offset = -1)
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, (SidesTutorialArrow)Random.Range(1, 5), offset);
        }
    }

    public void SetArrow(GameObject target, SidesTutorialArrow side, float offset = -1)
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, side, offset);
        }
    }

    /// <summary>
    /// Places the arrow on the ground plane around pos: the side picks an x or z shift and a
    /// rotation, and y is always 0. For example, pos (400, 5, 300), Left, offset 200 gives (200, 0,
    /// 300) with 0° rotation; Top gives (400, 0, 500) with 270°.
    /// </summary>
    public void SetArrow(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = -1)
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (side.Equals(SidesTutorialArrow.None))
        {
            side = (SidesTutorialArrow)Random.Range(1, 5);
        }

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);
			float x = 0f;
			float z = 0f;
            // LeftBot has no case here, so it leaves x and z at 0.
            switch (side)
            {
                case SidesTutorialArrow.Left:
					x = pos.x - offset;
					z = pos.z;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case SidesTutorialArrow.Right:					
					x = pos.x + offset;
					z = pos.z;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    break;
                case SidesTutorialArrow.Top:
					x = pos.x;
					z = pos.z + offset;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    break;
                case SidesTutorialArrow.Bot:
					x = pos.x;
					z = pos.z - offset;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    break;
            }
			// Stored before PulsationArrow.Init, so hint placement can read it; false selects the
			// world-space mode of the arrow's own Init.
			lastPositionArrow = new Vector3(x, 0f, z);
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, false);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// Screen-space version of SetArrow: it shifts x or y instead of x or z and also writes the
    /// RectTransform position directly. For example, pos (300, 200), Bot, offset 150 gives (300,
    /// 50, 0) with 90° rotation.
    /// </summary>
    public void SetArrowMinigame(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = -1)
    {
        if (offset.Equals(-1))
        {
            offset = OffsetArrow;
        }

        if (side.Equals(SidesTutorialArrow.None))
        {
            side = (SidesTutorialArrow)Random.Range(1, 5);
        }

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);
			float x = 0f;
			float y = 0f;
            switch (side)
            {
                case SidesTutorialArrow.Left:
					x = pos.x - offset;
					y = pos.y;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case SidesTutorialArrow.Right:
					x = pos.x + offset;
					y = pos.y;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    break;
                case SidesTutorialArrow.Top:
					x = pos.x;
					y = pos.y + offset;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    break;
                case SidesTutorialArrow.Bot:
					x = pos.x;
					y = pos.y - offset;
					ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    break;
            }
			lastPositionArrow = new Vector3(x, y, 0f);
            (ArrowTutorial.GetComponent<RectTransform>()).position = lastPositionArrow;
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, true);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// Only hides the arrow; lastPositionArrow keeps its old value.
    /// </summary>
    public void SetArrow()
    {
        ArrowTutorial.SetActive(false);
    }

    /// <summary>
    /// Offsets the hint from the last arrow position along the chosen side, with a 100-unit margin
    /// on Left, Right, Top and Bot. For example, with the arrow at (200, 0, 300), offset x 250 and
    /// Left, the result is (-150, 0, 300). None and any other value return the arrow position
    /// unchanged.
    /// </summary>
    public Vector3 GetPositionPanelHint(Vector3 offset, SidesTutorialArrow side)
    {
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3(lastPositionArrow.x - offset.x - 100f, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3(lastPositionArrow.x + offset.x + 100f, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z + offset.z + 100f);
            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z - offset.z - 100f);
            // LeftBot moves left with the margin but moves down by offset.z without the margin.
            case SidesTutorialArrow.LeftBot:
                return new Vector3(lastPositionArrow.x - offset.x - 100f, lastPositionArrow.y, lastPositionArrow.z - offset.z);
            default:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
        }
    }

    /// <summary>
    /// Variant for screen-space arrows: it adds no 100-unit margin, and Top moves y instead of z.
    /// </summary>
    public Vector3 GetPositionPanelHintMinigame(Vector3 offset, SidesTutorialArrow side)
    {
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3(lastPositionArrow.x - offset.x, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3(lastPositionArrow.x + offset.x, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y + offset.z, lastPositionArrow.z);
            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z - offset.z);
            default:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
        }
    }
    #endregion
}

/// <summary>
/// Arrow settings for a named object; constructors that skip a value leave OffsetArrow at 0 and
/// SideArrow at LeftBot, the enum's first value.
/// </summary>
public class DataTutorialArrow
{
    public string NameObject;
    public float OffsetArrow;
    public SidesTutorialArrow SideArrow;

    public DataTutorialArrow(string nameObject)
    {
        NameObject = nameObject;
    }

    public DataTutorialArrow(string nameObject, float offsetArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
    }

    public DataTutorialArrow(string nameObject, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        SideArrow = sideArrow;
    }

    public DataTutorialArrow(string nameObject, float offsetArrow, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
        SideArrow = sideArrow;
    }
}
