/*
 * Three content modes: logo enabled, back enabled, or disabled.
 */
public enum Content
{
    EnableLogo,
    EnableBack,
    Disable
}
