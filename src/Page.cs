/// <summary>
/// Three page values; None is zero, so a default Page is None.
/// </summary>
public enum Page {
	None,
	Main,
	Options
}
