using LitJson;
using UnityEngine;

/// <summary>
/// 雷达的请求 (lbs.php): 6 the radar info, 7 upgrade (type 0 with gold, 1 with beans), 8 the radar action for friend uid.
/// </summary>
public class LBSOper : MonoBehaviour
{
    private static LBSOper self;
    public static LBSOper Self { get { return self; } }

    // 雷达信息没拿到: LeiDaUp offers to ask again (6)
    public static bool LeiDa_Fail;

    class LbsAnswer : LeiDaStore
    {
        public int ret;
        public string desc;
    }

    void Awake()
    {
        self = this;
    }

    public void lbsLeidaOper(int oper, int type, string uid)
    {
        StartCoroutine(OperWWW.Post("lbs.php", OperWWW.Form(oper, type.ToString(), uid), delegate(string text)
        {
            UiFrmNewLBS.isLock = false;
            LbsAnswer ret = text == null ? null : JsonMapper.ToObject<LbsAnswer>(text);
            if (oper == 6)
            {
                LeiDa_Fail = ret == null || ret.ret != 1;
            }
            if (ret == null)
            {
                return;
            }
            if (ret.level != null)
            {
                LeiDaStore.MyLeidaInfo = ret;
            }
            if (oper != 6)
            {
                UIManage.Self.ShowAllSuccesTips(ret.desc, 3);
            }
        }));
    }
}
