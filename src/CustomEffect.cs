using System;

/// <summary>
/// Hands each state to the callback, with the two values it was given.
/// </summary>
public class CustomEffect<T> : Effect {
	Action<float, T, T> callback;
	T a, b;

	public CustomEffect (Action<float, T, T> callback, float duration, T a, T b) {
		this.callback = callback;
		this.duration = duration;
		this.a = a;
		this.b = b;
	}

	public override void apply (float state) {
		callback (state, a, b);
	}
}
