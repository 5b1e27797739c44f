/*
 * Stands in for UnityMainThreadDispatcher: Instance() is the one in the scene, and Enqueue hands
 * work from any thread on to the scene's main-thread queue (Loom), which runs it in its Update.
 */
using System;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher _instance;

    public static UnityMainThreadDispatcher Instance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    public void Enqueue(Action action)
    {
        Loom.QueueOnMainThread(action);
    }
}
