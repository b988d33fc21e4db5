using System.Collections.Generic;

namespace Performance
{
    /// <summary>
    /// The parameters a functionality uses on devices of one performance class.
    /// </summary>
    public class DisabledClassParam
    {
        public DevicePerformanceClass performanceClass;
        public Dictionary<string, string> parameters;
    }
}
