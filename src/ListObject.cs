using System.Collections.Generic;

/// <summary>
/// Members of a counted group ("N X") of a HOG stage; the list shows the count and the name of
/// member 1, and the name of member 0 when one is left.
/// </summary>
[System.Serializable]
public class ListObject
{
	public List<UIButton> multipleObjectToGet = new List<UIButton>();
}
