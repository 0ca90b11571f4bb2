/// <summary>
/// Keeps a map building's look in step with its faction and health every frame. Update swaps the
/// sprite and health bar colours when faction changes, starts or stops the particles, fades the hit
/// flash, drains the deficit bar and times out the jiggle animation. Damage is pushed in from
/// outside through updateHealthBar, which sets new widths that healthBarAnimation then eases
/// toward. jiggle starts a clip that Update switches off half a second later.
/// </summary>
[System.Serializable]
public class Building : UnityEngine.MonoBehaviour
{
    public UnityEngine.SpriteRenderer myRenderer;
    public UnityEngine.Transform myTransform;
    public UnityEngine.Animator myJiggler;
    public UnityEngine.Sprite[] variants;
    public int faction;
    public int health;
    public BuildingType buildingType;
    public UnityEngine.ParticleSystem[] activeParticles;
    public UnitType[] buildableUnits;
    public Tile myTile;
    public UnityEngine.Transform healthBar;
    public UnityEngine.SpriteRenderer healthBarFlash;
    public UnityEngine.Transform healthBarDeficit;
    public UnityEngine.SpriteRenderer[] healthBarRenderers;
    public UnityEngine.Sprite[] healthBarWhite;
    public UnityEngine.Sprite[] healthBarRed;
    public UnityEngine.Sprite[] healthBarBlue;
    public UnityEngine.Sprite[] healthBarGreen;
    public UnityEngine.Sprite[] healthBarYellow;
    /// <summary>
    /// Seconds left before the jiggle animator is switched off; zero or less means no jiggle is
    /// pending.
    /// </summary>
    private float turnOffJiggler;
    public Building()
        : base()
    {
        // Full health is 100, and updateHealthBar scales the bar against this value.
        health=100;
    }
    
    public virtual void Awake()
    {
        myTransform=this.transform;
        // Starts disabled so the building stays still until jiggle is called.
        myJiggler.enabled=false;
    }
    
    public virtual void Update()
    {
        healthBarAnimation();
        // Comparing against the current variant means a faction change shows on the next frame
        // without any notification; faction must be a valid index into variants.
        if(myRenderer.sprite != variants[faction])
        {
            updateFactionArt();
        }
        
        if(activeParticles.Length>0)
        {
            int i;
            // Only the first particle system's state is checked, as a marker for the whole set:
            // neutral faction 0 stops them all, any other faction starts them all, and nothing
            // happens when they already match.
            if(faction==0&&activeParticles[0].isPlaying)
            {
                i=0;
                for(; i<activeParticles.Length; i++)
                {
                    activeParticles[i].Stop();
                }
                
            }
            else 
            {
                if(faction!=0&&!activeParticles[0].isPlaying)
                {
                    i=0;
                    for(; i<activeParticles.Length; i++)
                    {
                        activeParticles[i].Play();
                    }
                    
                }
                
            }
            
        }
        
        if(!(turnOffJiggler<=0))
        {
            turnOffJiggler-=UnityEngine.Time.deltaTime;
            // Once the timer crosses zero the animator is disabled, freezing whatever pose it
            // reached; a later jiggle call resets the timer to 0.5.
            if(!(turnOffJiggler>0))
            {
                myJiggler.enabled=false;
            }
            
        }
        
    }
    
    public virtual void updateFactionArt()
    {
        int i;
        myRenderer.sprite=variants[faction];
        i=0;
        // Exactly three health bar pieces are recoloured, so healthBarRenderers and every colour
        // array need at least three entries. Faction 0 is white, 1 red, 2 blue, 3 yellow and 4
        // green; any other value keeps the current bar sprites.
        for(; i<3; i++)
        {
            if(faction==0)
            {
                healthBarRenderers[i].sprite=healthBarWhite[i];
            }
            else 
            {
                if(faction==1)
                {
                    healthBarRenderers[i].sprite=healthBarRed[i];
                }
                else 
                {
                    if(faction==2)
                    {
                        healthBarRenderers[i].sprite=healthBarBlue[i];
                    }
                    else 
                    {
                        if(faction==4)
                        {
                            healthBarRenderers[i].sprite=healthBarGreen[i];
                        }
                        else 
                        {
                            if(faction==3)
                            {
                                healthBarRenderers[i].sprite=healthBarYellow[i];
                            }
                            
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    
    public virtual void updateHealthBar()
    {
        // At 100 or more nothing changes, so the bar keeps whatever visibility it already had.
        if(health<100)
        {
            showHealthBar(true);
            UnityEngine.Vector3 deficitScale=healthBarDeficit.localScale;
            // The deficit strip takes the width the bar had before this hit, and
            // healthBarAnimation then shrinks it, so the lost health shows as a trailing strip.
            deficitScale.x=healthBar.localScale.x;
            healthBarDeficit.localScale=deficitScale;
            float remaining=health;
            if(!(remaining>=0))
            {
                remaining=0;
            }
            
            float fraction=remaining/100;
            // Full health maps to a width of 20, so 40 health gives 8, and negative health counts
            // as 0.
            float width=fraction*20;
            UnityEngine.Vector3 barScale=healthBar.localScale;
            barScale.x=width;
            healthBar.localScale=barScale;
            // A living building never shows a bar narrower than 1.2: 5 health gives 1.0 and is
            // raised to 1.2, while 0 health stays at 0.
            if(!(healthBar.localScale.x>=1.2f)&&health>0)
            {
                UnityEngine.Vector3 minimumScale=healthBar.localScale;
                minimumScale.x=1.2f;
                healthBar.localScale=minimumScale;
            }
            
            // The flash starts fully opaque and healthBarAnimation fades it out.
            healthBarFlash.enabled=true;
            UnityEngine.Color flashColor=healthBarFlash.color;
            flashColor.a=1;
            healthBarFlash.color=flashColor;
        }
        
    }
    
    public virtual void healthBarAnimation()
    {
        if(healthBarFlash.enabled)
        {
            if(!(healthBarFlash.color.a<=0))
            {
                UnityEngine.Color flashColor=healthBarFlash.color;
                // Alpha falls by 4 per second, so a full flash lasts about a quarter of a second
                // before its renderer is disabled.
                flashColor.a=healthBarFlash.color.a-UnityEngine.Time.deltaTime*4;
                healthBarFlash.color=flashColor;
                if(!(healthBarFlash.color.a>0))
                {
                    healthBarFlash.enabled=false;
                }
                
            }
            
        }
        
        if(!(healthBarDeficit.localScale.x<=healthBar.localScale.x))
        {
            UnityEngine.Vector3 deficitScale=healthBarDeficit.localScale;
            // The strip shrinks by 20 units per second, so one at full width empties in one
            // second. On the last frame it can end slightly below the bar's width, and it is held
            // at 0 at the bottom.
            deficitScale.x=healthBarDeficit.localScale.x-UnityEngine.Time.deltaTime*20;
            healthBarDeficit.localScale=deficitScale;
            if(!(healthBarDeficit.localScale.x>=0))
            {
                UnityEngine.Vector3 clampedScale=healthBarDeficit.localScale;
                clampedScale.x=0;
                healthBarDeficit.localScale=clampedScale;
            }
            
        }
        
    }
    
    public virtual void showHealthBar(bool showOrNot)
    {
        int i;
        i=0;
        for(; i<healthBarRenderers.Length; i++)
        {
            healthBarRenderers[i].enabled=showOrNot;
        }
        
    }
    
    public virtual void jiggle(string whichClip)
    {
        myJiggler.enabled=true;
        // Restarts the clip from its beginning on layer 0, even if it is already playing.
        myJiggler.Play(whichClip, 0, 0);
        turnOffJiggler=0.5f;
    }
    
}
