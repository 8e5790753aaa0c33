// Small working replacement for the UltimateTimer plug-in: counts down in game time, raises its
// delay-reached event each time the count runs out and its complete event after RepeatCount runs
// (0 runs for ever), and formats the time left.
using System;
using UnityEngine;

public class UltimateTimerEventArgs : EventArgs
{
	public GameObject gameobject;
}

public static class UTUtility
{
	public enum FRACTION_ACCURACY { NONE, ONES, TENS, HUNDREDS }

	public struct TimeContainer
	{
		public int hours, minutes, seconds;
		public float fractionOfSeconds;
		public TimeContainer(int hours, int minutes, int seconds, float fractionOfSeconds)
		{
			this.hours = hours; this.minutes = minutes; this.seconds = seconds; this.fractionOfSeconds = fractionOfSeconds;
		}
		public float Milliseconds { get { return ((hours * 60 + minutes) * 60 + seconds + fractionOfSeconds) * 1000f; } }
	}
}

public class UltimateTimer : MonoBehaviour
{
	public int minutes, seconds;
	public float fractionOfSeconds;
	public int RepeatCount = 1;
	public UTUtility.FRACTION_ACCURACY FractionDisplayAccuracy = UTUtility.FRACTION_ACCURACY.NONE;
	public string PreFractionSymbol = ".";
	public string PostFractionSymbol = "";
	public bool SecondsDisplayLessThanTenLeadingZero = true;

	public event EventHandler<UltimateTimerEventArgs> UltimateTimerEventDelayReached;
	public event EventHandler<UltimateTimerEventArgs> UltimateTimerEventComplete;

	float left = -1;
	int runs;
	bool running;

	public float TotalTimeToRun { get { return (minutes * 60 + seconds + fractionOfSeconds) * 1000f; } }
	/// <summary>Milliseconds left in this run.</summary>
	public float TimeLeft { get { return left < 0 ? TotalTimeToRun : left; } }

	public void SetTimer(float milliseconds, int repeatCount, bool startNow)
	{
		minutes = (int)(milliseconds / 60000f);
		seconds = (int)(milliseconds / 1000f) % 60;
		fractionOfSeconds = milliseconds / 1000f - minutes * 60 - seconds;
		RepeatCount = repeatCount;
		left = TotalTimeToRun;
		runs = 0;
		running = startNow;
	}
	public void SetTimer(UTUtility.TimeContainer time, int repeatCount, bool startNow) { SetTimer(time.Milliseconds, repeatCount, startNow); }

	public void StartTimer()
	{
		if (left <= 0) { left = TotalTimeToRun; runs = 0; }
		running = true;
	}
	public void StopTimer() { running = false; left = TotalTimeToRun; runs = 0; }

	void Update()
	{
		if (!running) return;
		left -= Time.deltaTime * 1000f;
		if (left > 0) return;
		runs++;
		bool last = RepeatCount > 0 && runs >= RepeatCount;
		var args = new UltimateTimerEventArgs { gameobject = gameObject };
		if (last) { running = false; left = 0; }
		else left += TotalTimeToRun;
		if (UltimateTimerEventDelayReached != null) UltimateTimerEventDelayReached(this, args);
		if (last && UltimateTimerEventComplete != null) UltimateTimerEventComplete(this, args);
	}

	/// <summary>The time as text: [m:]s, then the fraction digits between their symbols.</summary>
	public string DisplayTimer(float milliseconds)
	{
		float total = Mathf.Max(0, milliseconds) / 1000f;
		int m = (int)(total / 60), s = (int)total % 60;
		string text = m > 0 ? m + ":" + s.ToString("00") : (SecondsDisplayLessThanTenLeadingZero ? s.ToString("00") : s.ToString());
		int digits = (int)FractionDisplayAccuracy;
		if (digits == 0) return text + PostFractionSymbol;
		int fraction = (int)((total - (int)total) * Mathf.Max(1, (float)Math.Pow(10, digits)));
		return text + PreFractionSymbol + fraction.ToString(new string('0', digits)) + PostFractionSymbol;
	}
}
