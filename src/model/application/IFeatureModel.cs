using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.application
{
    /// <summary>
    /// Features the server has switched on for this client, e.g. "DOUBLE_EXPERIENCE" or "INAPP".
    /// </summary>
    public interface IFeatureModel
    {
        /// <summary>
        /// Raised when a new state from the server changes the set of active features.
        /// </summary>
        event Action FeatureListChanged;

        HashSet<string> ActiveFeatures { get; }

        /// <summary>
        /// Asks the server for the active features; the answer arrives later.
        /// </summary>
        void RequestState();

        bool IsFeatureActive(string feature);
    }
}
