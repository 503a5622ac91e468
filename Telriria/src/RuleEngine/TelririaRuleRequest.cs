/*
 * Holds rule-engine inputs as one shared object restored from storage, overriding base properties
 * so that changes are saved. Stored values such as the dates, location, country, article tagging
 * and the within-app change flags go through setters that compare against the base value and save
 * only on a real change. The current time, form factor and connection type are computed from other
 * helpers on every read and have no setters here. The next appointment date and the mean daily
 * usage are cached in private fields and refreshed by their own getters, and the appointment
 * getter saves the object each time it refreshes.
 */
using System;
using Telriria.Helpers;
using RuleEngine;

using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;
using Newtonsoft.Json;

namespace Telriria.RuleEngine
{
    /// <summary>
    /// Rule-engine input kept in storage. A setter that changes a value saves the whole object
    /// immediately; setting an equal value causes no write.
    /// </summary>
    public class TelririaRuleRequest : RuleRequest
    {
        /// <summary>
        /// When false, the next read of DateOfNextUpcomingAppointmentDate searches the saved
        /// appointments. It starts false, so the first read always searches.
        /// </summary>
        bool NextAppointmentDateProcessed = false;
        /// <summary>
        /// Holds the cached result. Default means either that no search has run yet or that the
        /// last search found no future appointment.
        /// </summary>
        DateTime _DateOfNextUpcomingAppointmentDate = default(DateTime);

        /// <summary>
        /// The single instance is loaded from saved state on first access.
        /// </summary>
        private static readonly Lazy<TelririaRuleRequest> lazy = new Lazy<TelririaRuleRequest>(() =>
        {
            // Lazy runs this factory once and keeps its result for the life of the process, so
            // later saves never reload the instance.
            return MyStorageManager.RetrieveSavedRuleRequest();
        });

        public static TelririaRuleRequest Instance { get { return lazy.Value; } }

        public TelririaRuleRequest() : base()
        {

        }

        /// <summary>
        /// Not serialized. Always returns the current time.
        /// </summary>
        [JsonIgnore]
        public override DateTime TodayDate
        {
            get
            {
                return DateTime.Now;
            }
        }

        public override DateTime OnboardingCompletionDate
        {
            get
            {
                return base.OnboardingCompletionDate;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so the same tick count with a
                // different Kind counts as unchanged and is not saved.
                if (value != base.OnboardingCompletionDate)
                {
                    base.OnboardingCompletionDate = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override DateTime FittingDate
        {
            get
            {
                return base.FittingDate;
            }
            set
            {
                if (value != base.FittingDate)
                {
                    base.FittingDate = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        /// <summary>
        /// Cached date of the nearest appointment after now, or default(DateTime) when there is
        /// none. Each recomputation also saves the object.
        /// </summary>
        public override DateTime DateOfNextUpcomingAppointmentDate
        {
            get
            {
                DateTime now = DateTime.Now;
                // For example, with a cached 10:00 and a read at 11:00, the cached date has
                // passed, so the flag is cleared and the search runs again. A cached future date
                // skips the search, so a newly saved earlier appointment is not seen until that
                // date passes or the setter runs.
                if (now > _DateOfNextUpcomingAppointmentDate)
                {
                    // The cache is recomputed only after a real date has passed. With none found,
                    // it stays default and is not searched again until the setter runs.
                    if (_DateOfNextUpcomingAppointmentDate != default(DateTime))
                    {
                        NextAppointmentDateProcessed = false;
                    }
                }

                if (!NextAppointmentDateProcessed)
                {
                    var savedAppointments = MyStorageManager.RetrieveSavedAppointments(true);
                    // Sorted ascending, so the first future appointment is the nearest one.
                    savedAppointments.Sort((p,q) => { return p.Datetime.CompareTo(q.Datetime); });
                    DateTime nextDateTime;
                    nextDateTime = default(DateTime);
                    foreach (var appointment in savedAppointments)
                    {
                        // The test is strictly after now. With appointments at 09:00, 14:00 and
                        // 18:00 and a read at 12:00, the result is 14:00. An appointment at
                        // exactly now is skipped.
                        if (appointment.Datetime > now)
                        {
                            nextDateTime = appointment.Datetime;
                            break;
                        }
                    }

                    NextAppointmentDateProcessed = true;
                    _DateOfNextUpcomingAppointmentDate = nextDateTime;
                    // The save happens inside the getter, so a plain read can write to storage.
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }

                return _DateOfNextUpcomingAppointmentDate;
            }
            // Unlike the other setters, this one does not save. Saving happens on the next read,
            // when the search runs.
            set
            {
                // Clearing the flag means the next read recomputes and replaces the value just
                // set.
                NextAppointmentDateProcessed = false;
                _DateOfNextUpcomingAppointmentDate = value;
            }
        }

        public override string FormFactor
        {
            get
            {
                // A known type is reported by its enum member name through ToString.
                var type = MyStorageManager.RetrieveHearingFormFactor();
                // Unknown is reported as null.
                return (type == SdkManager.HearingAidType.Unknown) ? null : type.ToString();
            }
        }

        public override string AppLocation
        {
            get
            {
                return base.AppLocation;
            }

            set
            {
                // String != compares values, not references. Null and an empty string differ, so
                // changing null to "" counts as a change and is saved.
                if (value != base.AppLocation)
                {
                    base.AppLocation = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override string HomeCountry
        {
            get
            {
                return base.HomeCountry;
            }

            set
            {
                if (value != base.HomeCountry)
                {
                    base.HomeCountry = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override string ConnectionType
        {
            get
            {
                // The rule engine sees exactly "Connected" or "notConnected", with different
                // capitalisation, so rules must match these strings as written.
                var value = "notConnected";
                // Only the plain connected state counts. Connected while charging reports
                // notConnected.
                if (SDKManagerPairingHelper.Instance.State == SDKManagerPairingHelperState.HearingSystemConnected)
                {
                    value = "Connected";
                }

                return value;
            }
        }

        public override bool ProgramChangedWithinAppBool
        {
            get
            {
                return base.ProgramChangedWithinAppBool;
            }
            set
            {
                // Setting the same flag to true again does not write. Only the first change from
                // false to true, or back, is saved.
                if (value != base.ProgramChangedWithinAppBool)
                {
                    base.ProgramChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override bool HearingDirectionChangedWithinAppBool
        {
            get
            {
                return base.HearingDirectionChangedWithinAppBool;
            }
            set
            {
                if (value != base.HearingDirectionChangedWithinAppBool)
                {
                    base.HearingDirectionChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override bool BassChangedWithinAppBool
        {
            get
            {
                return base.BassChangedWithinAppBool;
            }
            set
            {
                if (value != base.BassChangedWithinAppBool)
                {
                    base.BassChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override bool TrebleChangedWithinAppBool
        {
            get
            {
                return base.TrebleChangedWithinAppBool;
            }
            set
            {
                if (value != base.TrebleChangedWithinAppBool)
                {
                    base.TrebleChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override bool NoiseChangedWithinAppBool
        {
            get
            {
                return base.NoiseChangedWithinAppBool;
            }
            set
            {
                if (value != base.NoiseChangedWithinAppBool)
                {
                    base.NoiseChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override bool WindChangedWithinAppBool
        {
            get
            {
                return base.WindChangedWithinAppBool;
            }
            set
            {
                if (value != base.WindChangedWithinAppBool)
                {
                    base.WindChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override bool VolumeChangedWithinAppBool
        {
            get
            {
                return base.VolumeChangedWithinAppBool;
            }
            set
            {
                if (value != base.VolumeChangedWithinAppBool)
                {
                    base.VolumeChangedWithinAppBool = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        public override string ArticleTagging
        {
            get
            {
                return base.ArticleTagging;
            }
            set
            {
                if (value != base.ArticleTagging)
                {
                    base.ArticleTagging = value;
                    MyStorageManager.UpdateSavedRuleRequest(this);
                }
            }
        }

        /// <summary>
        /// Neither this cache nor its timestamp has a setter. Both are kept only in memory and
        /// change only inside the getter below.
        /// </summary>
        double _MeanDailyUsage = 0;
        DateTime lastDailyUsageUpdate;

        public override decimal MeanDailyUsage
        {
            get
            {
                // Abs ignores the sign, so only the gap matters. On the first read the default
                // timestamp makes the gap huge and forces a refresh.
                TimeSpan elapsedTime = lastDailyUsageUpdate.Subtract(DateTime.Now);
                // For example, a last update at 10:00 read at 10:20 gives -20 minutes, 20 after
                // Abs, which is over 15, so the value is refreshed. A read at 10:10 gives 10 and
                // returns the cached value.
                var totalMin = Math.Abs(elapsedTime.TotalMinutes);

                try
                {
                    // Refreshes at most every 15 minutes. If the refresh throws, the previous
                    // value (0 at first) is returned and the timestamp is unchanged, so the next
                    // read retries.
                    if (totalMin > 15)
                    {
                        _MeanDailyUsage = DailyUsageHelper.Instance.DailyUsageInSeconds();
                        // The timestamp is set only after the helper returns, so a call that
                        // throws leaves the old timestamp in place.
                        lastDailyUsageUpdate = DateTime.Now;
                    }
                }
                catch (Exception ex)
                {
                    this.Log($"MeanDailyUsage Exception {ex}");
                }


                // The helper's double is converted to decimal only on return, so the cache itself
                // stays a double.
                return (decimal)_MeanDailyUsage;
            }
        }
    }
}
