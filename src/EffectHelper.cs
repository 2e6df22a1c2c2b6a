/*
 * Pools and shows short-lived effect objects. Awake keeps the first instance as Self and creates
 * one empty list for each effect kind 0..7. GetEffect reuses an inactive pooled object or adds a
 * new one from ResHelper. The Show methods place the object, activate it and mostly schedule
 * laterHide, which deactivates it so it can be reused. The current-discard marker is kept in its
 * own field and is only shown or hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 特效管理器
/// </summary>
public class EffectHelper : MonoBehaviour
{
	#region SerializeField Property
	[SerializeField]
	private Transform[] KeyPoint;
	#endregion

	#region private variable
	private static EffectHelper self = null;
    private GameObject dachuEffect=null;
    private Dictionary<EffectNameIndex, List<GameObject>> dicAlleff = new Dictionary<EffectNameIndex, List<GameObject>>();
	#endregion

	#region public Property
	public static EffectHelper Self 
    {
        get 
        {
            return self; 
        }
    }
	#endregion

    #region Unity Mono Method

    /// <summary>
    /// A later instance leaves Self pointing at the first one but still builds its own pool.
    /// </summary>
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
        for (int i = 0; i < 8; i++)
        {
            List<GameObject> objList = new List<GameObject>();
            dicAlleff.Add((EffectNameIndex)i, objList);
        }

        
    }

    #endregion

	#region Public Method

    /// <summary>
    /// Operations outside the chi, peng and gang groups stay None and show nothing. playerIndex
    /// must be a valid KeyPoint index.
    /// </summary>
    public void ShowOperEffect(byte playerIndex, PaiOper oper)
    {
        EffectNameIndex idx = EffectNameIndex.None;
        switch (oper)
        {
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
                idx = EffectNameIndex.Chi;
                break;
            case PaiOper.OPER_PENG:
                idx = EffectNameIndex.Peng;
                break;
            case PaiOper.OPER_MGANG:
            case PaiOper.OPER_AGANG:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
                idx = EffectNameIndex.Gang;
                break;
        }
        if (idx != EffectNameIndex.None)
        {
            GameObject eff = GetEffect(idx);
            if (eff != null)
            {
                eff.SetActive(true);
                Transform trans = eff.transform;
                trans.parent = KeyPoint[playerIndex];
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;

                StartCoroutine(laterHide(eff, 1.5f));
            }
        }
    }

    IEnumerator laterHide(GameObject obj,float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
    }

    /// <summary>
    /// The loop has no break, so the last inactive object in the list is chosen. A new object is
    /// added to the pool only when ResHelper returns one; a null goes straight back to the caller.
    /// </summary>
    GameObject GetEffect(EffectNameIndex idx)
    {
        GameObject obj = null;

        foreach(GameObject eff in dicAlleff[idx])
        {
            if (!eff.activeSelf)
            {
                obj = eff;
            }
        }

        if (obj == null)
        {
            obj = ResHelper.Self.GetEffect(idx);
            if (obj != null)
                dicAlleff[idx].Add(obj);
        }

        return obj;
    }

    /// <summary>
    /// The marker is fetched once and reused. Each call reparents it under trans and resets its
    /// local position, scale and rotation; no timer hides it.
    /// </summary>
    public void ShowCurrDachu(Transform trans)
    {
        if (dachuEffect == null)
        {
            dachuEffect = GetEffect(EffectNameIndex.CurrPai);
        }
        dachuEffect.SetActive(true);
        Transform dacTrans=dachuEffect.transform;
        dacTrans.parent=trans;
        dacTrans.localPosition = Vector3.zero;
        dacTrans.localScale = new Vector3(1f,1f,1f);
        dacTrans.localRotation = Quaternion.identity;
    }

    public void HideCurrDachu()
    {
        if (dachuEffect != null)
        {
            dachuEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when time is zero or less. The effect is moved to trans's world position
    /// without being reparented.
    /// </summary>
    public void ShowEffect(EffectNameIndex eff, Transform trans,float time)
    {
        if (time>0)
        {
            GameObject obj=GetEffect(eff);
            if (obj!=null)
            {
                Transform objTrans = obj.transform;
                objTrans.position = trans.position;
                obj.SetActive(true);
                StartCoroutine(laterHide(obj, time));
            }
        }
	}
	
	#endregion

}
