namespace TelviRa
{
    public static class Config
    {
        /// <summary>
        /// Slots of the first and second libero, after the six court positions.
        /// </summary>
        public enum Lpos
        {
            Lf11 = 11,
            Lf12 = 12
        }
    }
}
