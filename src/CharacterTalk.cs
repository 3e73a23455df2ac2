/*
 * Serializable two-way choice, with Self pinned to zero and Other at one.
 */
using System;

[Serializable]
public enum CharacterTalk {
	Self = 0,
	Other,
}
