/*
 * Callback signature taking a SpriteBase and an integer, returning nothing.
 */
using UnityEngine;

public delegate void AnimCompleteDelegateMaxi(SpriteBase sprite, int data);
