/*
 * Authors panel: Ok plays the click sound and closes the "PanelAuthors" window.
 */
using UnityEngine;
using RENDATIA;

public class UIPanelAuthors : MonoBehaviour {
	
	public void Ok()
	{
		Cyvatix.Audio.AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
					
		LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow( null, null, "PanelAuthors", false, false);

	}
	
}
