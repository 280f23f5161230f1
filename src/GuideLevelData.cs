/*
 * A design-time asset, created from the Unity asset menu, that holds one level's guide content: a
 * picture, the new and upgradeable objects, and tip keys. GuideWindow builds localisation keys
 * from the enum member names, so renaming a member changes the key it looks up.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "GuideData", menuName = "Guide/Data")]
public class GuideLevelData : ScriptableObject
{
    /// <summary>
    /// Each member name is used as written in the key guide_txt_{name}.
    /// </summary>
    public enum NewObject
    {
        fruitbin,
        freezer,
        newgarnish,
        newsauce,
        table,
        juicer,
        photozone,
        firework,
        newbarstand,
        newrestaurant,
        robot
    }

    /// <summary>
    /// Each member name is used as written in the key guide_txt_upgrade_{name}.
    /// </summary>
    public enum UpgradeObject
    {
        traies,
        cooking,
        tables,
        fruitbin,
        walls,
        floor,
        floorCustomers,
        furniture,
        photozone,
        sauceStand,
        garnishStand,
        inventory,
        speedBlender,
        traiesBlender,
        speedFreezer,
        traiesFreezer,
        speedWrapper,
        traiesWrapper,
        speedSprinkler,
        traiesSprinkler,
        firework
    }

    [SerializeField] private Sprite _sprite;
    [SerializeField] private List<NewObject> _newObjects;
    [SerializeField] private List<UpgradeObject> _upgradeObjects;
    /// <summary>
    /// These entries are localisation keys, not display text.
    /// </summary>
    [SerializeField] private List<string> _tips;

    public Sprite Sprite { get { return _sprite; } }
    public List<NewObject> NewObjects { get { return _newObjects; } }
    public List<UpgradeObject> UpgradeObjects { get { return _upgradeObjects; } }
    public List<string> Tips { get { return _tips; } }
}
