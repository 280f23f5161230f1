/*
 * Builds a juicer from a prefab chosen by the blender and tray upgrade levels, and moves finished
 * juice from blenders onto trays. Init, PreviewInit and ShowUpgrade all rebuild through
 * InstancePrefab, which destroys the old instance and refills the blender and tray lists from the
 * new prefab's "Blenders" and "Trays" groups. The upgrades dictionary keeps both levels so that
 * ShowUpgrade can change one and keep the other. Blenders that finish while no tray is free wait
 * in a queue, and each tray pickup answers the oldest of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JuicerController : ObjectController, IUpgradeObject
{
	public Slider ProgressBar;
	[SerializeField]
	private GameObject[] pointsProgressBar;
	[SerializeField]
	private string nameObject = "Default";
	public List<TrayObject> Traies = new List<TrayObject>();
	private List<BlenderObject> blenders = new List<BlenderObject>();
	private List<BlenderObject> waitingBlenders = new List<BlenderObject>();
	private Dictionary<string, int> upgrades = new Dictionary<string, int>();

	private void Awake()
	{
		// The handlers below have the same names as these two notifications.
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceReady");
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceTrayPickUp");
	}

	public void ClickFirstBlender()
	{
		foreach (BlenderObject current in this.blenders)
		{
			// Picks the first blender in list order that is neither working nor clicked, and does
			// nothing if there is none.
			if (!current.IsWorking && !current.IsClicked)
			{
				current.SimulateClick();
				return;
			}
		}
	}

	public void Init()
	{
		// Cleared first because Dictionary.Add throws on an existing key, so a second call would
		// fail.
		this.upgrades.Clear();
		int blendersUpgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerBlenders");
		int traysUpgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerTraies");
		this.upgrades.Add("JuicerBlenders", blendersUpgrade);
		this.upgrades.Add("JuicerTraies", traysUpgrade);
		// Levels 2 and 3 give the prefab name Juicer1_23.
		this.InstancePrefab(string.Format("Juicer1_{0}{1}", blendersUpgrade, traysUpgrade), true);
	}

	private void InstancePrefab(string namePrefab, bool initParts)
	{
		Transform child = null;
		int childCount = base.gameObject.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			child = base.gameObject.transform.GetChild(i);
			// Children tagged ControllerUtil survive every rebuild. Unity's Destroy takes effect
			// at the end of the frame, so indexing by the original child count stays valid.
			if (!child.CompareTag("ControllerUtil"))
			{
				Object.Destroy(child.gameObject);
			}
		}
		int count = this.blenders.Count;
		for (int j = 0; j < count; j++)
		{
			this.blenders[j].DestroyProgressBar();
		}
		this.blenders.Clear();
		this.Traies.Clear();
		// If no prefab is found, the juicer stays empty with both lists cleared.
		if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab) != null)
		{
			GameObject juicer = Object.Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab));
			juicer.transform.SetParent(base.transform);
			juicer.transform.localPosition = new Vector3(0f, 100f, 0f);
			juicer.transform.localRotation = Quaternion.Euler(Vector3.zero);
			juicer.transform.localScale = Vector3.one;
			int juicerChildCount = juicer.transform.childCount;
			int trayCount = 0;
			int blenderCount = 0;
			Transform group = null;
			Transform tray = null;
			Transform blender = null;
			for (int k = 0; k < juicerChildCount; k++)
			{
				group = juicer.transform.GetChild(k);
				if (group.name.Equals("Blenders"))
				{
					blenderCount = group.childCount;
					for (int l = 0; l < blenderCount; l++)
					{
						blender = group.GetChild(l);
						if (initParts)
						{
							// Needs pointsProgressBar to have at least as many entries as the
							// prefab has blenders. Preview builds skip this step.
							blender.GetComponent<BlenderObject>().Init(this.pointsProgressBar[l]);
						}
						blender.GetComponent<BlenderObject>().JuicerController = this;
						blender.GetComponent<BlenderObject>().NameObject = string.Format("Blender{0:00}", l + 1);
						// Each blender sits one unit lower in z than the one before: the first at
						// -1, the second at -2.
						blender.localPosition = new Vector3(blender.localPosition.x, blender.localPosition.y, -l - 1);
						this.blenders.Add(blender.GetComponent<BlenderObject>());
					}
				}
				if (group.name.Equals("Trays"))
				{
					trayCount = group.childCount;
					for (int m = 0; m < trayCount; m++)
					{
						tray = group.GetChild(m);
						if (tray.GetComponent<TrayObject>())
						{
							tray.GetComponent<TrayObject>().NameObject = string.Format("JuicerTray{0:00}", m + 1);
							tray.GetComponent<TrayObject>().zOffset = 0f;
							tray.GetComponent<TrayObject>().Sort();
							this.Traies.Add(tray.GetComponent<TrayObject>());
						}
					}
				}
			}
		}
	}

	private void JuiceReady(Notification notification)
	{
		TrayObject trayObject = null;
		int count = this.Traies.Count;
		for (int i = 0; i < count; i++)
		{
			trayObject = this.Traies[i];
			// Fills the first free tray with the ingredient carried in the notification.
			if (trayObject.IsFree())
			{
				trayObject.Init((Ingredient)notification.data, "JuiceTrayPickUp");
				// Returns only when the sender implements the callback; otherwise the loop goes on
				// to later free trays.
				if (notification.sender is INotificationCallback)
				{
					(notification.sender as INotificationCallback).SuccessfulCallback();
					return;
				}
			}
		}
		this.waitingBlenders.Add(notification.sender as BlenderObject);
	}

	private void JuiceTrayPickUp(Notification notification)
	{
		if (this.waitingBlenders.Count > 0)
		{
			// The oldest waiting blender gets FailedCallback and leaves the queue; if none is
			// waiting, a pickup does nothing.
			this.waitingBlenders[0].FailedCallback();
			this.waitingBlenders.RemoveAt(0);
		}
	}

	public void PreviewInit()
	{
		this.upgrades.Clear();
		int blendersUpgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerBlenders");
		int traysUpgrade = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerTraies");
		this.upgrades.Add("JuicerBlenders", blendersUpgrade);
		this.upgrades.Add("JuicerTraies", traysUpgrade);
		this.InstancePrefab(string.Format("Juicer1_{0}{1}", blendersUpgrade, traysUpgrade), false);
	}

	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		// Both keys must already exist from Init or PreviewInit, or reading the other level below
		// throws.
		this.upgrades[upgradeValue.Name] = upgradeValue.Value;
		this.InstancePrefab(string.Format("Juicer1_{0}{1}", this.upgrades["JuicerBlenders"], this.upgrades["JuicerTraies"]), false);
	}
}
