/*
 * Lets any thread hand work to the main thread: QueueOnMainThread appends to a list under a lock,
 * and each Update takes the list under the same lock and runs the actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主线程调度：其他线程排入的动作在主线程的下一次Update中执行
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom _current;
    private readonly List<Action> _actions = new List<Action>();

    /// <summary>
    /// Made on first use, on an object kept across scenes.
    /// </summary>
    public static Loom Current
    {
        get
        {
            if (_current == null)
            {
                GameObject go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                _current = go.AddComponent<Loom>();
            }
            return _current;
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        Loom loom = Current;
        lock (loom._actions)
        {
            loom._actions.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (_actions)
        {
            // The actions run from a copy outside the lock, so other threads are not kept waiting
            // on them, and anything queued meanwhile runs on the next Update.
            actions = _actions.ToArray();
            _actions.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
