/*
 * One received-gift row: Show fills icon, item name, sender nick and send time from a GiftList, or
 * hides the row for null. A click opens that record in giftTip and a drag is passed to email.
 */
using UnityEngine;

/// <summary>
/// 收到的礼物行 of the mailbox: a click shows the gift's details (GiftTip)
/// </summary>
public class GiftListItem : MonoBehaviour
{
    [SerializeField]
    private UITexture icoimg;
    [SerializeField]
    private UILabel lbnick;
    [SerializeField]
    private UILabel lbname;
    [SerializeField]
    private UILabel lbtime;
    [SerializeField]
    protected Email email;
    [SerializeField]
    private GiftTip giftTip;
    protected GiftList tempval;

    public void Show(GiftList g)
    {
        tempval = g;
        if (g == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        // toolid is kept as text; int.Parse throws on a non-numeric value.
        ItemSrc item = GameConfig.SrcItemList.GetSrcItemById(int.Parse(g.toolid));
        icoimg.mainTexture = item.GetItemIco();
        lbnick.text = g.nick;
        lbname.text = item.SrcName;
        lbtime.text = OperWWW.Self.showTimestr(g.sendt, 0);
    }

    void OnClick()
    {
        giftTip.Show(tempval);
    }

    void OnDrag()
    {
        email.DragGift();
    }
}
