/*
 * Serializable set of three characters; Hans is zero, so it is the default.
 */
using System;

[Serializable]
public enum Character {
	Hans,
	OldButler,
	Annie,
}
