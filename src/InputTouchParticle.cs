using EvvaRo;
using UnityEngine;

/// <summary>
/// 实现鼠标点击特效
/// </summary>
public class InputTouchParticle : MonoBehaviour
{

    /// <summary>
    /// The first tap creates the effect through StaticParticleMgr. Later taps move and replay the
    /// same object instead of spawning a new one.
    /// </summary>
    GameObject objTouchParticle;

    ParticleSystem[] particleSystem;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        TouchClick();
	}

    private void TouchClick()
    {
        if (Input.GetMouseButtonDown(0))//当有触摸的时候执行
        {

            Vector3 touchPos = Input.mousePosition;

            // This uses the main camera, so the effect is placed in that camera's world space.
            touchPos = Camera.main.ScreenToWorldPoint(touchPos);

            if (objTouchParticle == null)
            {
                //创建一个特效对象
                objTouchParticle = EvvaRo.SingletonMono<StaticParticleMgr>.Instance.PlayParticle(MelsaNo.EParticleType.EParticle_mouseclick, touchPos);
                particleSystem = null;
            }
            else
            {
                if (particleSystem == null)
                {
                    // The child particle systems are looked up once and cached, until
                    // objTouchParticle is destroyed and a tap recreates it.
                    particleSystem = objTouchParticle.GetComponentsInChildren<ParticleSystem>();
                }
                objTouchParticle.transform.position = touchPos;
                foreach (ParticleSystem ps in particleSystem)
                {
                    ps.Play(true);
                }

            }
        }
    }
}
