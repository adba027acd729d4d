/// <summary>
/// The Android store the build is published on; it picks the rating store and URL.
/// </summary>
public enum AndroidChannel
{
    TapTap,
    HaoYou
}
