/*
 * Sweeps the table between hands with four physics pushers. Clear only sets a flag. FixedUpdate
 * then drives the pushers each physics step until pushers 0 and 2 close in. At that point, and
 * also in Init, every pusher returns to the local position recorded in Start and stops.
 */
using UnityEngine;

public class ClearDesk : MonoBehaviour
{
	[SerializeField]
	private Rigidbody[] rigiPush;
    private Transform[] tranPush;
	[SerializeField]
	private Vector3[] speed;
	
	private bool isInClear = false;

    private Vector3[] iniPos = new Vector3[4];

    // Use this for initialization
    void Start()
    {
        tranPush = new Transform[4];
        for (int i = 0; i < 4; ++i)
        {
            tranPush[i] = rigiPush[i].transform;
            iniPos[i] = tranPush[i].localPosition;
        }
    }


	void FixedUpdate () 
	{
		if (!isInClear)
			return;
		
		// Gap between pushers 0 and 2 along z, minus 1.01. For z values -1 and 6 it is 5.99, which
		// also becomes the z scale of pushers 1 and 3 so they span the gap.
		float val = tranPush [2].localPosition.z - tranPush [0].localPosition.z - 1.01f;
		if (val > 2) {
			tranPush [1].localScale = new Vector3 (1, 0.5f, val);
			tranPush [3].localScale = new Vector3 (1, 0.5f, val);
			
			// Velocities are set again on every physics step, so the pushers keep a constant speed
			// whatever they hit.
			rigiPush [0].velocity = speed[0];
			rigiPush [1].velocity = speed[1];
			rigiPush [2].velocity = speed[2];
			rigiPush [3].velocity = speed[3];
		} else {
			for (int i = 0; i < 4; ++i) {
				tranPush [i].localPosition = iniPos [i];//新牌局，还原到原始位置
				rigiPush [i].velocity = Vector3.zero;
			}
			isInClear = false;
		}	
	}
	
	/// <summary>
	/// 摆正
	/// </summary>
	public void Clear()
	{
		isInClear = true;
	}

    /// <summary>
    /// 初始化操作
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < 4; ++i)
        {
            tranPush[i].localPosition = iniPos[i];//新牌局，还原到原始位置
            rigiPush[i].velocity = Vector3.zero;
        }
        isInClear = false;
    }
}
