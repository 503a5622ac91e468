/*
 * Holds an analytics event name as a format string and builds the reported name by filling its
 * placeholders from the current parameters, leaving each subclass to decide how Track records the
 * event.
 */
using System;
using Telriria.NavigationModel;

namespace Telriria.AdobeAnalytics
{
    public abstract class BaseTrack
    {
        private string NameFormat { get; set; }
        protected string[] Parameters { get; set; }
        public string Name
        {
            get
            {
                // A null or empty Parameters falls through to the raw format. Otherwise there must
                // be an entry for every placeholder index, or string.Format throws
                // FormatException.
                if (Parameters?.Length > 0)
                    return string.Format(NameFormat, Parameters).Trim();
                return NameFormat;
            }
        }

        public BaseTrack(string name, string[] parameters = null)
        {
            NameFormat = name;
            Parameters = parameters;
        }

        public abstract void Track(NavigationDescriptor navigationDescriptor, ApplyArguments applyArguments = null, params string[] parameters);
    }
}
