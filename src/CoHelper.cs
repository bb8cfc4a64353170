/*
 * Provides coroutine iterators that move a float, Color, Vector2 or Vector3 from one value to
 * another over a time span, advancing once per yielded frame. The Lerp overloads hand each
 * interpolated value to a caller-supplied delegate along with a host object, and the delegate can
 * end the run early. The LerpMember overloads instead write each value into a public field or
 * property, found by name through reflection. Each version measures time with Time.deltaTime, so
 * it only advances when something such as StartCoroutine steps it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public static class CoHelper
{
	/// <summary>
	/// This is a callback to get linearly interpolated values between two different values of floats.
	/// </summary>
	/// <param name="target">Target object.</param>
	/// <param name="value">Interpolated float.</param>
	/// <returns>true to keep the interpolation running, false to stop it.</returns>
	public delegate bool UpdateValue<T, U>(T target, U value);
	
	/// <summary>
	/// Time is advanced before progress is computed, so the first callback already sees
	/// deltaTime/duration, never 0. For example, duration 1 with 0.4-second frames gives 0.4, 0.8,
	/// then 1.0 (time 1.2 clamped), so the last value is exactly `to`. A duration of zero or less
	/// skips the loop and never calls the callback.
	/// </summary>
	public static IEnumerator Lerp<T>(float from, float to, float duration, UpdateValue<T, float> callback, T host) {
		for (float time = 0f; time < duration; ) {
			time += Time.deltaTime;
			float progress = Mathf.Clamp01(time / duration);
			// Returning false ends the iterator at once, skipping the frame yield.
			if (!callback(host, Mathf.Lerp(from, to, progress))) {
				yield break;
			}
			// After the final callback this still yields one more frame before the loop test ends
			// it.
			yield return 0;
		}
	}
	
	public static IEnumerator Lerp<T>(Color from, Color to, float duration, UpdateValue<T, Color> callback, T host) {
		for (float time = 0f; time < duration; ) {
			time += Time.deltaTime;
			float progress = Mathf.Clamp01(time / duration);
			if (!callback(host, Color.Lerp(from, to, progress))) {
				yield break;
			}
			yield return 0;
		}
	}
	
	public static IEnumerator Lerp<T>(Vector2 from, Vector2 to, float duration, UpdateValue<T, Vector2> callback, T host) {
		for (float time = 0f; time < duration; ) {
			time += Time.deltaTime;
			float progress = Mathf.Clamp01(time / duration);
			// Interpolating x and y separately with the same progress gives the same result as
			// Vector2.Lerp.
			if (!callback(host, new Vector2(Mathf.Lerp(from.x, to.x, progress), Mathf.Lerp(from.y, to.y, progress)))) {
				yield break;
			}
			yield return 0;
		}
	}
	
	public static IEnumerator Lerp<T>(Vector3 from, Vector3 to, float duration, UpdateValue<T, Vector3> callback, T host) {
		for (float time = 0f; time < duration; ) {
			time += Time.deltaTime;
			float progress = Mathf.Clamp01(time / duration);
			if (!callback(host, Vector3.Lerp(from, to, progress))) {
				yield break;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Nothing here runs until the first MoveNext. The member lookup then happens once, not every
	/// frame, and a null host throws at GetType.
	/// </summary>
	public static IEnumerator LerpMember(float from, float to, float duration, object host, string memberName) {
		var type = host.GetType();
		// The default lookup matches only public members, so private fields are never found.
		var field = type.GetField(memberName);
		var prop = type.GetProperty(memberName);

		// The field is tried first, and the property is used only when no field matched.
		if (field != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				// The field's type must accept a boxed float, or SetValue throws. Unlike Lerp,
				// this version cannot stop early and always runs until the duration has passed.
				field.SetValue(host, Mathf.Lerp(from, to, progress));
				yield return 0;
			}
		} else if (prop != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				prop.SetValue(host, Mathf.Lerp(from, to, progress), null);
				yield return 0;
			}
		} else {
			// When neither member is found, it only logs, and the iterator finishes without
			// yielding any frame.
			Debug.LogError(string.Format("Can't find any field or property called {0} on type {1} on object {2}", memberName, type, host));
		}
	}
	
	/// <summary>
	/// This uses the same lookup order and timing as the float version, with Color.Lerp on the
	/// already clamped progress.
	/// </summary>
	public static IEnumerator LerpMember(Color from, Color to, float duration, object host, string memberName) {
		var type = host.GetType();
		var field = type.GetField(memberName);
		var prop = type.GetProperty(memberName);
		
		if (field != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				field.SetValue(host, Color.Lerp(from, to, progress));
				yield return 0;
			}
		} else if (prop != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				prop.SetValue(host, Color.Lerp(from, to, progress), null);
				yield return 0;
			}
		} else {
			Debug.LogError(string.Format("Can't find any field or property called {0} on type {1} on object {2}", memberName, type, host));
		}
	}
	
	public static IEnumerator LerpMember(Vector2 from, Vector2 to, float duration, object host, string memberName) {
		var type = host.GetType();
		var field = type.GetField(memberName);
		var prop = type.GetProperty(memberName);
		
		if (field != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				field.SetValue(host, Vector2.Lerp(from, to, progress));
				yield return 0;
			}
		} else if (prop != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				prop.SetValue(host, Vector2.Lerp(from, to, progress), null);
				yield return 0;
			}
		} else {
			Debug.LogError(string.Format("Can't find any field or property called {0} on type {1} on object {2}", memberName, type, host));
		}
	}
	
	/// <summary>
	/// The final write is exactly `to`, because progress clamps to 1 once time reaches the
	/// duration.
	/// </summary>
	public static IEnumerator LerpMember(Vector3 from, Vector3 to, float duration, object host, string memberName) {
		var type = host.GetType();
		var field = type.GetField(memberName);
		var prop = type.GetProperty(memberName);
		
		if (field != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				field.SetValue(host, Vector3.Lerp(from, to, progress));
				yield return 0;
			}
		} else if (prop != null) {
			for (float time = 0f; time < duration; ) {
				time += Time.deltaTime;
				float progress = Mathf.Clamp01(time / duration);
				prop.SetValue(host, Vector3.Lerp(from, to, progress), null);
				yield return 0;
			}
		} else {
			Debug.LogError(string.Format("Can't find any field or property called {0} on type {1} on object {2}", memberName, type, host));
		}
	}
}
