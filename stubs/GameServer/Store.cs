// Stands in for the game server's database: accounts, sessions, stage records, items, characters,
// messages and PVP state, kept in memory for the server's lifetime.
using System;
using System.Collections.Generic;

namespace GameServer
{
	internal class Merc
	{
		public long Uid;
		public int Item;
		public int Grade;
	}

	internal class Msg
	{
		public long Uid;
		public long Sender;     // below 100: system reward kind; a friend's account index otherwise
		public long Expire;
		public int ItemType, ItemIndex, Grade, Count, Icon;
	}

	internal class Account
	{
		public long Index;
		public string Id = "", Pw = "", Name = "", Email = "None", PicUrl = "0", Session = "";
		public bool Member;
		public int Jewel = 30, Spring = 0, Level = 1, Exp, CharLock, PvpWin, PvpLose, AccRank, WeeklyRP, Grade = 3, Booster;
		public int Single, Cross, Time, Shuffle;
		public long[] Deck = { 0, -1, -1 };   // PVP deck as meruids: 0 the main character, -1 empty
		public int[] Stars = new int[Store.STAGES];
		public int[] Scores = new int[Store.STAGES];
		public int[] AdCount = { 5, 5, 5, 5, 5 };
		public bool[] Collect = new bool[18];
		public bool FbRewarded, PushOff;
		public HashSet<string> Claimed = new HashSet<string>();
		public List<Merc> Mercs = new List<Merc>();
		public HashSet<int> Owned = new HashSet<int>();     // character index * 5 + grade - 1 ever held
		public List<Msg> Messages = new List<Msg>();
		public int PvpMode, PvpStatus;     // matching mode and state (0 idle, 1 matching, 2 battle)
		public long PvpAsked;              // when it last asked for a match (a player who stops asking stops waiting)
		public string Room = "";

		public int LastStage()
		{
			for (int i = Store.STAGES - 1; i >= 0; i--)
				if (Stars[i] > 0 || Scores[i] > 0) return i + 1;
			return 0;
		}

		// The stars as one digit per stage, split in four strings as the login reply carries them.
		public string StarDigits(int part)
		{
			char[] c = new char[Store.STAGES / 4];
			for (int i = 0; i < c.Length; i++) c[i] = (char)('0' + Math.Min(9, Stars[part * c.Length + i]));
			return new string(c);
		}
	}

	internal class Store
	{
		public const int STAGES = 320;
		public readonly List<Account> Accounts = new List<Account>();
		public readonly Random Rnd = new Random(7);
		public readonly HashSet<string> Receipts = new HashSet<string>();
		public readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
		long nextIndex = 1001, nextUid = 1, nextSession = 1;

		public Account ById(string id)
		{
			if (string.IsNullOrEmpty(id)) return null;
			return Accounts.Find(a => a.Id == id);
		}

		public Account ByIndex(long index) { return Accounts.Find(a => a.Index == index); }

		public Account BySession(string session)
		{
			if (string.IsNullOrEmpty(session)) return null;
			return Accounts.Find(a => a.Session == session);
		}

		public Account Create(string id, string pw)
		{
			Account a = new Account { Index = nextIndex++, Pw = pw ?? "" };
			a.Id = string.IsNullOrEmpty(id) ? "guest" + a.Index : id;
			Accounts.Add(a);
			return a;
		}

		public string Login(Account a)
		{
			a.Session = "S" + (nextSession++).ToString("D6") + a.Index;
			return a.Session;
		}

		public long Uid() { return nextUid++; }

		public static long Now() { return DateTime.Now.Ticks; }

		public void Send(Account to, long sender, int itemType, int itemIndex, int grade, int count, int icon)
		{
			to.Messages.Add(new Msg { Uid = Uid(), Sender = sender, Expire = Now() + TimeSpan.TicksPerDay * 7, ItemType = itemType, ItemIndex = itemIndex, Grade = grade, Count = count, Icon = icon });
		}
	}
}
