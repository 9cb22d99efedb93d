/// <summary>
/// Does nothing while its duration passes, delaying the chain's next step.
/// </summary>
public class PauseEffect : Effect {

	public PauseEffect (float duration) {
		this.duration = duration;
	}

	public override void apply (float state) {
	}
}
