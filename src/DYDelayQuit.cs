/*
 * Each time this object is enabled, it waits DelayTime seconds and then deactivates its own game
 * object, so enabling it again restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂在需要延时退出的节点.
/// </summary>
public class DYDelayQuit : MonoBehaviour
{
    /// <summary>
    /// Delay退出的时间.
    /// </summary>
    public float DelayTime;

    void OnEnable()
    {
        StartCoroutine(DelayQuitCoroutine());
    }

    IEnumerator DelayQuitCoroutine()
    {
        yield return new WaitForSeconds(DelayTime);
        transform.gameObject.SetActive(false);
    }
}
