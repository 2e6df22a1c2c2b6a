using System.Collections.Generic;

/// <summary>
/// 礼物记录: a received gift (gift.php, oper 3) or a sent one (sendgift.php, oper 3; uid and nick are the receiver's)
/// </summary>
public class GiftList
{
    public static List<GiftList> giftlist = new List<GiftList>();

    public string autoid;
    public string uid;
    public string nick;
    public string Toux;
    public string newhead;
    public string menlv;
    public string coin;
    public string toolid;
    public string sendt;
}
