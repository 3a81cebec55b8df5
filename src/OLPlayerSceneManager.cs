/*
 * Builds a camera holder under the VR head and repositions it so that the NGUI root sits at a
 * depth suited to the current glasses' field of view. Awake moves the head's existing children
 * into a new "CameraObj" transform and parents that transform back under the head. Each enable
 * pushes the camera and UI for the player, and each disable restores them through
 * SceneInitializer. Awake runs before OnEnable in Unity, so CameraTrans already exists when
 * ResetUIDepth first runs.
 */
using UnityEngine;

public class OLPlayerSceneManager : MonoBehaviour
{
    public Transform ScalTransform;

    public Transform VRHeadTrans;

    void OnEnable()
    {
       Loom loom = Loom.Current;
        ResetUIDepth(true);
    }

    void OnDisable()
    {
        ResetUIDepth(false);
    }
    private Transform CameraTrans;
    void Awake()
    {
        CameraTrans = new GameObject("CameraObj").transform;
        // Each reparenting removes the child from VRHeadTrans, so taking child 0 until none remain
        // moves every child. The local rotation is saved and reapplied so each child keeps the
        // same rotation relative to its new parent.
        while(VRHeadTrans.childCount>0)
        {
            Transform child = VRHeadTrans.GetChild(0);
            Quaternion rotation =child.localRotation;
            child.parent = CameraTrans;
            child.localRotation = rotation;
        }
        CameraTrans.parent = VRHeadTrans;
    }

    void Update()
    {

    }

    /// <summary>
    /// Passing true moves the UI root and offsets the camera along its local z. Passing false
    /// zeroes the camera offset and lets SceneInitializer reset the UI depth. Passing true does
    /// nothing when the scene has no UIRoot.
    /// </summary>
    public void ResetUIDepth(bool player)
    {
        if (player)
        {
            UIRoot ui = GameObject.FindObjectOfType<UIRoot>();
            if (ui == null)
            {
                return;
            }
            Vector3 vec = ui.transform.localPosition;

            float FOV = MojingSDK.Unity_GetGlassesFOV();
            vec.z = 3.5f;

			//如果是眼镜9.6，z位置移动到5
			if (Mathf.Approximately(FOV, 96))
			{
				vec.z = 5;
			}

            ui.transform.localPosition = vec;

            //其他眼镜类型计算
            float fovTemp = 90;
            // The reference angle is 90 degrees, or 80 when the glasses report less than 80. Both
            // angles are halved to get half-angles for the tangent ratio.
            if (FOV < 80)
                fovTemp = 80;
            fovTemp /= 2;
            FOV /= 2;
            float currz = ScalTransform.position.z;
            // The camera is moved so that ScalTransform covers the same share of view as it would
            // at the reference angle. For example, FOV 96 and currz 10 give tan45/tan48*10 ≈ 9.0,
            // so Campos.z ≈ 1.0 at unit scale. The z is divided by lossyScale.z because
            // localPosition is in the parent's scaled space.
            float sheight = Mathf.Tan(fovTemp * Mathf.Deg2Rad) / Mathf.Tan(FOV * Mathf.Deg2Rad) * currz;


            Vector3 Campos = Vector3.zero;
            Campos.z = (currz - sheight) / CameraTrans.lossyScale.z;
            CameraTrans.localPosition = Campos;

            CameraTrans.localRotation = Quaternion.identity;
        }
        else
        {
            CameraTrans.localPosition = Vector3.zero;
            CameraTrans.localRotation = Quaternion.identity;
            SceneInitializer.ResetUIDepth();
        }
    }
}
