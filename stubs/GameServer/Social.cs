// Stands in for the game server's social pages: friends (by social id), hearts, the mailbox and its
// rewards, stage scores, rankings and the Kakao buddy pages.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal static partial class Pages
	{
		// Message item kinds (as the mailbox shows them): 1, 2, 29, 30 draw tickets, 3 spring,
		// 9 gems, 15 red heart, 16 blue heart, 17 heart timer, 20 time, 21 single, 22 cross,
		// 23 booster, 31 shuffle.
		static void AddSocial()
		{
			Add("dungeon/updatestageinfo", StageScore);
			Add("account/fbsearchreq", (q, st) => st.ById(q.S("fbid")) != null ? R("1") : R("-1"));
			Add("account/fbsearch10req", (q, st) => Ten(q, "fbid", a => a.Index));
			Add("account/mfbsearchreq", (q, st) => Ten(q, "stage", a => a.LastStage()));
			Add("account/searchid", (q, st) =>
			{
				Account a = st.ByIndex(q.L("Account"));
				return a == null ? R("-18") : R("1", "googleID", a.Id, "Charname", a.Name);
			});
			Add("message/fbaddspringreq", Boast);
			Add("message/sendfriendrewarditemreq", InviteReward);
			Add("message/askheartreq", (q, st) => Heart(q, st, 11));
			Add("message/addheartreq", AddHeart);
			Add("message/selectmessageinfo", Mailbox);
			Add("message/takemessageitem", Take);
			Add("message/messagecountinfo", (q, st) => R("1", "mcount", q.Acc.Messages.Count));
			Add("message/sendnormalitemreq", (q, st) => Reward(q, st, "stage" + q.I("id"), 1));
			Add("message/sendthemeitemreq", (q, st) => Reward(q, st, "theme" + q.I("themeid"), 29));
			// A row of the game's collection table (data/char_collection: three characters as
			// character index * 5 + grade - 1, then the reward's item and count) is given once, by
			// mail, when all three are held (the main character's grades up to its own count); else
			// -11, which the game answers with its common error box.
			Add("message/collectrewardreq", (q, st) =>
			{
				int i = q.I("rewardindex");
				if (i < 0 || i >= Table("char_collection").Length || q.Acc.Collect[i]) return R("-7");
				int[] row = Table("char_collection")[i];
				for (int j = 0; j < 3; j++) if (!q.Acc.Owned.Contains(row[j]) && row[j] >= q.Acc.Grade) return R("-11");
				q.Acc.Collect[i] = true;
				st.Send(q.Acc, 1, 1, row[3], 1, row[4], 0);
				return R("1");
			});
			// One daily gift per day, on a seven-day cycle: eventno is the gift's day (1..7).
			Add("message/eventcheckreq", (q, st) =>
			{
				if (!q.Acc.Claimed.Add("day" + DateTime.Today.ToString("yyyyMMdd"))) return R("-40");
				int n = 0;
				foreach (string c in q.Acc.Claimed) if (c.StartsWith("day")) n++;
				int day = (n - 1) % 7 + 1;
				st.Send(q.Acc, 2, 1, 3, 1, 50 * day, 0);
				return R("1", "eventno", day);
			});
			Add("rank/selecttotalpvprank", PvpRank);
			Add("rank/selecttotalstagerankinfo", StageRank);
			// No Kakao buddies are known to this server.
			Add("account/addkakaobuddy", (q, st) => q.Acc.Claimed.Add("kakao" + q.S("uuid")) ? R("1") : R("-3"));
			Add("account/kakaobuddycount", (q, st) => R("1", "fcount", 0));
			Add("account/kakaobuddycnt", (q, st) => R("1", "fcount", 0));
			Add("account/buddybuttonstatus", (q, st) =>
			{
				Dictionary<string, object> r = R("1");
				for (int i = 1; i <= 10; i++) r["button" + i] = q.Acc.Claimed.Contains("kakao" + q.S("uuid" + i)) ? 1 : 0;
				return r;
			});
			Add("item/rewardinstalledkakaotemreq", (q, st) => R(q.I("buttontype") == 0 ? "1" : "-1", "reward1", 0, "reward2", 0, "reward3", 0, "reward4", 0));
		}

		// fbid1..fbid10 are social ids; each answer is taken from that account (0 when unknown).
		static object Ten(Req q, string key, Func<Account, long> f)
		{
			Dictionary<string, object> r = R("1");
			for (int i = 1; i <= 10; i++)
			{
				Account a = Server.Data.ById(q.S("fbid" + i));
				r[key + i] = a == null ? 0 : f(a);
			}
			return r;
		}

		static object FbIdScore(Req q, Store st)
		{
			Account me = st.ByIndex(q.L("accountindex"));
			int s = q.I("stage") - 1;
			if (me == null || s < 0 || s >= Store.STAGES) return R("-1");
			Dictionary<string, object> r = R("1", "score0", me.Scores[s]);
			for (int i = 1; i <= 10; i++)
			{
				Account a = st.ById(q.S("fbid" + i));
				r["score" + i] = a == null ? 0 : a.Scores[s];
			}
			return r;
		}

		static object FbAccount50(Req q, Store st)
		{
			Dictionary<string, object> r = R("1");
			for (int i = 1; i <= 50; i++)
			{
				Account a = st.ByIndex(q.L("acc" + i));
				r["acc" + i] = a == null ? "0" : a.Id;
			}
			return r;
		}

		// A cleared stage keeps its best record; a new best gives 10 spring per star gained.
		static object StageScore(Req q, Store st)
		{
			int s = q.I("Stage") - 1;
			if (s < 0 || s >= Store.STAGES) return R("-11");
			int before = q.Acc.Stars[s], prepoint = q.Acc.Scores[s];
			Record(q.Acc, s, q.I("star"), q.I("point"));
			if (q.Acc.Stars[s] > before)
			{
				q.Acc.Spring += 10 * (q.Acc.Stars[s] - before);
				return R("1", "spring", q.Acc.Spring);
			}
			return R("1", "prepoint", prepoint);
		}

		static object Boast(Req q, Store st)
		{
			Account f = st.ByIndex(q.L("friendaccount"));
			if (f == null || !q.Acc.Claimed.Add("boast" + f.Index + DateTime.Today.ToString("yyyyMMdd"))) return R("-1");
			q.Acc.Spring += 10;
			return R("1", "spring", q.Acc.Spring);
		}

		// type 0 reads which invite rewards were taken; 5, 12, 25 or 40 (the invited friends'
		// milestones, which the client counts) takes that one, once: as many gems as the step's
		// button shows, by mail (sender kind 10, which the mailbox words for gems only).
		static object InviteReward(Req q, Store st)
		{
			int slot = Array.IndexOf(new[] { 5, 12, 25, 40 }, q.I("type")) + 1;
			if (slot > 0)
			{
				if (!q.Acc.Claimed.Add("invite" + slot)) return R("-58");
				st.Send(q.Acc, 10, 1, 9, 0, q.I("type"), 0);
				return R("1");
			}
			if (q.I("type") != 0) return R("-58");
			Dictionary<string, object> r = R("1");
			for (int i = 1; i <= 4; i++) r["type" + i] = q.Acc.Claimed.Contains("invite" + i) ? 1 : 0;
			return r;
		}

		// A red heart goes to the friend's mailbox, from this account. type tells the game's ask
		// (1, from the friend window) from its answer to one (3, from the mailbox): both are the red
		// heart, the one whose ask the mailbox draws as an ask (Heart_Ask_Icon).
		static object Heart(Req q, Store st, int icon)
		{
			Account f = st.ByIndex(q.L("FriendAccount"));
			if (f == null) return R("-4");
			st.Send(f, q.Acc.Index, 0, 15, 0, 1, icon);
			return R("1");
		}

		// Sends a heart back; the asking message it answers (messageuid) is removed.
		static object AddHeart(Req q, Store st)
		{
			q.Acc.Messages.RemoveAll(m => m.Uid == q.L("messageuid"));
			return Heart(q, st, 0);
		}

		static object Mailbox(Req q, Store st)
		{
			List<object> list = new List<object>();
			long now = Store.Now();
			q.Acc.Messages.RemoveAll(m => m.Expire < now);
			foreach (Msg m in q.Acc.Messages)
				list.Add(D("result", "1", "messageuid", m.Uid, "sendusername", m.Sender, "expiretime", m.Expire, "itemtype", m.ItemType,
					"ItemIndex", m.ItemIndex, "itemgrade", m.Grade, "itemcount", m.Count, "iconindex", m.Icon));
			// An empty mailbox still answers one entry (uid 0), which the client skips.
			if (list.Count == 0) list.Add(D("result", "1", "messageuid", 0, "sendusername", 0));
			return list;
		}

		static object Take(Req q, Store st)
		{
			Msg m = q.Acc.Messages.Find(x => x.Uid == q.L("messageuid"));
			if (m == null) return R("-10");
			q.Acc.Messages.Remove(m);
			int total = Give(q.Acc, m.ItemIndex, m.Count);
			return R("1", "ItemIndex", m.ItemIndex, "CurSpring", q.Acc.Spring, "CurJewel", q.Acc.Jewel, "Itemcount", total, "CurBooster", q.Acc.Booster);
		}

		// Stage and boss clear rewards: once each, as a draw ticket in the mailbox.
		static object Reward(Req q, Store st, string key, int kind)
		{
			if (!q.Acc.Claimed.Add(key)) return R("-7");
			st.Send(q.Acc, 1, 1, kind, kind == 29 ? 3 : 1, 1, 0);
			return R("1");
		}

		static object PvpRank(Req q, Store st)
		{
			List<Account> all = st.Accounts.FindAll(a => a.Index > 100);
			all.Sort((x, y) => y.AccRank.CompareTo(x.AccRank));
			List<object> list = new List<object>();
			for (int i = 0; i < all.Count && i < 50; i++)
				list.Add(D("accountindex", all[i].Index, "accrank", all[i].AccRank, "pvpwin", all[i].PvpWin, "pvplose", all[i].PvpLose,
					"charname", all[i].Name, "picurl", all[i].PicUrl, "pvprank", i + 1));
			return R("1", "myrank", all.IndexOf(q.Acc) + 1, "myacc", q.Acc.AccRank, "mywin", q.Acc.PvpWin, "mylose", q.Acc.PvpLose, "pvprank", list);
		}

		static int StarSum(Account a) { int s = 0; foreach (int x in a.Stars) s += x; return s; }

		static object StageRank(Req q, Store st)
		{
			List<Account> all = st.Accounts.FindAll(a => a.Index > 100);
			all.Sort((x, y) => x.LastStage() != y.LastStage() ? y.LastStage().CompareTo(x.LastStage()) : StarSum(y).CompareTo(StarSum(x)));
			List<object> list = new List<object>();
			for (int i = 0; i < all.Count && i < 50; i++)
				list.Add(D("accountindex", all[i].Index, "stageinfo", all[i].LastStage(), "starsum", StarSum(all[i]), "charname", all[i].Name, "picurl", all[i].PicUrl));
			return R("1", "mystageranking", all.IndexOf(q.Acc) + 1, "laststage", q.Acc.LastStage(), "totalmystar", StarSum(q.Acc), "starsum", list);
		}
	}
}
