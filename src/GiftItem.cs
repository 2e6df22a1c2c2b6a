using UnityEngine;

/// <summary>
/// 礼物行 of the gift panel: a click chooses the gift (Gift.SendGift)
/// </summary>
public class GiftItem : MonoBehaviour
{
    [SerializeField]
    private UITexture icoimg;
    [SerializeField]
    private UILabel lbname;
    [SerializeField]
    private Gift gift;
    private ItemSrc tempval;

    public void Show(ItemSrc item)
    {
        tempval = item;
        if (item == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        icoimg.mainTexture = item.GetItemIco();
        lbname.text = item.SrcName;
    }

    void OnClick()
    {
        gift.SendGift(tempval);
    }
}
