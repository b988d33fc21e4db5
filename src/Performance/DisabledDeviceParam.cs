using System.Collections.Generic;

namespace Performance
{
    /// <summary>
    /// The parameters a functionality uses on one device model.
    /// </summary>
    public class DisabledDeviceParam
    {
        public string deviceIdentifier;
        public Dictionary<string, string> parameters;
    }
}
