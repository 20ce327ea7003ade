// Stand-in for CodeStage Anti-Cheat's detectors: they keep the callback and detect nothing on this machine.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		private static Action onDetected;

		public static void StartDetection(Action callback)
		{
			onDetected = callback;
		}
	}

	public static class InjectionDetector
	{
		private static Action onDetected;

		public static void StartDetection(Action callback)
		{
			onDetected = callback;
		}
	}
}
