/*
 * Holds the soldier-list UI's shared filter settings and page sizes in one static instance, and
 * turns the local player's soldiers into sorted lists of instance ids. DataPickAndSort runs the
 * private DataPick filter and then orders the result with SortByStrenth. PickAllAndSort skips the
 * filters. Each comparison method looks up both ids through DataSaver.GetSoldierAttribute and can
 * be passed straight to List<int>.Sort. DataPick reads its filters from the static Instance, so
 * they must be set there before picking.
 */
using System;
using System.Collections.Generic;

public class GameUISettings
{
    /// <summary>
    /// Private, so outside code reaches the settings through the static Instance. The defaults let
    /// every soldier through except the eat filter, which starts at below-blue quality; the
    /// equipment list starts on weapons.
    /// </summary>
    private GameUISettings()
    {
        eInUse = eDatePickType.DPT_ALL;
        eByQuality = eDatePickType.DPT_ALL;
        eBySoldierType = eDatePickType.DPT_ALL;
        eEatByQuality = eDatePickType.DPT_LowerThanBlue;
        eEquipList = EQUIP_POSITION.POS_WEAPON;
        DefaultSkillId = 0;
    }
    public static GameUISettings Instance = new GameUISettings();
    public static int iCardPerPage = 5;//列表每页显示装备卡牌数目
    public static int BarrackCardPerPage = 10;//只有十个格子插入
    public static int InstanceCardPerPage = 10;//关卡编队插入
    public static int EatCardPerPage = 10;//很好理解
    public static int SoldierListCardPerPage = 10;
    public static int MaxShowEqiupCount = 100;

    public eDatePickType eInUse { get; set; }
    public eDatePickType eByQuality { get; set; }
    public eDatePickType eBySoldierType { get; set; }
    public eDatePickType eEatByQuality { get; set; }

    public EQUIP_POSITION eEquipList { get; set; }

    public int DefaultSkillId { get; set; }

    //实例ID列表从小到大排序
    public static int SortByStrenth(int a, int b)
    {
        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(a);
        SoldierAttribute sb = DataSaver.GetSoldierAttribute(b);

        // Soldiers in the player's SelectedSoldiers list come first, in that list's order.
        // FindIndex returns -1 for a soldier that is not selected.
        int sa_position = player.SelectedSoldiers.FindIndex(x => x.userSoldierId == sa.user_soldier_id);
        int sb_position = player.SelectedSoldiers.FindIndex(x => x.userSoldierId == sb.user_soldier_id);
        // When neither is selected, higher star rank comes first, then higher Power. For example,
        // equal ranks with Power 900 for a and 700 for b give 700 - 900 = -200, so a sorts first.
        if (sa_position < 0 && sb_position < 0)
        {
            if (sa.base_attribute.star_rank != sb.base_attribute.star_rank)
            {
                return (int)sb.base_attribute.star_rank - (int)sa.base_attribute.star_rank;
            }
            return sb.Power - sa.Power;
        }

        // An unselected soldier takes position 10, which puts it behind a selected one at a lower
        // index. For example, a at index 2 and b unselected give 2 - 10 = -8, so a comes first.
        if (sa_position < 0)
        {
            sa_position = 10;
        }

        if (sb_position < 0)
        {
            sb_position = 10;
        }

        return sa_position - sb_position;
    }

    //实例ID列表从大到小排序
    public static int SortByStrenthReverse(int a, int b)
    {
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(a);
        SoldierAttribute sb = DataSaver.GetSoldierAttribute(b);

        // Orders by lower star rank first, then lower Power, and ignores whether a soldier is
        // selected.
        if (sa.base_attribute.star_rank != sb.base_attribute.star_rank)
        {
            return (int)sa.base_attribute.star_rank - (int)sb.base_attribute.star_rank;
        }
        return sa.Power - sb.Power;
    }

    //实例列表排序函数	有具体的排序优先级
    public static int SortExpCard(int a, int b)
    {
        SoldierAttribute sa = DataSaver.GetSoldierAttribute(a);
        SoldierAttribute sb = DataSaver.GetSoldierAttribute(b);
        // Evolution cards are treated as Normal for this comparison only.
        var ta = sa.base_attribute.IsExpCard;
        var tb = sb.base_attribute.IsExpCard;
        if (SoldierCardType.SCT_Evolution == ta)
        {
            ta = SoldierCardType.SCT_Normal;
        }
        if (SoldierCardType.SCT_Evolution == tb)
        {
            tb = SoldierCardType.SCT_Normal;
        }
        // When card types differ, the higher enum value sorts first.
        if (ta != tb)
        {
            return (int)tb - (int)ta;
        }

        if (sa.base_attribute.star_rank != sb.base_attribute.star_rank)
        {
            // For types at or above Normal, including Evolution cards folded into Normal, higher
            // star ranks come first. For lower types the order flips so lower ranks come first.
            if (ta >= SoldierCardType.SCT_Normal)
            {
                return (int)sb.base_attribute.star_rank - (int)sa.base_attribute.star_rank;
            }
            else
            {
                return (int)sa.base_attribute.star_rank - (int)sb.base_attribute.star_rank;
            }
        }
        // Ties on both type and rank fall back to ascending Power.
        return sa.Power - sb.Power;
    }

    //拾取单位
    public List<int> DataPickAndSort()
    {
        List<int> pickdinfo = DataPick();
        // Sorting is skipped for an empty list. DataPick always returns a list, either a new one
        // or a FindAll result.
        if (null != pickdinfo && pickdinfo.Count > 0)
        {
            pickdinfo.Sort(SortByStrenth);
        }
        return pickdinfo;
    }

    //拾取单位
    public List<int> PickAllAndSort()
    {
        List<int> pickdinfo = new List<int>();
        //得到列表
        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        //拾取过滤 卡牌列表 Soldiers
        foreach (int id in player.Soldiers.Keys)
        {
            pickdinfo.Add(id);
        }

        //排序，单独解耦出排序是考虑到以后排序规则会有所变动
        if (pickdinfo.Count > 1)
        {
            pickdinfo.Sort(SortByStrenth);
        }
        return pickdinfo;
    }

    /// <summary>
    /// Filters in three passes over user_soldier_id values, and each pass narrows the list left by
    /// the one before.
    /// </summary>
    private List<int> DataPick()
    {
        List<int> pickdinfo = new List<int>();
        //得到列表
        HiccupPlayer player = GameController.Instance.GetLocalPlayer();
        //第一遍过滤 是否被使用中
        if (GameUISettings.Instance.eInUse == eDatePickType.DPT_InUse)
        {
            foreach (SoldierAttribute info in player.Soldiers.Values)
            {
                SoldierAttribute sa = info;
                if (player.SelectedSoldiers.Exists(x => x.userSoldierId == sa.user_soldier_id))
                {
                    pickdinfo.Add(sa.user_soldier_id);
                }
            }
        }
        else
        {
            foreach (SoldierAttribute info in player.Soldiers.Values)
            {
                pickdinfo.Add(info.user_soldier_id);
            }
        }

        //以下两支互斥 第二遍过滤 是否为蓝色以上品质
        if (GameUISettings.Instance.eByQuality == eDatePickType.DPT_BlueAndHigher)  //blue and higher
        {
            pickdinfo = pickdinfo.FindAll(x =>
            {
                SoldierAttribute s = DataSaver.GetSoldierAttribute(x);
                if (s != null
                && s.base_attribute != null
                && s.base_attribute.star_rank >= ItemQuality.Quality_blue)
                {
                    return true;
                }
                else
                    return false;
            });
        }
        else if (GameUISettings.Instance.eByQuality == eDatePickType.DPT_LowerThanBlue)//lower than blue 
        {
            pickdinfo = pickdinfo.FindAll(x =>
            {
                SoldierAttribute s = DataSaver.GetSoldierAttribute(x);
                if (s != null
                && s.base_attribute != null
                && s.base_attribute.star_rank < ItemQuality.Quality_blue)
                {
                    return true;
                }
                else
                    return false;
            });
        }

        //第三次 卡牌类型 （默认值为所有类型）
        if (pickdinfo.Count > 0 && GameUISettings.Instance.eBySoldierType != eDatePickType.DPT_ALL)
        {
            AttackType _atttype = AttackType.unknown;
            if (GameUISettings.Instance.eBySoldierType == eDatePickType.DPT_SoldierTypeMagic)  //魔法卡
            {
                _atttype = AttackType.MagicAttack;
            }
            else if (GameUISettings.Instance.eBySoldierType == eDatePickType.DPT_SoldierTypeRange) //远程卡
            {
                _atttype = AttackType.FarAttack;
            }
            else
            {
                _atttype = AttackType.NearAttack;   //近战卡
            }
            pickdinfo = pickdinfo.FindAll(x =>
            {
                SoldierAttribute s = DataSaver.GetSoldierAttribute(x);
                if (s != null && s.base_attribute != null && s.base_attribute.attack_type == _atttype)
                {
                    return true;
                }
                else
                    return false;
            });
        }
        return pickdinfo;
    }
}
