using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This script is used to adjust the Target's rotation and postion. 
/// It needs to start with two GameObject: <code>Target</code> and <code>Reference</code>.
/// The <code>Target</code> object is the adjust's target and the <code>Reference</code> object is adjust's refrence. Child element of <code>Target</code>
/// can add <code>OperatableItem</code> scripts to start a operation.
/// </summary>
public class AdjustmentView : MonoBehaviour
{
  
    /// <summary>
    /// The taget object will be adjust.
    /// Default: this object will reset the rotation and position
    /// </summary>
    public GameObject m_AdjustObject;

    /// <summary>
    /// Reference trails to the target rotation.
    /// Defalut: When adjust start, this object will active 
    /// </summary>
    public GameObject m_ReferenceObject;

    public UILabel m_LebelTime;

    
    /// <summary>
    /// Items that start an adjust when they are selected.
    /// </summary>
    public OperatableItem[] m_AdjustItems;

    private UnityEngine.Camera m_MainCamera;
    /// <summary>
    /// DisplayTime to countdown. When the time go to end, this script will start to reset the adjust target
    /// </summary>
    public float m_WaitTime = 5;

    /// <summary>
    /// Animation time, there the target will restore quickly animation. 
    /// </summary>
    public float m_AnimationTime = 0.5f;

    /// <summary>
    /// Cleared while a recenter is running so a second selection cannot start another coroutine;
    /// set back when the countdown wait ends or on termination.
    /// </summary>
    private bool m_EnableAdjust = true;
    private int m_Countdown;


    private AlroliaVRHead m_Head;


    private OperatableItem m_LastAdjustItem;

    /// <summary>
    /// Cached on first access; logs an error and returns null when no AdjustmentView is in the
    /// scene.
    /// </summary>
    private static AdjustmentView instance;

    public static AdjustmentView Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AdjustmentView>();

                if (instance == null)
                {
                    Debug.LogError("Didn't find AdjsutmentView!");
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        // Looked up in Awake so it exists before any Start runs.
        m_Head = FindObjectOfType<AlroliaVRHead>();
    }


    void Start()
    {    
        m_MainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
        m_ReferenceObject.SetActive(false);

        // The countdown shows whole seconds only, taken from m_WaitTime.
        m_Countdown = (int)m_WaitTime;

        foreach (OperatableItem item in m_AdjustItems)
        {
            item.SelectCallback = OnSelectCallback;

            // Only the first item whose parent is named "Titles" is tracked, and the polling is
            // started once, so it is not scheduled twice.
            if (m_TitlesItem == null)
            {
                if (item.gameObject.transform.parent.gameObject.name == "Titles")
                {
                    m_TitlesItem = item;

                    if (!IsInvoking("HideOrShowAccordingCondition"))
                    {
                        // Polls every 0.2 seconds from the first frame, because head control mode
                        // can change at any time.
                        InvokeRepeating("HideOrShowAccordingCondition", 0, 0.2f);
                    }
                }
            }
        }


        // These callbacks replace any earlier ones, so the last AdjustmentView to start is the one
        // SceneInitializer calls.
        SceneInitializer.Instance.ResetViewCallback = ResetViewCallback;
        SceneInitializer.Instance.LockViewCallback = OnAdjustViewCallback;
    }

    /// <summary>
    /// According to the condition to show or hide adjust view, in the Headtracking mode, the title will be hide, otherwise, the title will show.
    /// </summary>
    /// <param name="oi">Adjust item</param>
    /// <param name="isChange">Whether it is in the VR mode</param>
    public void ShowOrHideAdjustItem(OperatableItem oi, bool isChange)
    {
        if (oi != null)
        {
            // When rotation tracking is off the item is always hidden; otherwise it is hidden in
            // VR mode (isChange true) and shown outside it.
            bool trackingOff = !PlayerData.TrackRotation;
            if (trackingOff)
                oi.gameObject.SetActive(!trackingOff);
            else
                oi.gameObject.SetActive(!isChange);
        }
        // The view is recentred on every call, including a null item from the lock callback.
        ResetViewCallback();
    }

    /// <summary>
    /// According to current Gyro, adjust target position and rotation to relative postion and rotation. 
    /// </summary>
    public void ResetViewCallback()
    {
        // Keeps the depth of the reference object but moves the target back to the origin on x and
        // y.
        m_AdjustObject.transform.position = new Vector3(0, 0, m_ReferenceObject.transform.position.z);
        m_AdjustObject.transform.localRotation = Quaternion.identity;
    }


    /// <summary>
    /// When long press 'Confirm' button, this script will call.
    /// </summary>
    public void OnSelectCallback(OperatableItem oi)
    {
        if (m_EnableAdjust)
        {
            m_EnableAdjust = false;
            StartCoroutine(_AdjustTarget(oi));
        }
    }


    public void TerminateAdjustmentView(OperatableItem oi)
    {
        CancelInvoke("Countdown");

        StopCoroutine("_AdjustTarget");

        // Read by the running coroutine after its wait, so it returns without applying the
        // animation.
        if (!m_EnableAdjust)
            m_TerminateAdjustmentView = true;

        m_ReferenceObject.SetActive(false);

        m_EnableAdjust = true;

        // Puts the label's next count back at the full wait time for the next recenter.
        m_Countdown = (int)m_WaitTime;
    }


    private void OnAdjustViewCallback(bool obj)
    {
        ShowOrHideAdjustItem(null, obj);
    }


    /// <summary>
    /// Adjust the target to relative position and rotation
    /// </summary>
    private IEnumerator _AdjustTarget(OperatableItem oi)
    {
        oi.ReSelectable = true;
        // Parenting to the target and zeroing gives the reference the target's position, before it
        // is moved under the camera's parent.
        m_ReferenceObject.transform.parent = m_AdjustObject.transform;
        m_ReferenceObject.transform.localPosition = Vector3.zero;

        // Under the camera's parent, the reference keeps only its depth and loses rotation, so it
        // follows the head until the wait ends.
        m_ReferenceObject.transform.parent = m_MainCamera.gameObject.transform.parent;
        m_ReferenceObject.transform.localPosition = new Vector3(0, 0, m_ReferenceObject.transform.localPosition.z);
        m_ReferenceObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

        m_ReferenceObject.SetActive(true);

        // Ticks start after 0.1 seconds so the first number appears at once, then once a second
        // for the wait.
        InvokeRepeating("Countdown", 0.1f, 1f);
        yield return new WaitForSeconds(m_WaitTime);
      
        // Set by TerminateAdjustmentView; it is cleared here so the next recenter is not cancelled
        // too.
        if (m_TerminateAdjustmentView)
        {
            m_TerminateAdjustmentView = false;
            yield break;
        }
        
       
        //Animation of reset
        Vector3 adjustPosition = m_ReferenceObject.transform.position;
        
        Quaternion adjustRotation = m_ReferenceObject.transform.rotation;

        m_ReferenceObject.SetActive(false);

        m_EnableAdjust = true;

        // Both tweens share the animation time so position and rotation arrive together.
        TweenPosition.Begin(m_AdjustObject, m_AnimationTime, adjustPosition);
        TweenRotation.Begin(m_AdjustObject, m_AnimationTime, adjustRotation);
    }

    /// <summary>
    /// Show the remaining seconds of the countdown
    /// </summary>
    private void Countdown()
    {
        m_LebelTime.text = m_Countdown.ToString();
        // With a wait of 5 the label shows 5, 4, 3, 2, 1; after 1 the count hits 0, resets to 5
        // and the ticks stop.
        m_Countdown--;


        if (m_Countdown == 0)
        {
            m_Countdown = (int)m_WaitTime;
            CancelInvoke("Countdown");
        }
    }

    private OperatableItem m_TitlesItem;

    private OperatableItem m_CurrentItem;

    /// <summary>
    /// Only calls ShowOrHideAdjustItem when the title's visibility does not match the head control
    /// mode, so each change is handled once.
    /// </summary>
    private void HideOrShowAccordingCondition()
    {
        if (PlayerData.HeadControl)
        {
            if (m_TitlesItem.gameObject.activeSelf)
            {
                ShowOrHideAdjustItem(m_TitlesItem,true);
            }
        }
        else
        {
            if (!m_TitlesItem.gameObject.activeSelf)
            {
                ShowOrHideAdjustItem(m_TitlesItem,false);
            }
        }
    }

    private bool m_TerminateAdjustmentView;
    private bool m_SelectCallback;
}
