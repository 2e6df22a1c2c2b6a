/// <summary>
/// 收到的礼物: item id and how many (giftrec.php)
/// </summary>
public class giftrec
{
    public string id;
    public string num;
}
