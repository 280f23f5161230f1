/*
 * Main menu scene. It builds one profile button per profile in ProfilesManager, in list order,
 * then selects the current profile or, failing that, the first one. Play and Guides hand scene
 * changes to TransitionManager.
 */
using System.Collections.Generic;
using Cyvatix.Profiles;
using UnityEngine;

// Главное меню: список профилей, выбор профиля, переход на карту и в справочник
public class MainMenuManager : LocalSingletonBehaviour<MainMenuManager>
{
    [SerializeField] private UIButtonProfile buttonProfilePrefab;
    [SerializeField] private Transform containerProfiles;

    private List<UIButtonProfile> buttonsProfile = new List<UIButtonProfile>();
    private Profile selectedProfile;

    public Profile SelectedProfile
    {
        get
        {
            return selectedProfile;
        }
        set
        {
            selectedProfile = value;
            // Setting the profile also makes it ProfilesManager's current profile and turns on
            // only the matching button.
            ProfilesManager.Instance.SetCurrentProfile(value.Name);
            foreach (UIButtonProfile button in buttonsProfile)
            {
                button.TurnButton(button.Profile == value);
            }
        }
    }

    private void Start()
    {
        // When there are no profiles, UserData.DoInit runs with "default" before the profile list
        // is read.
        if (ProfilesManager.Instance.Profiles.Count == 0)
        {
            GlobalSingletonBehaviour<UserData>.I.DoInit("default");
        }
        IList<Profile> profiles = ProfilesManager.Instance.Profiles;
        for (int i = 0; i < profiles.Count; i++)
        {
            // Button i receives index i and profiles[i], which keeps button order equal to profile
            // order.
            UIButtonProfile button = Instantiate(buttonProfilePrefab, containerProfiles);
            button.Init(i, profiles[i]);
            buttonsProfile.Add(button);
        }
        // Assigning through the setter makes the fallback profile current in ProfilesManager too
        // and highlights its button.
        SelectedProfile = ProfilesManager.Instance.CurrentProfile ?? profiles[0];
    }

    public void Play()
    {
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMetaMap();
    }

    public void Guides()
    {
        GlobalSingletonBehaviour<TransitionManager>.I.LoadGuidesScreen();
    }
}
