/*
 * Removes its own GameObject when asked, deferring the Destroy through a zero-delay Invoke.
 */
using UnityEngine;

namespace JalreTia {
	public class UIObjParticleFly : MonoBehaviour {
		public UIObjParticleFly ()
		{

		}

		public void DeleteMyself()
		{

			Invoke ("DelayToDestroy",0.0f);
		}
		private void DelayToDestroy()
		{
			Destroy (this.gameObject);
		}
	}
}
