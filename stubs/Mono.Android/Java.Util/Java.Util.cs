// Stand-in for Java.Util (Mono.Android): Locale, UUID, Calendar, Date and HashSet as Java defines them.
using System;
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        /// <summary>Java lower-cases the language and upper-cases the country.</summary>
        public Locale(string language) : this(language, "")
        {
        }

        public Locale(string language, string country)
        {
            // A null language or country throws NullReferenceException in this stub, where Java
            // throws a NullPointerException.
            Language = (language ?? throw new NullReferenceException()).ToLowerInvariant();
            Country = (country ?? throw new NullReferenceException()).ToUpperInvariant();
        }

        public string Language { get; }
        public string Country { get; }

        public static Locale Taiwan { get; } = new Locale("zh", "TW");

        static Locale defaultLocale;

        /// <summary>The device locale: the machine's culture, English where it names none.</summary>
        public static Locale Default
        {
            get
            {
                if (defaultLocale == null)
                {
                    var culture = CultureInfo.CurrentUICulture;
                    if (culture.Equals(CultureInfo.InvariantCulture))
                        defaultLocale = new Locale("en");
                    else
                    {
                        string region = "";
                        try { region = new RegionInfo(culture.Name).TwoLetterISORegionName; } catch (ArgumentException) { }
                        defaultLocale = new Locale(culture.TwoLetterISOLanguageName, region);
                    }
                }
                return defaultLocale;
            }
            set { defaultLocale = value; }
        }

        public override string ToString() => Country.Length > 0 ? Language + "_" + Country : Language;
        public override bool Equals(object obj) => obj is Locale l && l.Language == Language && l.Country == Country;
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value) { this.value = value; }

        /// <summary>
        /// Bad text throws FormatException here, and braced or undashed forms parse, while Java's
        /// UUID.fromString throws IllegalArgumentException and takes only the dashed form.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        internal static UUID FromGuid(Guid value) => new UUID(value);

        internal Guid Guid => value;

        /// <summary>Java writes UUIDs in lower case.</summary>
        public override string ToString() => value.ToString("D");
        public override bool Equals(object obj) => obj is UUID u && u.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    /// <summary>An instant, as milliseconds since 1970-01-01 UTC.</summary>
    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        DayOfMonth = 5,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14,
    }

    /// <summary>A point in time read and set by field in the host's time zone; months count from 0.</summary>
    public class Calendar : Java.Lang.Object
    {
        DateTime local;

        Calendar(DateTime local) { this.local = local; }

        public static Calendar Instance => new Calendar(DateTime.Now);

        public long TimeInMillis
        {
            get => new DateTimeOffset(local).ToUnixTimeMilliseconds();
            set => local = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime;
        }

        public Date Time => new Date(TimeInMillis);

        /// <summary>
        /// Setting TimeZone changes nothing in this stub: fields are still read and set in the
        /// host's zone, unlike Java, which uses the calendar's zone.
        /// </summary>
        public TimeZone TimeZone { get; set; } = TimeZone.Default;

        public void Set(int year, int month, int date, int hourOfDay, int minute)
        {
            Set(CalendarField.Year, year);
            Set(CalendarField.Month, month);
            Set(CalendarField.DayOfMonth, date);
            Set(CalendarField.HourOfDay, hourOfDay);
            Set(CalendarField.Minute, minute);
        }

        /// <summary>Out-of-range values roll over into the next field, as a lenient calendar does.</summary>
        public void Set(CalendarField field, int value)
        {
            switch (field)
            {
                case CalendarField.Year: local = local.AddYears(value - local.Year); break;
                case CalendarField.Month: local = local.AddMonths(value - (local.Month - 1)); break;
                case CalendarField.DayOfMonth: local = local.AddDays(value - local.Day); break;
                case CalendarField.HourOfDay: local = local.AddHours(value - local.Hour); break;
                case CalendarField.Minute: local = local.AddMinutes(value - local.Minute); break;
                case CalendarField.Second: local = local.AddSeconds(value - local.Second); break;
                case CalendarField.Millisecond: local = local.AddMilliseconds(value - local.Millisecond); break;
            }
        }
    }

    /// <summary>The host's time zone.</summary>
    public class TimeZone : Java.Lang.Object
    {
        TimeZone() { }

        public static TimeZone Default { get; } = new TimeZone();

        /// <summary>
        /// On Windows hosts this gives a Windows zone name, where Java gives an IANA ID.
        /// </summary>
        public string ID => TimeZoneInfo.Local.Id;
    }

    public class Date : Java.Lang.Object
    {
        public Date(long time) { Time = time; }

        public long Time { get; set; }
    }

    /// <summary>A java.util.HashSet: a set of Java objects.</summary>
    public class HashSet : Java.Lang.Object, System.Collections.IEnumerable
    {
        readonly System.Collections.Generic.HashSet<object> items = new System.Collections.Generic.HashSet<object>();

        public int Size() => items.Count;
        public bool Add(Java.Lang.Object item) => items.Add(item);
        public bool Contains(Java.Lang.Object item) => items.Contains(item);
        public bool Remove(Java.Lang.Object item) => items.Remove(item);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
