// Stands in for the game server's pages: dispatch table, plus accounts, login, user info, server
// time and stage records. Each reply carries the fields the client's NetRes_ handler of that page reads.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal static partial class Pages
	{
		delegate object Page(Req q, Store st);

		// Pages the client posts before it has a session (or without one).
		static readonly Dictionary<string, Page> open = new Dictionary<string, Page>
		{
			{ "character/bit", (q, st) => R("1") },
			{ "ngame/login", NLogin },
			{ "ngame/memberjoin", (q, st) => Join(q, st, q.S("id"), true) },
			{ "account/memberjoin", (q, st) => Join(q, st, q.S("id"), true) },
			{ "account/guestjoin", GuestJoin },
			{ "account/newlogin", Login },
			{ "account/login", Login },
			{ "account/versionupdatecheck", (q, st) => R("1", "ostype", q.S("platform"), "clientversion", q.S("clientversion"), "isupdated", 0, "isforced", 0,
				"market", "", "ismaintenance", 0, "updateurl", "0") },
			{ "item/othermercenarylist", OtherMercs },
			{ "account/fbidscorereq", FbIdScore },
			{ "account/fbaccount50req", FbAccount50 },
		};

		// Pages that need the session: an unknown session answers -5 (the client logs in again).
		static readonly Dictionary<string, Page> auth = new Dictionary<string, Page>(StringComparer.Ordinal);

		static Pages()
		{
			Add("ngame/selectgamerecord", SelectRecords);
			Add("ngame/updatesinglerecord", UpdateRecords);
			Add("ngame/updatemultirecord", UpdateRecords);
			Add("account/newmemberjoin", NewMemberJoin);
			Add("account/fblogin", FbLogin);
			Add("account/logout", (q, st) => { q.Acc.Session = ""; return R("1"); });
			Add("account/setpush", (q, st) => { q.Acc.PushOff = q.I("isOff") != 0; return R(q.Acc.PushOff ? "0" : "1"); });
			Add("account/membersecession", (q, st) => { st.Accounts.Remove(q.Acc); return R("1"); });
			Add("character/createcharacter", (q, st) => { if (q.S("name").Length == 0) return R("-4"); q.Acc.Name = q.S("name"); return R("1"); });
			Add("character/updatecharacternickname", (q, st) => { q.Acc.Name = q.S("charname"); q.Acc.PicUrl = q.S("PicUrl"); return R("1"); });
			Add("character/getservertime", (q, st) => R("1", "servertime", Store.Now()));
			Add("character/selectcharacterinfo", (q, st) => R("1", "level", q.Acc.Level, "exp", q.Acc.Exp, "pvpwin", q.Acc.PvpWin, "pvplost", q.Acc.PvpLose,
				"accrank", q.Acc.AccRank, "booster", q.Acc.Booster));
			Add("character/selectpersonalstate", (q, st) => R("1", "level", q.Acc.Level, "exp", q.Acc.Exp));
			Add("character/selectothercharacterinfo", OtherInfo);
			Add("notification/selectnotificationinfo", Notices);
			Add("event/checkeventhourheart", (q, st) => R("1", "CServertime", Store.Now(), "Event", new object[] {
				D("IsEvent", Server.FreeHeartHours ? 1 : 0, "EventstartHour", 12, "EventendHour", 14), D("IsEvent", Server.FreeHeartHours ? 1 : 0, "EventstartHour", 19, "EventendHour", 21) }));
			AddShop();
			AddSocial();
			AddPvp();
		}

		// A digit a page, 2 where the page is on, as the game reads PageOn
		static object Notices(Req q, Store st)
		{
			int iOn = 0;
			foreach (string strUrl in Server.Notices) iOn = iOn * 10 + (strUrl == null ? 0 : 2);
			return R("1", "PageOn", iOn, "Url1", Server.Notices[0] ?? "0", "Url2", Server.Notices[1] ?? "0", "Url3", Server.Notices[2] ?? "0", "Url4", Server.Notices[3] ?? "0");
		}

		static void Add(string page, Page p) { auth[page.ToLowerInvariant()] = p; }

		internal static object Handle(string page, Req q, Store st)
		{
			Page p;
			if (open.TryGetValue(page, out p)) return p(q, st);
			if (!auth.TryGetValue(page, out p)) return null;
			q.Acc = st.BySession(q.S("sessionid"));
			if (q.Acc == null) return R("-5");
			return p(q, st);
		}

		// A reply object: the result code, then name/value pairs.
		internal static Dictionary<string, object> R(string result, params object[] kv)
		{
			Dictionary<string, object> d = D(kv);
			Dictionary<string, object> r = new Dictionary<string, object> { { "result", result } };
			foreach (KeyValuePair<string, object> e in d) r[e.Key] = e.Value;
			return r;
		}

		internal static Dictionary<string, object> D(params object[] kv)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		// ---- accounts and login ----

		static object Join(Req q, Store st, string id, bool member)
		{
			if (id.Length == 0) return R("-2");     // not -11: the client re-sends a join on -11
			if (st.ById(id) != null) return R("-3");
			st.Create(id, q.S("pw")).Member = member;
			return R("1");
		}

		static object GuestJoin(Req q, Store st)
		{
			Account a = st.Create(null, q.S("pw"));
			return R("1", "guestid", a.Id);
		}

		// Links the session's guest account to a social id.
		static object NewMemberJoin(Req q, Store st)
		{
			Account other = st.ById(q.S("id"));
			if (other != null && other != q.Acc) return R("-3");
			if (q.S("id").Length == 0) return R("-2");
			q.Acc.Id = q.S("id");
			q.Acc.Member = true;
			if (q.S("email") != "None") q.Acc.Email = q.S("email");
			if (q.Acc.Name.Length == 0) q.Acc.Name = q.S("charname");
			return R("1");
		}

		static object NLogin(Req q, Store st)
		{
			Account a = st.ById(q.S("id"));
			if (a == null) return R("-18");
			if (q.S("picurl").Length > 0) a.PicUrl = q.S("picurl");
			if (a.Name.Length == 0) a.Name = q.S("googlename");
			return R("1", "accountindex", a.Index, "jewel", a.Jewel, "sessionid", st.Login(a), "Lstage", a.LastStage());
		}

		static object Login(Req q, Store st)
		{
			Account a = st.ById(q.S("id"));
			if (a == null) return R("-4");
			string session = st.Login(a);
			if (a.Name.Length == 0) return R("-88", "sessionid", session);
			Dictionary<string, object> r = R("1", "sessionid", session, "accountindex", a.Index, "email", a.Email, "charname", a.Name,
				"level", a.Level, "exp", a.Exp, "jewel", a.Jewel, "spring", a.Spring, "charlock", a.CharLock, "pvpwin", a.PvpWin,
				"pvplost", a.PvpLose, "accrank", a.AccRank, "grade", a.Grade, "booster", a.Booster,
				"deck1", a.Deck[0], "deck2", a.Deck[1], "deck3", a.Deck[2], "pvpendtime", WeekEnd(), "servertime", Store.Now());
			for (int i = 0; i < 4; i++) r["stage" + (i + 1)] = a.StarDigits(i);
			for (int i = 0; i < 18; i++) r["Reward" + i] = a.Collect[i] ? 1 : 0;
			for (int i = 0; i < AdTable.Length; i++)
			{
				r["itemindex" + (i + 1)] = AdTable[i][0];
				r["itemcount" + (i + 1)] = AdTable[i][1];
			}
			for (int i = 0; i < 5; i++) r["count" + (i + 1)] = a.AdCount[i];
			return r;
		}

		static object FbLogin(Req q, Store st)
		{
			if (q.S("fbid").Length == 0) return R("-1");
			// The first link of a social id gives a one-time gem reward (reward 0 tells the client).
			int reward = q.Acc.FbRewarded ? 1 : 0;
			if (!q.Acc.FbRewarded) { q.Acc.FbRewarded = true; q.Acc.Jewel += 10; }
			return R("1", "reward", reward, "jewel", q.Acc.Jewel);
		}

		// The PVP week ends next Monday 00:00 (ticks, like the server time).
		internal static long WeekEnd()
		{
			DateTime d = DateTime.Today.AddDays(1);
			while (d.DayOfWeek != DayOfWeek.Monday) d = d.AddDays(1);
			return d.Ticks;
		}

		static object OtherInfo(Req q, Store st)
		{
			Account a = st.ByIndex(q.L("Account"));
			if (a == null) return R("-18");
			return R("1", "accountindex", a.Index, "accrank", a.AccRank, "pvpwin", a.PvpWin, "pvplost", a.PvpLose, "grade", a.Grade);
		}

		// ---- stage records ----

		static object SelectRecords(Req q, Store st)
		{
			int start = Math.Max(1, q.I("start")), end = Math.Min(Store.STAGES, q.I("end"));
			List<object> list = new List<object>();
			for (int s = start; s <= end; s++)
				if (q.Acc.Stars[s - 1] > 0 || q.Acc.Scores[s - 1] > 0)
					list.Add(D("snumber", s, "sgrade", q.Acc.Stars[s - 1], "spoint", q.Acc.Scores[s - 1]));
			return R("1", "allrecords", list);
		}

		// Single and multi record pages both carry stage/star/points triples; the best is kept.
		static object UpdateRecords(Req q, Store st)
		{
			List<string> stage = q.All("stage"), star = q.All("star"), points = q.All("points");
			if (stage.Count == 0 || stage.Count != star.Count || stage.Count != points.Count) return R("-4");
			bool better = false;
			for (int i = 0; i < stage.Count; i++)
			{
				int s, g, p;
				if (!int.TryParse(stage[i], out s) || s < 1 || s > Store.STAGES || !int.TryParse(star[i], out g) || !int.TryParse(points[i], out p)) return R("-4");
				better |= Record(q.Acc, s - 1, g, p);
			}
			return R(better ? "1" : "2");
		}

		internal static bool Record(Account a, int stage, int star, int points)
		{
			bool better = star > a.Stars[stage] || points > a.Scores[stage];
			a.Stars[stage] = Math.Max(a.Stars[stage], star);
			a.Scores[stage] = Math.Max(a.Scores[stage], points);
			return better;
		}
	}
}
