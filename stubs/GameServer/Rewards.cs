// Stand-in for the game's servers (see Program.cs): the campaign's results, sweeps and area sweeps, and the replies that hand out
// rewards: gift codes, the win-streak chest, stamina activities, level, first-recharge, consume and world-boss damage rewards,
// gift bags, instance layers and sweeps, an instance's cooldown sped up; and the PVP robot.
// What is given is what the seed or the config bundle names (m_LevelRewardTemplates, m_GiftTemplates,
// m_ContinuousRewardTemplates); a reward already taken or not open answers the failure result. No game rules.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;
using PNet;

namespace GameServer
{
    public static partial class Program
    {
        // A config gift's rewards, as {type, id, count}.
        static JsonArray Gift(int giftId)
        {
            var list = new JsonArray();
            if (ConfFind("m_ConfGiftTemplate", "m_GiftTemplates", "m_ID", giftId)?["rewards"] is JsonArray rewards)
                foreach (JsonNode r in rewards) list.Add(new JsonObject { ["type"] = E(r, "RewardType"), ["id"] = I(r, "Item_id"), ["count"] = I(r, "Num") });
            return list;
        }

        // A reward taken once: false when the character took it already (then it stays taken).
        static bool Once(string what)
        {
            if (!(cur["taken"] is JsonArray taken)) cur["taken"] = taken = new JsonArray();
            foreach (JsonNode t in taken) if ((string)t == what) return false;
            taken.Add(what);
            return true;
        }

        // When the character's instance record cools down until (absolute time): the seed's "cd_left" counts from the start.
        static int CdTime(JsonNode mine) { return mine?["cd_left"] != null ? started + I(mine, "cd_left") : I(mine, "cd_time"); }

        // The character's record of a campaign level {pve_id, stars, times (sweeps today), play_times (fights left today)}, made
        // on first use with the config's LevelLimitTimes fights left.
        static JsonNode Pve(int pveId)
        {
            JsonNode p = Find("pve", "pve_id", pveId);
            if (p == null) A("pve").Add(p = new JsonObject { ["pve_id"] = pveId, ["stars"] = 0, ["times"] = 0,
                ["play_times"] = I(ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", pveId), "LevelLimitTimes") });
            return p;
        }

        // The levels an area sweep {map_id i16, level_type i16} takes: the config's levels of that land and tab (not its
        // chests) that the character holds at three stars.
        static List<JsonNode> AreaLevels(byte[] b)
        {
            int map = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0, type = b.Length >= 4 ? BitConverter.ToInt16(b, 2) : 0;
            var list = new List<JsonNode>();
            foreach (JsonNode x in ConfList("m_ConfAILevelTemplate", "m_NewAILevelTemplates"))
                if (I(x, "LandRealID") == map && I(x, "LevelType1") == type && I(x, "LevelType2") != 4 && I(Find("pve", "pve_id", I(x, "LevelRealID")), "stars") >= 3)
                    list.Add(x);
            return list;
        }
        // An area sweep's rewards: its levels' RewardGold and RewardExp, and each level's first drop ("type,id") once.
        static JsonArray AreaRewards(List<JsonNode> levels)
        {
            int gold = 0, exp = 0;
            var drops = new JsonArray();
            foreach (JsonNode l in levels)
            {
                JsonNode t = ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", I(l, "LevelRealID"));
                gold += I(t, "RewardGold");
                exp += I(t, "RewardExp");
                string[] drop = ((string)l["arrItemExpat"]?[0] ?? "").Split(',');
                if (drop.Length == 2) drops.Add(new JsonObject { ["type"] = int.Parse(drop[0]), ["id"] = int.Parse(drop[1]), ["count"] = 1 });
            }
            var list = new JsonArray { new JsonObject { ["type"] = 0, ["id"] = 0, ["count"] = gold }, new JsonObject { ["type"] = 3, ["id"] = 0, ["count"] = exp } };
            foreach (JsonNode d in drops) list.Add(d.DeepClone());
            return list;
        }
        // The seed's "map_farm_credits" of the n-th diamond price (0: the sweep, then each sweep again); 0 past its end.
        static int AreaCredits(int n) { return n < Seed("map_farm_credits").Count ? (int)Seed("map_farm_credits")[n] : 0; }

        static bool Rewards(Conn c, int id, byte[] b)
        {
            JsonObject acc = cur;
            switch (id)
            {
                case (int)DefaultMessageIDs.ID_PVE_LIST_REQUEST: // the campaign levels played {start, num}: the character's "pve" records, with the config's daily limit,
                            // then the next stamina buy's price
                {
                    var page = Page(A("pve"), b);
                    var w = new W().I16(page.Count);
                    foreach (JsonNode p in page)
                        w.I32(I(p, "pve_id")).I16(I(p, "stars")).I32(I(p, "times")).U8(0).I32(I(p, "play_times"))
                         .I32(I(ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", I(p, "pve_id")), "times_perday"));
                    w.I32(I(Row(Seed("buy_strength"), "times", I(acc, "strength_buys") + 1), "cost"));   // the next stamina buy's price
                    Reply(c, (int)DefaultMessageIDs.ID_PVE_LIST_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_PVE_START_GAME_REQUEST: // start a campaign level {pve_id}: its m_LevelRewardTemplates money_cost in stamina (too little: 1),
                            // the stamina kept
                {
                    JsonNode t = ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", I32(b, 0));
                    bool ok = Pay((int)PRODUCT_TYPE.MONEY_STRENGTH, I(t, "money_cost"));
                    Reply(c, (int)DefaultMessageIDs.ID_PVE_START_GAME_RESPONE, new W().I16(ok ? 0 : 1).I32(I32(b, 0)).I32(I(acc, "strength")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_PVE_END_GAME_REQUEST: // a campaign level's end {pve_id, pve_result i16, pve_score i16, spend_time, pve_factor i16}: one of the
                            // record's fights left taken (play_times, which the reply carries); a win adds the
                {           // level's RewardGold and RewardExp, keeps the stars (the score), counts one more of the day's clears (the
                            // record's times, which sweeps count too) and has six soldier cards (the codex's soldiers in turn) with
                            // the free pick, one of them at random, which joins the soldiers; the others are kept for the paid
                            // picks, the first at the seed's first "pve_pick_costs"
                    int pveId = I32(b, 0), result = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0, score = b.Length >= 8 ? BitConverter.ToInt16(b, 6) : 0;
                    JsonNode t = ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", pveId), p = Pve(pveId);
                    bool won = result == (int)PVE_RESULT_TYPE.PVE_RESULT_WIN;
                    int coin = won ? I(t, "RewardGold") : 0, exp = won ? I(t, "RewardExp") : 0;
                    acc["golds"] = I(acc, "golds") + coin;
                    acc["hero_exp"] = I(acc, "hero_exp") + exp;
                    p["play_times"] = I(p, "play_times") - 1;
                    if (won) p["stars"] = Math.Max(I(p, "stars"), score);
                    if (won) p["times"] = I(p, "times") + 1;
                    JsonArray conf = new JsonArray();
                    if (won) foreach (JsonNode x in ConfList("m_ConfSoldierTemplateClass", "m_SoldierBaseAttributes")) if (I(x, "IsIllustrationShow") != 0) conf.Add(x.DeepClone());
                    int card = conf.Count == 0 ? 0 : I(conf[new Random().Next(conf.Count)], "ID"), uid = conf.Count == 0 ? 0 : NewSoldierId();
                    if (uid != 0) A("soldiers").Add(new JsonObject { ["user_soldier_id"] = uid, ["soldier_id"] = card, ["level"] = 1, ["skill1"] = 1, ["skill2"] = 1, ["exp"] = 0, ["position"] = 0 });
                    var w = new W().I32(pveId).I32(I(p, "play_times")).I16(result).I16(score).I32(coin).I32(exp)
                        .I16((int)PRODUCT_TYPE.OBJECT_SOLDIER).I32(card).I32(uid == 0 ? 0 : 1).I32(card).I32(uid).I32(0).I32(0).I32(0).I16(0).I32(0).I32(won && Seed("pve_pick_costs").Count > 0 ? (int)Seed("pve_pick_costs")[0] : 0);
                    var rest = new JsonArray();
                    for (int i = 0; i < 6 && conf.Count > 0; i++) rest.Add(I(conf[i % conf.Count], "ID"));
                    w.I16(rest.Count);
                    foreach (JsonNode x in rest) w.I32((int)x);
                    for (int i = 0; i < rest.Count; i++) if ((int)rest[i] == card) { rest.RemoveAt(i); break; }
                    acc["pve_cards"] = rest;
                    acc["pve_picks"] = 0;
                    Reply(c, (int)DefaultMessageIDs.ID_PVE_END_GAME_RESPONE, w.Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_STORY_STEP: // a story's end {story id}: its bit (its index in the config's m_story_templates) joins the character's
                {           // "story_bitmap", which the gateway login sends; no reward; an unknown story: 1
                    int index = -1, k = 0;
                    foreach (JsonNode x in ConfList("m_conf_story_template", "m_story_templates")) { if (I(x, "story_id") == I32(b, 0)) index = k; k++; }
                    if (index >= 0)
                    {
                        if (!(acc["story_bitmap"] is JsonArray bits)) acc["story_bitmap"] = bits = new JsonArray();
                        while (bits.Count <= index / 32) bits.Add(0);
                        bits[index / 32] = (int)bits[index / 32] | (1 << (index % 32));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_STORY_STEP_RESPONE, new W().U8(index >= 0 ? 0 : 1).I16(0).I32(Math.Max(index, 0)).I32(I32(b, 0)).I16((int)PRODUCT_TYPE.UNKNOWN).Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_TUTORIAL_STEP: // a guide's key step {guide id}: the guide's bit (its id - 1, as NewTutorialManager sets it) joins the
                {           // character's "tutorial_bitmap", which the gateway login sends, so a finished guide is not played again
                    int index = I32(b, 0) - 1;
                    if (index >= 0)
                    {
                        if (!(acc["tutorial_bitmap"] is JsonArray bits)) acc["tutorial_bitmap"] = bits = new JsonArray();
                        while (bits.Count <= index / 32) bits.Add(0);
                        bits[index / 32] = (int)bits[index / 32] | (1 << (index % 32));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_TUTORIAL_STEP_RESPONE, new W().U8(index >= 0 ? 0 : 1).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_PVE_PICK_CARD_REQUEST: // the settlement's paid pick: one of the last won level's cards left, at random, joins the soldiers for
                {           // the seed's "pve_pick_costs" of this pick in diamonds; the reply names the next pick's cost (0: none) and
                            // the diamonds kept; no card or cost left, or too few diamonds: 1
                    JsonArray rest = acc["pve_cards"] as JsonArray ?? new JsonArray(), costs = Seed("pve_pick_costs");
                    int picks = I(acc, "pve_picks"), cost = picks < costs.Count ? (int)costs[picks] : 0;
                    bool ok = rest.Count > 0 && cost > 0 && Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, cost);
                    int card = 0, uid = 0;
                    if (ok)
                    {
                        int k = new Random().Next(rest.Count);
                        card = (int)rest[k];
                        rest.RemoveAt(k);
                        acc["pve_picks"] = ++picks;
                        uid = NewSoldierId();
                        A("soldiers").Add(new JsonObject { ["user_soldier_id"] = uid, ["soldier_id"] = card, ["level"] = 1, ["skill1"] = 1, ["skill2"] = 1, ["exp"] = 0, ["position"] = 0 });
                    }
                    int next = rest.Count > 0 && picks < costs.Count ? (int)costs[picks] : 0;
                    // (a soldier reward's count field carries its user soldier id, as the gift bags' do)
                    Reply(c, (int)DefaultMessageIDs.ID_PVE_PICK_CARD_RESPONE, new W().U8(ok ? 0 : 1).I32(0).I32(0).I16((int)PRODUCT_TYPE.OBJECT_SOLDIER).I32(card).I32(uid).I32(next).I32(I(acc, "credits")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_FARM_REQUEST: // sweep a level {pve_id, times i16}: times × its money_cost in stamina, its RewardGold and RewardExp times
                {           // over, and the level's sweeps today; once the day's LevelLimitTimes are used, FARM_GEM_COST diamonds too
                            // (too few: 4); a level not won, more than the sweeps left or too little stamina answer 1
                    int pveId = I32(b, 0), times = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0;
                    JsonNode t = ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", pveId), p = Find("pve", "pve_id", pveId);
                    int gems = I(p, "times") >= I(t, "LevelLimitTimes") ? ServerConfig("FARM_GEM_COST") : 0;
                    int result = t == null || p == null || I(p, "stars") == 0 || times <= 0 || (gems == 0 && I(p, "times") + times > I(t, "LevelLimitTimes"))
                        || Total((int)PRODUCT_TYPE.MONEY_STRENGTH) < times * I(t, "money_cost") ? 1 : Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, gems) ? 0 : 4;
                    bool ok = result == 0 && Pay((int)PRODUCT_TYPE.MONEY_STRENGTH, times * I(t, "money_cost"));
                    if (ok) p["times"] = I(p, "times") + times;
                    var w = new W().U8(result).I32(I(acc, "credits")).I32(I(acc, "strength")).I32(I(p, "times"));
                    if (!ok) w.I16(0);
                    else Rewards(w, new JsonArray { new JsonObject { ["type"] = 0, ["id"] = 0, ["count"] = times * I(t, "RewardGold") },
                                                     new JsonObject { ["type"] = 3, ["id"] = 0, ["count"] = times * I(t, "RewardExp") } });
                    Reply(c, (int)DefaultMessageIDs.ID_SC_FARM_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_MAP_LEVEL_FARM_INFO_REQUEST: // an area sweep's price {map_id i16, level_type i16}: the stamina of its levels' money_cost, the first
                {           // "map_farm_credits" diamonds, the levels; none at three stars: 2
                    List<JsonNode> levels = AreaLevels(b);
                    int strength = 0;
                    foreach (JsonNode l in levels) strength += I(ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", I(l, "LevelRealID")), "money_cost");
                    var w = new W().U8(levels.Count > 0 ? 0 : 2).I32(strength).I32(AreaCredits(0)).I16(levels.Count);
                    foreach (JsonNode l in levels) w.I32(I(l, "LevelRealID"));
                    Reply(c, (int)DefaultMessageIDs.ID_MAP_LEVEL_FARM_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_MAP_LEVEL_FARM_RESULT_REQUEST: // an area sweep {map_id i16, level_type i16}: that price paid, each level's sweeps today counted (the
                {           // list keeps its play_times), the area's rewards (as new totals) and the next price; none at three
                            // stars or a level's LevelLimitTimes used up or too few diamonds: 2, too little stamina: 1
                    List<JsonNode> levels = AreaLevels(b);
                    int strength = 0, result = levels.Count > 0 ? 0 : 2;
                    foreach (JsonNode l in levels)
                    {
                        JsonNode t = ConfFind("m_ConfLevelRewardTemplate", "m_LevelRewardTemplates", "LevelID", I(l, "LevelRealID"));
                        strength += I(t, "money_cost");
                        if (I(Find("pve", "pve_id", I(l, "LevelRealID")), "times") >= I(t, "LevelLimitTimes")) result = 2;
                    }
                    if (result == 0 && Total((int)PRODUCT_TYPE.MONEY_STRENGTH) < strength) result = 1;
                    if (result == 0 && Total((int)PRODUCT_TYPE.MONEY_DIAMOND) < AreaCredits(0)) result = 2;
                    var w = new W().U8(result).I32(result == 0 ? AreaCredits(1) : 0);
                    if (result != 0)
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_MAP_LEVEL_FARM_RESULT_RESPONE, w.I16(0).I16(0).Bytes());
                        return true;
                    }
                    Pay((int)PRODUCT_TYPE.MONEY_STRENGTH, strength);
                    Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, AreaCredits(0));
                    acc["area_sweep"] = new JsonObject { ["map"] = (int)BitConverter.ToInt16(b, 0), ["type"] = (int)BitConverter.ToInt16(b, 2), ["again"] = 0 };
                    w.I16(levels.Count);
                    foreach (JsonNode l in levels)
                    {
                        JsonNode p = Find("pve", "pve_id", I(l, "LevelRealID"));
                        p["times"] = I(p, "times") + 1;
                        w.I32(I(p, "pve_id")).I32(I(p, "play_times"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_MAP_LEVEL_FARM_RESULT_RESPONE, Rewards(w, AreaRewards(levels), RewardForm.Total).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_MAP_FARM_GET_REWARD_AGAIN_REQUEST: // an area sweep's rewards again {map_id i16, level_type i16}: after a sweep of that area, the next
                {           // "map_farm_credits" diamonds for its rewards once more (the new totals, the next price); no sweep
                            // there or no next price: 2, too few diamonds: 1
                    JsonNode last = acc["area_sweep"];
                    int n = I(last, "again") + 1, map = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0, type = b.Length >= 4 ? BitConverter.ToInt16(b, 2) : 0;
                    int result = last == null || I(last, "map") != map || I(last, "type") != type || AreaCredits(n) <= 0 ? 2
                        : !Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, AreaCredits(n)) ? 1 : 0;
                    if (result == 0) last["again"] = n;
                    var w = new W().U8(result).I32(I(acc, "credits")).I32(result == 0 ? AreaCredits(n + 1) : 0);
                    Reply(c, (int)DefaultMessageIDs.ID_MAP_FARM_GET_REWARD_AGAIN_RESPONE, (result == 0 ? Rewards(w, AreaRewards(AreaLevels(b)), RewardForm.Total) : w.I16(0)).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_EXCHANGE_GIFT_REQUEST: // a gift code {len i16, text}: the seed's "gift_codes" rewards, once a character; an empty or unknown code
                {           // or one used already answers 1
                    int n = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0;
                    string code = Encoding.UTF8.GetString(b, Math.Min(2, b.Length), Math.Max(0, Math.Min(n, b.Length - 2))).TrimEnd('\0');
                    JsonNode g = null;
                    foreach (JsonNode x in Seed("gift_codes")) if (code.Length > 0 && S(x, "code") == code) g = x;
                    bool ok = g != null && Once("code " + code);
                    if (ok) Rewards(new W(), g["rewards"]);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_EXCHANGE_GIFT_RESPONE, new W().U8(ok ? 0 : 1).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_CONTINUOUS_WIN_REWARD_REQUEST: // the win-streak chest {the chest's bit (1 << index), match_type i16}: the index-th win count of that mode
                {           // and the character's honor rank (socreLevel; the gateway login's vip_level) in the config's
                            // m_ContinuousRewardTemplates names a gift; its rewards, once (the chest bits kept for the gateway login;
                            // no such chest, or taken: 1)
                    int bit = I32(b, 0), mode = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0, index = 0;
                    while (index < 31 && (1 << index) != bit) index++;
                    var firsts = new List<JsonNode>();
                    foreach (JsonNode x in ConfList("m_ConfContinuousRewardTemplate", "m_ContinuousRewardTemplates"))
                        if (I(x, "PVPMode") == mode && I(x, "socreLevel") == I(acc, "vip_level") && !firsts.Exists(f => I(f, "winTimes") == I(x, "winTimes"))) firsts.Add(x);
                    string got = mode == (int)PVP_MATCH_TYPE.ELITE ? "pvp_elite_hasgot" : "pvp_normal_hasgot";
                    bool ok = index < firsts.Count && (I(acc, got) & bit) == 0;
                    if (ok) acc[got] = I(acc, got) | bit;
                    Reply(c, (int)DefaultMessageIDs.ID_CS_CONTINUOUS_WIN_REWARD_RESPONE, ok ? Rewards(new W().U8(0), Gift(I(firsts[index], "giftID"))).Bytes() : Failed((int)DefaultMessageIDs.ID_CS_CONTINUOUS_WIN_REWARD_RESPONE, 1));
                    return true;
                }
                case (int)DefaultMessageIDs.ID_VITACTGET_REQUEST: // a stamina activity's reward {id}: the seed's "vit_acts" entry's rewards, in its hours, once a day here
                {
                    JsonNode a = Row(Seed("vit_acts"), "id", I32(b, 0));
                    int hour = DateTimeOffset.FromUnixTimeSeconds(Now).ToLocalTime().Hour;
                    bool ok = a != null && I(a, "begin") <= hour && hour < I(a, "end") && Once("vit " + I32(b, 0));
                    Reply(c, (int)DefaultMessageIDs.ID_VITACTGET_RESPONE, ok ? Rewards(new W().I32(0).I32(I32(b, 0)), a["rewards"]).Bytes() : Failed((int)DefaultMessageIDs.ID_VITACTGET_RESPONE, 1));
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_DAILY_FIRST_RECHARGE_REWARD_REQUEST: // the daily first recharge's reward (the reply carries the new totals): only after a recharge that day (the
                {           // character's first-recharge limit 1; the billing stand-in answers unpaid, so none but the seed's): 1,
                            // taken (the limit then 2): 2
                    JsonNode limit = Limit((int)LIMIT_TYPE.LIMIT_FIRST_RECHARGE_TYPE, 0);
                    int result = I(limit, "value") == 2 ? 2 : I(limit, "value") != 1 ? 1 : 0;
                    if (result == 0) limit["value"] = 2;
                    var w = new W().U8(result);
                    if (result == 0) Rewards(w, Seed("first_recharge"), RewardForm.Total);
                    else w.I16(0);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_DAILY_FIRST_RECHARGE_REWARD_RESPONE, w.I32((int)LIMIT_TYPE.LIMIT_FIRST_RECHARGE_TYPE).I32(0).I32(I(limit, "value")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_LEVEL_REWARD_REQUEST: // a level reward {level i16}: the seed's "level_rewards" row of that level names a config gift (the reply
                {           // carries the new totals); the character's level below it: 1, taken: 2
                    int level = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0;
                    JsonNode r = Row(Seed("level_rewards"), "level", level);
                    int result = r == null || I(acc, "hero_level") < level ? 1 : !Once("level " + level) ? 2 : 0;
                    var w = result == 0 ? Rewards(new W().U8(0), Gift(I(r, "id")), RewardForm.Total) : new W().U8(result).I16(0);
                    Reply(c, (int)DefaultMessageIDs.ID_LEVEL_REWARD_RESPONE, w.I32(0).I32(level).I32(result == 0 ? 1 : 0).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_GET_CONSUME_GIFT_REQUEST: // a consume gift {type u8, count}: the seed's "consume_gifts" row names a config gift, once the character's
                {           // diamonds spent reach its count; not reached or taken: 1
                    JsonNode r = null;
                    foreach (JsonNode x in Seed("consume_gifts")) if (b.Length >= 5 && I(x, "type") == b[0] && I(x, "count") == I32(b, 1)) r = x;
                    bool ok = r != null && I(acc, "diamonds_spent") >= I(r, "count") && Once("consume " + b[0] + " " + I32(b, 1));
                    var w = new W().U8(ok ? 0 : 1).U8(b.Length >= 1 ? b[0] : 0);
                    Reply(c, (int)DefaultMessageIDs.ID_GET_CONSUME_GIFT_RESPONE, (ok ? Rewards(w, Gift(I(r, "gift_id"))) : w.I16(0)).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_GET_DAMAGE_REWARD_REQUEST: // a world-boss damage reward {index}: the boss's damage_rewards row of that index, once the character's
                {           // best damage reaches it (else, or taken: 1); the taken ones kept as limit 8's bits (WorldBossDamageAward);
                            // the reply carries the new totals
                    JsonNode r = Row(seed["world_boss"]?["damage_rewards"] as JsonArray, "index", I32(b, 0)), taken = Limit(8, 0);
                    int bit = 1 << I32(b, 0);
                    bool ok = r != null && I(acc["world_boss_damage"], "max") >= I(r, "damage") && (I(taken, "value") & bit) == 0;
                    if (ok) taken["value"] = I(taken, "value") | bit;
                    var w = ok ? Rewards(new W().U8(0), new JsonArray { new JsonObject { ["type"] = I(r, "type"), ["id"] = I(r, "id"), ["count"] = I(r, "value") } }, RewardForm.Total)
                               : new W().U8(1).I16(0);
                    Reply(c, (int)DefaultMessageIDs.ID_GET_DAMAGE_REWARD_RESPONE, w.I32(8).I32(0).I32(I(taken, "value")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_GET_GIFT_BAG_REQUEST: // a gift-bag level's bag {pve_id, gift_id}: the config gift's rewards (the reply carries the new totals), once
                {           // a level, kept as a record of the level (the list then shows it taken); an unknown gift or one taken: 1
                    int pveId = I32(b, 0), gift = I32(b, 4);
                    bool ok = Gift(gift).Count > 0 && Once("bag " + pveId);
                    if (ok) Pve(pveId);
                    var w = new W().U8(ok ? 0 : 1).I32(pveId);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GET_GIFT_BAG_RESPONE, (ok ? Rewards(w, Gift(gift), RewardForm.Total) : w.I16(0)).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_RESULT_REQUEST: // an instance layer's end {id, layer i16, result u8: 0 won, 1 lost, as PVESettlement and RootScript send
                {           // it}: a win keeps the layer reached (the last one: passed) and adds the layer's reward_gift (a config
                            // gift); a loss changes nothing
                    int iid = I32(b, 0), layer = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0;
                    bool won = b.Length >= 7 && b[6] == 0;
                    JsonNode l = null, inst = Row(Seed("instances"), "id", iid), mine = Find("instances", "id", iid);
                    foreach (JsonNode x in Seed("instance_layers")) if (I(x, "id") == iid && I(x, "layer") == layer) l = x;
                    if (mine == null) A("instances").Add(mine = new JsonObject { ["id"] = iid, ["layer"] = 0, ["passed"] = 0 });
                    if (won && l != null)
                    {
                        mine["layer"] = Math.Max(I(mine, "layer"), layer);
                        if (layer >= I(inst, "layers")) mine["passed"] = 1;
                    }
                    var w = new W().I32(l == null ? 1 : 0).I32(iid).I16(I(mine, "layer")).I32(0).U8(I(mine, "passed"));
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_RESULT_RESPONE, (won && l != null ? Rewards(w, Gift(I(l, "reward_gift"))) : w.I16(0)).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_FARM_INFO_REQUEST: // an instance's sweep price {instance_id}: its layers' cost_strength and its "farm_credit" diamonds (not passed: 7)
                {
                    int iid = I32(b, 0), strength = 0;
                    JsonNode inst = Row(Seed("instances"), "id", iid), mine = Find("instances", "id", iid);
                    foreach (JsonNode x in Seed("instance_layers")) if (I(x, "id") == iid) strength += I(x, "cost_strength");
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_FARM_INFO_RESPONE, new W().U8(I(mine, "passed") == 1 ? 0 : 7).I32(strength).I32(I(inst, "farm_credit")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_FARM_RESULT_REQUEST: // sweep a passed instance {instance_id}: that price paid, each layer's reward_gift added (the reply carries the
                {           // new totals, the stamina's and diamonds' too), the instance's "cd" seconds of cooldown kept; not passed or
                            // cooling: 7, too little stamina or diamonds: 1
                    int iid = I32(b, 0), strength = 0;
                    JsonNode inst = Row(Seed("instances"), "id", iid), mine = Find("instances", "id", iid);
                    var gifts = new JsonArray();
                    foreach (JsonNode x in Seed("instance_layers"))
                        if (I(x, "id") == iid)
                        {
                            strength += I(x, "cost_strength");
                            foreach (JsonNode r in Gift(I(x, "reward_gift"))) gifts.Add(r.DeepClone());
                        }
                    int result = I(mine, "passed") != 1 || CdTime(mine) > Now ? 7 : Total((int)PRODUCT_TYPE.MONEY_STRENGTH) < strength || Total((int)PRODUCT_TYPE.MONEY_DIAMOND) < I(inst, "farm_credit") ? 1 : 0;
                    if (result == 0)
                    {
                        Pay((int)PRODUCT_TYPE.MONEY_STRENGTH, strength);
                        Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, I(inst, "farm_credit"));
                        mine.AsObject().Remove("cd_left");
                        mine["cd_time"] = Now + I(inst, "cd");
                        gifts.Add(new JsonObject { ["type"] = (int)PRODUCT_TYPE.MONEY_STRENGTH, ["count"] = 0 });
                        gifts.Add(new JsonObject { ["type"] = (int)PRODUCT_TYPE.MONEY_DIAMOND, ["count"] = 0 });
                    }
                    var w = new W().U8(result).I32(iid).I16(I(mine, "layer")).I32(CdTime(mine)).U8(I(mine, "passed")).I32(I(Limit(6, iid), "value"));
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_FARM_RESULT_RESPONE, (result == 0 ? Rewards(w, gifts, RewardForm.Total) : w.I16(0)).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_SPEEDUP_INSTANCE_REQUEST: // speed up an instance's cooldown {instanceID}: the diamonds the screen shows for the time left
                {           // (TotemTools.GetCostForClearTiredTime), the cooldown ended; too few diamonds: 1, not cooling: 7
                    int iid = I32(b, 0);
                    JsonNode mine = Find("instances", "id", iid);
                    int left = CdTime(mine) - Now;
                    int result = left <= 0 ? 7 : Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, TotemTools.GetCostForClearTiredTime(left)) ? 0 : 1;
                    if (result == 0)
                    {
                        mine.AsObject().Remove("cd_left");
                        mine["cd_time"] = 0;
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SPEEDUP_INSTANCE_RESPONE, new W().U8(result).I32(I(acc, "credits")).I32(iid).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_RESET_INSTANCE_TIMES_REQUEST: // reset an instance's daily runs {instanceID}: one of its resets left (limit type 14; none: 4) and the server
                {           // config's HERO_INSTANCE_TIMES_GEM_CONSUME diamonds; the attempts left (limit type 6) back to the instance's
                            // times_limit, the resets left carried; too few diamonds: 2
                    int iid = I32(b, 0);
                    JsonNode runs = Limit(6, iid), resets = Limit(14, iid);
                    int result = Row(Seed("instances"), "id", iid) == null ? 1 : I(resets, "value") <= 0 ? 4
                        : Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, ServerConfig("HERO_INSTANCE_TIMES_GEM_CONSUME")) ? 0 : 2;
                    if (result == 0)
                    {
                        runs["value"] = I(Row(Seed("instances"), "id", iid), "times_limit");
                        resets["value"] = I(resets, "value") - 1;
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RESET_INSTANCE_TIMES_RESPONE, new W().U8(result).I32(I(acc, "credits")).I32(iid).I32(I(runs, "value")).I32(I(resets, "value")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_PVP_MATCH_ROBOT_REQUEST: // PVP against the server's robot {match_type i16}: the seed's "robot" player; no cost here, the stamina kept
                {
                    JsonNode p = Player(I(seed, "robot"));
                    JsonArray soldiers = p?["soldiers"] as JsonArray ?? new JsonArray(), magics = p?["magic_ids"] as JsonArray ?? new JsonArray();
                    var w = new W().Fixed(S(p, "nick"), 20).I16(I(p, "level")).I16(I(p, "head_icon")).I32(1);
                    for (int i = 0; i < 3; i++) w.I32(i < magics.Count ? (int)magics[i] : 0);
                    w.I16(soldiers.Count);
                    foreach (JsonNode s in soldiers) w.I32(I(s, "soldier_id")).I16(I(s, "level")).I32(I(s, "skill1")).I32(I(s, "skill2")).I32(0).I32(0).I32(0).I32(0);
                    Reply(c, (int)DefaultMessageIDs.ID_PVP_MATCH_ROBOT_RESPONE, w.I16((int)PRODUCT_TYPE.MONEY_STRENGTH).I32(0).I16(I(acc, "strength")).Bytes());
                    return true;
                }
            }
            return false;
        }
    }
}
