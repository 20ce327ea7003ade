/*
 * Turns on the display object for one game prop type. SetPropShow only ever activates objects and
 * never turns any off, so after several calls several objects can be active together.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia {
	public class UIDisplayprops : MonoBehaviour {
		public	GameObject	objan;
		public	GameObject	objwan;
		public	GameObject	objnuan;
		public	GameObject	objnao;
		// Use this for initialization
		void Awake ()
		{

		}

		// Use this for initialization
		void Start ()
		{

		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
		public void SetPropShow(MelsaNo.EGamePropType type)
		{
			// Each listed prop type activates its own object. Unlisted types change nothing.
			switch (type) {
			case MelsaNo.EGamePropType.Prop_addtime:
					NGUITools.SetActive (objan, true);
					break;
			case MelsaNo.EGamePropType.Prop_perfectend:
					NGUITools.SetActive (objwan, true);
					break;
			case MelsaNo.EGamePropType.Prop_warmplace:
					NGUITools.SetActive (objnuan, true);
					break;
			case MelsaNo.EGamePropType.Prop_badman:
					NGUITools.SetActive (objnao, true);
					break;
			default:
					break;
			}
		}
	}
}
