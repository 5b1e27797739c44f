/// <summary>
/// Transition styles: none, fade, slide or overlap.
/// </summary>
public enum Style
{
    None, Fade, Slide, Overlap
}
