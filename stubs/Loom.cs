/*
 * Stands in for Loom, the small thread helper the scripts use: RunAsync runs work on a worker
 * thread, and QueueOnMainThread queues work that this MonoBehaviour runs in its next Update on the
 * main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static readonly List<Action> _queue = new List<Action>();

    public static void RunAsync(Action action)
    {
        Task.Run(() =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (_queue)
        {
            _queue.Add(action);
        }
    }

    private void Update()
    {
        List<Action> actions;
        lock (_queue)
        {
            if (_queue.Count == 0)
            {
                return;
            }
            actions = new List<Action>(_queue);
            _queue.Clear();
        }
        foreach (var action in actions)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
