/*
 * Contract for objects that expose a GameObject and a Transform and accept mouse-event listeners,
 * plus three callback kinds, each given an integer.
 */
using UnityEngine;

public interface IObjMaxi {
  void addEventListener(MouseEvent evt, MaxiDelegate del);
  void SetAnimCompleteDelegateMaxi(AnimCompleteDelegateMaxi del, int data);
  void SetValueChangedDelegateMaxi(ValueChangedDelegateMaxi del, int data);
  void SetAnimCompleteDelegateObjMaxi(AnimCompleteDelegateObjMaxi del, int data);
  GameObject gameObject{get;}
  Transform transform {get;}
}
