namespace VELLELIA.ic_class
{
    public static class Earth
    {
        /// <summary>
        /// The half of the earth the moon is seen from; in the southern one its lit side is mirrored.
        /// </summary>
        public enum Hemispheres
        {
            Northern,
            Southern
        }
    }
}
