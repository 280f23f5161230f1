/*
 * Stores the upgrade levels by name and initializes every listed upgrade object through
 * IUpgradeObject. Shop mode calls PreviewInit and gameplay mode calls Init. Saving an upgrade goes
 * through UserData for the current world scene.
 */
using System.Collections.Generic;
using UnityEngine;
using RENDATIA;

public class UpgradesManager : LocalSingletonBehaviour<UpgradesManager>
{
    [SerializeField] private List<MonoBehaviour> upgradeObjects;

    public Dictionary<string, int> Upgrades;

    public void DoInit(Dictionary<string, int> upgrades, bool isShop)
    {
        Upgrades = upgrades;
        for (var i = 0; i < upgradeObjects.Count; i++)
        {
            // Each entry is expected to implement IUpgradeObject; the cast yields null for one
            // that does not.
            var upgradeObject = upgradeObjects[i] as IUpgradeObject;
            if (isShop)
                upgradeObject.PreviewInit();
            else
                upgradeObject.Init();
        }
    }

    /// <summary>
    /// This overload leaves the Upgrades dictionary as it is and rebuilds from the values already
    /// stored.
    /// </summary>
    public void DoInit(bool isShop)
    {
        for (var i = 0; i < upgradeObjects.Count; i++)
        {
            var upgradeObject = upgradeObjects[i];
            for (var k = 0; k < upgradeObject.transform.childCount; k++)
            {
                var child = upgradeObject.transform.GetChild(k);
                // Children tagged "ControllerUtil" survive the rebuild. Destroy takes effect only
                // at the end of the frame, so childCount stays stable during the loop.
                if (!child.CompareTag("ControllerUtil"))
                    Destroy(child.gameObject);
            }

            if (isShop)
            {
                (upgradeObject as IUpgradeObject).PreviewInit();
            }
            else
            {
                (upgradeObject as IUpgradeObject).Init();
            }
        }
    }

    public int GetValueUpgradeWithName(string name)
    {
        // A linear scan that returns 0 for a missing name, so an upgrade that was never bought
        // reads as level 0.
        foreach(var key in Upgrades.Keys)
        {
            if(key.Equals(name))
            {
                return Upgrades[key];
            }
        }

        return 0;
    }

    public void ImproveUpgrade(string key, int value, int cost)
    {
        GlobalSingletonBehaviour<UserData>.I.SaveUpgrade(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), key, value);
    }
}
