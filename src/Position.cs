/*
 * Serializable left-or-right choice, with Left pinned to zero and Right at one.
 */
using System;

[Serializable]
public enum Position {
	Left = 0,
	Right,
}
