/*
 * Callback signature that receives just an IObjMaxi and returns nothing.
 */
using UnityEngine;

public delegate void MaxiDelegate(IObjMaxi obj);
