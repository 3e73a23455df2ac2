/// <summary>
/// None is zero, so default(StateCamera) is None; Camera_Effect sets JessicaView in Start.
/// </summary>
public enum StateCamera {None=0,JessicaView,CameraSetOperator};
