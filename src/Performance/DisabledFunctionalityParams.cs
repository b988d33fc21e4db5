namespace Performance
{
    /// <summary>
    /// A functionality's parameters for each performance class and each device model.
    /// </summary>
    public class DisabledFunctionalityParams
    {
        public PerformanceFunctionality functionalityType;
        public DisabledClassParam[] classParams;
        public DisabledDeviceParam[] deviceParams;
    }
}
