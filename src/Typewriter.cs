using UnityEngine;

/// <summary>
/// Text holder of the comment bubble (Comment.textHolder). Nothing calls into it: Comment writes
/// its text straight to its SpriteText.
/// </summary>
public class Typewriter : MonoBehaviour {
}
