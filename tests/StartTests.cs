using System.Linq;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class StartTests
{
    static int Tiles(string anchor)
    {
        return GameStart.Find(anchor).Cast<Transform>().Count(t => t.GetComponent<Majiang>() != null && !t.gameObject.activeSelf);
    }

    [Fact]
    public void TableWakesAsTheCodeExpects()
    {
        GameObject root = Scene.Load();
        Scene.Step(1f);
        Assert.True(root.activeInHierarchy);

        // every tile pool hidden under its seat anchors: 56 hand tiles, the wall of 108, 4x30
        // discards, 4x3 exchanged, 4x16 melds, 4x24 flowers
        string[] rows = { "Hands", "Wall", "Discards", "Exchange", "Melds", "Flowers" };
        int[] counts = { 56, 108, 120, 12, 64, 96 };
        for (int r = 0; r < rows.Length; r++)
            Assert.Equal(counts[r], Enumerable.Range(0, 4).Sum(i => Tiles("Table/" + rows[r] + "/" + i)));
        for (int i = 0; i < 4; i++)
            Assert.Equal(14, Tiles("Table/Hands/" + i));

        // the panels that hide themselves on waking, the parked camera, the seat without dealer or counter
        Assert.False(uiMainOper.Self.gameObject.activeSelf);
        Assert.False(uiDaojishi.Self.gameObject.activeSelf);
        Assert.False(uiGameBegin.Self.gameObject.activeSelf);
        Assert.False(GameStart.Find("UI/Game/FenFrm").gameObject.activeSelf);
        Assert.False(GameStart.Find("UI/Game/FenItem").gameObject.activeSelf);
        Assert.NotNull(uiSuanfen.Self);
        Assert.NotNull(uiEffObj.Self);
        Assert.NotNull(EffectHelper.Self);
        Assert.NotNull(GameMsg.Self);
        Assert.Equal(new Vector3(0, 9.5f, -15), GameStart.Find("Table/Camera").localPosition);
        Assert.False(GameStart.Find("Table/Seat/Zhuang0").gameObject.activeSelf);
        Assert.False(GameStart.Find("Table/Seat/Num0").gameObject.activeSelf);
        Assert.Contains("GUI (10, 350) \"50.00\"", Engine.Dump());

        // UIManage serves each frame the table code asks for
        Assert.NotNull(UIManage.Self.GetFrm<UIFrmTips>());
        Assert.NotNull(UIManage.Self.GetFrm<UIFrmGirlTips>());
        Assert.NotNull(UIManage.Self.GetFrm<UIFrmPayOne>());
        Assert.NotNull(UIManage.Self.GetFrm<UIFrmShopBuyItem>());
        Assert.NotNull(UIManage.Self.GetFrm<UIFrmDayTask>());
    }
}
