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
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceReady");
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceTrayPickUp");
	}

	public void ClickFirstBlender()
	{
		foreach (BlenderObject current in this.blenders)
		{
			if (!current.IsWorking && !current.IsClicked)
			{
				current.SimulateClick();
				return;
			}
		}
	}

	public void Init()
	{
		this.upgrades.Clear();
		int valueUpgradeWithName = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerBlenders");
		int valueUpgradeWithName2 = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerTraies");
		this.upgrades.Add("JuicerBlenders", valueUpgradeWithName);
		this.upgrades.Add("JuicerTraies", valueUpgradeWithName2);
		this.InstancePrefab(string.Format("Juicer1_{0}{1}", valueUpgradeWithName, valueUpgradeWithName2), true);
	}

	private void InstancePrefab(string namePrefab, bool initParts)
	{
		Transform transform = null;
		int childCount = base.gameObject.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			transform = base.gameObject.transform.GetChild(i);
			if (!transform.CompareTag("ControllerUtil"))
			{
				Object.Destroy(transform.gameObject);
			}
		}
		int count = this.blenders.Count;
		for (int j = 0; j < count; j++)
		{
			this.blenders[j].DestroyProgressBar();
		}
		this.blenders.Clear();
		this.Traies.Clear();
		if (LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab) != null)
		{
			GameObject gameObject = Object.Instantiate<GameObject>(LocalSingletonBehaviour<ResourcesManager>.I.GetObject(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), this.nameObject, namePrefab));
			gameObject.transform.SetParent(base.transform);
			gameObject.transform.localPosition = new Vector3(0f, 100f, 0f);
			gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			gameObject.transform.localScale = Vector3.one;
			int childCount2 = gameObject.transform.childCount;
			int num = 0;
			int num2 = 0;
			Transform transform2 = null;
			Transform transform3 = null;
			Transform transform4 = null;
			for (int k = 0; k < childCount2; k++)
			{
				transform2 = gameObject.transform.GetChild(k);
				if (transform2.name.Equals("Blenders"))
				{
					num2 = transform2.childCount;
					for (int l = 0; l < num2; l++)
					{
						transform4 = transform2.GetChild(l);
						if (initParts)
						{
							transform4.GetComponent<BlenderObject>().Init(this.pointsProgressBar[l]);
						}
						transform4.GetComponent<BlenderObject>().JuicerController = this;
						transform4.GetComponent<BlenderObject>().NameObject = string.Format("Blender{0:00}", l + 1);
						transform4.localPosition = new Vector3(transform4.localPosition.x, transform4.localPosition.y, (float)(-(float)l - 1));
						this.blenders.Add(transform4.GetComponent<BlenderObject>());
					}
				}
				if (transform2.name.Equals("Trays"))
				{
					num = transform2.childCount;
					for (int m = 0; m < num; m++)
					{
						transform3 = transform2.GetChild(m);
						if (transform3.GetComponent<TrayObject>())
						{
							transform3.GetComponent<TrayObject>().NameObject = string.Format("JuicerTray{0:00}", m + 1);
							transform3.GetComponent<TrayObject>().zOffset = 0f;
							transform3.GetComponent<TrayObject>().Sort();
							this.Traies.Add(transform3.GetComponent<TrayObject>());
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
			if (trayObject.IsFree())
			{
				trayObject.Init((Ingredient)notification.data, "JuiceTrayPickUp");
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
			this.waitingBlenders[0].FailedCallback();
			this.waitingBlenders.RemoveAt(0);
		}
	}

	public void PreviewInit()
	{
		this.upgrades.Clear();
		int valueUpgradeWithName = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerBlenders");
		int valueUpgradeWithName2 = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("JuicerTraies");
		this.upgrades.Add("JuicerBlenders", valueUpgradeWithName);
		this.upgrades.Add("JuicerTraies", valueUpgradeWithName2);
		this.InstancePrefab(string.Format("Juicer1_{0}{1}", valueUpgradeWithName, valueUpgradeWithName2), false);
	}

	public void ShowUpgrade(UpgradeValue upgradeValue)
	{
		this.upgrades[upgradeValue.Name] = upgradeValue.Value;
		this.InstancePrefab(string.Format("Juicer1_{0}{1}", this.upgrades["JuicerBlenders"], this.upgrades["JuicerTraies"]), false);
	}
}
