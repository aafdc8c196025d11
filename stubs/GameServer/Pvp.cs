// Stands in for the game server's PVP pages (pvp/, newpvp/, battle/): matching between players who
// wait at the same time (or with a server bot on the AI pages), rooms, decks, progress and attacks,
// results, weekly ranks.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal class Room
	{
		public string No;
		public List<Account> Players = new List<Account>();
		public Dictionary<long, int> Progress = new Dictionary<long, int>();
		public Dictionary<long, int> Gain = new Dictionary<long, int>();      // ranking points won or lost in this battle
		public Dictionary<long, List<long[]>> Attacks = new Dictionary<long, List<long[]>>();   // target -> (attacker, type)
		public int[] Maps = new int[3];
		public long End;
		public bool Done;
	}

	internal static partial class Pages
	{
		const long BATTLE_TICKS = 120 * TimeSpan.TicksPerSecond;

		static void AddPvp()
		{
			foreach (string p in new[] { "pvp/pvp4matchingreq", "pvp/lowpvp4matchingreq" }) Add(p, (q, st) => Match(q, st, 3, false));
			foreach (string p in new[] { "pvp/pvp2matchingreq", "pvp/lowpvp2matchingreq", "pvp/apvpmatchingreq" }) Add(p, (q, st) => Match(q, st, 1, false));
			foreach (string p in new[] { "pvp/ailowpvp2matchingreq", "pvp/aihighpvp2matchingreq" }) Add(p, (q, st) => Match(q, st, 1, true));
			foreach (string p in new[] { "pvp/pvp4battlestartreq", "pvp/lowpvp4battlestartreq", "pvp/pvp2battlestartreq", "pvp/lowpvp2battlestartreq",
				"pvp/apvpbattlestartreq", "battle/battlestart", "battle/battlestart2" })
				Add(p, (q, st) => RoomOf(q.Acc) == null ? R("-11") : R("1", "rpbooster", q.Acc.Booster));
			foreach (string p in new[] { "pvp/pvp4battleprogresswritereq", "pvp/lowpvp4battleprogresswritereq", "pvp/pvp2battleprogresswritereq",
				"pvp/lowpvp2battleprogresswritereq", "pvp/ailowpvp2battleprogresswritereq", "pvp/aihighpvp2battleprogresswritereq", "pvp/apvpprogresswritereq" })
				Add(p, Write);
			Add("pvp/pvpreset", Leave);
			Add("pvp/apvpreset", Leave);
			Add("pvp/pvpstatus", (q, st) => R("1", "status", 1));
			Add("pvp/checkpvpstatus", (q, st) => R("1"));
			Add("pvp/selectpvpendtime", (q, st) => R("1", "endtme", WeekEnd()));
			Add("newpvp/pvpmodecheck", (q, st) => R("1", "mode", q.I("mode"), "matching", RoomOf(q.Acc) == null ? 1 : 3));
			Add("pvp/temppvp4getinfo", (q, st) =>
			{
				Room r = RoomOf(q.Acc);
				if (r == null) return R("-11");
				Dictionary<string, object> d = R("1");
				List<Account> others = r.Players.FindAll(a => a != q.Acc);
				for (int i = 0; i < 3; i++)
				{
					d["account" + (i + 1)] = i < others.Count ? others[i].Index : 0;
					d["charname" + (i + 1)] = i < others.Count ? others[i].Name : "";
					d["url" + (i + 1)] = i < others.Count ? others[i].PicUrl : "0";
				}
				return d;
			});
			Add("newpvp/getmapno", MapNo);
			Add("newpvp/getattackmapno", MapNo);
			Add("pvp/deckwritereq", (q, st) =>
			{
				for (int i = 0; i < 3; i++) q.Acc.Deck[i] = q.L("deck" + (i + 1));
				return R("1");
			});
			Add("pvp/deckreadreq", DeckRead);
			Add("pvp/deckread2req", DeckRead);
			Add("pvp/selectpvpmyrank", (q, st) => R("1", "accountindex", q.Acc.Index, "Wrp", q.Acc.WeeklyRP, "myrank", WeeklyOrder(st).IndexOf(q.Acc) + 1,
				"win", q.Acc.PvpWin, "lose", q.Acc.PvpLose));
			// Ten ranks a page ("type" is the page, from 1); past the last rank: -51.
			Add("pvp/selectpvprank", (q, st) =>
			{
				List<Account> order = WeeklyOrder(st);
				int first = (Math.Max(1, q.I("type")) - 1) * 10;
				if (first >= order.Count) return new List<object> { R("-51") };
				List<object> list = new List<object>();
				foreach (Account a in order.GetRange(first, Math.Min(10, order.Count - first)))
					list.Add(D("result", "1", "accountindex", a.Index, "charname", a.Name, "picurl", a.PicUrl, "Wrp", a.WeeklyRP, "Arp", a.AccRank, "win", a.PvpWin, "lose", a.PvpLose));
				return list;
			});
			// battle/: the newer two-player room pages.
			// The battle zone is open (status 1) until the PVP week ends.
			Add("battle/checkbattlestatus", (q, st) => R("1", "status", 1, "endtime", WeekEnd()));
			Add("battle/battlematching", BattleMatch);
			Add("battle/battlematching2", BattleMatch);
			Add("battle/battleprogress", BattleWrite);
			Add("battle/battleprogress2", BattleWrite);
			Add("battle/battleroomreset", Leave);
			Add("battle/battleroomreset2", Leave);
			Add("battle/battletimeupdate", (q, st) => RoomOf(q.Acc) == null ? R("-61") : R("1"));
			Add("battle/battletimeupdate2", (q, st) => RoomOf(q.Acc) == null ? R("-61") : R("1"));
			Add("battle/battledeckread", (q, st) =>
			{
				Room r = RoomOf(q.Acc);
				if (r == null) return R("-11");
				List<object> list = new List<object>();
				foreach (Account a in r.Players)
				{
					Dictionary<string, object> d = D("account", a.Index, "YuGrade", a.Grade);
					for (int s = 0; s < 3; s++)
					{
						int[] c = Slot(a, s);
						d["CharIndex" + (s + 1)] = c[0];
						d["DeckGrade" + (s + 1)] = c[1];
					}
					list.Add(d);
				}
				return R("1", "bDeck", list);
			});
		}

		static Room RoomOf(Account a)
		{
			Room r;
			return a != null && Server.Data.Rooms.TryGetValue(a.Room, out r) ? r : null;
		}

		static List<Account> WeeklyOrder(Store st)
		{
			List<Account> all = st.Accounts.FindAll(a => a.Index > 100);
			all.Sort((x, y) => y.WeeklyRP.CompareTo(x.WeeklyRP));
			return all;
		}

		static Room Open(Store st, List<Account> players)
		{
			Room r = new Room { No = "R" + st.Uid(), End = Store.Now() + BATTLE_TICKS };
			for (int i = 0; i < 3; i++) r.Maps[i] = 1 + st.Rnd.Next(10);
			foreach (Account a in players)
			{
				st.Rooms.Remove(a.Room);
				a.Room = r.No;
				a.PvpStatus = 2;
				r.Players.Add(a);
				r.Progress[a.Index] = 0;
			}
			st.Rooms[r.No] = r;
			return r;
		}

		// A server bot (index 1..100) to play against on the AI pages.
		static Account Bot(Store st)
		{
			Account b = st.Accounts.Find(a => a.Index <= 100 && a.PvpStatus == 0);
			if (b == null)
			{
				b = new Account { Index = 1 + st.Accounts.FindAll(a => a.Index <= 100).Count };
				b.Id = "ai" + b.Index;
				b.Name = "AI" + b.Index;
				st.Accounts.Add(b);
			}
			st.Login(b);
			return b;
		}

		// Matching: players waiting in the same mode are put in one room; alone, the caller waits
		// (result 7, with the accounts seen so far).
		static object Match(Req q, Store st, int need, bool ai)
		{
			Account me = q.Acc;
			Room cur = RoomOf(me);
			List<Account> opp;
			if (cur != null && !cur.Done) opp = cur.Players.FindAll(a => a != me);
			else if (ai) opp = new List<Account> { Bot(st) };
			else
			{
				me.PvpStatus = 1;
				me.PvpMode = need;
				me.PvpAsked = Store.Now();
				opp = st.Accounts.FindAll(a => a != me && a.PvpStatus == 1 && a.PvpMode == need && Waiting(a));
				if (opp.Count < need)
				{
					Dictionary<string, object> wait = R("7");
					for (int i = 1; i <= 3; i++) wait["accountindex" + i] = i <= opp.Count ? opp[i - 1].Index : 0;
					return wait;
				}
				opp = opp.GetRange(0, need);
			}
			if (cur == null || cur.Done)
			{
				List<Account> all = new List<Account>(opp);
				all.Insert(0, me);
				cur = Open(st, all);
			}
			List<object> list = new List<object>();
			foreach (Account o in opp)
				list.Add(D("result", "3", "status", 0, "OppSession", o.Index <= 100 ? o.Session : "", "accountindex", o.Index, "charname", o.Name,
					"url", o.PicUrl, "level", o.Level, "pvpwin", o.PvpWin, "pvplose", o.PvpLose, "accrank", o.AccRank, "frankpoint", o.AccRank,
					"rankpoint", o.WeeklyRP, "map1", cur.Maps[0], "map2", cur.Maps[1], "map3", cur.Maps[2]));
			return need == 1 ? list[0] : list;
		}

		// Players ask again every second or few; one silent for 10 s has left the matching.
		static bool Waiting(Account a) { return Store.Now() - a.PvpAsked < 10 * TimeSpan.TicksPerSecond; }

		static object Leave(Req q, Store st)
		{
			Room r = RoomOf(q.Acc);
			if (r != null)
			{
				r.Players.Remove(q.Acc);
				if (r.Players.TrueForAll(a => a.Index <= 100)) { st.Rooms.Remove(r.No); foreach (Account a in r.Players) a.PvpStatus = 0; }
			}
			q.Acc.Room = "";
			q.Acc.PvpStatus = 0;
			return R("1");
		}

		static object MapNo(Req q, Store st)
		{
			Room r = RoomOf(q.Acc);
			return r == null ? R("-1") : R("1", "map1", r.Maps[0], "map2", r.Maps[1], "map3", r.Maps[2]);
		}

		// A deck slot (a meruid; 0 the main character, -1 empty) as character index and grade:
		// -1 and 0 for an empty slot, 0 and the account's grade for the main character.
		static int[] Slot(Account a, int s)
		{
			if (a.Deck[s] == 0) return new[] { 0, a.Grade };
			Merc m = a.Mercs.Find(x => x.Uid == a.Deck[s]);
			return m == null ? new[] { -1, 0 } : new[] { m.Item, m.Grade };
		}

		// account1..3 (or 1): each deck slot as grade (0 empty) and character index (255 main).
		static object DeckRead(Req q, Store st)
		{
			Dictionary<string, object> d = R("1");
			for (int k = 1; k <= 4; k++)
			{
				Account a = st.ByIndex(q.L("account" + k));
				d["account" + k] = a == null ? 0 : a.Index;
				for (int s = 0; s < 3; s++)
				{
					int[] c = a == null ? new[] { -1, 0 } : Slot(a, s);
					d["grade" + k + (s + 1)] = c[1];
					d["pindex" + k + (s + 1)] = c[0] <= 0 ? 255 : c[0];
				}
			}
			return d;
		}

		// Ends a room once a player reached 100 (progress is a percentage) or its time is up:
		// ranks by progress, winner +10 RP, the rest -5 (not below 0); spring by place as the
		// client's result list shows it (2 players: 2; 3: 6; 4: 3, 2, 1, 0).
		static void Finish(Room r)
		{
			if (r.Done || (Store.Now() < r.End && !r.Players.Exists(a => r.Progress[a.Index] >= 100))) return;
			r.Done = true;
			List<Account> order = Ranked(r);
			int[] spring = order.Count == 2 ? new[] { 2, 0 } : order.Count == 3 ? new[] { 6, 0, 0 } : new[] { 3, 2, 1, 0 };
			for (int i = 0; i < order.Count; i++)
			{
				Account a = order[i];
				r.Gain[a.Index] = i == 0 ? 10 : -Math.Min(5, a.AccRank);
				a.AccRank += r.Gain[a.Index];
				if (i == 0) { a.PvpWin++; a.WeeklyRP += 10; }
				else a.PvpLose++;
				if (i < spring.Length) a.Spring += spring[i];
				a.PvpStatus = 0;
			}
		}

		static List<Account> Ranked(Room r)
		{
			List<Account> order = new List<Account>(r.Players);
			order.Sort((x, y) => r.Progress[y.Index].CompareTo(r.Progress[x.Index]));
			return order;
		}

		// Progress of every player; attacks aimed at this player are handed over once.
		static object Write(Req q, Store st)
		{
			Room r = RoomOf(q.Acc);
			if (r == null) return R("-11");
			r.Progress[q.Acc.Index] = q.I("progress");
			long target = q.L("DefenseIndex");
			if (q.L("attack") > 0 && target > 0)
			{
				if (!r.Attacks.ContainsKey(target)) r.Attacks[target] = new List<long[]>();
				r.Attacks[target].Add(new[] { q.Acc.Index, q.L("type") });
			}
			Finish(r);
			List<Account> order = Ranked(r);
			Dictionary<string, object> d = R(r.Done ? "2" : "1", "myprogress", r.Progress[q.Acc.Index]);
			for (int i = 0; i < 4; i++)
			{
				d["Index" + (i + 1)] = i < order.Count ? order[i].Index : 0;
				d["progress" + (i + 1)] = i < order.Count ? r.Progress[order[i].Index] : 0;
			}
			List<long[]> hits;
			if (!r.Attacks.TryGetValue(q.Acc.Index, out hits)) hits = new List<long[]>();
			for (int i = 0; i < 3; i++)
			{
				d["attack" + (i + 1)] = i < hits.Count ? hits[i][0] : 0;
				d["type" + (i + 1)] = i < hits.Count ? hits[i][1] : 0;
			}
			d["defenseindex"] = hits.Count > 0 ? hits[0][0] : 0;
			d["defensetype"] = hits.Count > 0 ? hits[0][1] : 0;
			r.Attacks.Remove(q.Acc.Index);
			if (r.Done) d["accrank"] = q.Acc.AccRank;
			return d;
		}

		static object BattleMatch(Req q, Store st)
		{
			Room r = RoomOf(q.Acc);
			if (r == null || r.Done)
			{
				Account other = st.Accounts.Find(a => a != q.Acc && a.PvpStatus == 1 && a.PvpMode == 9 && Waiting(a));
				q.Acc.PvpStatus = 1;
				q.Acc.PvpMode = 9;
				q.Acc.PvpAsked = Store.Now();
				if (other == null) return R("1", "status", 0);
				r = Open(st, new List<Account> { other, q.Acc });
			}
			List<object> matched = new List<object>();
			foreach (Account a in r.Players)
				matched.Add(D("accountindex", a.Index, "charname", a.Name, "url", a.PicUrl, "AccRank", a.AccRank, "wRP", a.WeeklyRP,
					"pvpwin", a.PvpWin, "pvplose", a.PvpLose, "deck1", a.Deck[0], "deck2", a.Deck[1], "deck3", a.Deck[2]));
			return R("1", "status", 1, "map1", r.Maps[0], "map2", r.Maps[1], "map3", r.Maps[2], "roomNO", r.No, "matched", matched);
		}

		// status 3: still playing (others' progress and an attack); status 2: finished, with ranks.
		static object BattleWrite(Req q, Store st)
		{
			// Normal matching has no room number on the client: its room is the caller's.
			Room r;
			if (!st.Rooms.TryGetValue(q.S("RoomNo"), out r)) r = q.S("RoomNo").Length == 0 ? RoomOf(q.Acc) : null;
			if (r == null || !r.Players.Contains(q.Acc)) return R("-61");
			r.Progress[q.Acc.Index] = q.I("progress");
			Account other = r.Players.Find(a => a != q.Acc);
			if (q.I("attacktype") > 0 && other != null)
			{
				if (!r.Attacks.ContainsKey(other.Index)) r.Attacks[other.Index] = new List<long[]>();
				r.Attacks[other.Index].Add(new[] { q.Acc.Index, q.L("attacktype"), q.L("DefenseType") });
			}
			Finish(r);
			if (r.Done)
			{
				List<object> res = new List<object>();
				List<Account> order = Ranked(r);
				for (int i = 0; i < order.Count; i++)
					res.Add(D("accountindex", order[i].Index, "progress", r.Progress[order[i].Index], "rank", i + 1, "RP", r.Gain[order[i].Index],
						"wRP", order[i].WeeklyRP, "AccRank", order[i].AccRank, "booster", 0));
				return R("1", "status", 2, "resultW", res, "spring", q.Acc.Spring, "Levelup", 0);
			}
			Dictionary<string, object> d = R("1", "status", 3);
			for (int i = 0; i < 3; i++)
			{
				d["account" + (i + 1)] = i < r.Players.Count ? r.Players[i].Index : 0;
				d["progress" + (i + 1)] = i < r.Players.Count ? r.Progress[r.Players[i].Index] : 0;
			}
			List<long[]> hits;
			long[] hit = r.Attacks.TryGetValue(q.Acc.Index, out hits) && hits.Count > 0 ? hits[0] : new long[3];
			if (hits != null && hits.Count > 0) hits.RemoveAt(0);
			d["attacktype"] = hit[1];
			d["defensetype"] = hit[2];
			return d;
		}
	}
}
