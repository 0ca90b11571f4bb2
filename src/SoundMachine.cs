/// <summary>
/// Plays numbered sound entries by picking one of the entry's clips and a pitch at random, then
/// passing them to whichever brain object the scene contains. Start looks up the MOTHERBRAIN and
/// MENUBRAIN objects by name once, so Play can only reach a brain after Start has run.
/// </summary>
[System.Serializable]
public class SoundMachine : UnityEngine.MonoBehaviour
{
    public MotherBrain motherBrain;
    public MenuBrain menuBrain;
    public soundDetails[] mySounds;
    public SoundMachine()
        : base()
    {}
    
    public virtual void Start()
    {
        if(UnityEngine.GameObject.Find("MOTHERBRAIN"))
        {
            motherBrain=((MotherBrain)UnityEngine.GameObject.Find("MOTHERBRAIN").GetComponent(typeof(MotherBrain)));
        }
        
        if(UnityEngine.GameObject.Find("MENUBRAIN"))
        {
            menuBrain=((MenuBrain)UnityEngine.GameObject.Find("MENUBRAIN").GetComponent(typeof(MenuBrain)));
        }
        
    }
    
    public virtual void Play(int whichSound)
    {
        int whichClip=0;
        // Integer Random.Range excludes its upper bound, so every clip can be picked; each entry
        // needs at least one clip.
        whichClip=UnityEngine.Random.Range(0, mySounds[whichSound].theAudio.Length);
        // MotherBrain takes precedence, and if neither brain was found, nothing plays.
        if(motherBrain)
        {
            this.motherBrain.PlaySound(mySounds[whichSound].theAudio[whichClip], mySounds[whichSound].theVolume, UnityEngine.Random.Range(mySounds[whichSound].pitchRange.x, mySounds[whichSound].pitchRange.y));
        }
        else 
        {
            if(menuBrain)
            {
                this.menuBrain.PlaySound(mySounds[whichSound].theAudio[whichClip], mySounds[whichSound].theVolume, UnityEngine.Random.Range(mySounds[whichSound].pitchRange.x, mySounds[whichSound].pitchRange.y));
            }
            
        }
        
    }
    
}
