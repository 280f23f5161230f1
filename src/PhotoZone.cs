/*
 * A zone that, in the game scene, queues one order when tapped and, while processing, tells its
 * client controller that the waiter has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PhotoZone : InteractiveObject
{
	[SerializeField]
	private ClientController clientController;
	[SerializeField]
	private SpriteRenderer spriteRenderer;

	public ClientController ClientController
	{
		get
		{
			return this.clientController;
		}
		set
		{
			this.clientController = value;
		}
	}

	protected override void Awake()
	{
		this.pointerVericalOffset = new Vector3(-420f, 0f, 0f);
		base.Awake();
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		if (!GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
		{
			return;
		}
		if (!this.CanClick)
		{
			return;
		}
		// Adds an order only when no pointer is already on the zone.
		if (this.pointers.Count < 1)
		{
			this.AddOrder();
		}
	}

	protected override IEnumerator Processing()
	{
		if (this.ClientController != null)
		{
			this.ClientController.WaiterArrived();
		}
		// Waits one frame before clearing the pointer.
		yield return null;
		this.CleanPointer();
		yield break;
	}
}
