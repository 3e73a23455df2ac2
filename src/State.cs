/// <summary>
/// Mutable value type that pairs an ItemState with a string field named useFor.
/// </summary>
public struct state{
	public ItemState itemState;
	public string useFor;
}
