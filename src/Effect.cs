/// <summary>
/// Drives a reusable visual effect that sits idle until Play moves it to a point and restarts its
/// renderers, animators, random rotations and particle systems. While enabled, Update counts down
/// its life and then either replays or hides the effect. LateUpdate copies each helper transform's
/// x scale into the matching renderer's alpha, so animations can drive fades. Stop ends the effect
/// early, and a backupEffect takes over when Play is called while this one is still running.
/// renderers, initialAlpha and alpha are parallel arrays read with the same index.
/// </summary>
[System.Serializable]
public class Effect : UnityEngine.MonoBehaviour
{
    public float maxLife;
    public bool looping;
    public UnityEngine.Transform myTransform;
    public UnityEngine.Animator[] animators;
    public UnityEngine.SpriteRenderer[] renderers;
    public float[] initialAlpha;
    public UnityEngine.Transform[] alpha;
    public UnityEngine.ParticleSystem[] particleSystems;
    public bool worldParticles;
    public RandomRotate[] randomRotation;
    public bool throwOffScreen;
    public Effect backupEffect;
    public bool swipe;
    /// <summary>
    /// Seconds left to run; -1 means it runs until stopped, and any other value of zero or less
    /// means idle.
    /// </summary>
    private float life;
    public Effect()
        : base()
    {
        maxLife=1;
    }
    
    public virtual void Awake()
    {
        if(!myTransform)
        {
            myTransform=this.transform;
        }
        
        // Disabling the component stops Update and LateUpdate until Play enables it again.
        this.enabled=false;
        this.StartCoroutine_Auto(disableAnimators());
    }
    
    /// <summary>
    /// Animators run for 0.2 s before being disabled, letting them apply their first pose; an
    /// effect played by then keeps them running.
    /// </summary>
    public virtual System.Collections.IEnumerator disableAnimators()
    {
        yield return new UnityEngine.WaitForSeconds(0.2f);
        int i=0;
        while(i<animators.Length&&!this.enabled)
        {
            animators[i].enabled=false;
            i++;
        }
        
    }
    
    public virtual void Play(UnityEngine.Vector3 where)
    {
        int i;
        if(backupEffect && !(this.life<=0))
        {
            float y=myTransform.localEulerAngles.y;
            UnityEngine.Vector3 z=backupEffect.myTransform.localEulerAngles;
            z.y=y;
            backupEffect.myTransform.localEulerAngles=z;
            backupEffect.Play(where);
            return ;
        }
        
        // A maxLife of -1 makes life -1, which Update treats as endless.
        life=maxLife;
        this.enabled=true;
        myTransform.position=where;
        i=0;
        for(; i<renderers.Length; i++)
        {
            if(renderers[i])
            {
                renderers[i].enabled=true;
                // initialAlpha must be at least as long as renderers.
                float x=initialAlpha[i];
                UnityEngine.Color c=renderers[i].color;
                c.a=x;
                renderers[i].color=c;
            }
            
        }
        
        i=0;
        for(; i<animators.Length; i++)
        {
            animators[i].enabled=true;
            animators[i].Play("effect", 0, 0);
        }
        
        i=0;
        for(; i<randomRotation.Length; i++)
        {
            UnityEngine.Vector3 angles=randomRotation[i].tran.localEulerAngles;
            // The yaw is reset before a random turn between min and max is added, so the angle
            // does not build up across plays.
            angles.y=0;
            randomRotation[i].tran.localEulerAngles=angles;
            randomRotation[i].tran.Rotate(new UnityEngine.Vector3(0, UnityEngine.Random.Range(randomRotation[i].min, randomRotation[i].max), 0));
        }
        
        i=0;
        for(; i<particleSystems.Length; i++)
        {
            // Stop and Clear come first so that a replay drops any particles left from the
            // previous run.
            particleSystems[i].Stop();
            particleSystems[i].Clear();
            particleSystems[i].Play();
            if(worldParticles)
            {
                // World-space particles have to be moved by hand to the new point, 0.3 units below
                // it.
                particleSystems[i].transform.position=where-new UnityEngine.Vector3(0, 0.3f, 0);
            }
            
        }
        
    }
    
    public virtual void Stop()
    {
        int i;
        // Zeroing life makes the next Play restart this effect rather than hand it to
        // backupEffect.
        this.life=0;
        this.enabled=false;
        i=0;
        for(; i<renderers.Length; i++)
        {
            if(renderers[i])
            {
                renderers[i].enabled=false;
            }
            
        }
        
        i=0;
        for(; i<animators.Length; i++)
        {
            animators[i].enabled=false;
        }
        
        i=0;
        for(; i<particleSystems.Length; i++)
        {
            particleSystems[i].Stop();
        }
        
    }
    
    public virtual void Update()
    {
        int i;
        // Endless effects skip the countdown.
        if(!(this.life==-1))
        {
            this.life-=UnityEngine.Time.deltaTime;
            if(!(this.life>0))
            {
                if(looping)
                {
                    // life is already at or below zero here, so Play restarts this effect itself
                    // rather than the backup.
                    Play(myTransform.position);
                }
                else 
                {
                    if(throwOffScreen)
                    {
                        // Parks the effect at the fixed point (-10, 0, -10) before hiding it.
                        myTransform.position=new UnityEngine.Vector3(-10, 0, -10);
                    }
                    
                    i=0;
                    for(; i<animators.Length; i++)
                    {
                        animators[i].enabled=false;
                    }
                    
                    i=0;
                    for(; i<renderers.Length; i++)
                    {
                        if(renderers[i])
                        {
                            renderers[i].enabled=false;
                        }
                        
                    }
                    
                    this.enabled=false;
                }
                
            }
            
        }
        
    }
    
    public virtual void LateUpdate()
    {
        int i;
        i=0;
        for(; i<renderers.Length; i++)
        {
            // alpha must be at least as long as renderers. When a helper transform is set, its x
            // scale becomes the alpha, so an animation scaling it from 1 to 0 fades the sprite
            // out. Without one, alpha is held at 1, and missing renderers are skipped.
            if(renderers[i] && alpha[i])
            {
                float x=alpha[i].localScale.x;
                UnityEngine.Color c=renderers[i].color;
                c.a=x;
                renderers[i].color=c;
            }
            else 
            {
                if(renderers[i] && alpha[i] == null)
                {
                    UnityEngine.Color c=renderers[i].color;
                    c.a=1;
                    renderers[i].color=c;
                }
                
            }
            
        }
        
    }
    
}
