/*
 * The table camera's look-at fed by the accelerometer: while enabled, UpdatePos turns the camera
 * from its pose in the scene as far as the phone is tilted (flat: no turn); EndPos puts it back.
 */
using UnityEngine;

public class InputAccVal : MonoBehaviour
{
    [SerializeField]
    private float maxAngle = 10f;   // 倾斜到底时转动的角度

    private Quaternion beginQuat;
    private Vector3 accVal = Vector3.zero;

    void Awake()
    {
        beginQuat = transform.localRotation;
    }

    public void UpdatePos()
    {
        Vector3 acc = Input.acceleration;
        accVal = Vector3.Lerp(accVal, new Vector3(acc.x, acc.y, 0f), 0.1f);
        transform.localRotation = beginQuat * Quaternion.Euler(-accVal.y * maxAngle, accVal.x * maxAngle, 0f);
    }

    public void EndPos()
    {
        accVal = Vector3.zero;
        transform.localRotation = beginQuat;
    }
}
