/*
 * Loads the boss schedule and each boss's details from two JSON files into a map from UTC time of
 * day to the bosses due then, and keeps each boss's bonus-chest claim date, mirrored to a third
 * file. BossTimeData turns the schedule's local times into UTC keys, and Load joins them by boss
 * name with the BossDetailsData records into BossDetails values. Times and Claimed stay null until
 * Load runs, so IsClaimed, Claim, Declaim and Save all depend on it having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace JaldaNor
{
    public struct BossDetails
    {
        public string Name { get; private set; }
        public string Icon { get; private set; }
        public string Zone { get; private set; }
        public string Location { get; private set; }
        public string WikiLink { get; private set; }
        public ChatLink Waypoint { get; private set; }

        /// <summary>
        /// The waypoint number from the details file becomes a map-type ChatLink, so it can be
        /// copied as a chat code.
        /// </summary>
        public BossDetails(string name, string icon, string zone, string location, string wikiLink, uint waypoint)
            : this()
        {
            Name = name;
            Icon = icon;
            Zone = zone;
            Location = location;
            WikiLink = wikiLink;
            Waypoint = new ChatLink(ChatLinkHeader.Map, waypoint);
        }
    }

    public class BossDetailsData
    {
        public string icon { get; set; }
        public string zone { get; set; }
        public string location { get; set; }
        public string wiki { get; set; }
        public uint waypoint { get; set; }
    }

    public class BossTimeData
    {
        public int timezone { get; set; }
        public Dictionary<string, IList<string>> events { get; set; }

        public Dictionary<TimeSpan, IList<string>> GetUtcEvents()
        {
            Dictionary<TimeSpan, IList<string>> utcEvents = new Dictionary<TimeSpan, IList<string>>();
            foreach (KeyValuePair<string, IList<string>> entry in events)
            {
                // The file's offset is in whole hours, and subtracting it shifts each time to UTC:
                // "23:30" with timezone -2 gives 1.01:30:00.
                TimeSpan time = TimeSpan.Parse(entry.Key) - TimeSpan.FromHours(timezone);
                // Keeping only hours, minutes and seconds drops the day part, so 1.01:30:00
                // becomes 01:30. If two local times land on the same UTC key, only the later entry
                // is kept.
                utcEvents[new TimeSpan(time.Hours, time.Minutes, time.Seconds)] = entry.Value;
            }
            return utcEvents;
        }
    }

    public static class Bosses
    {
        public static Dictionary<TimeSpan, List<BossDetails>> Times;
        public static Dictionary<string, DateTime> Claimed;

        public static void Load()
        {
            BossTimeData deserialized = JsonConvert.DeserializeObject<BossTimeData>(
                File.ReadAllText("bosstimes.json")
            );
            Dictionary<TimeSpan, IList<string>> utcEvents = deserialized.GetUtcEvents();
            Dictionary<string, BossDetailsData> data = JsonConvert.DeserializeObject<Dictionary<string, BossDetailsData>>(
                File.ReadAllText("bossdata.json")
            );
            Times = new Dictionary<TimeSpan, List<BossDetails>>();

            foreach (KeyValuePair<TimeSpan, IList<string>> entry in utcEvents)
            {
                foreach (string name in entry.Value)
                {
                    // The indexer throws if a scheduled name has no entry in bossdata.json, which
                    // aborts Load.
                    BossDetailsData bossDetailsData = data[name];
                    // Bosses sharing a UTC time go into one list, in schedule order.
                    if (!Times.ContainsKey(entry.Key)) Times[entry.Key] = new List<BossDetails>();
                    Times[entry.Key].Add(new BossDetails(
                        name,
                        bossDetailsData.icon,
                        bossDetailsData.zone,
                        bossDetailsData.location,
                        bossDetailsData.wiki,
                        bossDetailsData.waypoint
                    ));
                }
            }

            Dictionary<string, string> claims;
            // A missing or unreadable claims file leaves no claims instead of failing the load.
            try
            {
                claims = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText("bossclaims.json"));
            }
            catch
            {
                 claims = JsonConvert.DeserializeObject<Dictionary<string, string>>("{}");
            }
            
            Claimed = new Dictionary<string, DateTime>();

            foreach (KeyValuePair<string, string> kvp in claims)
            {
                // An entry whose date text doesn't parse is dropped, and the rest still load.
                try
                {
                    Claimed[kvp.Key] = DateTime.Parse(kvp.Value);
                }
                catch { }
            }
        }

        public static bool IsClaimed(string boss)
        {
            if (Claimed.ContainsKey(boss))
            {
                // Only the dates are compared, so a claim lasts through its UTC day. Claimed at
                // 23:50 UTC, it reads false from 00:00 UTC the next day.
                return DateTime.UtcNow.Date <= Claimed[boss].Date;
            }

            return false;
        }

        public static void Claim(string boss)
        {
            Claimed[boss] = DateTime.UtcNow;

            Save();
        }

        public static void Declaim(string boss)
        {
            if (Claimed.ContainsKey(boss))
                Claimed.Remove(boss);

            Save();
        }

        public static void Save()
        {
            Dictionary<string, string> claims = new Dictionary<string, string>();

            foreach (KeyValuePair<string, DateTime> kvp in Claimed)
            {
                // Dates are written with ToString and read back by DateTime.Parse in Load, both
                // under the current culture, so the two must agree for claims to survive a
                // restart.
                claims[kvp.Key] = kvp.Value.ToString();
            }
            
            // Each save replaces the whole file.
            File.WriteAllText("bossclaims.json", JsonConvert.SerializeObject(claims));
        }
    }
}
