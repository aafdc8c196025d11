// Stands in for the game server's shop pages: gem and spring purchases, items and shuffles, the
// character draw (gacha), the character bag, selling and evolving, collection, ads and cash checks.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal static partial class Pages
	{
		// Server prices are the game's shop table (data/shop.csv, the rows the shop shows): a buy
		// code (e_ITEMIDX) or charge code picks a row; column 2 is the amount, 4 the gem price,
		// 5 the spring price.
		static int[][] ShopRows() { return Table("shop"); }

		// A table of the game's (data/NAME.csv) as numbers, its header row left out.
		static readonly Dictionary<string, int[][]> s_dicTables = new Dictionary<string, int[][]>();

		static int[][] Table(string name)
		{
			if (!s_dicTables.ContainsKey(name))
			{
				List<int[]> rows = new List<int[]>();
				string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(UnityEngine.StandIn.ResourcesPath, "data", name + ".csv"));
				for (int i = 1; i < lines.Length; i++)
					if (lines[i].Trim().Length > 0) rows.Add(Array.ConvertAll(lines[i].Split(','), c => int.Parse(c.Trim())));
				s_dicTables[name] = rows.ToArray();
			}
			return s_dicTables[name];
		}

		static int[] ShopRow(int code)
		{
			int row;
			if ((code >= 3 && code <= 8) || (code >= 23 && code <= 27)) row = code - 1;
			else if (code >= 101 && code <= 106) row = code - 93;
			else
				switch (code)
				{
					case 201: row = 20; break;
					case 202: row = 21; break;
					case 203: row = 19; break;
					case 204: row = 27; break;
					case 205: row = 14; break;
					case 206: row = 16; break;
					case 31: row = 30; break;
					default: return null;
				}
			return row < ShopRows().Length ? ShopRows()[row] : null;
		}

		static int Price(int code) { int[] row = ShopRow(code); return row == null ? 5 : row[4]; }

		static readonly int[] SellSpring = { 3, 10, 30, 90, 270 };
		static readonly int[] EvolveSpring = { 140, 350, 1050, 9000, 0 };
		// The roulette table: item index, count (message item kinds, see Take).
		static readonly int[][] AdTable = { new[] { 3, 100 }, new[] { 9, 1 }, new[] { 21, 1 }, new[] { 22, 1 }, new[] { 31, 1 }, new[] { 15, 1 } };
		// Characters drawable from theme 1, and the ones each later theme adds (as the draw reel shows them).
		static readonly int[][] DrawPool = { new[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27 }, new[] { 16, 17 }, new[] { 18 },
			new[] { 6 }, new[] { 20 }, new[] { 21 }, new[] { 22, 26 }, new[] { 24 }, new[] { 23 }, new[] { 25 } };

		static void AddShop()
		{
			Add("ngame/updatejewel", UpdateJewel);
			Add("item/buystoreitemreq", BuyStoreItem);
			Add("jewelcheck/selectiteminfo", (q, st) => R("1", "single", q.Acc.Single, "cross", q.Acc.Cross, "time", q.Acc.Time, "jewel", q.Acc.Jewel));
			Add("jewelcheck/updateitems", UseItem);
			Add("jewelcheck/buyshuffle", (q, st) =>
			{
				if (q.Acc.Jewel < Price(31)) return R("-36");
				q.Acc.Jewel -= Price(31);
				q.Acc.Shuffle++;
				return R("1", "shuffle", q.Acc.Shuffle, "jewel", q.Acc.Jewel);
			});
			Add("jewelcheck/selectshuffle", (q, st) => R("1", "shuffle", q.Acc.Shuffle));
			Add("jewelcheck/updateshuffle", (q, st) =>
			{
				if (q.Acc.Shuffle < 1) return R("-36");
				q.Acc.Shuffle--;
				return R("1", "shuffle", q.Acc.Shuffle);
			});
			Add("item/getgachaitemreq", Gacha);
			Add("item/mercenarylist", (q, st) => Bag(q.Acc));
			Add("item/sellmercenary", Sell);
			Add("mercenary/mercenarypromotereq", Evolve);
			Add("character/selectcollectioninfo", Collection);
			Add("item/collectioncheck", (q, st) =>
			{
				Dictionary<string, object> r = R("1");
				for (int i = 0; i < 18; i++) r["Reward" + i] = q.Acc.Collect[i] ? 1 : 0;
				return r;
			});
			Add("item/selectaditemreq", (q, st) => R("1", "count1", q.Acc.AdCount[0], "count2", q.Acc.AdCount[1], "count3", q.Acc.AdCount[2],
				"count4", q.Acc.AdCount[3], "count5", q.Acc.AdCount[4]));
			Add("item/selectadtablereq", (q, st) =>
			{
				List<object> list = new List<object>();
				for (int i = 0; i < AdTable.Length; i++) list.Add(D("result", "1", "number", i + 1, "itemindex", AdTable[i][0], "itemcount", AdTable[i][1]));
				return list;
			});
			Add("item/rewardaditemreq", AdReward);
			Add("ncash/cashcheckreq", Cash);
		}

		// A store receipt (the purchase JSON with its productId, and a signature) credits its gems
		// once; this stand-in has no store key, so the signature is only required, not checked.
		static object Cash(Req q, Store st)
		{
			int code = q.I("itemcode");
			string product = null;
			try { product = System.Text.Json.JsonDocument.Parse(q.S("pdata")).RootElement.GetProperty("productId").GetString(); }
			catch (Exception) { }
			if (code < 101 || code > 107 || string.IsNullOrEmpty(product) || q.S("signature").Length == 0) return R("-31");
			if (!st.Receipts.Add(q.S("pdata") + q.S("signature"))) return R("-45");
			q.Acc.Jewel += code == 107 ? 1 : ShopRow(code)[2];
			return R("1", "jewel", q.Acc.Jewel);
		}

		static object UpdateJewel(Req q, Store st)
		{
			int code = q.I("itemcode");
			if (q.Acc.Jewel < Price(code)) return R("-36");
			Buy(q.Acc, code);
			return R("1", "jewel", q.Acc.Jewel);
		}

		static object BuyStoreItem(Req q, Store st)
		{
			int code = q.I("itemindex");
			if (q.Acc.Jewel < Price(code)) return R("-36");
			Buy(q.Acc, code);
			return R("1", "spring", q.Acc.Spring, "jewel", q.Acc.Jewel, "booster", q.Acc.Booster, "charlock", q.Acc.CharLock);
		}

		// Charges a buy code and adds what it buys (the row's amount): 3..8 spring, 23..25 boosters,
		// 26/27 a character slot (at most 2), 201/202 single/cross items (203/204 are continues).
		static void Buy(Account a, int code)
		{
			a.Jewel -= Price(code);
			if (code >= 3 && code <= 8) a.Spring += ShopRow(code)[2];
			if (code >= 23 && code <= 25) a.Booster += ShopRow(code)[2];
			if (code == 26 || code == 27) a.CharLock = Math.Min(2, a.CharLock + 1);
			if (code == 201) a.Single += ShopRow(code)[2];
			if (code == 202) a.Cross += ShopRow(code)[2];
		}

		// In-game item use (itemindex 20 time, 21 single, 22 cross): one less of that item.
		static object UseItem(Req q, Store st)
		{
			int kind = q.I("itemindex"), n = Math.Max(1, q.I("itemcnt"));
			int have = kind == 20 ? q.Acc.Time : kind == 21 ? q.Acc.Single : kind == 22 ? q.Acc.Cross : -1;
			if (have < 0) return R("-11");
			if (have < n) return R("-36");
			have -= n;
			if (kind == 20) q.Acc.Time = have; else if (kind == 21) q.Acc.Single = have; else q.Acc.Cross = have;
			return R("1", "itemindex", kind, "itemcount", have);
		}

		// type 1 costs spring, type 2 gems; other types are free draws from a mailbox message.
		static object Gacha(Req q, Store st)
		{
			Account a = q.Acc;
			int type = q.I("type"), grade;
			if (type == 1)
			{
				if (a.Spring < ShopRows()[0][5]) return R("-7");
				a.Spring -= ShopRows()[0][5];
				grade = 1 + (st.Rnd.Next(100) < 20 ? 1 : 0);
			}
			else if (type == 2)
			{
				if (a.Jewel < ShopRows()[1][4]) return R("-9");
				a.Jewel -= ShopRows()[1][4];
				int r = st.Rnd.Next(100);
				grade = r < 60 ? 2 : r < 90 ? 3 : 4;
			}
			else
			{
				Msg m = a.Messages.Find(x => x.Uid == q.L("messageuid"));
				if (m == null) return R("-11");
				a.Messages.Remove(m);
				grade = Math.Max(1, m.Grade);
			}
			List<int> pool = new List<int>();
			int theme = Math.Max(1, Math.Min(DrawPool.Length, q.I("theme")));
			// only characters that the game's character table (data/char_stat, five rows each) holds
			for (int i = 0; i < theme; i++) pool.AddRange(Array.FindAll(DrawPool[i], c => c < Table("char_stat").Length / 5));
			int item = pool[st.Rnd.Next(pool.Count)];
			a.Mercs.Add(new Merc { Uid = st.Uid(), Item = item, Grade = grade });
			a.Owned.Add(item * 5 + grade - 1);
			return R("1", "spring", a.Spring, "jewel", a.Jewel, "star", grade, "gacha_num", item);
		}

		internal static List<object> Bag(Account a)
		{
			List<object> list = new List<object>();
			foreach (Merc m in a.Mercs) list.Add(D("grade", m.Grade, "preitemindex", m.Item, "meruid", m.Uid));
			return list;
		}

		static object OtherMercs(Req q, Store st)
		{
			Account a = st.ByIndex(q.L("OtherAccount"));
			// A known player without characters answers -16; an unknown one -4.
			if (a == null) return R("-4");
			return a.Mercs.Count == 0 ? (object)R("-16") : Bag(a);
		}

		static object Sell(Req q, Store st)
		{
			Merc m = q.Acc.Mercs.Find(x => x.Uid == q.L("meruid"));
			if (m == null) return R("-11");
			q.Acc.Mercs.Remove(m);
			q.Acc.Spring += SellSpring[Math.Min(5, m.Grade) - 1];
			for (int i = 0; i < 3; i++) if (q.Acc.Deck[i] == m.Uid) q.Acc.Deck[i] = -1;
			return R("1", "spring", q.Acc.Spring, "meruid", m.Uid);
		}

		// meruid 0 is the main character, whose grade lives on the account.
		static object Evolve(Req q, Store st)
		{
			long uid = q.L("meruid");
			Merc m = uid == 0 ? null : q.Acc.Mercs.Find(x => x.Uid == uid);
			if (uid != 0 && m == null) return R("-4");
			int grade = m == null ? q.Acc.Grade : m.Grade;
			if (grade >= 5) return R("-5");
			if (q.Acc.Spring < EvolveSpring[grade - 1]) return R("-9");
			q.Acc.Spring -= EvolveSpring[grade - 1];
			grade++;
			if (m == null) q.Acc.Grade = grade; else { m.Grade = grade; q.Acc.Owned.Add(m.Item * 5 + grade - 1); }
			return R("1", "spring", q.Acc.Spring, "meruid", uid, "grade", grade);
		}

		// One string per star grade, one digit per character (1 = collected).
		static object Collection(Req q, Store st)
		{
			string[] names = { "OneStarList", "TwoStarList", "ThreeStarList", "FourStarList", "FiveStarList" };
			Dictionary<string, object> r = R("1");
			for (int g = 0; g < 5; g++)
			{
				char[] c = new char[50];
				for (int j = 0; j < 50; j++) c[j] = q.Acc.Owned.Contains(j * 5 + g) ? '1' : '0';
				r[names[g]] = new string(c);
			}
			return r;
		}

		// adtype 1..5 (the roulette of the lobby, the world map and PVP, heart, blue heart); the
		// roulette picks a table row, mails its prize (kind 13, which the mailbox words for every
		// item) and answers its slot on the wheel (1..6).
		static object AdReward(Req q, Store st)
		{
			int type = q.I("adtype");
			if (type < 1 || type > 5) return R("-11");
			if (q.Acc.AdCount[type - 1] < 1) return R("-10");
			q.Acc.AdCount[type - 1]--;
			int row = st.Rnd.Next(AdTable.Length);
			if (type <= 3) st.Send(q.Acc, 13, 1, AdTable[row][0], 0, AdTable[row][1], 0);
			return R("1", "remaincount", q.Acc.AdCount[type - 1], "itemnumber", row + 1);
		}

		// Adds count of a message item kind to the account; returns the new total of that kind.
		internal static int Give(Account a, int kind, int count)
		{
			switch (kind)
			{
				case 3: return a.Spring += count;
				case 9: return a.Jewel += count;
				case 20: return a.Time += count;
				case 21: return a.Single += count;
				case 22: return a.Cross += count;
				case 23: return a.Booster += count;
				case 31: return a.Shuffle += count;
				default: return count;
			}
		}
	}
}
