using UnityEngine;

/// <summary>
/// 转盘我的信息: the balance label
/// </summary>
public class UIZPMyInfo : MonoBehaviour
{
    [SerializeField] UILabel lbMoney;

    public void SetMoney(long money)
    {
        lbMoney.text = money.ToString();
    }
}
