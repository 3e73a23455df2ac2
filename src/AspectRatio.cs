/// <summary>
/// Two scaling choices; Keep is zero and therefore the default value.
/// </summary>
public enum AspectRatio {
	Keep,
	Strecth,
};
