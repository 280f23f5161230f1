/*
 * Profile list entry: it shows a profile's name, marks itself as selected through sprite and
 * colour, makes its profile the selected one in the main menu when clicked, and deletes that
 * profile by name on Remove.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIButtonProfile : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI textNameProfile;
    [SerializeField] private Sprite spriteOn;
    [SerializeField] private Image image;

    private Cyvatix.Profiles.Profile profile;
    private int id;

    /// <summary>
    /// White with zero alpha, so a turned-off button is fully invisible.
    /// </summary>
    private Color colorOff = new Color(1, 1, 1, 0);

    public int ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public Cyvatix.Profiles.Profile Profile
    {
        get
        {
            return profile;
        }
        set
        {
            profile = value;
        }
    }

    public void Init(int id, Cyvatix.Profiles.Profile profile)
    {
        ID = id;
        Profile = profile;

        textNameProfile.text = profile.Name;
    }

    public void TurnButton(bool value)
    {
        // On sets spriteOn in full white; off clears the sprite and makes the image transparent.
        image.sprite = value ? spriteOn : null;
        image.color = value ? Color.white : colorOff;
    }

    public void Click()
    {
        LocalSingletonBehaviour<MainMenuManager>.I.SelectedProfile = Profile;
    }

    public void Remove()
    {
        // Deletes by name, then clears the reference, so a second Remove does nothing.
        if (Profile != null)
            Cyvatix.Profiles.ProfilesManager.Instance.DeleteProfile(Profile.Name);
        Profile = null;
    }
}
