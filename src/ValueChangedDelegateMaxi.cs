/*
 * Callback signature passing an IObjMaxi and an integer, returning nothing.
 */
using UnityEngine;

public delegate void ValueChangedDelegateMaxi(IObjMaxi obj, int data);
