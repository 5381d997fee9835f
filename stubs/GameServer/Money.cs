// Stand-in for the game's servers (see Program.cs): the replies that spend or add to the account's totals (gold,
// diamonds, honour, exp, power, stamina) or sell goods: stamina, gold for diamonds, summons, the mall, the offline
// duel, the power spring and its protection, star stones. The price is the one the request, the seed or the config
// bundle names; too little of the money answers the reply's failure result and changes nothing. No game rules.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using PNet;

namespace GameServer
{
    public static partial class Program
    {
        // The account total a PRODUCT_TYPE names; null for what is not a total (items, soldiers…).
        static string Money(int type)
        {
            switch ((PRODUCT_TYPE)type)
            {
                case PRODUCT_TYPE.MONEY_GOLD: return "golds";
                case PRODUCT_TYPE.MONEY_DIAMOND: return "credits";
                case PRODUCT_TYPE.MONEY_PRESTIGE: return "prestige";
                case PRODUCT_TYPE.MONEY_EXP: return "hero_exp";
                case PRODUCT_TYPE.MONEY_POWER: return "power";
                case PRODUCT_TYPE.MONEY_STRENGTH: return "strength";
            }
            return null;
        }
        static int Total(int type) { return Money(type) == null ? 0 : I(cur, Money(type)); }
        // Takes the cost from the total of that type (diamonds also counted in diamonds_spent); false (nothing taken) when
        // the total is short.
        static bool Pay(int type, int cost)
        {
            if (cost > 0 && (Money(type) == null || Total(type) < cost)) return false;
            if (Money(type) != null) cur[Money(type)] = Total(type) - cost;
            if (type == (int)PRODUCT_TYPE.MONEY_DIAMOND) cur["diamonds_spent"] = I(cur, "diamonds_spent") + cost;
            return true;
        }
        // A config field that holds an enum's name (the bundle writes PRODUCT_TYPE names), as its number.
        static int E(JsonNode n, string k)
        {
            return Enum.TryParse(typeof(PRODUCT_TYPE), S(n, k), out object v) ? (int)(PRODUCT_TYPE)v : I(n, k);
        }
        // A value of the seed's server config (13126) by its GAME_CONFIG_ID name.
        static int ServerConfig(string name) { return I(seed["server_config"]?["values"], name); }
        // An item put in the bag (a new bag position for a new item); the kept entry.
        static JsonNode AddItem(int itemId, int count)
        {
            JsonNode it = Find("items", "item_id", itemId);
            if (it == null) A("items").Add(it = new JsonObject { ["pos"] = NextPos(), ["item_id"] = itemId, ["count"] = 0, ["type"] = 4 });
            it["count"] = I(it, "count") + count;
            return it;
        }
        // How a reply writes a reward: Reward_info (type i16, id, count, position, expire time, item type), the quest's
        // (the same with a one-byte type), or Reward_info carrying the new total (of the money, or of the item) in place
        // of the count added.
        enum RewardForm { Full, ByteType, Total }

        // A reward {type, id, count} of the seed or the config, added to the account and written in the reply's form; the
        // count written is the one added (a soldier: its new user_soldier_id), which the client adds to its own.
        static W Reward(W w, int type, int id, int count, RewardForm form = RewardForm.Full)
        {
            int pos = 0, itemType = 0;
            if (Money(type) != null)
            {
                cur[Money(type)] = Total(type) + count;
                if (form == RewardForm.Total) count = Total(type);
            }
            else if (type == (int)PRODUCT_TYPE.OBJECT_ITEM)
            {
                JsonNode it = AddItem(id, count);
                pos = I(it, "pos"); itemType = I(it, "type");
                if (form == RewardForm.Total) count = I(it, "count");
            }
            else if (type == (int)PRODUCT_TYPE.OBJECT_SOLDIER)
                A("soldiers").Add(new JsonObject { ["user_soldier_id"] = count = NewSoldierId(), ["soldier_id"] = id, ["level"] = 1, ["skill1"] = 1, ["skill2"] = 1, ["exp"] = 0, ["position"] = 0 });
            (form == RewardForm.ByteType ? w.U8(type) : w.I16(type)).I32(id).I32(count).I32(pos);
            return w.I32(0).I32(itemType);
        }
        static W Rewards(W w, JsonNode list, RewardForm form = RewardForm.Full)
        {
            JsonArray a = list as JsonArray ?? new JsonArray();
            w.I16(a.Count);
            foreach (JsonNode r in a) Reward(w, I(r, "type"), I(r, "id"), I(r, "count"), form);
            return w;
        }

        static bool Money(Conn c, int id, byte[] b)
        {
            JsonObject acc = cur;
            switch (id)
            {
                case (int)DefaultMessageIDs.ID_CS_REFRESH_STRENGTH_REQUEST: // stamina refresh: one stamina for each whole period of the server config's STRENGTH_FRASH_TIME since the
                {           // kept refill time (up to its MAX_STRENGTH; more, as bought, stays), the refill time moved on by those periods
                    int every = ServerConfig("STRENGTH_FRASH_TIME"), periods = every > 0 ? (Now - StrengthTime()) / every : 0;
                    if (periods > 0)
                    {
                        acc["strength"] = Math.Max(I(acc, "strength"), Math.Min(ServerConfig("MAX_STRENGTH"), I(acc, "strength") + periods));
                        acc["strength_refresh_time"] = StrengthTime() + periods * every;
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_REFRESH_STRENGTH_RESPONE, new W().I32(I(acc, "strength")).I32(StrengthTime()).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_BUY_STRENGTH_REQUEST: // buy stamina {strength i16}: the seed's "buy_strength" row of the character's next buy (its count kept):
                {           // its cost in diamonds, its stamina added; the reply names the next buy's cost and the buys left
                    int times = I(acc, "strength_buys") + 1;
                    JsonNode row = Row(Seed("buy_strength"), "times", times), next = Row(Seed("buy_strength"), "times", times + 1);
                    bool ok = row != null && Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, I(row, "cost"));
                    if (ok)
                    {
                        acc["strength"] = I(acc, "strength") + I(row, "strength");
                        acc["strength_buys"] = times;
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_BUY_STRENGTH_RESPONE, new W().U8(ok ? 0 : 1).I32(I(ok ? next : row, "cost")).I16(I(acc, "strength_buys"))
                        .I32(Math.Max(0, Seed("buy_strength").Count - I(acc, "strength_buys"))).I32(I(acc, "strength")).I32(I(acc, "credits")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_FAST_BUY_GOLD_REQUEST: // gold for diamonds {times i16, the buy's number}: the server config's fast_buy_gold_cost_infos row of
                {           // that number: its diamonds taken, its gold added (limit LIMIT_BUYGOLD counts the buys)
                    int times = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0;
                    JsonArray rows = seed["server_config"]?["fast_buy_gold_cost_infos"] as JsonArray ?? new JsonArray();
                    JsonNode row = Row(rows, "times", times), next = Row(rows, "times", times + 1) ?? row, limit = Limit((int)LIMIT_TYPE.LIMIT_BUYGOLD, 0);
                    bool ok = row != null && times == I(limit, "value") + 1 && Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, I(row, "cost"));
                    if (ok)
                    {
                        acc["golds"] = I(acc, "golds") + I(row, "gold");
                        limit["value"] = times;
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_FAST_BUY_GOLD_RESPONE, new W().U8(ok ? 0 : 1).I32(I(next, "gold")).I32(I(next, "cost")).I16(I(limit, "value"))
                        .I32(I(acc, "golds")).I32(I(acc, "credits")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_TENCARD_REQUEST: // ten-card summon {type u16, count u32, pos u32}: item draw (CONSUME_TENCARD_TYPE.ITEM_TYPE) uses the server
                {           // config summon cost of its type in tickets from the bag position, others that cost in diamonds (the
                            // evolution draw: evolution_ten_card_cost_infos of the quality in count); the seed's "ten_card" soldiers join
                    int type = b.Length >= 2 ? BitConverter.ToUInt16(b, 0) : 0, count = I32(b, 2), pos = I32(b, 6);
                    JsonNode conf = seed["server_config"];
                    bool evolve = type == (int)CONSUME_TENCARD_TYPE.EVOLVE_TYPE;
                    int cost = I(evolve ? Row(conf?["evolution_ten_card_cost_infos"] as JsonArray, "quality", count) : Row(conf?["summon_infos"] as JsonArray, "type", type), "cost");
                    JsonNode ticket = type == (int)CONSUME_TENCARD_TYPE.ITEM_TYPE ? Find("items", "pos", pos) : null;
                    bool ok = ticket != null ? I(ticket, "count") >= cost : pos == 0 && Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, cost);
                    if (!ok)
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_TENCARD_RESPONE, Failed((int)DefaultMessageIDs.ID_SC_TENCARD_RESPONE, 1));
                        return true;
                    }
                    if (ticket != null) ticket["count"] = I(ticket, "count") - cost;
                    var w = new W().U8(0).I32(ticket == null ? 0 : pos).I32(ticket == null ? I(acc, "credits") : I(ticket, "count")).I16(Seed("ten_card").Count);
                    foreach (JsonNode sid in Seed("ten_card"))
                    {
                        var s = new JsonObject { ["user_soldier_id"] = NewSoldierId(), ["soldier_id"] = (int)sid, ["level"] = 1, ["skill1"] = 1, ["skill2"] = 1, ["exp"] = 0, ["position"] = 0 };
                        A("soldiers").Add(s);
                        w.U8((int)PRODUCT_TYPE.OBJECT_SOLDIER).I32(I(s, "soldier_id")).I32(I(s, "user_soldier_id")).I32(I(s, "level")).I32(I(s, "skill1")).I32(I(s, "skill2"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_TENCARD_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_OFFLINE_CHALLENGE_TARGET_REQUEST: // offline duel targets {need_refesh u8}: the seed's defence teams; a refresh costs the config's
                {           // m_offline_pvp_refresh_templates row of the player's level; the reply carries that money's total
                    JsonNode t = ConfFind("m_conf_offline_pvp_template", "m_offline_pvp_refresh_templates", "level", I(acc, "hero_level"));
                    int type = E(t, "money_type_refresh");
                    bool ok = b.Length < 1 || b[0] == 0 || Pay(type, I(t, "money_value_refresh"));
                    var w = new W().U8(ok ? 0 : 1).U8(type).I32(Total(type)).I16(Seed("offline_targets").Count);
                    foreach (JsonNode x in Seed("offline_targets")) Target(w, x);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_TARGET_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_OFFLINE_CHALLENGE_BEGIN_REQUEST: // offline duel begin {target_user_id, target_user_level i16, offline_type u8, friend_user_id}: the config's
                {           // m_offline_pvp_get_lose_templates row of the opponent's level names its cost; no reward. The reinforcing
                            // friend is kept as used (the social list's is_used); one used already: 5, not a friend: 6; a target under
                            // protection (its "protected" entry): 4
                    JsonNode t = ConfFind("m_conf_offline_pvp_template", "m_offline_pvp_get_lose_templates", "opponent_level", b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0);
                    int type = t == null ? (int)PRODUCT_TYPE.MONEY_STRENGTH : E(t, "money_type_challenge"), friendId = b.Length >= 11 ? I32(b, 7) : 0;
                    JsonNode f = null;
                    foreach (JsonNode x in A("friends")) if (I(x, "user_id") == friendId) f = x;
                    int result = I(Find("offline_targets", "user_id", I32(b, 0)), "protected") != 0 ? 4 : friendId == 0 ? 0 : f == null ? 6 : I(f, "is_used") != 0 ? 5 : 0;
                    if (result == 0 && !Pay(type, I(t, "money_value_challenge"))) result = 4;
                    if (result == 0 && f != null) f["is_used"] = 1;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_BEGIN_RESPONE, new W().U8(result).U8(type).I32(Total(type)).I32(I(acc, "strength")).I32(0).I32(0).I32(0).I32(0).I32(0).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_OFFLINE_CHALLENGE_RESULT_REQUEST: // offline duel result {target_user_id, target_user_level i16, is_win u8}: a win adds the target's
                {           // reward_honor and power_can_get (its seed entry; the energy taken); the totals as kept
                    JsonNode t = Find("offline_targets", "user_id", I32(b, 0));
                    int got = b.Length >= 7 && b[6] != 0 ? I(t, "power_can_get") : 0;
                    if (b.Length >= 7 && b[6] != 0) acc["prestige"] = I(acc, "prestige") + I(t, "reward_honor");
                    acc["power"] = I(acc, "power") + got;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_OFFLINE_CHALLENGE_RESULT_RESPONE, new W().U8(0).I32(I(acc, "power")).I32(got).I32(I(acc, "prestige")).I32(I(acc, "hero_exp")).I16(I(acc, "strength"))
                        .U8((int)PRODUCT_TYPE.MONEY_GOLD).I32(I(acc, "golds")).I32(0).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_POWER_SPRING_LEVELUP_REQUEST: // power spring level-up: the config's m_power_spring_templates row of the current level names the cost;
                {           // the last level (no next row) or too little money fail
                    JsonNode t = ConfFind("m_conf_power_spring_template", "m_power_spring_templates", "level", I(acc, "power_spring_level"));
                    bool top = ConfFind("m_conf_power_spring_template", "m_power_spring_templates", "level", I(acc, "power_spring_level") + 1) == null;
                    int type = E(t, "money_type_levelup");
                    bool ok = t != null && !top && Pay(type, I(t, "money_value_levelup"));
                    if (ok) acc["power_spring_level"] = I(acc, "power_spring_level") + 1;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_POWER_SPRING_LEVELUP_RESPONE, new W().U8(ok ? 0 : 1).I16(I(acc, "power_spring_level")).I32(Now).I32(I(acc, "power")).U8(type).I32(Total(type))
                        .I32(ServerConfig("PROTECT_TIME_GEM_GEM")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_POWER_REFRESH_REQUEST: // power refresh: the kept power, refreshed now
                    Reply(c, (int)DefaultMessageIDs.ID_SC_POWER_REFRESH_RESPONE, new W().I32(I(acc, "power")).I32(Now).Bytes());
                    return true;
                case (int)DefaultMessageIDs.ID_CS_BUY_PROTECT_TIME_REQUEST: // buy protection: the server config's PROTECT_TIME_GEM_GEM diamonds for PROTECT_TIME_GEM_TIMES hours more (the
                {           // power spring shows it in hours); the kept protection ends at a server time in seconds
                    bool ok = Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, ServerConfig("PROTECT_TIME_GEM_GEM"));
                    if (ok) acc["protect_time"] = Math.Max(Now, I(acc, "protect_time")) + ServerConfig("PROTECT_TIME_GEM_TIMES") * 3600;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_BUY_PROTECT_TIME_RESPONE, new W().U8(ok ? 0 : 1).I16((int)PRODUCT_TYPE.MONEY_DIAMOND).I32(I(acc, "credits")).I32(I(acc, "protect_time"))
                        .I32(ServerConfig("PROTECT_TIME_GEM_GEM")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_BUY_STAR_STONE_REQUEST: // star stones {index}: the world boss's star_stones row at that index (0 the first): its price in
                {           // diamonds, its count of the star stone item added
                    JsonArray rows = seed["world_boss"]?["star_stones"] as JsonArray ?? new JsonArray();
                    int i = I32(b, 0);
                    JsonNode row = i >= 0 && i < rows.Count ? rows[i] : null;
                    bool ok = row != null && Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, I(row, "price"));
                    JsonNode it = ok ? AddItem(I(seed["world_boss"], "star_stone_id"), I(row, "count")) : Find("items", "item_id", I(seed["world_boss"], "star_stone_id"));
                    Reply(c, (int)DefaultMessageIDs.ID_BUY_STAR_STONE_RESPONE, new W().U8(ok ? 0 : 1).I32(I(it, "pos")).I32(I(it, "count")).I32(I(acc, "credits")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_MALL_GET_ITEM_LIST_REQUEST: // mall goods {shop_area u8}: the seed's "mall" goods of that area
                {
                    int area = b.Length >= 1 ? b[0] : 0;
                    var goods = new List<JsonNode>();
                    foreach (JsonNode g in Seed("mall")) if (I(g, "shop_area") == area) goods.Add(g);
                    var w = new W().U8(area).I16(goods.Count);
                    foreach (JsonNode g in goods)
                        w.I32(I(g, "shop_id")).I32(I(g, "item_id")).U8(I(g, "item_type")).I16(I(g, "money_type")).I32(I(g, "money_value"))
                         .I16(I(g, "show_tag")).I16(I(g, "show_order")).U8(1).I16(I(g, "vip_limit")).I32(I(g, "item_cnt")).I32(I(g, "item_bonus"))
                         .U8(I(g, "shop_type")).I32(0).I32(0).U8(0).I32(I(g, "limit_type")).I32(I(g, "limit_value"));
                    Reply(c, (int)DefaultMessageIDs.ID_MALL_GET_ITEM_LIST_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_MALL_BUY_ITEM_REQUEST: // buy a good {shop_id}: its price taken (money_type 0 gold, 1 diamonds), the good (item_cnt of its item,
                {           // or of the total its item_type names) added; real-money goods (3) are the billing SDK's: not sold here.
                            // A good the character holds a shop limit for (types 1-3, id its shop_id) takes one; none left refused
                    JsonNode g = Find("mall", "shop_id", I32(b, 0)), lim = null;
                    foreach (JsonNode l in A("limits")) if (I(l, "type") >= 1 && I(l, "type") <= 3 && I(l, "id") == I32(b, 0)) lim = l;
                    int mt = I(g, "money_type");
                    BUY_MALL_ITEM_CHECK r = g == null ? BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_EXIST
                        : Money(mt) == null || mt > 1 ? BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_SUPPORT_SHOP
                        : lim != null && I(lim, "value") <= 0 ? BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_ENOUGH_LIMIT
                        : !Pay(mt, I(g, "money_value")) ? BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_NOT_ENOUGH_MONEY : BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_SUCCESS;
                    if (lim != null && r == BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_SUCCESS) lim["value"] = I(lim, "value") - 1;
                    var w = new W().I16((int)r).I32(I32(b, 0)).I16(mt).I32(Total(mt)).I32(I(lim, "type")).I32(I(lim, "value"));
                    if (r != BUY_MALL_ITEM_CHECK.BUY_MALL_ITEM_SUCCESS) w.I16(0);
                    else if (I(g, "item_id") != 0) Reward(w.I16(1), (int)PRODUCT_TYPE.OBJECT_ITEM, I(g, "item_id"), I(g, "item_cnt"));
                    else Reward(w.I16(1), I(g, "item_type"), 0, I(g, "item_cnt"));
                    Reply(c, (int)DefaultMessageIDs.ID_MALL_BUY_ITEM_RESPONE, w.Bytes());
                    return true;
                }
            }
            return false;
        }

        // The row of a seed list whose key has that value.
        static JsonNode Row(JsonArray rows, string key, int value)
        {
            if (rows != null) foreach (JsonNode r in rows) if (I(r, key) == value) return r;
            return null;
        }

        // A kept limit counter of the character {type, id, value} (LIMIT_TYPE; made at 0 on first use), sent in 13204.
        static JsonNode Limit(int type, int limitId)
        {
            foreach (JsonNode l in A("limits")) if (I(l, "type") == type && I(l, "id") == limitId) return l;
            var n = new JsonObject { ["type"] = type, ["id"] = limitId, ["value"] = 0 };
            A("limits").Add(n);
            return n;
        }

        // When the character's stamina was last refreshed (its first login counts as one).
        static int StrengthTime()
        {
            if (cur["strength_refresh_time"] == null) cur["strength_refresh_time"] = Now;
            return I(cur, "strength_refresh_time");
        }
    }
}
