/// <summary>
/// Player actions that HappySegment counts into a segment.
/// </summary>
public enum SegmentEnum
{
    adWatch
}
