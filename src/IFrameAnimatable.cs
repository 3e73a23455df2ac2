/// <summary>
/// Contract for time-stepped frame animation, with objects chained through previous and next links.
/// </summary>
public interface IFrameAnimatable {
	bool StepAnimCode (float time);
	IFrameAnimatable prev_IFA {get; set;}
	IFrameAnimatable next_IFA {get; set;}
}
