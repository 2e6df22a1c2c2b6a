/// <summary>
/// OperWWW's answers: eventid 3 received gifts, 4 gift accepted (newcount = item id), 100 sent gifts
/// </summary>
public delegate void MyGiftOperHandler(int eventid, int ret, string desc, int newcount);
