namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so default(Gender) is Unknown.
        /// </summary>
        Unknown,
        Male,
        Female
    }

    /// <summary>
    /// Represents the position of an ad on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is 0, so default(AdPosition) is Top.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
    }
}
