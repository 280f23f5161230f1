/*
 * Walks the agent through a first-in first-out queue of InteractiveObjects. The loop started in
 * Start takes the head of the queue and targets it. Once the agent is within 80 units, it runs the
 * object's ProcessOrder before taking the next item. A right click clears the target, pointers and
 * queue, then restarts the loop. Setting stopQueue holds the queue without dropping items.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class QueueManager : LocalSingletonBehaviour<QueueManager>
{
	private List<InteractiveObject> orderQueue = new List<InteractiveObject>();
	public AgentController agentController;
	private InteractiveObject currentObject;
	public bool processing = false;
	public bool stopQueue = false;

    //Sets the agent's target to whatever is first in the queue.
    void Start()
    {
        if (!TransitionManager.I.CurrentSceneIsGame()) return;
        StartCoroutine(ProcessQueue());
    }

    void Update()
    {
        if (!TransitionManager.I.CurrentSceneIsGame()) return;
        if(Input.GetMouseButtonDown(1))
        {
            agentController.Target = null;
            if (currentObject != null) { currentObject.CleanAllPointers(); }
            foreach (var queued in orderQueue) { queued.CleanAllPointers(); }

            NotificationCenter.DefaultCenter().PostNotification(this, "OnCleanAllPointers");

            orderQueue.Clear();
            // StopAllCoroutines stops ProcessQueue and WaitForArrival on this component; a
            // ProcessOrder already started on the object itself keeps running.
            StopAllCoroutines();
            StartCoroutine(ProcessQueue());
        }
    }

    public Vector3 GetAgentPos()
    {
        return agentController.transform.position;
    }

    #region queue_actions
    public void AddTargetToQueue(InteractiveObject sender)
	{
        orderQueue.Add(sender);
    }

    public void RemoveTargetsFromQueue(InteractiveObject sender)
    {
        orderQueue.RemoveAll(x => x == sender);
    }

    /// <summary>
    /// The head is already removed when it is taken, so the first call afterwards only clears
    /// processing. Later calls drop the next queued item unvisited and throw on an empty queue.
    /// </summary>
    public void NextOrder()
    {
        if (processing)
        {
            processing = false;
        }
        else
        {
            orderQueue.RemoveAt(0);
        }
    }
    #endregion
    #region FSM

    private IEnumerator ProcessQueue()
    {
        while (true)
        {
            if (orderQueue.Count > 0 && !stopQueue)
            {
                currentObject = orderQueue[0];
                orderQueue.RemoveAt(0);
                agentController.Target = currentObject.Target;
                processing = true;
                yield return WaitForArrival();
                currentObject = null;
            }
            yield return null;
        }
    }

    private IEnumerator WaitForArrival()
    {
        // Both positions lose their y, so arrival is measured on the x-z plane. A target at (100,
        // 50, 0) and an agent at (30, 0, 0) are 70 apart, so the agent counts as arrived.
        while (Vector3.Distance(GetCorrectPosition(currentObject.Target.position), GetCorrectPosition(GetAgentPos())) > 80)
        {
            yield return null;
        }
        agentController.Target = null;
        // ProcessOrder runs on the object's own component, and the queue waits for it to finish.
        yield return currentObject.StartCoroutine(currentObject.ProcessOrder());
    }

    public Vector3 GetCorrectPosition(Vector3 input)
    {
        return new Vector3(input.x, 0, input.z);
    }

    #endregion
}
