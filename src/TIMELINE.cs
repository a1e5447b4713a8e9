/// <summary>
/// Timelines by the effect the hero code gives them; the values are AlternateTimeline's ids.
/// </summary>
public enum TIMELINE
{
    TIME_CHICKEN = AlternateTimeline.TIMELINE_CHICKEN,
    TIME_BUTTERFLY = AlternateTimeline.TIMELINE_BUTTERFLY,
    TIME_COWARD = AlternateTimeline.TIMELINE_MAGI,
    TIG_FLIP_TIMER = AlternateTimeline.TIMELINE_FULL_MOON
}
