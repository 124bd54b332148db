// Stand-in for the trial/licence API, a licence server that always refuses: this copy stays on trial.
// SyranexController stands in for the VR head, a device: the scene sets and aims its Transform.
using System;

namespace Assets.SyranexAPI.Scripts
{
	public class SyranexAPI
	{
		public static SyranexAPI Instance { get; } = new SyranexAPI();
		public static EventHandler TrialChanged;
		public bool TrialActive => !CheckIsApplicationAvailable();
		public bool CheckIsApplicationAvailable() => false;
		public void SetTrialLevelEndReached() => TrialChanged?.Invoke(this, EventArgs.Empty);
	}

	public static class SyranexController
	{
		public static VrCamera vrCamera = new VrCamera();
	}

	public class VrCamera
	{
		public UnityEngine.Transform vrCameraHeading;
	}
}
