/*
 * Serializable holder for the star sprites of one level, used in LevelShowControl.littleStarArea.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JalreTia
{
	[System.Serializable]
	public class LittleStarHelper 
	{
		public List<UISprite>	littleStars = new List<UISprite>();
	}
}
