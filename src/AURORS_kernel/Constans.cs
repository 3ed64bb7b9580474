namespace AURORS_kernel
{
    /// <summary>
    /// Fixed numbers of the rules: the slots of the camp and of the portal.
    /// </summary>
    public static class Constans
    {
        public static int campSlotsCount;
        public static int portalSlotsCount;

        public static void createObj()
        {
            campSlotsCount = 5;
            portalSlotsCount = 3;
        }
    }
}
