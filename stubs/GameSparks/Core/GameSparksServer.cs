// Stand-in for the GameSparks cloud: one player's document, the events the game sends, and pushed messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GameSparks.Api.Messages;
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// Holds one player's document (userId, displayName, the sections balance, general, deck, heroes,
    /// caravan, blacksmith, ranking, "properties" with GENERAL_METADATA, "achievements" and
    /// "virtualGoods"), logs every request sent, and answers each one from the document on the next
    /// frame. Events that write store what they are given; the few that carry a game rule do the least
    /// their name says. A refused request answers with an "error" object.
    /// </summary>
    public static class GameSparksServer
    {
        /// <summary>A request as the client sent it: its kind, event key (LogEventRequest only) and fields.</summary>
        public sealed class SentRequest
        {
            public SentRequest(string kind, string eventKey, IDictionary<string, object> attributes, bool durable)
            {
                Kind = kind;
                EventKey = eventKey;
                Attributes = attributes;
                Durable = durable;
            }

            public string Kind { get; private set; }
            public string EventKey { get; private set; }
            public IDictionary<string, object> Attributes { get; private set; }
            public bool Durable { get; private set; }
        }

        /// <summary>Thrown inside a handler to refuse the request with the error {key: reason}.</summary>
        sealed class Refusal : Exception
        {
            public Refusal(string key, string reason)
                : base(reason)
            {
                Key = key;
            }

            public string Key { get; private set; }
        }

        static readonly string[] Sections = { "balance", "general", "deck", "heroes", "caravan", "blacksmith", "ranking" };
        static readonly string[] Factions = { "YELLOW", "RED", "GREEN", "PURPLE", "BLUE", "NEUTRAL" };
        static readonly string[] Currencies = { "gold", "diamond", "heroExp" };
        static System.Random random = new System.Random(1);

        static GameSparksServer()
        {
            EngineHost.Resetting += Clear;
        }

        /// <summary>The player's document; tests may read or change it through BaseData.</summary>
        public static GSData Document { get; private set; } = new GSData();

        /// <summary>Every request sent since the last reset, in order.</summary>
        public static List<SentRequest> Requests { get; } = new List<SentRequest>();

        public static void Load(string json)
        {
            Document = GSData.Parse(json);
        }

        public static void LoadFile(string path)
        {
            Load(File.ReadAllText(path));
        }

        /// <summary>
        /// Awards an achievement: marks it earned in the list, credits its currency awards the first time,
        /// and sends AchievementEarnedMessage to the listener on the next frame.
        /// </summary>
        public static void PushAchievementEarned(string shortCode)
        {
            GSData achievement = List(Document, "achievements").FirstOrDefault(x => x.GetString("shortCode") == shortCode);
            if (achievement != null && achievement.GetBoolean("earned") != true && Document.ContainsKey("balance"))
            {
                achievement.BaseData["earned"] = true;
                GSData awards = achievement.GetGSData("currencyAwards") ?? new GSData();
                Give(Currencies.Select(x => awards.GetLong(x) ?? 0).ToArray());
            }
            var message = new GSData();
            message.BaseData["@class"] = ".AchievementEarnedMessage";
            message.BaseData["achievementShortCode"] = shortCode;
            EngineHost.Post(() =>
            {
                if (AchievementEarnedMessage.Listener != null)
                {
                    AchievementEarnedMessage.Listener(new AchievementEarnedMessage(message));
                }
            });
        }

        /// <summary>Sends a cloud-script message (e.g. "missionEarnedMessage") to the listener on the next frame.</summary>
        public static void PushScriptMessage(string extCode, GSData data)
        {
            var message = new GSData();
            message.BaseData["@class"] = ".ScriptMessage";
            message.BaseData["extCode"] = extCode;
            message.BaseData["data"] = data ?? new GSData();
            EngineHost.Post(() =>
            {
                if (ScriptMessage.Listener != null)
                {
                    ScriptMessage.Listener(new ScriptMessage(GSData.Parse(message.JSON)));
                }
            });
        }

        internal static SentRequest Receive(string kind, string eventKey, IDictionary<string, object> fields, bool durable)
        {
            var request = new SentRequest(kind, eventKey, new Dictionary<string, object>(fields), durable);
            Requests.Add(request);
            return request;
        }

        /// <summary>The response body for a request; a copy, so the client never shares the document's objects.</summary>
        internal static GSData Answer(SentRequest request)
        {
            GSData body;
            try
            {
                body = Handle(request);
            }
            catch (Refusal refusal)
            {
                body = Error(refusal.Key, refusal.Message);
            }
            return GSData.Parse(body.JSON);
        }

        static void Clear()
        {
            Document = new GSData();
            Requests.Clear();
            random = new System.Random(1);
        }

        static GSData Handle(SentRequest request)
        {
            IDictionary<string, object> a = request.Attributes;
            switch (request.Kind)
            {
                case "LogEventRequest":
                    return Event(request.EventKey, a);
                case "DeviceAuthenticationRequest":
                    return Authenticate();
                case "FacebookConnectRequest":
                    // The access token only has to be a non-empty string in this stub, whereas the
                    // real GameSparks service checks it with Facebook before it connects the
                    // player.
                    Text(a, "accessToken");
                    return Authenticate();
                case "ChangeUserDetailsRequest":
                    Document.BaseData["displayName"] = Text(a, "displayName");
                    return new GSData();
                case "GetPropertyRequest":
                    GSData property = (Document.GetGSData("properties") ?? new GSData()).GetGSData(Text(a, "propertyShortCode"));
                    if (property == null)
                    {
                        throw new Refusal("propertyShortCode", "INVALID");
                    }
                    return Body("property", property);
                case "ListAchievementsRequest":
                    List<GSData> achievements = List(Document, "achievements");
                    return Body("achievements", achievements, "scriptData", Body("achievements", achievements));
                case "ListVirtualGoodsRequest":
                    return Body("virtualGoods", List(Document, "virtualGoods"));
                case "GooglePlayBuyGoodsRequest":
                    return BuyGoods(Text(a, "signature"), Text(a, "signedData"));
                // Any other request type is refused with UNKNOWN_REQUEST in this stub, although
                // the real GameSparks API accepts many more request types.
                default:
                    throw new Refusal("@class", "UNKNOWN_REQUEST");
            }
        }

        static GSData Event(string eventKey, IDictionary<string, object> a)
        {
            switch (eventKey)
            {
                case "REQUEST_PLAYER_DATA":
                    string address = Text(a, "adress");
                    if (!Sections.Contains(address))
                    {
                        throw new Refusal("adress", "INVALID");
                    }
                    return Script("data", Section(address));
                case "GIVE_CURRENCY":
                    Give(Amounts(a));
                    return Script(BalanceValues());
                case "DEBIT_CURRENCY":
                    Pay(Amounts(a));
                    return Script(BalanceValues());
                case "CHANGE_TEAM":
                    return ChangeTeam(Numbers(a, "selected"), Text(a, "faction"));
                case "SET_DECK_NAME":
                    Deck(a)["name"] = Text(a, "name");
                    return Script("deck", Section("deck"));
                case "UPDATE_SELECTED_DECK":
                    Deck(a);
                    Section("deck").BaseData["selectedDeck"] = Number(a, "deckIndex");
                    return Script("deck", Section("deck"));
                case "UPDATE_DECK_INDEXES":
                    return UpdateDeckIndexes(Deck(a), Numbers(a, "newCards"));
                case "IMPROVE_CARDS":
                    return ImproveCard(Number(a, "cardId"));
                case "IMPROVE_HERO":
                    return ImproveHero(Number(a, "heroId"));
                case "ADD_HERO":
                    return AddHero(Number(a, "heroId"));
                case "PURCHASE_FORGE_BOOSTER":
                    bool video = a.ContainsKey("video") && Text(a, "video") == "true";
                    return PurchaseForgeBooster(Forge(a), Number(a, "boosterType"), video);
                case "RUSH_FORGE":
                    return RushForge(Forge(a));
                case "COLLECT_FORGE_BOOSTER":
                    return CollectForgeBooster(Forge(a));
                default:
                    throw new Refusal("eventKey", eventKey == null ? "REQUIRED" : "INVALID");
            }
        }

        static GSData Authenticate()
        {
            if (Document.GetString("userId") == null)
            {
                Document.BaseData["userId"] = Guid.NewGuid().ToString("N").Substring(0, 24);
            }
            GS.Authenticated = true;
            // The body here carries only userId and displayName, while a real GameSparks
            // authentication response also holds fields such as authToken and newPlayer.
            return Body("userId", Document.GetString("userId"), "displayName", Document.GetString("displayName"));
        }

        static GSData BuyGoods(string signature, string signedData)
        {
            GSData receipt;
            try
            {
                receipt = GSData.Parse(signedData);
            }
            catch (Exception)
            {
                receipt = null;
            }
            // The signature only has to be non-empty, and the signed data has to parse as JSON
            // with a purchaseState of 0 or none; the real GameSparks service verifies the
            // signature against the game's Google Play key.
            if (signature.Length == 0 || receipt == null || (receipt.GetLong("purchaseState") ?? 0) != 0)
            {
                throw new Refusal("verificationError", "INVALID_RECEIPT");
            }
            GSData good = List(Document, "virtualGoods")
                .FirstOrDefault(x => x.GetString("googlePlayProductId") == receipt.GetString("productId"));
            if (good == null)
            {
                throw new Refusal("verificationError", "UNKNOWN_PRODUCT");
            }
            GSData pack = good.GetGSData("currencyCosts") ?? new GSData();
            Give(pack.GetLong("gold") ?? 0, pack.GetLong("diamond") ?? 0, 0);
            return Body("boughtItems", new List<object> { Body("shortCode", good.GetString("shortCode"), "quantity", 1L) });
        }

        static GSData ChangeTeam(List<long> selected, string faction)
        {
            GSData heroes = Section("heroes");
            int count = List(heroes, "allHeroes").Count;
            if (selected.Any(x => x < -1 || x >= count))
            {
                throw new Refusal("selected", "INVALID");
            }
            if (!Factions.Contains(faction))
            {
                throw new Refusal("faction", "INVALID");
            }
            heroes.BaseData["selectedIndexes"] = selected.Cast<object>().ToList();
            heroes.BaseData["chosenFaction"] = faction;
            return Script("data", heroes);
        }

        static GSData UpdateDeckIndexes(IDictionary<string, object> deck, List<long> newCards)
        {
            int count = List(Section("deck"), "allCards").Count;
            if (newCards.Any(x => x < -1 || x >= count))
            {
                throw new Refusal("newCards", "INVALID");
            }
            deck["cardData"] = newCards.Cast<object>().ToList();
            return Script("deck", Section("deck"));
        }

        static GSData ImproveCard(long cardId)
        {
            GSData deck = Section("deck");
            if (!List(deck, "allCards").Any(x => x.GetLong("cardID") == cardId))
            {
                throw new Refusal("cardId", "NOT_OWNED");
            }
            List<GSData> prices = List(Metadata(), "cardLevels");
            long level = RaiseLevel(deck, "cardID", cardId, prices.Count);
            // Every tenth level is paid in diamonds, the others in gold (as the card screens show it).
            bool diamond = level > 0 && level % 10 == 0;
            GSData price = prices[(int)level];
            Pay(diamond ? 0 : price.GetLong("gold") ?? 0, diamond ? price.GetLong("diamond") ?? 0 : 0, 0);
            SetLevel(deck, "cardID", cardId, level + 1);
            return Script("deck", deck, "balance", Section("balance"));
        }

        static GSData ImproveHero(long heroId)
        {
            GSData heroes = Section("heroes");
            if (!List(heroes, "allHeroes").Any(x => x.GetLong("heroID") == heroId))
            {
                throw new Refusal("heroId", "NOT_OWNED");
            }
            List<GSData> prices = List(Metadata(), "heroLevels");
            long level = RaiseLevel(heroes, "heroID", heroId, prices.Count);
            // Levels 8, 18 and 28 are paid in diamonds, the others in gold; the hero experience is taken too.
            bool diamond = level == 8 || level == 18 || level == 28;
            GSData price = prices[(int)level];
            Pay(diamond ? 0 : price.GetLong("gold") ?? 0, diamond ? price.GetLong("diamond") ?? 0 : 0, price.GetLong("heroExp") ?? 0);
            SetLevel(heroes, "heroID", heroId, level + 1);
            return Script("heroes", heroes, "balance", Section("balance"));
        }

        static GSData AddHero(long heroId)
        {
            GSData heroes = Section("heroes");
            List<GSData> all = List(heroes, "allHeroes");
            if (heroId < 0 || all.Any(x => x.GetLong("heroID") == heroId))
            {
                throw new Refusal("heroId", heroId < 0 ? "INVALID" : "ALREADY_OWNED");
            }
            heroes.BaseData["allHeroes"] = all.Select(x => (object)x.BaseData).Append(Body("heroID", heroId).BaseData).ToList();
            GSData caravan = Section("caravan");
            foreach (GSData slot in List(caravan, "slots").Where(x => x.GetLong("heroID") == heroId))
            {
                slot.BaseData["isActive"] = false;
            }
            return Script("heroes", heroes, "caravan", caravan);
        }

        static GSData PurchaseForgeBooster(GSData forge, long boosterType, bool video)
        {
            List<GSData> boosters = List(Metadata(), "forgeBoosters");
            if (boosterType < 0 || boosterType >= boosters.Count)
            {
                throw new Refusal("boosterType", "INVALID");
            }
            if (forge.GetBoolean("isUnlocked") != true || (forge.GetLong("boosterType") ?? -1) >= 0)
            {
                throw new Refusal("forgeIndex", forge.GetBoolean("isUnlocked") != true ? "LOCKED" : "BUSY");
            }
            if (!video)
            {
                GSData price = boosters[(int)boosterType].GetGSData("price") ?? new GSData();
                Pay(price.GetLong("gold") ?? 0, price.GetLong("diamond") ?? 0, 0);
            }
            forge.BaseData["canCollect"] = false;
            forge.BaseData["boosterType"] = boosterType;
            forge.BaseData["boosterPurchaseTime"] = Time(DateTime.UtcNow);
            GSData blacksmith = Section("blacksmith");
            blacksmith.BaseData["forgeCount"] = (blacksmith.GetLong("forgeCount") ?? 0) + 1;
            return Script("blacksmith", blacksmith, "balance", Section("balance"));
        }

        static GSData RushForge(GSData forge)
        {
            if ((forge.GetLong("boosterType") ?? -1) < 0 || forge.GetBoolean("canCollect") == true)
            {
                throw new Refusal("forgeIndex", "NOT_FORGING");
            }
            // The rush price is forgeRushHourPrice diamonds for every hour left, a started hour counting whole.
            double hours = Math.Ceiling((FinishTime(forge) - DateTime.UtcNow).TotalHours);
            double perHour = Metadata().GetDouble("forgeRushHourPrice") ?? 0;
            Pay(0, hours > 0 ? (long)(hours * perHour) : 0, 0);
            forge.BaseData["canCollect"] = true;
            return Script("balance", Section("balance"), "blacksmith", Section("blacksmith"));
        }

        static GSData CollectForgeBooster(GSData forge)
        {
            long boosterType = forge.GetLong("boosterType") ?? -1;
            if (boosterType < 0 || (forge.GetBoolean("canCollect") != true && FinishTime(forge) > DateTime.UtcNow))
            {
                throw new Refusal("forgeIndex", boosterType < 0 ? "EMPTY" : "NOT_READY");
            }
            GSData deck = Section("deck");
            List<GSData> allCards = List(deck, "allCards");
            long[] ids = allCards.Select(x => x.GetLong("cardID") ?? 0).Distinct().ToArray();
            if (ids.Length == 0)
            {
                throw new Refusal("cards", "NO_CARD_IDS");
            }
            List<object> cards = Enumerable.Range(0, boosterType == 0 ? 3 : 5)
                .Select(x => (object)Body("cardID", ids[random.Next(ids.Length)]).BaseData).ToList();
            deck.BaseData["allCards"] = allCards.Select(x => (object)x.BaseData).Concat(cards).ToList();
            forge.BaseData["canCollect"] = false;
            forge.BaseData["boosterType"] = -1L;
            forge.BaseData["boosterPurchaseTime"] = Time(DateTime.UtcNow);
            return Script("balance", Section("balance"), "blacksmith", Section("blacksmith"), "deck", deck, "cards", cards);
        }

        // ---- document helpers ----

        static GSData Section(string name)
        {
            GSData section = Document.GetGSData(name);
            if (section == null)
            {
                throw new Refusal(name, "NO_DATA");
            }
            return section;
        }

        static GSData Metadata()
        {
            GSData metadata = (Document.GetGSData("properties") ?? new GSData()).GetGSData("GENERAL_METADATA");
            if (metadata == null)
            {
                throw new Refusal("GENERAL_METADATA", "NO_DATA");
            }
            return metadata;
        }

        static List<GSData> List(GSData data, string key)
        {
            return data.GetGSDataList(key) ?? new List<GSData>();
        }

        static IDictionary<string, object> Deck(IDictionary<string, object> a)
        {
            List<GSData> decks = List(Section("deck"), "decks");
            long index = Number(a, "deckIndex");
            if (index < 0 || index >= decks.Count)
            {
                throw new Refusal("deckIndex", "INVALID");
            }
            return decks[(int)index].BaseData;
        }

        static GSData Forge(IDictionary<string, object> a)
        {
            List<GSData> forges = List(Section("blacksmith"), "forges");
            long index = Number(a, "forgeIndex");
            if (index < 0 || index >= forges.Count)
            {
                throw new Refusal("forgeIndex", "INVALID");
            }
            return forges[(int)index];
        }

        static DateTime FinishTime(GSData forge)
        {
            DateTime start = DateTime.Parse(forge.GetString("boosterPurchaseTime"), CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            GSData booster = List(Metadata(), "forgeBoosters")[(int)forge.GetLong("boosterType")];
            return start.AddSeconds(booster.GetDouble("interval") ?? 0);
        }

        static string Time(DateTime utc)
        {
            return utc.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }

        /// <summary>The current level in section.levels (0 when absent), refused when no next level is priced.</summary>
        static long RaiseLevel(GSData section, string idKey, long id, int priceCount)
        {
            GSData entry = List(section, "levels").FirstOrDefault(x => x.GetLong(idKey) == id);
            long level = entry == null ? 0 : entry.GetLong("level") ?? 0;
            if (level + 1 >= priceCount)
            {
                throw new Refusal(idKey == "cardID" ? "cardId" : "heroId", "MAX_LEVEL");
            }
            return level;
        }

        static void SetLevel(GSData section, string idKey, long id, long level)
        {
            List<GSData> levels = List(section, "levels");
            GSData entry = levels.FirstOrDefault(x => x.GetLong(idKey) == id);
            if (entry == null)
            {
                entry = Body(idKey, id);
                levels.Add(entry);
                section.BaseData["levels"] = levels.Select(x => (object)x.BaseData).ToList();
            }
            entry.BaseData["level"] = level;
        }

        // ---- balance ----

        static long[] Amounts(IDictionary<string, object> a)
        {
            if (!Currencies.Any(a.ContainsKey))
            {
                throw new Refusal("currency", "REQUIRED");
            }
            long[] amounts = Currencies.Select(x => a.ContainsKey(x) ? Number(a, x) : 0).ToArray();
            if (amounts.Any(x => x < 0))
            {
                throw new Refusal("currency", "NEGATIVE");
            }
            return amounts;
        }

        /// <summary>Adds gold, diamond and heroExp to the balance.</summary>
        static void Give(params long[] amounts)
        {
            GSData balance = Section("balance");
            for (int i = 0; i < Currencies.Length; i++)
            {
                balance.BaseData[Currencies[i]] = (balance.GetLong(Currencies[i]) ?? 0) + amounts[i];
            }
        }

        /// <summary>Takes gold, diamond and heroExp from the balance, refused when it does not cover them.</summary>
        static void Pay(params long[] amounts)
        {
            GSData balance = Section("balance");
            for (int i = 0; i < Currencies.Length; i++)
            {
                if ((balance.GetLong(Currencies[i]) ?? 0) < amounts[i])
                {
                    throw new Refusal(Currencies[i], "INSUFFICIENT_FUNDS");
                }
            }
            Give(amounts.Select(x => -x).ToArray());
        }

        static object[] BalanceValues()
        {
            GSData balance = Section("balance");
            return new[] { "gold", "diamond", "heroExp", "playerExp" }
                .SelectMany(x => new object[] { x, balance.GetLong(x) ?? 0 }).ToArray();
        }

        // ---- attributes and bodies ----

        static long Number(IDictionary<string, object> a, string key)
        {
            object value;
            if (!a.TryGetValue(key, out value) || !(value is long || value is int))
            {
                throw new Refusal(key, "REQUIRED");
            }
            return Convert.ToInt64(value);
        }

        static string Text(IDictionary<string, object> a, string key)
        {
            object value;
            if (!a.TryGetValue(key, out value) || !(value is string) || ((string)value).Length == 0)
            {
                throw new Refusal(key, "REQUIRED");
            }
            return (string)value;
        }

        static List<long> Numbers(IDictionary<string, object> a, string key)
        {
            object value;
            var list = a.TryGetValue(key, out value) ? value as System.Collections.IEnumerable : null;
            if (list == null || value is string || list.Cast<object>().Any(x => !(x is long || x is int)))
            {
                throw new Refusal(key, "REQUIRED");
            }
            return list.Cast<object>().Select(x => Convert.ToInt64(x)).ToList();
        }

        /// <summary>An object from key/value pairs; null values are left out.</summary>
        static GSData Body(params object[] pairs)
        {
            var data = new GSData();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                if (pairs[i + 1] != null)
                {
                    data.BaseData[(string)pairs[i]] = pairs[i + 1];
                }
            }
            return data;
        }

        static GSData Script(params object[] pairs)
        {
            return Body("scriptData", Body(pairs));
        }

        static GSData Error(string key, string reason)
        {
            return Body("error", Body(key, reason));
        }
    }
}
