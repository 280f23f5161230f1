/*
 * A camera that runs a snapshot only when ExecuteSnapshoot starts it, because Awake turns clicks
 * off. Processing pauses the queue through QueueManager.stopQueue for the configured time, then
 * plays the animation, sound and particles and posts the achievement, camera and task
 * notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class PhotocameraObject : InteractiveObject
{
	public ParticleSystem ps;
	private AchievmentInfo achievmentInfo;
	private Coroutine _makeSnapshoot;

	protected override void Awake()
	{
		base.Awake();
		this.achievmentInfo = new AchievmentInfo("makesnapshot", 1, false, 1);
		this.CanClick = false;
	}

	public void ExecuteSnapshoot()
	{
		this._makeSnapshoot = base.StartCoroutine(this.ProcessOrder());
	}

	protected override IEnumerator Processing()
	{
		this.CleanAllPointers();
		LocalSingletonBehaviour<LevelInitManager>.I.CharacterSpriteController.PlayAnimateSnapshot();
		LocalSingletonBehaviour<QueueManager>.I.stopQueue = true;
		// The wait comes from the SnapshotDuration value of the Photocamera config, converted to a
		// float number of seconds.
		yield return new WaitForSeconds(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Photocamera", "SnapshotDuration")));
		LocalSingletonBehaviour<QueueManager>.I.stopQueue = false;
		this.processing = true;
		LocalSingletonBehaviour<LevelInitManager>.I.CharacterSpriteController.ExitSnapshotAnimate();
		SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_shoot"), AudioManager.TypesAudioSource.Sfx, false);
		this.ps.Play();
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", this.achievmentInfo);
		NotificationCenter.DefaultCenter().PostNotification(this, "SnapshotCamera");
		NotificationCenter.DefaultCenter().PostNotification(this, "SnapshotTask", 1);
		// Stops the coroutine whose handle ExecuteSnapshoot stored.
		base.StopCoroutine(this._makeSnapshoot);
		yield break;
	}
}
