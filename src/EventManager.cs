/*
 * Keeps one static name-keyed event bus. Attach adds a handler under a name and returns a subject
 * whose Deatch removes it. Notify calls every handler under that name in attach order with the
 * same argument array. Attaching the same handler twice makes it run twice.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 按名称的事件总线：Attach订阅，Notify把参数交给该名称的每个订阅者
/// </summary>
public class EventManager
{
    public static readonly EventManager Instance = new EventManager();

    private readonly Dictionary<string, List<Subject>> _subjects = new Dictionary<string, List<Subject>>();

    public ISubject Attach(string name, Action<object[]> handler)
    {
        if (!_subjects.ContainsKey(name))
        {
            _subjects[name] = new List<Subject>();
        }
        Subject subject = new Subject { Name = name, Handler = handler, Owner = this };
        _subjects[name].Add(subject);
        return subject;
    }

    /// <summary>
    /// A subscriber whose object was destroyed without detaching is dropped, as NGUI's EventDelegate skips dead targets.
    /// </summary>
    public void Notify(string name, params object[] param)
    {
        List<Subject> list;
        if (!_subjects.TryGetValue(name, out list))
        {
            return;
        }
        // Iterating a copy lets handlers attach or detach during the call, and lets dead
        // subscribers be removed from the list.
        foreach (Subject subject in list.ToArray())
        {
            UnityEngine.Object target = subject.Handler.Target as UnityEngine.Object;
            // target is object skips handlers with no Unity object target; !target is Unity's
            // overloaded check, true once that object is destroyed.
            if (target is object && !target)
            {
                list.Remove(subject);
                continue;
            }
            subject.Handler(param);
        }
    }

    private class Subject : ISubject
    {
        public string Name;
        public Action<object[]> Handler;
        public EventManager Owner;

        public void Deatch()
        {
            Owner._subjects[Name].Remove(this);
        }
    }
}
