/*
 * Runs a timed per-color effect for a dancing character. PlayAnimalEffect switches to the dance
 * animation, starts a countdown and lets subclasses add particles, sound and main page changes.
 * Update must be called by the owner every frame; when the countdown ends it switches back to idle
 * and hides those effects. AnimalCtrlBlue, AnimalCtrlGreen and AnimalCtrlRed add their own
 * particles and sound, and each lengthens the effect by a science factor. Constructors call the
 * virtual InitScienceAdd, so that bonus is applied once, at construction.
 */
using UnityEngine;
using MelsaNo;
using EvvaRo;

namespace JalreTia
{
	public abstract class AnimalControl
	{
		protected GameObject obj_animal_danceing = null;
		protected GameObject obj_animal_idle = null;
		protected GameObject obj_animal_win = null;

		protected GameObject obj_nihong = null;
		protected GameObject obj_nihong_pos = null;

		public Transform tran_fullscneff_pos_1 = null;
		public Transform tran_fullscneff_pos_2 = null;
		protected GameObject obj_fullscneff_1 = null;
		protected GameObject obj_fullscneff_2 = null;
		
		public ECellColor type = ECellColor.ECell_Color_Null;
		public MainPageControl control = null;
		
		/// <summary>
		/// Base effect length in seconds; each subclass adds its science factor divided by 60 in
		/// InitScienceAdd.
		/// </summary>
		protected float fContinueTime = 5.0f;
		
		//Update的时候时间持续减 当小于0时认为效果消失
		private float fCurLeftTime = 0.0f;
		/// <summary>
		/// This is true from PlayAnimalEffect until Update sees the countdown expire. Green reads
		/// it before it is set, to tell a fresh start from a retrigger.
		/// </summary>
		public bool bEffect = false;

		int iAniPlaySpeed_effect = 20;
		int iAniPlaySpeed_normal = 10;


		/// <summary>
		/// This constructor sets only the dancing object, so idle and win stay null and are passed
		/// as null to SwithAnimation.
		/// </summary>
		public AnimalControl(GameObject obj_animal, GameObject obj_nihong_pos, ECellColor type)
		{
			this.obj_animal_danceing = obj_animal;

			this.obj_nihong_pos = obj_nihong_pos;
			this.type = type;
			// This is a virtual call from the base constructor. The subclass override runs before
			// the subclass constructor body, so it must not rely on anything that body sets.
			InitScienceAdd();
		}

		public AnimalControl(AnimalCtrlHelper parasender)
		{
			obj_animal_danceing = parasender.obj_animal_danceing;

			obj_animal_idle = parasender.obj_animal_idle;
			obj_animal_win = parasender.obj_animal_win;
			obj_nihong_pos = parasender.obj_nihong_pos;
			type = parasender.type;

			InitScienceAdd();
		}

		public virtual void Update()
		{
			// fCurLeftTime keeps falling below zero while idle. Only bEffect decides whether the
			// end actions run, so they run once per effect.
			fCurLeftTime -= Time.deltaTime;
			if(fCurLeftTime <= 0)
			{
				if(bEffect)
				{
					SwithAnimation(EFightAnimalAnimationType.EFAAT_idle);
					NGUITools.SetActive(obj_nihong, false);
					if(obj_fullscneff_1 != null)
					{
						NGUITools.SetActive(obj_fullscneff_1, false);
					}
					
					if(obj_fullscneff_2 != null)
					{
						NGUITools.SetActive(obj_fullscneff_2, false);
					}
					// The end hook runs after the idle switch and particle hiding, so an override
					// sees the visuals already reset.
					DoSpecificalActionEnd();
				}
				bEffect = false;
			}
		}

		public virtual void DoSpecificalActionEnd()
		{
			//不做特殊的事
		}

		public virtual void InitScienceAdd()
		{
			//不做特殊的事
		}

		public virtual void PlayAnimalEffect()
		{
			if(obj_animal_danceing != null)
			{
				// Calling this again during an effect restarts the full countdown instead of
				// adding to it.
				fCurLeftTime = fContinueTime;
				SwithAnimation(EFightAnimalAnimationType.EFAAT_dance);
				// The start hook runs before bEffect becomes true, so an override sees false on a
				// fresh start and true on a retrigger.
				DoSpecificalActionStart();
				bEffect = true;
			}
			else
			{
				Debug.LogError("!!!");
			}
		}

		public virtual void DoSpecificalActionStart()
		{
			//不做特殊的事
		}

		public virtual void PlayFullEffect()
		{

		}

		public void StopEffectDirect()
		{
			// Zeroing the timer ends the effect on the next Update rather than at once, so the end
			// actions still run through the normal path.
			fCurLeftTime = 0.0f;
		}

		public void SwithAnimation(EFightAnimalAnimationType typesender)
		{
			// Each state plays its own object, stops the other two and leaves only its own object
			// active; EFAAT_null changes nothing.
			switch(typesender)
			{
			case EFightAnimalAnimationType.EFAAT_null:
				break;
			case EFightAnimalAnimationType.EFAAT_idle:
				SingletonMono<StaticNGUIAnimationControl>.Instance.PlayAnimation(obj_animal_idle, 999.0f, 8);
				SingletonMono<StaticNGUIAnimationControl>.Instance.StopAnimation(obj_animal_danceing);
				SingletonMono<StaticNGUIAnimationControl>.Instance.StopAnimation(obj_animal_win);
				NGUITools.SetActive(obj_animal_idle, true);
				NGUITools.SetActive(obj_animal_danceing, false);
				NGUITools.SetActive(obj_animal_win, false);
				break;
			case EFightAnimalAnimationType.EFAAT_dance:
				SingletonMono<StaticNGUIAnimationControl>.Instance.StopAnimation(obj_animal_idle);
				SingletonMono<StaticNGUIAnimationControl>.Instance.PlayAnimation(obj_animal_danceing, 999.0f, iAniPlaySpeed_effect);
				SingletonMono<StaticNGUIAnimationControl>.Instance.StopAnimation(obj_animal_win);
				NGUITools.SetActive(obj_animal_idle, false);
				NGUITools.SetActive(obj_animal_danceing, true);
				NGUITools.SetActive(obj_animal_win, false);
				break;
			case EFightAnimalAnimationType.EFAAT_win:
				SingletonMono<StaticNGUIAnimationControl>.Instance.StopAnimation(obj_animal_idle);
				SingletonMono<StaticNGUIAnimationControl>.Instance.StopAnimation(obj_animal_danceing);
				SingletonMono<StaticNGUIAnimationControl>.Instance.PlayAnimation(obj_animal_win, 999.0f, iAniPlaySpeed_normal);
				NGUITools.SetActive(obj_animal_idle, false);
				NGUITools.SetActive(obj_animal_danceing, false);
				NGUITools.SetActive(obj_animal_win, true);
				break;
			default:
				//不需要其他的状态
				break;
			}
		}
	}

	/// <summary>
	/// 仅仅用来传参数
	/// </summary>
	public sealed class AnimalCtrlHelper
	{
		public GameObject obj_animal_danceing = null;
		
		public GameObject obj_animal_idle = null;
		public GameObject obj_animal_win = null;
		public GameObject obj_nihong_pos = null;
		
		public ECellColor type = ECellColor.ECell_Color_Null;
	}

	/// <summary>
	/// 博士动物控制
	/// </summary>
	public class AnimalCtrlBlue : AnimalControl
	{
		public AnimalCtrlBlue(GameObject obj_animal, GameObject obj_nihong_pos, ECellColor type) 
			: base(obj_animal, obj_nihong_pos, type)
		{
		}
		
		public AnimalCtrlBlue(AnimalCtrlHelper helpersender) : base(helpersender)
		{
		}

		public override void Update() 
		{
			base.Update();
		}
		
		public override void InitScienceAdd() 
		{
			int iAdd = SingletonMono<StaticScience>.Instance.GetScienceFactorByType(EScienceType.Science_Blue);
			// Dividing the integer factor by 60.0f gives seconds as a float; for example, a factor
			// of 30 turns the base 5.0 into 5.5.
			fContinueTime += iAdd / 60.0f;
		}
		
		public override void PlayAnimalEffect()
		{
			base.PlayAnimalEffect();
			// The neon particle is created once and parented to obj_nihong_pos so it follows it.
			// Later plays only reactivate it, and Update hides it when the effect ends.
			if(obj_nihong == null)
			{
				if(obj_nihong_pos != null)
				{
					obj_nihong = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_nihong_blue, obj_nihong_pos.transform.position);
					obj_nihong.transform.parent = obj_nihong_pos.transform;
				}
			}
			else
			{
				NGUITools.SetActive(obj_nihong, true);
			}

			SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_celleffect_blue);

			PlayFullEffect();
		}

		public override void DoSpecificalActionEnd()
		{
			base.DoSpecificalActionEnd();
		}

		public override void PlayFullEffect()
		{
			base.PlayFullEffect();
			if(obj_fullscneff_1 == null)
			{
				if(tran_fullscneff_pos_1 != null)
				{
					obj_fullscneff_1 = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_star_ice, tran_fullscneff_pos_1.position);
				}
			}
			// Reparenting and activation run on every play and reuse the particle made on the
			// first play.
			obj_fullscneff_1.transform.parent = tran_fullscneff_pos_1;
			NGUITools.SetActive(obj_fullscneff_1, true);

			Vector3 oldv = obj_fullscneff_1.transform.localScale;
			// Sets x and y scale to 1 and keeps z in its old ratio to x, so (2, 2, 4) becomes (1,
			// 1, 2).
			obj_fullscneff_1.transform.localScale = new Vector3(1, 1, oldv.z / oldv.x);
		}
	}
	
	/// <summary>
	/// 王教授动物控制
	/// </summary>
	public class AnimalCtrlGreen : AnimalControl
	{
		public AnimalCtrlGreen(GameObject obj_animal,  GameObject obj_nihong_pos, ECellColor type) 
			: base(obj_animal, obj_nihong_pos, type)
		{
		}
		
		public AnimalCtrlGreen(AnimalCtrlHelper helpersender) : base(helpersender)
		{
		}
		
		public override void Update() 
		{
			base.Update();
		}
		
		public override void InitScienceAdd() 
		{
			int iAdd = SingletonMono<StaticScience>.Instance.GetScienceFactorByType(EScienceType.Science_Green);
			fContinueTime += iAdd / 60.0f;
		}
		
		public override void PlayAnimalEffect()
		{
			base.PlayAnimalEffect();
			if(obj_nihong == null)
			{
				if(obj_nihong_pos != null)
				{
					obj_nihong = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_nihong_green, obj_nihong_pos.transform.position);
					obj_nihong.transform.parent = obj_nihong_pos.transform;
				}
			}
			else
			{
				NGUITools.SetActive(obj_nihong, true);
			}
			SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_celleffect_green);

			PlayFullEffect();
		}

		public override void DoSpecificalActionEnd()
		{
			base.DoSpecificalActionEnd();
			if(control != null)
			{
				// Restores the main page sprite that DoSpecificalActionStart changed.
				control.ChangeMainpageSprite(false);
			}
		}

		public override void DoSpecificalActionStart()
		{
			base.DoSpecificalActionStart();
			// bEffect is passed as it stands before the base sets it, so the sprite is swapped
			// only on a fresh start, not on a retrigger mid-effect.
			SetMainpageGreenSprite(bEffect);
		}

		private void SetMainpageGreenSprite(bool bSender)
		{
			if(!bSender)
			{
				if(control != null)
				{
					control.ChangeMainpageSprite(true);
				}
			}
		}

		public override void PlayFullEffect()
		{
			// Green adds no full-screen particles; its visible change is the main page sprite.
			base.PlayFullEffect();
		}
	}
	
	/// <summary>
	/// 小允动物控制
	/// </summary>
	public class AnimalCtrlRed : AnimalControl
	{
		public AnimalCtrlRed(GameObject obj_animal, GameObject obj_nihong_pos, ECellColor type) 
			: base(obj_animal, obj_nihong_pos, type)
		{
		}
		
		public AnimalCtrlRed(AnimalCtrlHelper helpersender) : base(helpersender)
		{
		}

		
		public override void Update() 
		{
			base.Update();
		}

		public override void InitScienceAdd() 
		{
			int iAdd = SingletonMono<StaticScience>.Instance.GetScienceFactorByType(EScienceType.Science_Red);
			fContinueTime += iAdd / 60.0f;
		}

		public override void PlayAnimalEffect()
		{
			base.PlayAnimalEffect();
			if(obj_nihong == null)
			{
				if(obj_nihong_pos != null)
				{
					obj_nihong = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_nihong_red, obj_nihong_pos.transform.position);
					obj_nihong.transform.parent = obj_nihong_pos.transform;
				}
			}
			else
			{
				NGUITools.SetActive(obj_nihong, true);
			}
			SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_celleffect_red);

			PlayFullEffect();
		}

		public override void DoSpecificalActionEnd()
		{
			base.DoSpecificalActionEnd();
		}

		public override void DoSpecificalActionStart()
		{
			base.DoSpecificalActionStart();
		}

		public override void PlayFullEffect()
		{
			base.PlayFullEffect();
			if(obj_fullscneff_1 == null)
			{
				if(tran_fullscneff_pos_1 != null)
				{
					// Red uses two fire particles at two positions. Each is created once and then
					// reparented and shown on every play, and Update hides both when the effect
					// ends.
					obj_fullscneff_1 = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_star_fire, tran_fullscneff_pos_1.position);
				}
			}
			obj_fullscneff_1.transform.parent = tran_fullscneff_pos_1;
			NGUITools.SetActive(obj_fullscneff_1, true);
			
			if(obj_fullscneff_2 == null)
			{
				if(tran_fullscneff_pos_2 != null)
				{
					obj_fullscneff_2 = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_star_fire, tran_fullscneff_pos_2.position);
				}
			}
			obj_fullscneff_2.transform.parent = tran_fullscneff_pos_2;
			NGUITools.SetActive(obj_fullscneff_2, true);
		}
	}
}
