namespace H.Common.Ads
{
    /// <summary>
    /// How an ad ended, as the ad services report it.
    /// </summary>
    public enum AdsResult
    {
        Failed,
        Skipped,
        Finished
    }
}
