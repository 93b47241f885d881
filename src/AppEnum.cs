/// <summary>
/// The app tags that HappySegment reports.
/// </summary>
public enum AppEnum
{
    android_h
}
