/*
 * Callback signature like AnimCompleteDelegateMaxi, but it takes an IObjMaxi with the integer.
 */
using UnityEngine;

public delegate void AnimCompleteDelegateObjMaxi(IObjMaxi obj, int data);
