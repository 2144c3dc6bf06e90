/*
 * Event payload keyed by attribute type: Values renders every entry as a string in a new
 * dictionary, and GetValue returns one stored object cast to the requested type.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.analytics.api;

namespace com.telrania.dice.legends.view.analytics.analyticsevent
{
    public struct AnalyticsEventValue : IAnalyticsEventValue
    {
        private readonly IDictionary<AnalyticsEventAttributeType, object> _values;

        public AnalyticsEventValue(IDictionary<AnalyticsEventAttributeType, object> values)
        {
            _values = values;
        }

        public IDictionary<AnalyticsEventAttributeType, string> Values
        {
            get { return _values.ToDictionary(e => e.Key, e => e.Value.ToString()); }
        }

        public TValue GetValue<TValue>(AnalyticsEventAttributeType attribute)
        {
            // This cast unboxes, so the requested type must match exactly; a stored int read as
            // long throws.
            return (TValue) _values[attribute];
        }
    }
}
