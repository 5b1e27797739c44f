/*
 * Three content modes: logo enabled, back enabled, or disabled.
 */
using DG.Tweening;

public enum Content
{
    EnableLogo,
    EnableBack,
    Disable
}
