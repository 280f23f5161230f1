/*
 * Serializable pair of inspector-set strings, a localization key and an arrow target object name,
 * exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class LittleTutorialSettings {
    [SerializeField]
    private string _localizationKey;
    [SerializeField]
    private string _objectNameForArrow;

    public string LocalizationKey { get { return _localizationKey; } }
    public string ObjectNameForArrow { get { return _objectNameForArrow; } }
}
