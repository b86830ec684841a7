/*
 * Queues callbacks from any thread and runs them in Update on the main thread, at most
 * MaxOperationCountPerFrame per frame. Enqueue and dequeue share one lock; AddOperation creates
 * the queue itself if Init has not run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainThreadCallBackManger : SingletonMono<MainThreadCallBackManger>
{

    Queue<System.Action> m_Queue;

    /// <summary>
    /// Guards m_Queue: worker threads queue callbacks while Update takes them on the main thread.
    /// </summary>
    readonly object m_QueueLock = new object();

    /// <summary>
    /// Five queued callbacks, for example, take three frames to drain.
    /// </summary>
    private static uint MaxOperationCountPerFrame = 2;

    public void Init()
    {
        lock (m_QueueLock)
        {
            // Calling Init again drops any callbacks still pending.
            m_Queue = new Queue<System.Action>();
        }
    }

    public bool IsFree(){
        if(m_Queue==null || m_Queue.Count==0){
            return true;
        }
        return false;
    }


    void Update()
    {
        for (int i = 0; i < MaxOperationCountPerFrame; i++)
        {
            CheckOperationQueue();
        }
    }

    void CheckOperationQueue()
    {
        System.Action action;
        lock (m_QueueLock)
        {
            if (m_Queue == null || m_Queue.Count == 0)
            {
                return;
            }
            action = m_Queue.Dequeue();
        }
        // Runs outside the lock, so enqueuing threads never wait on a callback; null entries are
        // skipped.
        if (action != null)
        {
            action();
        }
    }

    public void AddOperation(System.Action callback)
    {
        lock (m_QueueLock)
        {
            if (m_Queue == null)
            {
                m_Queue = new Queue<System.Action>();
            }
            m_Queue.Enqueue(callback);
        }
    }



}
