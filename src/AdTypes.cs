/// <summary>
/// Declares parallel Admob and GDT ad-kind enums with matching values, each with a callback
/// delegate that receives it.
/// </summary>
public delegate void AdmobCallback(AdmobType type);

public enum AdmobType
{
    None = 0,
    Banner = 1,
    Interstitial = 2,
    RewardedVideo = 3,
    NativeBanner = 4,
}

public delegate void GDTCallback(GDTType type);

public enum GDTType
{
    None = 0,
    Banner = 1,
    Interstitial = 2,
    RewardedVideo = 3,
    NativeBanner = 4,
}
