/*
 * Keeps the player's achievements in memory, updates their progress from notifications and shows
 * unlock pop-ups one at a time. DoInit does nothing when trophies are disabled. Otherwise it
 * registers the AchievmentHandler notification and loads the achievements named in
 * _AchievmentNames from UserData. Progress goes to Achievment.UpdateProgress, which may call
 * ShowUnlockAchivement to queue the target and report the unlock to the platform manager.
 * StartShowAchievements, run as a coroutine, empties the queue, and DoDestroy writes every
 * achievement back to UserData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : LocalSingletonBehaviour<AchievementManager>
{
    [SerializeField] private GameObject parent;
    [SerializeField] private RectTransform pointStart;
    [SerializeField] private RectTransform pointEnd;
    private List<Achievment> achievments = new List<Achievment>();

    private UIAchievment observerUIAchievment;

    /// <summary>
    /// Unlocked targets waiting for a pop-up, in unlock order; ShowUnlockAchivement appends to this
    /// list and StartShowAchievements takes from the front.
    /// </summary>
    List<AchievmentTarget> queueTargets = new List<AchievmentTarget>();

    bool achievmentShowing = false;
    /// <summary>
    /// These short names are used both to load achievements and as the input to
    /// GetIdAchievementName and GetIdAchievementTemplate.
    /// </summary>
    public static string[] _AchievmentNames = new string[]
    {
        "cookmeat",
        "cookfresh",
        "servecustomers",
        "makesnapshot",
        "usefirework",
        "takemoney",
        "passworld1",
        "passworld2",
        "passworld3",
        "passtasks",
        "passlevels",
        "buyallartifacts"
    };


    public void DoInit()
    {
        if (!GlobalSingletonBehaviour<ProjectSettings>.I.isTrophiesEnabled)
        {
            return;
        }
        NotificationCenter.DefaultCenter().AddObserver(this, "AchievmentHandler");
        achievments = GlobalSingletonBehaviour<UserData>.I.GetAchievments(_AchievmentNames);

    }


    public IEnumerator StartShowAchievements()
    {
        // Runs while something is queued or a pop-up is still showing, so only one pop-up exists
        // at a time; each pass waits one frame.
        while (queueTargets.Count > 0 || observerUIAchievment != null)
        {
            if (observerUIAchievment == null)
            {
                // Takes a pop-up from the object pool under parent and fills it with the localised
                // name formatted with the target value. The front target is removed afterwards, so
                // the reads of queueTargets[0] must come first.
                observerUIAchievment = LocalSingletonBehaviour<ObjectPool>.I.GetItem(7, parent.transform).GetComponent<UIAchievment>();
                observerUIAchievment.Init(pointStart.localPosition, pointEnd.localPosition, string.Format(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(GetIdAchievementName(queueTargets[0].ShortNameAchivement)), queueTargets[0].Value), queueTargets[0].Index, queueTargets[0].ShortNameAchivement);
                observerUIAchievment.transform.SetAsFirstSibling();
                queueTargets.RemoveAt(0);
            }
            else
            {
                if (observerUIAchievment.IsDone)
                {
                    // Clearing the reference once IsDone is set lets the next queued target show
                    // on a later frame.
                    observerUIAchievment = null;
                }
            }
            yield return null;
        }

    }


    /// <summary>
    /// Returns the localisation key of an achievement's display name; unknown names return an empty
    /// string.
    /// </summary>
    static string GetIdAchievementName(string name)
    {
        switch (name)
        {
            case "cookmeat":
                return "achievments_txt_achievement01_name";
            case "cookfresh":
                return "achievments_txt_achievement02_name";
            case "servecustomers":
                return "achievments_txt_achievement03_name";
            case "makesnapshot":
                return "achievments_txt_achievement04_name";
            case "usefirework":
                return "achievments_txt_achievement05_name";
            case "takemoney":
                return "achievments_txt_achievement06_name";
            case "passworld1":
                return "achievments_txt_achievement07_name";
            case "passworld2":
                return "achievments_txt_achievement08_name";
            case "passworld3":
                return "achievments_txt_achievement09_name";
            case "passtasks":
                return "achievments_txt_achievement10_name";
            case "passlevels":
                return "achievments_txt_achievement11_name";
            case "buyallartifacts":
                return "achievments_txt_achievement12_name";
        }
        return string.Empty;
    }

    /// <summary>
    /// The public counterpart of GetIdAchievementName; it returns the key without the _name suffix,
    /// and unknown names return an empty string.
    /// </summary>
    public static string GetIdAchievementTemplate(string name)
    {
        switch (name)
        {
            case "cookmeat":
                return "achievments_txt_achievement01";
            case "cookfresh":
                return "achievments_txt_achievement02";
            case "servecustomers":
                return "achievments_txt_achievement03";
            case "makesnapshot":
                return "achievments_txt_achievement04";
            case "usefirework":
                return "achievments_txt_achievement05";
            case "takemoney":
                return "achievments_txt_achievement06";
            case "passworld1":
                return "achievments_txt_achievement07";
            case "passworld2":
                return "achievments_txt_achievement08";
            case "passworld3":
                return "achievments_txt_achievement09";
            case "passtasks":
                return "achievments_txt_achievement10";
            case "passlevels":
                return "achievments_txt_achievement11";
            case "buyallartifacts":
                return "achievments_txt_achievement12";
        }

        return string.Empty;
    }

    void Update()
    {



    }


    /// <summary>
    /// Casts the notification data to AchievmentInfo and passes its delta and count to every loaded
    /// achievement with the same short name; names that are not loaded change nothing.
    /// </summary>
    void AchievmentHandler(Notification notification)
    {
        AchievmentInfo info = (AchievmentInfo)notification.data;
        string name = info.ShortName;



        for (int i = 0; i < achievments.Count; i++)
        {
            if (achievments[i].ShortName == name)
            {
                achievments[i].UpdateProgress(info.DeltaProgress, info.Count);
            }
        }
    }


    /// <summary>
    /// Achievment.CheckUnlock calls this after marking the target done; the pop-up appears only
    /// while StartShowAchievements is running.
    /// </summary>
    public void ShowUnlockAchivement(AchievmentTarget target)
    {
        queueTargets.Add(target);
        GlobalSingletonBehaviour<GamePlatformManager>.Instance.UnlockAchievement(target.ShortNameAchivement);
    }


    /// <summary>
    /// Adds the achievement to the list, so notifications update it and DoDestroy saves it.
    /// </summary>
    public void CreateAchievment(string shortName, List<AchievmentTarget> target, List<int> progress, bool single)
    {
        Achievment achievment = new Achievment(shortName, target, progress, single);
        achievments.Add(achievment);
    }


    /// <summary>
    /// Saves each achievement in the list through UserData when the manager is destroyed.
    /// </summary>
    public override void DoDestroy()
    {

        int count = achievments.Count;
        for (int i = 0; i < count; i++)
        {
            GlobalSingletonBehaviour<UserData>.I.SaveAchievment(achievments[i]);
        }
    }
}
