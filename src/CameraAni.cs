/*
 * Moves the table camera. It parks the camera at a fixed pose until Begin sweeps it to its home
 * pose, zooms it toward a chosen tile, shakes it on a win, and hands control to an InputAccVal
 * look-at when no scripted move is running. isAniState keeps Update idle during scripted moves and
 * is cleared one second after LaiziEnd starts.
 */
using UnityEngine;
using System.Collections;

public class CameraAni : MonoBehaviour
{
	private GameObject objSelf;
	private Vector3 beginPos;
	private Vector3 endPos;

	private Quaternion beginQuat;
	private Quaternion endQuat;

	[SerializeField]
	private InputAccVal accLookat;

    /// <summary>
    /// Set by Begin; if it is already set when Start runs, the parked pose is skipped.
    /// </summary>
    private bool haveInit = false;
    private Transform tranSelf;
    private bool isAniState = true;

    void Start()
    {
        objSelf = this.gameObject;
        tranSelf = transform;
        // The home pose comes from the camera's placement in the scene, unless the screen-height
        // check below replaces the position.
        beginPos = tranSelf.position;
        beginQuat = tranSelf.rotation;
        if (UIFrmBase.normalScreenHeight == 600)
            beginPos = new Vector3(0, 13, -11.4f);
        if (!haveInit)
        {
            tranSelf.localPosition = new Vector3(0f, 9.5f, -15f);
            tranSelf.localRotation = Quaternion.Euler(30f, 0f, 0f);
            isAniState = true;
        }
    }

    public void Open_Acc_Camera(bool val)
    {
        if (val)
        {
            // EndPos is always called while the component is enabled: when turning on it is
            // enabled first, and when turning off it is disabled last.
            accLookat.enabled = val;
            accLookat.EndPos();
        }
        else
        {
            accLookat.EndPos();
            accLookat.enabled = val;
        }

    }

    //启动代码，赖子过度
    public void Begin()
    {
        if (!haveInit)
        {
            haveInit = true;
            LaiziEnd(1f);
        }
    }

    void Update()
    {
        if (isAniState)
            return;

        if (accLookat.enabled)
        {
            accLookat.UpdatePos();
        }
    }

    /// <summary>
    /// //摄像机动画移动位置，选中牌的时候
    /// </summary>
	public void LaiziBegin(Transform pai, float time)
	{
		isAniState = true;
		// The target is 5 units from the tile along the line back to the home position, so looking
		// from home toward the tile gives the same direction as looking from the target.
		Vector3 toPos = pai.position + (beginPos - pai.position).normalized * 5f;

		Quaternion toQuat = Quaternion.LookRotation (pai.position - beginPos, Vector3.up);

		TweenPosition twPos = TweenPosition.Begin(objSelf, time, toPos);
		twPos.method = UITweener.Method.EaseInOut;
		TweenRotation twRota = TweenRotation.Begin (objSelf, time, toQuat);
		twRota.method = UITweener.Method.EaseInOut;
        SoundHelper.Self.PlaySound("camera");
	}

    //回到桌面中央的 位置
	public void LaiziEnd(float time)
	{
        TweenPosition twPos = TweenPosition.Begin (objSelf, time, beginPos);
        twPos.method = UITweener.Method.EaseInOut;
        TweenRotation twRota = TweenRotation.Begin(objSelf, time, beginQuat);
        twRota.method = UITweener.Method.EaseInOut;
        SoundHelper.Self.PlaySound("camera");
        StartCoroutine(laterAnistate());
    }

    /// <summary>
    /// 赖子执行完毕后，
    /// </summary>
    IEnumerator laterAnistate()
    {
        yield return new WaitForSeconds(1f);
        // Lets Update resume after the one-second tween started by LaiziEnd.
        isAniState = false;
    }

    /// <summary>
    /// 碰撞，摄像机晃动
    /// </summary>
	public void Shake(PaiOper oper)
	{
		// Only a win sets a positive distance, so every other operation leaves the camera still.
		float nshakeDistance = -1f; 
		switch (oper) {
		case PaiOper.OPER_CHI_L:
		case PaiOper.OPER_CHI_M:
		case PaiOper.OPER_CHI_R:
            break;
		case PaiOper.OPER_PENG:
            break;
		case PaiOper.OPER_MGANG:
		case PaiOper.OPER_BGANG:
		case PaiOper.OPER_AGANG:
		case PaiOper.OPER_PIZI:
		case PaiOper.OPER_LAIZIG:
            break;
		case PaiOper.OPER_HU:
			nshakeDistance = 0.8f;
			break;
		}

		if (nshakeDistance > 0) {
			
			Vector3 tmpPos = new Vector3 (0f, 11.2f, -9.9f);
			tmpPos.Normalize ();
			
			// The camera is pushed 0.8 units from home along the normalised direction, then
			// bounces back over 0.2 seconds.
			tmpPos = beginPos + (tmpPos * nshakeDistance);
			
			objSelf.transform.localPosition = tmpPos;	
			TweenPosition twPos = TweenPosition.Begin(objSelf, 0.2f, beginPos);
			twPos.method = UITweener.Method.BounceIn;

		}
	}
}
