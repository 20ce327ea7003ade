/*
 * Drives three stacked background sprites that scroll upward in a loop and fade in or out
 * together. Start spaces them one sprite height times fPer apart. On each fixed step, UpdatePos
 * moves them while bMove is set, and UpdateAlpha steps a shared 0–255 alpha toward full or toward
 * zero depending on bAllOpen. SetAllOpenAction is the only outside input: true starts movement and
 * fade-in, and false fades out and stops movement once alpha reaches zero.
 */
using UnityEngine;

namespace JalreTia
{
	public class AllOpenBgdMove : MonoBehaviour
	{
		/// <summary>
		/// 0-三块背景
		/// </summary>

		public Transform backOne;
		public Transform backTwo;
		public Transform backThree;

		public float fMoveSpeed = 5.0f;
		
		public float fPer = 1.4f;

		public int iAlphaSpeed = 5;
		
		//背景素材本身大小(三个一样)
		private Sprite sprite1;
		//对用组件
		public SpriteRenderer spriteRender1;
		public SpriteRenderer spriteRender2;
		public SpriteRenderer spriteRender3;
		//背景大小
		private float sizey;
		
		//相反在游戏结束时使用
		private bool bAllOpen = false;
		//游戏开始，盖子滑动时 使用
		private bool bMove = false;
		private int iAlpha = 0;
		//开局背景 创建
		void Start()
		{
			
			if(backOne && backTwo)
			{
				// spriteRender1 is read from backOne here, but spriteRender2 and spriteRender3
				// have to be assigned in the Inspector, or those two layers never fade.
				spriteRender1 = backOne.gameObject.GetComponent<SpriteRenderer>();
				if(spriteRender1 != null)
				{
					//获得素材
					sprite1 = spriteRender1.sprite;
					if(sprite1 != null)
					{
						//得到素材本身的大小
						sizey = sprite1.bounds.size.y;
						//将一号层的位置在 y的正面移动一个 品的高度
						backOne.transform.position = new Vector3(0.0f, sizey * fPer, 0.0f);
						//将三号层的位置在 y的正反移动一个 品的高度
						backThree.transform.position = new Vector3(0.0f, -sizey * fPer, 0.0f);
					}
				}
			}
		}
		
		void FixedUpdate() 
		{
			//更新位置
			UpdatePos();
			//更新 透明度
			UpdateAlpha();
		}
		/// <summary>
		/// 背景位置更新
		/// </summary>
		private void UpdatePos()
		{
			if(bMove)
			{
				// Layers move by fMoveSpeed world units per fixed step, not scaled by time, so the
				// scroll speed follows the fixed timestep.
				backOne.transform.position = new Vector3(0.0f, backOne.transform.position.y + fMoveSpeed, 0.0f);
				backTwo.transform.position = new Vector3(0.0f, backTwo.transform.position.y + fMoveSpeed, 0.0f);
				backThree.transform.position = new Vector3(0.0f, backThree.transform.position.y + fMoveSpeed, 0.0f);
				
				//判断处理位置两端的背景是否需要移动
				//当 一号层遮住游戏时重置该位置到最下方
				if(backOne.position.y > sizey * fPer + 3)
					//处罚条件1号层的位置高于  品的高度，即1号层完全离开游戏界面时
				{
					backOne.transform.position = new Vector3(0.0f, backThree.transform.position.y - sizey * fPer, 0.0f);
				}
				if(backTwo.position.y > sizey * fPer + 3)
				{
					//当 2号层遮住游戏时重置该位置到最 上 方
					backTwo.transform.position = new Vector3(0.0f, backOne.transform.position.y - sizey * fPer, 0.0f);
				}
				if(backThree.position.y > sizey * fPer + 3)
				{
					//当 3号层遮住游戏时重置该位置到最 上 方
					backThree.transform.position = new Vector3(0.0f, backTwo.transform.position.y - sizey * fPer, 0.0f);
				}
			}
		}
		
		private void SetAlpha(SpriteRenderer render, float falpha)
		{
			if(render != null)
			{
				render.color = new Color(render.color.r, render.color.g, 
				                            render.color.b, falpha);
			}
		}

		private void UpdateAlpha()
		{		
			if(!bAllOpen)
			{
				// With iAlphaSpeed 5, a fade from 255 takes 51 fixed steps to reach 0. The next
				// step clamps at 0 and only then halts scrolling, so the layers keep moving while
				// they fade out.
				iAlpha -= iAlphaSpeed;
				if(iAlpha < 0)
				{
					iAlpha = 0;
					bMove = false;
				}

			}
			else
			{
				bMove = true;
				iAlpha += iAlphaSpeed;
				if(iAlpha > 255)
				{
					iAlpha = 255;
				}
			}

			float fAlpha = iAlpha / 255.0f;
			SetAlpha(spriteRender1, fAlpha);
			SetAlpha(spriteRender2, fAlpha);
			SetAlpha(spriteRender3, fAlpha);
		}

		public void SetAllOpenAction(bool bOpen)
		{
			bAllOpen = bOpen;
		}
	}
}
