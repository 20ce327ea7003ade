/*
 * Holds a countdown for one cell index: each Update subtracts frame time from fTimeLeft and sets
 * bCanDo once it reaches zero.
 */
using UnityEngine;


namespace JalreTia{
	public class CellBirthHelper
	{
			
		public int         		iIndex;
		public float       		fTimeLeft;
		public bool         	bCanDo;
	
		
		public CellBirthHelper()
		{
		}
		
		
		public void Update(){
			
			fTimeLeft -= Time.deltaTime;
				
			if(fTimeLeft <= 0){
				bCanDo = true;
			}		
		}		
	}
}
