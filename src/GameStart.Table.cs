/*
 * The start's table part (Scene/Table): the 3D table that GameRun plays. Paths, for the Build
 * hooks that run later and wire what their classes need:
 *   Table           GameRun, DeskPai, HandsPai, DachuPai, CpgPai, BuhuaPai (GameRun.Hide hides it)
 *   Table/Wall/0..3       DeskPai.keyPoint (the wall, one side a seat)
 *   Table/Hands/0..3      HandsPai.keyPoint (the hands)
 *   Table/Discards/0..3   DachuPai.keyPoint (the discards)
 *   Table/Shown/0..3      DachuPai.DachuPoint (where the last discard is shown)
 *   Table/Exchange/0..3   DachuPai.huanpaipoint (the three exchanged tiles)
 *   Table/Melds/0..3      CpgPai.keyPoint
 *   Table/Flowers/0..3    BuhuaPai.keyPoint
 *   Table/Majiang         the tile prefab, inactive: Majiang, child "mj"; prefPai of the five above
 *   Table/Msg             GameMsg
 *   Table/Dice            CtrSaizi
 *   Table/Seat            CtrDeskSeat: Light0..3 (TweenColor on a Renderer), Zi0..3, Zhuang0..3 (seat i's side of the
 *                         centre), Num0..1 (Renderer, the tiles-left digits)
 *   Table/Camera          Camera, CameraAni, InputAccVal
 *   Table/Sweep           ClearDesk: Push0..3 (Rigidbody)
 *   Table/Effects         EffectHelper, KeyPoint 0..3 (its children)
 *   Table/Ad              Renderer (GameRun.ad_Material), inactive until the picture comes
 * Seat i sits turned by -90·i degrees about y: 0 near the camera, 1 right, 2 across, 3 left.
 */
using UnityEngine;

public static partial class GameStart
{
    static partial void BuildTable()
    {
        GameObject table = Add(null, "Table");
        GameRun run = table.AddComponent<GameRun>();
        PaiArr[] arrs = { table.AddComponent<DeskPai>(), table.AddComponent<HandsPai>(), table.AddComponent<DachuPai>(),
                          table.AddComponent<CpgPai>(), table.AddComponent<BuhuaPai>() };
        arrs[0].keyPoint = TableSeats("Wall", -3.5f, 0, 3.5f);
        arrs[1].keyPoint = TableSeats("Hands", 3.5f, 0, 5.5f);
        arrs[2].keyPoint = TableSeats("Discards", -1.5f, 0, 2f);
        DachuPai dachu = (DachuPai)arrs[2];
        dachu.DachuPoint = TableSeats("Shown", 0, 0.5f, 3f);
        dachu.huanpaipoint = TableSeats("Exchange", -0.75f, 0, 2.5f);
        arrs[3].keyPoint = TableSeats("Melds", 4.5f, 0, 5.5f);
        arrs[4].keyPoint = TableSeats("Flowers", -4.5f, 0, 4.5f);

        // 麻将预制体
        GameObject pai = Add("Table", "Majiang");
        pai.SetActive(false);
        pai.AddComponent<Majiang>();
        Add("Table/Majiang", "mj");
        foreach (PaiArr arr in arrs)
            arr.prefPai = pai;

        Add<GameMsg>("Table", "Msg");
        Set(run, "ctrSaizi", Add<CtrSaizi>("Table", "Dice"));

        // 座位: 轮到的灯, 东南西北, 庄, 剩余牌数两位
        CtrDeskSeat seat = Add<CtrDeskSeat>("Table", "Seat");
        TweenColor[] lights = new TweenColor[4];
        GameObject[] zi = new GameObject[4];
        GameObject[] zhuang = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            Vector3 side = Quaternion.Euler(0, -90 * i, 0) * new Vector3(0, 0, -0.6f);
            lights[i] = Add<TweenColor>("Table/Seat", "Light" + i);
            // the lamp the tween colours
            lights[i].gameObject.AddComponent<Renderer>().material.mainTexture = new Texture2D(1, 1) { name = "seat_light" };
            lights[i].transform.localPosition = side;
            lights[i].to = new Color32(255, 253, 98, 255);
            lights[i].enabled = false;
            zi[i] = Add("Table/Seat", "Zi" + i);
            zi[i].transform.localPosition = side;
            zhuang[i] = Add("Table/Seat", "Zhuang" + i);
            zhuang[i].transform.localPosition = side;
            zhuang[i].SetActive(false);
        }
        Renderer[] nums = new Renderer[2];
        for (int i = 0; i < 2; i++)
        {
            nums[i] = Add<Renderer>("Table/Seat", "Num" + i);
            nums[i].transform.localPosition = new Vector3(0.15f - 0.3f * i, 0, 0);
            nums[i].material.mainTexture = new Texture2D(1, 1) { name = "seat_num" };
        }
        Set(seat, "twColor", lights);
        Set(seat, "ziArr", zi);
        Set(seat, "zhuangArr", zhuang);
        Set(seat, "leftNum", nums);
        Set(run, "deskSeat", seat);

        // 桌面摄像机
        GameObject cam = Add("Table", "Camera");
        cam.transform.localPosition = new Vector3(0, 11.2f, -9.9f);
        cam.transform.localRotation = Quaternion.Euler(48.5f, 0, 0);
        cam.AddComponent<Camera>();
        CameraAni ani = cam.AddComponent<CameraAni>();
        Set(ani, "accLookat", cam.AddComponent<InputAccVal>());
        Set(run, "ctrCamera", ani);

        // 推牌: 0 and 2 close in along z, 1 and 3 along x
        ClearDesk sweep = Add<ClearDesk>("Table", "Sweep");
        sweep.transform.localPosition = new Vector3(0, 0, -2.5f);
        Vector3[] at = { new Vector3(0, 0, -1), new Vector3(3.5f, 0, 2.5f), new Vector3(0, 0, 6), new Vector3(-3.5f, 0, 2.5f) };
        Rigidbody[] push = new Rigidbody[4];
        for (int i = 0; i < 4; i++)
        {
            push[i] = Add<Rigidbody>("Table/Sweep", "Push" + i);
            push[i].transform.localPosition = at[i];
        }
        Set(sweep, "rigiPush", push);
        Set(sweep, "speed", new Vector3[] { new Vector3(0, 0, 3), new Vector3(-3, 0, 0), new Vector3(0, 0, -3), new Vector3(3, 0, 0) });

        EffectHelper eff = Add<EffectHelper>("Table", "Effects");
        Set(eff, "KeyPoint", TableSeats("Effects", 0, 1, 4f));

        GameObject ad = Add("Table", "Ad");
        ad.transform.localPosition = new Vector3(0, 0, 7);
        Set(run, "ad_Material", ad.AddComponent<Renderer>());
        ad.SetActive(false);
    }

    /// <summary>Four anchors Table/group/0..3, seat i at (x, y, -z) turned by -90·i degrees about y.</summary>
    static Transform[] TableSeats(string group, float x, float y, float z)
    {
        if (Find("Table/" + group) == null) Add("Table", group);
        Transform[] ret = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            Quaternion turn = Quaternion.Euler(0, -90 * i, 0);
            ret[i] = Add("Table/" + group, i.ToString()).transform;
            ret[i].localPosition = turn * new Vector3(x, y, -z);
            ret[i].localRotation = turn;
        }
        return ret;
    }
}
