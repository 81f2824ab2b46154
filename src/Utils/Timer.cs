using UnityEngine;

namespace Utils {
	/// <summary>
	/// Static game clock over Time.time that leaves out paused intervals. For example, reset at 10,
	/// pause at 15 and unpause at 18 give timeInPause 3, so getTime at 20 returns 20-3-10=7.
	/// </summary>
	public class Timer {

		static float timeStart = 0;
		
		static float timeInPause = 0;
		static float timeStartPause = 0;
		public static bool paused = false;

		public static void reset() {
			timeStart = Time.time;
			timeInPause = 0;
			paused = false;
		}
		
		public static float getTime() {
			if (Timer.paused) {
				// While paused, the time stays frozen at the value it had when the pause began.
				return timeStartPause - timeInPause - timeStart;
			}
			return Time.time - timeInPause - timeStart;
		}
		
		public static void pause() {
			if (Timer.paused) {
				return;
			}
			Timer.paused = true;
			timeStartPause = Time.time;
		}
		
		public static void unpause() {
			if (!Timer.paused) {
				return;
			}
			Timer.paused = false;
			timeInPause += Time.time - timeStartPause;
		} 	
	}
}
