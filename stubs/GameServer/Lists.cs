// Stand-in for the game's servers (see Program.cs): the replies that carry the seed's lists, and the actions on them:
// friends, follows and recommendations, friend visits and details, the rank lists, the qualifying arena, the activity
// and its world boss, the instances, notice addresses, limits, sign-in and daily rewards, mail attachments, recruit
// costs. Other players come from the seed's "players" (by user_id); the character's own entries from its lists. No game
// rules.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using PNet;

namespace GameServer
{
    public static partial class Program
    {
        // Another player's public data: a seed player, else a character of an account; null when there is none.
        static JsonNode Player(int userId)
        {
            JsonNode p = Find("players", "user_id", userId);
            foreach (JsonNode a in Seed("accounts"))
                foreach (JsonNode ch in Characters(a))
                    if (p == null && I(ch, "user_id") == userId)
                        p = new JsonObject { ["user_id"] = userId, ["nick"] = S(ch, "nick"), ["head_icon"] = I(ch, "head_icon"), ["level"] = I(ch, "hero_level"),
                            ["vip_level"] = I(ch, "vip_level"), ["honor"] = I(ch, "prestige"), ["share_code"] = S(ch, "share_code"), ["soldiers"] = ch["soldiers"]?.DeepClone() };
            return p;
        }

        // A rank entry's value: the seed's, but the character's kept prestige (honour list) or diamonds spent (buy list) in its own row.
        static int Ranked(int type, JsonNode e)
        {
            if (I(e, "user_id") != I(cur, "user_id")) return I(e, "value");
            return type == (int)RANK_TYPE.RANK_HONOUR ? I(cur, "prestige") : type == (int)RANK_TYPE.RANK_BUY ? I(cur, "diamonds_spent") : I(e, "value");
        }

        // A QualifyingPlayerInfo: robot flag, ranking, id, name, head, level, vip, the soldiers (SoldierBaseInfo), the three magic
        // slots' ids (0 for an empty one).
        static W Qualifier(W w, JsonNode p, int ranking)
        {
            JsonArray soldiers = p?["soldiers"] as JsonArray ?? new JsonArray(), magics = p?["magic_ids"] as JsonArray ?? new JsonArray();
            w.U8(0).I32(ranking).I32(I(p, "user_id")).Fixed(S(p, "nick"), 20).I16(I(p, "head_icon")).I16(I(p, "level")).I16(I(p, "vip_level")).I16(soldiers.Count);
            for (int i = 0; i < soldiers.Count; i++)
                w.I32(i + 1).I32(I(soldiers[i], "soldier_id")).I16(I(soldiers[i], "level")).I32(I(soldiers[i], "skill1")).I32(I(soldiers[i], "skill2"))
                 .I32(0).I32(0).I32(0).I32(0).I32(0).U8(0).I32(0).U8(0).I32(0).I32(0).I32(0);
            w.I16(3);
            for (int i = 0; i < 3; i++) w.I32(i < magics.Count ? (int)magics[i] : 0);
            return w;
        }

        // The seed's qualifying entries (other players), with the character at its own ranking.
        static List<JsonNode> Arena()
        {
            var all = new List<JsonNode>();
            foreach (JsonNode q in Seed("qualifying")) all.Add(q);
            if (I(cur["arena"], "ranking") > 0) all.Add(new JsonObject { ["user_id"] = I(cur, "user_id"), ["ranking"] = I(cur["arena"], "ranking") });
            all.Sort((x, y) => I(x, "ranking").CompareTo(I(y, "ranking")));
            return all;
        }

        // The players a character may challenge: the up to four ranked just above it.
        static List<JsonNode> Challengers()
        {
            var above = new List<JsonNode>();
            int mine = I(cur["arena"], "ranking");
            foreach (JsonNode q in Arena()) if (I(q, "user_id") != I(cur, "user_id") && (mine == 0 || I(q, "ranking") < mine)) above.Add(q);
            return above.GetRange(Math.Max(0, above.Count - 4), Math.Min(4, above.Count));
        }

        static W Qualifiers(W w, List<JsonNode> list)
        {
            w.I16(list.Count);
            foreach (JsonNode q in list) Qualifier(w, I(q, "user_id") == I(cur, "user_id") ? Player(I(cur, "user_id")) : Player(I(q, "user_id")), I(q, "ranking"));
            return w;
        }

        // An address on the HTTP side for a name of the seed (a notice or an activity picture).
        static string HttpUrl(string name) { return $"http://{S(seed["http"], "host")}:{I(seed["http"], "port")}/notice/{name}"; }

        static bool Lists(Conn c, int id, byte[] b)
        {
            JsonObject acc = cur;
            switch (id)
            {
                case (int)DefaultMessageIDs.ID_CS_SOCIAL_LIST_REQUEST: // friends, follows, fans, enemies (relation SOCIAL_RELATION_TYPE): the character's "friends", 32-byte entries
                {
                    var w = new W().I16(A("friends").Count);
                    foreach (JsonNode f in A("friends"))
                    {
                        JsonNode p = Player(I(f, "user_id"));
                        w.I32(I(f, "user_id")).Fixed(S(p, "nick"), 20).U8(I(f, "relation")).I16(I(p, "head_icon")).I16(I(p, "vip_level"))
                         .U8(I(f, "is_used")).U8(I(f, "send_state")).U8(I(f, "get_state"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SOCIAL_LIST_RESPONE, w.Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_FRIENDS_RECOMMEND: // friend recommendations: the seed's "recommend" players
                {
                    var w = new W().I16(Seed("recommend").Count);
                    foreach (JsonNode uid in Seed("recommend"))
                    {
                        JsonNode p = Player((int)uid);
                        w.I32((int)uid).Fixed(S(p, "nick"), 20).I16(I(p, "head_icon")).I16(I(p, "vip_level")).I16(I(p, "level"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_FRIEND_RECOMMEND_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_SUBMIT_SOCIAL_APPLY_REQUEST: // follow {target_user_id}: a known player is followed (kept; a relation already held stays), else 1
                case (int)DefaultMessageIDs.ID_CS_HANDLE_SOCIAL_APPLY_REQUEST: // accept {target_user_id}: the player becomes a friend (kept), else 1
                case (int)DefaultMessageIDs.ID_CS_CODE_INVITE_REQUEST: // add by code {inviteCode char[12]}: the player or character of that invite code (the one its friends' code
                {           // page shows) becomes a friend; none, an empty code or the own code answer 1
                    int uid = I32(b, 0);
                    if (id == (int)DefaultMessageIDs.ID_CS_CODE_INVITE_REQUEST)
                    {
                        string code = Tools.ParseString(b, 0, Math.Min(12, b.Length)).TrimEnd('\0');
                        uid = 0;
                        foreach (JsonNode x in Seed("players")) if (code.Length > 0 && S(x, "invite_code") == code) uid = I(x, "user_id");
                        foreach (JsonNode a in Seed("accounts")) foreach (JsonNode x in Characters(a)) if (code.Length > 0 && x != cur && S(x, "invite_code") == code) uid = I(x, "user_id");
                    }
                    JsonNode p = uid == I(acc, "user_id") ? null : Player(uid), f = Find("friends", "user_id", uid);
                    if (p != null && f == null) A("friends").Add(f = new JsonObject { ["user_id"] = uid, ["relation"] = (int)SOCIAL_RELATION_TYPE.SOCIAL_FOLLOWS });
                    if (p != null && id != (int)DefaultMessageIDs.ID_CS_SUBMIT_SOCIAL_APPLY_REQUEST) f["relation"] = (int)SOCIAL_RELATION_TYPE.SOCIAL_FRIEND;
                    var w = new W().U8(p == null ? 1 : 0).Fixed(S(p, "nick"), 20).I16(I(p, "head_icon"));
                    if (id == (int)DefaultMessageIDs.ID_CS_CODE_INVITE_REQUEST) w.I32(uid).I16(I(p, "vip_level"));
                    else w.U8(I(f, "relation")).I32(uid).I16(I(p, "vip_level"));
                    Reply(c, id + 1, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_FRIEND_INTER_REQUEST: // friend stamina {friend_id, type u8: 1 send, 2 get}, answered with type 0 send, 1 get (eStrengthType): a
                {           // friend's stamina is sent once (its send_state); one it sent (get_state 1) is taken once, the seed's
                            // "friend_gift_strength" added (13202 tells the client); not a friend, or done already: 1
                    JsonNode f = Find("friends", "user_id", I32(b, 0));
                    int type = b.Length >= 5 ? b[4] - 1 : 0;
                    string state = type == 0 ? "send_state" : "get_state";
                    bool ok = f != null && I(f, "relation") == (int)SOCIAL_RELATION_TYPE.SOCIAL_FRIEND && I(f, state) == type;
                    if (ok) f[state] = type + 1;
                    Reply(c, (int)DefaultMessageIDs.ID_FRIEND_INTER_RESPONE, new W().U8(ok ? 0 : 1).U8(type).Bytes());
                    if (ok && type == 1)
                    {
                        acc["strength"] = I(acc, "strength") + I(seed, "friend_gift_strength");
                        Reply(c, (int)DefaultMessageIDs.ID_PRESENTED_STRENGTH_RESPONE, new W().I16(I(seed, "friend_gift_strength")).Bytes());
                    }
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_DELETE_SOCIAL_RELATION_REQUEST: // unfriend / unfollow {target_user_id, social_type u8}: that relation gone, else 1
                {
                    JsonNode f = Find("friends", "user_id", I32(b, 0));
                    bool ok = f != null && b.Length >= 5 && I(f, "relation") == b[4];
                    if (ok) A("friends").Remove(f);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_DELETE_SOCIAL_RELATION_RESPONE, new W().U8(ok ? 0 : 1).I32(I32(b, 0)).U8(b.Length >= 5 ? b[4] : 0).Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_VISIT_FRIEND_INFO: // visit a friend {target_user_id}: its level and soldiers (the first one as the trained "mother")
                {
                    JsonNode p = Player(I32(b, 0));
                    JsonArray soldiers = p?["soldiers"] as JsonArray ?? new JsonArray();
                    var w = new W().U8(p == null ? 1 : 0).I32(I32(b, 0)).I16(I(p, "level"));
                    w.I32(soldiers.Count > 0 ? I(soldiers[0], "soldier_id") : 0).I32(1).I32(0).I16(Math.Max(0, soldiers.Count - 1));
                    for (int i = 1; i < soldiers.Count; i++) w.I32(I(soldiers[i], "soldier_id")).I16(I(soldiers[i], "level")).U8(0);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_VISIT_FRIEND_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_FRIEND_MSG_REQUEST: // a friend's detail {friendID}: its name, levels, last login, first soldier
                {
                    JsonNode p = Player(I32(b, 0));
                    JsonNode s = p?["soldiers"] is JsonArray sa && sa.Count > 0 ? sa[0] : null;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_FRIEND_MSG_RESPONE, new W().U8(p == null ? 1 : 0).Fixed(S(p, "nick"), 20).I16(I(p, "head_icon")).I16(I(p, "level")).I16(I(p, "vip_level"))
                        .I32(started - I(p, "last_login_age")).I32(I(s, "soldier_id")).I16(I(s, "level")).I32(I(s, "skill1")).I32(I(s, "skill2"))
                        .I32(I32(b, 0)).I32(0).I32(0).I32(0).I32(0).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_RANK_LIST_REQUEST: // a rank list page {rank_type i16, startRank i16, rankNum i16}: the seed's "ranks" entries of that type in
                {           // that range (ranking from 0), each with the player's public data; the character's own honour row
                            // (RANK_HONOUR) has its kept prestige
                    int type = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0, start = b.Length >= 4 ? BitConverter.ToInt16(b, 2) : 0, num = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0;
                    JsonArray entries = Row(Seed("ranks"), "type", type)?["entries"] as JsonArray ?? new JsonArray();
                    var page = new List<int>();
                    for (int i = Math.Max(0, start); i < entries.Count && page.Count < num; i++) page.Add(i);
                    var w = new W().I16(type).I16(page.Count);
                    foreach (int i in page)
                    {
                        JsonNode e = entries[i], p = Player(I(e, "user_id"));
                        JsonArray soldiers = p?["soldiers"] as JsonArray ?? new JsonArray();
                        w.I16(i).I32(I(e, "user_id")).Fixed(S(p, "nick"), 20).I16(I(p, "head_icon")).I16(I(p, "level")).I16(I(p, "vip_level")).U8(0)
                         .I32(I(p, "honor")).I32(Ranked(type, e)).I32(0).I16(soldiers.Count);
                        foreach (JsonNode s in soldiers) w.I32(I(s, "soldier_id")).I16(I(s, "level"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RANK_LIST_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_USER_RANK_POS_REQUEST: // the character's own rank in each list: its place in the seed's entries (0 when it has none, with its
                {           // own row's value)
                    var w = new W().I16(Seed("ranks").Count);
                    foreach (JsonNode r in Seed("ranks"))
                    {
                        int ranking = 0, value = Ranked(I(r, "type"), acc);
                        JsonArray entries = r["entries"] as JsonArray ?? new JsonArray();
                        for (int i = 0; i < entries.Count; i++) if (I(entries[i], "user_id") == I(acc, "user_id")) { ranking = i; value = Ranked(I(r, "type"), entries[i]); }
                        w.I16(I(r, "type")).I32(ranking).I32(value);
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_USER_RANK_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_RANK_LIST_UNLOCK_MOUDLE_REQUEST: // the rank lists open to the player: the seed's "rank_unlock" types
                {
                    var w = new W().I16(Seed("rank_unlock").Count);
                    foreach (JsonNode t in Seed("rank_unlock")) w.I16((int)t).U8(1);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RANK_LIST_UNLOCK_MOUDLE_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_RANK_PLAYER_INFO_REQUEST: // a player's detail {user_id}: its qualifying entry (ranking) and public data
                {
                    int uid = I32(b, 0), ranking = 0;
                    foreach (JsonNode q in Arena()) if (I(q, "user_id") == uid) ranking = I(q, "ranking");
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RANK_PLAYER_INFO_RESPONE, Qualifier(new W(), Player(uid), ranking).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_QUALIFYING_TOPTEN_REQUEST: // the qualifying top ten
                {
                    List<JsonNode> all = Arena();
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_TOPTEN_RESPONE, Qualifiers(new W(), all.GetRange(0, Math.Min(10, all.Count))).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_CAN_CHALLENGE_REQUEST: // the players the character may challenge
                    Reply(c, (int)DefaultMessageIDs.ID_SC_CAN_CHALLENGE_RESPONE, Qualifiers(new W(), Challengers()).Bytes());
                    return true;
                case (int)DefaultMessageIDs.ID_CS_REFRESH_CAN_CHALLENGE_REQUEST: // refresh the challengers: the server config's QUALIFYING_REFRESH diamonds
                {
                    bool ok = Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, ServerConfig("QUALIFYING_REFRESH"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_REFRESH_CAN_CHALLENGE_RESPONE, Qualifiers(new W().I32(ok ? 0 : 1).I32(ServerConfig("QUALIFYING_REFRESH")), ok ? Challengers() : new List<JsonNode>()).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_QUALIFYING_CHALLENGE_REQUEST: // challenge {isRobot u8, targetRanking, targetUserID}: a player of the challengers goes ahead and the day's
                {           // challenges count one more; not a challenger: 1, none left of the day's "daily_times": 4
                    JsonNode q = null, mine = acc["arena"];
                    foreach (JsonNode x in Challengers()) if (I(x, "user_id") == I32(b, 5)) q = x;
                    int result = q == null ? 1 : I(mine, "challenge_times") >= I(mine, "daily_times") ? 4 : 0;
                    if (result == 0) mine["challenge_times"] = I(mine, "challenge_times") + 1;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESPONE, result != 0 ? Failed((int)DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESPONE, result) : Qualifier(new W().U8(0), Player(I(q, "user_id")), I(q, "ranking")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_QUALIFYING_CHALLENGE_RESULT_REQUEST: // challenge result {isRobot u8, targetRanking, targetUserID, bResult u8 (0 won, 1 lost, 2 gave up)}: a win over
                {           // a better ranked player swaps the two rankings; the reply carries the day's challenges, the changed lists follow
                    JsonNode q = Find("qualifying", "user_id", I32(b, 5)), mine = acc["arena"];
                    bool won = b.Length >= 10 && b[9] == 0, moved = won && q != null && (I(mine, "ranking") == 0 || I(q, "ranking") < I(mine, "ranking"));
                    if (moved)
                    {
                        int r = I(q, "ranking"), last = 0;
                        foreach (JsonNode x in Arena()) last = Math.Max(last, I(x, "ranking"));
                        q["ranking"] = I(mine, "ranking") == 0 ? last + 1 : I(mine, "ranking");     // unranked: the loser goes last
                        mine["ranking"] = r;
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_CHALLENGE_RESULT_RESPONE, new W().I32(0).I32(I(mine, "ranking")).I16(I(mine, "challenge_times")).Bytes());
                    if (moved) { Lists(c, (int)DefaultMessageIDs.ID_CS_CAN_CHALLENGE_REQUEST, b); Lists(c, (int)DefaultMessageIDs.ID_CS_QUALIFYING_TOPTEN_REQUEST, b); }
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_QUALIFYING_INFO_REQUEST: // the character's qualifying ranking, whether its reward waits, the challenges made today and the day's number
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_INFO_RESPONE, new W().I32(I(acc["arena"], "ranking")).U8(I(acc["arena"], "can_get_reward")).I16(I(acc["arena"], "challenge_times"))
                        .U8(I(acc["arena"], "daily_times")).Bytes());
                    return true;
                case (int)DefaultMessageIDs.ID_CS_QUALIFYING_REWARD_REQUEST: // take the qualifying reward: the character's waiting "reward" {type, id, count}; none waiting answers 1
                {
                    JsonNode mine = acc["arena"];
                    if (I(mine, "can_get_reward") == 0 || mine["reward"] == null)
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_REWARD_RESPONE, Failed((int)DefaultMessageIDs.ID_SC_QUALIFYING_REWARD_RESPONE, 1));
                        return true;
                    }
                    mine["can_get_reward"] = 0;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_REWARD_RESPONE, Reward(new W().I32(0), I(mine["reward"], "type"), I(mine["reward"], "id"), I(mine["reward"], "count")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_QUALIFYING_TIMES_BUY_REQUEST: // buy challenges: the server config's HERO_INSTANCE_TIMES_GEM_CONSUME in gold (what the screen checks) buys the
                {           // day's challenges anew; the reply carries the challenges made today
                    bool ok = Pay((int)PRODUCT_TYPE.MONEY_GOLD, ServerConfig("HERO_INSTANCE_TIMES_GEM_CONSUME"));
                    if (ok) acc["arena"]["challenge_times"] = 0;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUALIFYING_TIMES_BUY_RESPONE, new W().U8(ok ? 0 : 2).I32(ServerConfig("HERO_INSTANCE_TIMES_GEM_CONSUME")).I16(I(acc["arena"], "challenge_times")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_OUTPUT_ACTIVITIES_REQUEST: // activities: the seed's "activities" (one-time, from start_age before the start, lasting "lasts"), their
                {           // pictures on the HTTP side
                    var w = new W().I16(Seed("activities").Count);
                    foreach (JsonNode a in Seed("activities"))
                        w.U8(I(a, "type")).U8(1).I32(started - I(a, "start_age")).I32(started - I(a, "start_age") + I(a, "lasts")).I16(I(a, "priority"))
                         .LStr(S(a, "target_url")).LStr(HttpUrl(S(a, "image")));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_OUTPUT_ACTIVITIES_RESPONSE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_WORLD_BOSS_INFO_REQUEST: // the world boss: the seed's "world_boss", the item its shop counts, the character's star stones (the item),
                {           // the least damage for a rank reward, open for an hour either side, the stones on sale, damage rewards, rank
                            // rewards (each tier's last rank) and recommended soldiers
                    JsonNode wb = seed["world_boss"];
                    Func<string, JsonArray> list = k => wb?[k] as JsonArray ?? new JsonArray();
                    var w = new W().I32(I(wb, "id")).I32(I(wb, "hp")).I16(I(wb, "attack_factor")).I16(I(wb, "defense_factor")).I16(I(wb, "hp_factor"))
                        .I32(I(wb, "soldier_stuff_id")).I16(I(Find("items", "item_id", I(wb, "star_stone_id")), "count")).I32(I(wb, "damage_min")).I32(0).I32(Now - 3600).I32(Now + 3600).I32(I(wb, "star_stone_id"));
                    w.I16(list("star_stones").Count);
                    foreach (JsonNode x in list("star_stones")) w.I32(I(x, "count")).I32(I(x, "price"));
                    w.I16(list("damage_rewards").Count);
                    foreach (JsonNode x in list("damage_rewards")) w.U8(I(x, "index")).I32(I(x, "damage")).U8(I(x, "type")).I32(I(x, "id")).I32(I(x, "value"));
                    w.I16(list("rank_rewards").Count);
                    foreach (JsonNode x in list("rank_rewards")) w.I32(I(x, "rank")).U8(I(x, "type")).I32(I(x, "id")).I32(I(x, "value"));
                    w.I16(list("recommend_soldiers").Count);
                    foreach (JsonNode x in list("recommend_soldiers")) w.I32(I(x, "id")).I16(I(x, "factor"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_WORLD_BOSS_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_WORLD_BOSS_MY_DEMAGE_REQUEST: // the character's world boss damage
                {
                    JsonNode d = acc["world_boss_damage"];
                    Reply(c, (int)DefaultMessageIDs.ID_SC_WORLD_BOSS_MY_DEMAGE_RESPONE, new W().I32(I(d, "yesterday")).I32(I(d, "today")).I32(I(d, "max")).I32(I(d, "rank")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_WORLD_BOSS_HP_REQUEST: // the boss's hit points and its fighters (the seed's "fighters")
                {
                    JsonNode wb = seed["world_boss"];
                    JsonArray fighters = wb?["fighters"] as JsonArray ?? new JsonArray();
                    var w = new W().I32(I(wb, "id")).I32(I(wb, "cur_hp")).I16(fighters.Count);
                    foreach (JsonNode f in fighters)
                    {
                        JsonNode p = Player(I(f, "user_id"));
                        w.Fixed(S(p, "nick"), 20).I16(I(p, "level")).I32(I(f, "damage")).I32(started - I(f, "age"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_WORLD_BOSS_HP_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_URL_REQUEST: // an address {type u8}: the seed's "urls" entry of that type, on the HTTP side (none: an empty list)
                {
                    JsonNode u = Row(Seed("urls"), "type", b.Length >= 1 ? b[0] : 0);
                    var w = new W().I16(u == null ? 0 : 1);
                    if (u != null) w.U8(I(u, "type")).LStr(HttpUrl(S(u, "url")));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_URL_RESPONES, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_PLAYER_LIMIT_REQUEST: // the character's limit counters
                {
                    var w = new W().I16(A("limits").Count);
                    foreach (JsonNode l in A("limits")) w.I32(I(l, "type")).I32(I(l, "id")).I32(I(l, "value"));
                    Reply(c, (int)DefaultMessageIDs.ID_PLAYER_LIMIT_RESPONE, w.Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_SIGN_REWARD_LIST: // sign-in rewards: the seed's "sign_rewards" (three rewards a day, unused ones zero)
                {
                    var w = new W().I16(0).I16(Seed("sign_rewards").Count);
                    foreach (JsonNode r in Seed("sign_rewards"))
                    {
                        w.I32(I(r, "days")).I32(I(r, "pic"));
                        Three(w, r["rewards"]);
                        w.LStr(S(r, "text"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SIGN_REWARDS_RESPONE, w.Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_NOTIFY_SIGN: // sign {days}: that day's bit set in the sign tag, its rewards added; a day already signed or without
                {           // rewards answers 1
                    int day = I32(b, 0), bit = day > 0 && day <= 31 ? 1 << (day - 1) : 0;
                    JsonNode r = Row(Seed("sign_rewards"), "days", day);
                    if (r == null || bit == 0 || (I(acc, "sign_tag") & bit) != 0)
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_SIGN_RESPONE, new W().U8(1).I32(I(acc, "sign_tag")).I32(I(acc, "sign_day")).I16(0).Bytes());
                        return true;
                    }
                    acc["sign_tag"] = I(acc, "sign_tag") | bit;
                    acc["sign_day"] = day;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SIGN_RESPONE, Rewards(new W().U8(0).I32(I(acc, "sign_tag")).I32(I(acc, "sign_day")), r["rewards"]).Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_DAILY_LOGIN_REWARD_LIST: // daily login rewards by VIP level: the seed's "daily_rewards"
                {
                    var w = new W().I16(Seed("daily_rewards").Count);
                    foreach (JsonNode r in Seed("daily_rewards")) Three(w.I16(I(r, "vip_level")), r["rewards"]);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_DAILY_LOGIN_REWARD_LIST_RESPONE, w.Bytes());
                    return true;
                }
                case (int)MessageID.CMSG_GET_DAILY_LOGIN_REWARD: // take the daily login reward: the "daily_rewards" row of the character's VIP level, once
                {
                    JsonNode r = Row(Seed("daily_rewards"), "vip_level", I(acc, "vip_level"));
                    if (r == null || I(acc, "daily_reward_taken") != 0)
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_GET_DAILY_LOGIN_REWARD_RESPONE, new W().U8(1).I16(0).Bytes());
                        return true;
                    }
                    acc["daily_reward_taken"] = 1;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GET_DAILY_LOGIN_REWARD_RESPONE, Rewards(new W().U8(0), r["rewards"]).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_GETMAILITEM_REQUEST: // a mail's attachment {userid, mailType u8, hash char[32]}: a system mail's "attach" (count-type-id-…), a
                {           // hire mail's (first-type-count-…) added; the reply carries the new total, and the mail goes. No such
                            // mail or attachment answers 2
                    string hash = b.Length >= 37 ? Tools.ParseString(b, 5, 32).TrimEnd('\0') : "";
                    JsonNode mail = Find2("mails", "hash", hash);
                    string[] parts = S(mail, "attach").Split('-');
                    int count = 0, type = -1, item = 0;
                    if (mail != null && I(mail, "type") == 1 && parts.Length >= 3 && int.TryParse(parts[0], out count) && int.TryParse(parts[1], out type)) int.TryParse(parts[2], out item);
                    if (mail != null && I(mail, "type") == 3 && parts.Length >= 3 && int.TryParse(parts[2], out count)) int.TryParse(parts[1], out type);
                    if (type < 0 || (Money(type) == null && type != (int)PRODUCT_TYPE.OBJECT_ITEM))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_GETMAILITEM_RESPONSE, new W().U8(2).U8(b.Length >= 5 ? b[4] : 0).U8(1).Fixed(hash, 32).I16(0).Bytes());
                        return true;
                    }
                    A("mails").Remove(mail);
                    var w = new W().U8(0).U8(type).U8(1).Fixed(hash, 32).I16(1);
                    if (Money(type) != null)
                    {
                        acc[Money(type)] = Total(type) + count;
                        w.I16(type).I32(0).I32(Total(type)).I32(0).I32(0).I32(0);
                    }
                    else
                    {
                        JsonNode it = AddItem(item, count);
                        w.I16(type).I32(item).I32(I(it, "count")).I32(I(it, "pos")).I32(0).I32(I(it, "type"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GETMAILITEM_RESPONSE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_RECRUIT_INFO_REQUEST: // recruit info: the free times of the three summons (the character's), the seed's "recruit" types, each at
                {           // the server config's summon cost in diamonds
                    var w = new W().U8(0).I32(RecruitFree(1)).I32(RecruitFree(2)).I32(RecruitFree(3)).I32(0).I32(0).I32(0).U8(0).I16(Seed("recruit").Count);
                    foreach (JsonNode r in Seed("recruit"))
                        w.U8(I(r, "type")).U8((int)PRODUCT_TYPE.MONEY_DIAMOND).I32(I(Row(seed["server_config"]?["summon_infos"] as JsonArray, "type", I(r, "type")), "cost"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RECRUIT_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CS_DAILY_FIRST_RECHARGE_REQUEST: // the daily first recharge's rewards: the seed's "first_recharge"
                {
                    var w = new W().I16(Seed("first_recharge").Count);
                    foreach (JsonNode r in Seed("first_recharge")) w.U8(I(r, "type")).I32(I(r, "id")).I32(I(r, "count"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_DAILY_FIRST_RECHARGE_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_LEVEL_REWARD_INFO_REQUEST: // level rewards: the seed's "level_rewards" (level, gift id)
                {
                    var w = new W().I16(Seed("level_rewards").Count);
                    foreach (JsonNode r in Seed("level_rewards")) w.I16(I(r, "level")).I32(I(r, "id"));
                    Reply(c, (int)DefaultMessageIDs.ID_LEVEL_REWARD_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CONSUME_GIFT_INFO_REQUEST: // consume gifts: the seed's "consume_gifts" (type, config gift id, the diamonds to spend)
                {
                    var w = new W().I16(Seed("consume_gifts").Count);
                    foreach (JsonNode r in Seed("consume_gifts")) w.U8(I(r, "type")).I32(I(r, "gift_id")).I32(I(r, "count"));
                    Reply(c, (int)DefaultMessageIDs.ID_CONSUME_GIFT_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_CONSUME_INFO_REQUEST: // the consume info: the character's diamonds spent and topped up
                    Reply(c, (int)DefaultMessageIDs.ID_CONSUME_INFO_RESPONE, new W().I16(2).I32(I(acc, "diamonds_spent")).I32(I(acc, "diamonds_topped_up")).Bytes());
                    return true;
                case (int)DefaultMessageIDs.ID_INSTANCE_INFO_REQUEST: // the instances (FuBen): the seed's "instances"
                {
                    var w = new W().I16(Seed("instances").Count);
                    foreach (JsonNode x in Seed("instances"))
                    {
                        w.I32(I(x, "id")).I16(I(x, "layers")).LStr(S(x, "name")).LStr(S(x, "remarks")).LStr(S(x, "boss_pic")).U8(I(x, "status"))
                         .I16(I(x, "level_limit")).I32(0);
                        for (int i = 0; i < 5; i++) w.I32(x["rewards"] is JsonArray ra && i < ra.Count ? (int)ra[i] : 0);
                        w.I32(I(x, "times_limit")).I32(I(x, "desc_id"));
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_DETIAL_INFO_REQUEST: // the instances' layers: the seed's "instance_layers"
                {
                    var w = new W().I16(Seed("instance_layers").Count);
                    foreach (JsonNode x in Seed("instance_layers"))
                        w.I32(I(x, "id")).I16(I(x, "layer")).U8(I(x, "cost_strength")).U8(I(x, "is_boss")).I32(I(x, "reward_gift")).I32(I(x, "reward_loot"));
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_DETIAL_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_USER_INFO_REQUEST: // the character's progress in the instances: its "instances" (layer reached, cooldown, passed)
                {
                    var w = new W().I16(A("instances").Count);
                    foreach (JsonNode x in A("instances")) w.I32(I(x, "id")).I16(I(x, "layer")).I32(CdTime(x)).U8(I(x, "passed"));
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_USER_INFO_RESPONE, w.Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_SET_BATTLE_ARRAY_REQUEST: // the instance line-ups {n i16, n × (config_id u8, 5 user_soldier_ids, 3 magics)}: kept as those battle
                {           // configurations, the soldiers' ids from the character's soldiers
                    JsonArray confs = A("battle_confs");
                    for (int k = 0, at = 2; k < (b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0) && at + 33 <= b.Length; k++, at += 33)
                    {
                        JsonArray users = new JsonArray(), ids = new JsonArray(), magics = new JsonArray();
                        for (int i = 0; i < 5; i++) users.Add(I32(b, at + 1 + 4 * i));
                        foreach (JsonNode u in users) ids.Add(I(Find("soldiers", "user_soldier_id", (int)u), "soldier_id"));
                        for (int i = 0; i < 3; i++) magics.Add(I32(b, at + 21 + 4 * i));
                        for (int i = confs.Count - 1; i >= 0; i--) if (I(confs[i], "conf_id") == b[at]) confs.RemoveAt(i);
                        confs.Add(new JsonObject { ["conf_id"] = (int)b[at], ["user_soldier_ids"] = users, ["skills"] = magics, ["soldier_ids"] = ids });
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_SET_BATTLE_ARRAY_RESPONE, new W().U8(0).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_INSTANCE_START_REQUEST: // enter an instance's layer {id, layer i16}: the layer's cost_strength in stamina (no such layer, too
                {           // little stamina: 1; a bounty or hero instance, ids above GlobalDef.InstanceValue1, with no attempts
                            // left in its limit type 6: 3, RESULT_NOT_ENOUGH), the stamina kept; a bounty or hero fight takes one
                            // of its attempts, those left in the reply (as the sweep's)
                    int iid = I32(b, 0), layer = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0;
                    JsonNode l = null, runs = Limit(6, iid);
                    foreach (JsonNode x in Seed("instance_layers")) if (I(x, "id") == iid && I(x, "layer") == layer) l = x;
                    int result = l == null ? 1 : iid > GlobalDef.InstanceValue1 && I(runs, "value") <= 0 ? 3
                               : Pay((int)PRODUCT_TYPE.MONEY_STRENGTH, I(l, "cost_strength")) ? 0 : 1;
                    if (result == 0 && iid > GlobalDef.InstanceValue1) runs["value"] = I(runs, "value") - 1;
                    Reply(c, (int)DefaultMessageIDs.ID_INSTANCE_START_RESPONE, new W().I32(result).I32(iid).I16(layer).I32(I(acc, "strength")).I32(I(runs, "value")).Bytes());
                    return true;
                }
                case (int)DefaultMessageIDs.ID_VITACT_REQUEST: // stamina activities of the day: the seed's "vit_acts" (hours)
                {
                    var w = new W().I16(Seed("vit_acts").Count);
                    foreach (JsonNode r in Seed("vit_acts")) w.I32(I(r, "id")).I32(I(r, "begin")).I32(I(r, "end"));
                    Reply(c, (int)DefaultMessageIDs.ID_VITACT_RESPONE, w.Bytes());
                    return true;
                }
            }
            return false;
        }

        // Three rewards (type i16, id, value), as the sign-in and daily lists carry them; a missing one has type -2, which no
        // reward kind has (the rank window's SetReward shows nothing for it), and a zero count (the sign list skips it).
        static W Three(W w, JsonNode rewards)
        {
            JsonArray a = rewards as JsonArray ?? new JsonArray();
            for (int i = 0; i < 3; i++) w.I16(i < a.Count ? I(a[i], "type") : -2).I32(i < a.Count ? I(a[i], "id") : 0).I32(i < a.Count ? I(a[i], "count") : 0);
            return w;
        }

        static JsonNode Find2(string list, string key, string value) { foreach (JsonNode x in A(list)) if (S(x, key) == value) return x; return null; }
    }
}
