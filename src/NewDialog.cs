/*
 * Serializable dialog data: a named dialog with character and position holds ordered lines, each
 * with speaker, expression index and text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Conversation
{
	public CharacterTalk characterTalk;
	public int expressionIdx;
	public string text;
}

[System.Serializable]
public class AllDialog
{
	public string dialogName;
	public Character character;
	public Position position;
	
	public List<Conversation> conversation;
}
