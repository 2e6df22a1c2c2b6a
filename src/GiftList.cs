using UnityEngine;
using System.Collections.Generic;

public class GiftList
{
    public string autoid;
    public string coin;
    public static List<GiftList> giftlist;
    public string menlv;
    public string newhead;
    public string nick;
    public string sendt;
    public string toolid;
    public string Toux;
    public string uid;
}
