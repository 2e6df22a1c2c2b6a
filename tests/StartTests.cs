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

        // every tile pool built from the prefab, hidden: wall 108 + laizi, hands 4x14, discards 4x30,
        // exchange 4x3, melds 4x16, flowers 4x24, and the prefab itself
        Assert.Equal(458, Engine.AllObjects().Count(o => o.GetComponent<Majiang>() != null && !o.activeSelf));
        Assert.Equal(14, GameRun.Self.playerHandsPai.MyPaiArr.Count);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(3, Tiles("Table/Exchange/" + i));
            Assert.Equal(24, Tiles("Table/Flowers/" + i));
        }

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
    }
}
