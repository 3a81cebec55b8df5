/*
 * Lets the user recentre the view. Selecting m_AdjustItem places a reference object straight
 * ahead, counts down on m_LebelTime, then tweens m_AdjustObject to the reference's world pose.
 * Update watches head control and rotation tracking, shows or hides the item, and snaps the view
 * back when either of them changes.
 */
using UnityEngine;
using System.Collections;

public class ViewAdjustmentPanel : HorizontalPanel
{
    public OperatableItem m_AdjustItem;

    public UnityEngine.GameObject m_AdjustObject;

    public UnityEngine.GameObject m_ReferenceObject;

    public UILabel m_LebelTime;

    /// <summary>
    /// Display text to infor user the remaining time to adjust
    /// </summary>
    public float m_WaitTime = 5;

    /// <summary>
    /// Animation time of adjust
    /// </summary>
    public float m_AnimationTime = 0.5f;

    /// <summary>
    /// When true, user can adjust view
    /// </summary>
    private bool m_EnableAdjust = true;

    private int m_Countdown = 0;

    private AlroliaVRHead m_Head;

    UnityEngine.Camera m_MainCamera;

    /// <summary>
    /// Null at start, so the first frame that yields a state always applies it.
    /// </summary>
    private bool? m_LastAdjustState = null;
    private bool m_LastTrackRotation;

    protected override void Awake()
    {
        base.Awake();
        m_Head = UnityEngine.GameObject.FindObjectOfType<AlroliaVRHead>();
    }

    void Start()
    {   
        m_MainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
        m_AdjustItem.SelectCallback = OnSelectCallback;

        m_ReferenceObject.SetActive(false);

        m_Countdown = (int)m_WaitTime;
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Keeps the current z, zeroes x and y, and clears the local rotation.
    /// </summary>
    void OnResetViewCallback()
    {
        m_AdjustObject.transform.position = new Vector3(0, 0, m_AdjustObject.transform.position.z);
        m_AdjustObject.transform.localRotation = Quaternion.identity;
    }

    void OnDisable()
    {

    }

    void Update()
    {
        // Runs every frame, but the item visibility is reset and the view recentred only when the state or the
        // rotation tracking changes.
        bool? adjustState = null;
        if (PlayerData.HeadControl)
        {
            // With head control on but the item not under "Titles", adjustState stays null and
            // nothing is applied.
            if(m_AdjustItem.gameObject.transform.parent.gameObject.name == "Titles")
                adjustState = true; //isChange为真，代表处于VR模式
        }
        else
        {
            adjustState = false;
        }
        if (adjustState.HasValue && (adjustState != m_LastAdjustState || PlayerData.TrackRotation != m_LastTrackRotation))
        {
            m_LastAdjustState = adjustState;
            m_LastTrackRotation = PlayerData.TrackRotation;
            OnAdjustViewCallback(adjustState.Value);
        }
    }


    private void OnAdjustViewCallback(bool obj)
    {
        bool trackingOff = !PlayerData.TrackRotation;
        // Tracking off hides the item whatever the mode; otherwise the item is hidden only when
        // obj is true.
        if (trackingOff)
            m_AdjustItem.gameObject.SetActive(!trackingOff);
        else
            m_AdjustItem.gameObject.SetActive(!obj);
        OnResetViewCallback();
    }

    public void OnSelectCallback(OperatableItem obj)
    {
        // Blocks a second run while one is pending; _AdjustTarget clears the flag when it ends.
        if (m_EnableAdjust)
        {
            m_EnableAdjust = false;
            StartCoroutine(_AdjustTarget());
        }
    }

    /// <summary>
    /// Adjust the target to relative position and rotation
    /// </summary>
    private IEnumerator _AdjustTarget()
    {
        m_AdjustItem.ReSelectable = true;
        // Parenting to the adjust object with a zero local position puts the reference at the
        // adjust object's world position. Reparenting keeps that world position, so the next lines
        // keep only its depth along the camera parent's z axis and face it forward.
        m_ReferenceObject.transform.parent = m_AdjustObject.transform;
        m_ReferenceObject.transform.localPosition = Vector3.zero;
        m_ReferenceObject.transform.parent = m_MainCamera.gameObject.transform.parent;
        m_ReferenceObject.transform.localPosition = new Vector3(0, 0, m_ReferenceObject.transform.localPosition.z);
        m_ReferenceObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

        m_ReferenceObject.SetActive(true);



        InvokeRepeating("Countdown", 0.1f, 1f);


        yield return new WaitForSeconds(m_WaitTime);

        Vector3 adjustPosition = m_ReferenceObject.transform.position;

        Quaternion adjustRotation = m_ReferenceObject.transform.rotation;

        m_ReferenceObject.SetActive(false);

        m_EnableAdjust = true;

        // Both tweens run for m_AnimationTime toward the pose the reference had when the wait
        // ended.
        TweenPosition.Begin(m_AdjustObject, m_AnimationTime, adjustPosition);
        TweenRotation.Begin(m_AdjustObject, m_AnimationTime, adjustRotation);
    }

    /// <summary>
    /// The first tick comes 0.1 s after start, then one per second. With m_WaitTime 5 the label
    /// shows 5, 4, 3, 2, 1; after 1 the counter resets to 5 and the repeat is cancelled.
    /// </summary>
    void Countdown()
    {
        m_LebelTime.text = m_Countdown.ToString();

        m_Countdown--;


        if (m_Countdown == 0)
        {
            m_Countdown = (int)m_WaitTime;
            CancelInvoke("Countdown");
        }
    }
}
