/// <summary>
/// The player's settings, shared by all profiles and written with XmlSerializer. Volumes run from
/// 0 to 1; a new install starts at full volume, full screen, keeping the aspect ratio, with the
/// custom cursor.
/// </summary>
public class SettingStructure
{
	public float musicVolume = 1f;
	public float sfxVolume = 1f;
	public float voiceVolume = 1f;
	public float environmentVolume = 1f;
	public bool fullscreen = true;
	public bool keepAspectRatio = true;
	public bool customCursor = true;
}
