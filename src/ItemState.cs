/// <summary>
/// Used1 to Used8 are 2 to 9; reordering changes any stored int values.
/// </summary>
public enum ItemState{
	Remained, // Not picked up yet
	Obtained, // Picked up, no used yet.
    Used1,
    Used2,    
    Used3,    
    Used4,    
    Used5,    
    Used6,    
    Used7,    
    Used8, 
};
