public partial class MotherBrain : UnityEngine.MonoBehaviour
{
    internal sealed partial class av : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal sealed partial class aw : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Coroutine body for the end-of-match screen, resumed once per yield; each case number
            /// is the step to run next and case 1 ends it.
            /// </summary>
            public override bool MoveNext()
            {
                int step=_state;
                while(true)
                {
                    switch (step)
                    {
                    case 0:
                    {
                        int achievementSlot=0;
                        // ke is true on a win; story chapter and challenge chapter use -1 for "not
                        // active", and a story chapter takes precedence over a challenge.
                        if(kf.DB.activeStoryChapter!=-1&&ke)
                        {
                            if(kf.DB.activeStoryChapter==3)
                            {
                                kf.DB.unlockLegend=3;
                            }
                            else if(kf.DB.activeStoryChapter==5)
                            {
                                kf.DB.unlockLegend=5;
                            }
                            else if(kf.DB.activeStoryChapter==7)
                            {
                                kf.DB.unlockLegend=4;
                            }
                            else if(kf.DB.activeStoryChapter==17)
                            {
                                kf.DB.unlockLegend=6;
                            }
                            else if(kf.DB.activeStoryChapter==18)
                            {
                                kf.DB.unlockLegend=7;
                            }
                            else if(kf.DB.activeStoryChapter==24)
                            {
                                kf.DB.unlockLegend=8;
                                // The PlayerPrefs key makes the thanks-for-playing flag fire only
                                // on the first ever clear of chapter 24, not on replays.
                                if(!UnityEngine.PlayerPrefs.HasKey("storyvictory"))
                                {
                                    UnityEngine.PlayerPrefs.SetInt("storyvictory", 1);
                                    kf.DB.thanksforplaying=true;
                                }
                                
                            }
                            
                            // Chapter 24 sets both a legend unlock above and achievement slot 5
                            // here, so both chains must keep their 24 branch.
                            if(kf.DB.activeStoryChapter==1)
                            {
                                achievementSlot=1;
                            }
                            else if(kf.DB.activeStoryChapter==10)
                            {
                                achievementSlot=2;
                            }
                            else if(kf.DB.activeStoryChapter==14)
                            {
                                achievementSlot=3;
                            }
                            else if(kf.DB.activeStoryChapter==21)
                            {
                                achievementSlot=4;
                            }
                            else if(kf.DB.activeStoryChapter==24)
                            {
                                achievementSlot=5;
                            }
                            
                        }
                        else if(kf.DB.activeChallengeChapter!=-1&&ke)
                        {
                            achievementSlot=6;
                        }
                        
                        // The achievement slot is passed through the x position of the
                        // achievementCommunication transform; 0 leaves it untouched.
                        if(achievementSlot>0)
                        {
                            UnityEngine.Vector3 achievementPosition=kf.achievementCommunication.position;
                            achievementPosition.x=achievementSlot;
                            kf.achievementCommunication.position=achievementPosition;
                        }
                        
                        // Any finished match, won or lost, drops the matching suspended save so it
                        // cannot be resumed afterwards.
                        if(kf.DB.activeStoryChapter!=-1)
                        {
                            UnityEngine.PlayerPrefs.DeleteKey("SuspendStory");
                        }
                        else if(kf.DB.activeChallengeChapter!=-1)
                        {
                            UnityEngine.PlayerPrefs.DeleteKey("SuspendChallenge");
                        }
                        else 
                        {
                            UnityEngine.PlayerPrefs.DeleteKey("SuspendCustom");
                        }
                        
                        // iu is the star count (0 to 3) and iv the experience gained; both are
                        // read by later steps, so they must be set before the first yield.
                        iu=0;
                        iv=0;
                        if(ke)
                        {
                            if(kf.DB.activeStoryChapter!=-1||kf.DB.activeChallengeChapter!=-1)
                            {
                                // A win in story or challenge gives one star, plus one for staying
                                // within allowed deaths and one for staying within allowed turns,
                                // e.g. 2 deaths of 3 allowed in 12 of 10 turns gives 2 stars.
                                iu=1;
                                if(kf.deathsByPlayer<=kf.DB.maps[kf.DB.levelToLoad].allowedDeaths)
                                {
                                    iu++;
                                }
                                
                                if(kf.currentRound<=kf.DB.maps[kf.DB.levelToLoad].allowedTurns)
                                {
                                    iu++;
                                }
                                
                            }
                            
                        }
                        
                        if(kf.DB.activeStoryChapter!=-1||kf.DB.activeChallengeChapter!=-1)
                        {
                            // Experience is 5 per kill even on a loss, e.g. 7 kills gives 35; a
                            // first clear adds 100 below.
                            iv=kf.killsByPlayer*5;
                        }
                        
                        // No stars (a loss or a custom match) hides all three star outlines.
                        if(iu==0)
                        {
                            kf.starHoles[0].enabled=false;
                            kf.starHoles[1].enabled=false;
                            kf.starHoles[2].enabled=false;
                        }
                        else if(kf.DB.activeStoryChapter!=-1)
                        {
                            // Mission arrays are indexed by chapter minus one, so chapters start
                            // at 1. The saved score only ever rises.
                            if(kf.DB.legends[(int)kf.legends[0]].storyMissions[kf.DB.activeStoryChapter-1].score<iu)
                            {
                                // A stored score of 0 means never cleared, so the bonus and
                                // analytics event fire only on the first clear.
                                if(kf.DB.legends[(int)kf.legends[0]].storyMissions[kf.DB.activeStoryChapter-1].score==0)
                                {
                                    kf.DB.firstClear=true;
                                    iv+=100;
                                    iw=new System.Collections.Generic.Dictionary<string,object>();
                                    iw.Add("Deaths", kf.deathsByPlayer);
                                    iw.Add("TurnsTaken", kf.currentRound);
                                    ix=(int)kf.legends[0];
                                    iw.Add("Legend", ix);
                                    ix=kf.DB.activeStoryChapter;
                                    iy="Story_"+kf.DB.activeStoryChapter.ToString();
                                    UnityEngine.Analytics.Analytics.CustomEvent(iy, iw);
                                }
                                
                                kf.DB.legends[(int)kf.legends[0]].storyMissions[kf.DB.activeStoryChapter-1].score=iu;
                            }
                            
                        }
                        else if(kf.DB.activeChallengeChapter!=-1&&kf.DB.legends[(int)kf.legends[0]].challengeMissions[kf.DB.activeChallengeChapter-1].score<iu)
                        {
                            if(kf.DB.legends[(int)kf.legends[0]].challengeMissions[kf.DB.activeChallengeChapter-1].score==0)
                            {
                                kf.DB.firstClear=true;
                                iv+=100;
                                iw=new System.Collections.Generic.Dictionary<string,object>();
                                iw.Add("Deaths", kf.deathsByPlayer);
                                iw.Add("TurnsTaken", kf.currentRound);
                                ix=(int)kf.legends[0];
                                iw.Add("Legend", ix);
                                ix=kf.DB.activeChallengeChapter;
                                iy="Challenge_"+kf.DB.activeChallengeChapter.ToString();
                                UnityEngine.Analytics.Analytics.CustomEvent(iy, iw);
                            }
                            
                            kf.DB.legends[(int)kf.legends[0]].challengeMissions[kf.DB.activeChallengeChapter-1].score=iu;
                        }
                        
                        if(ke)
                        {
                            kf.victoryText[0].text="Victory!";
                            iz=(UnityEngine.AudioClip)UnityEngine.Resources.Load("Music/win");
                        }
                        else 
                        {
                            kf.victoryText[0].text="Defeat";
                            UnityEngine.Vector3 titlePosition=kf.victoryText[0].transform.localPosition;
                            titlePosition.y=titlePosition.y-0.4f;
                            kf.victoryText[0].transform.localPosition=titlePosition;
                            UnityEngine.Vector3 shadowPosition=kf.victoryText[1].transform.localPosition;
                            shadowPosition.y=shadowPosition.y-0.4f;
                            kf.victoryText[1].transform.localPosition=shadowPosition;
                            iz=(UnityEngine.AudioClip)UnityEngine.Resources.Load("Music/lose");
                        }
                        
                        kf.victoryText[1].text=kf.victoryText[0].text;
                        kf.showTopLeft=false;
                        kf.showBottomRight=false;
                        kf.musicSpeaker.Stop();
                        kf.musicSpeaker.loop=false;
                        kf.musicSpeaker.clip=iz;
                        // Result music plays at 35% of the combined master and music volume.
                        kf.musicSpeaker.volume=1f*kf.DB.masterVolume*kf.DB.musicVolume*0.35f;
                        kf.musicSpeaker.Play();
                        UnityEngine.Vector3 screenPosition=kf.victoryScreenRoot.localPosition;
                        screenPosition.y=0.32f;
                        kf.victoryScreenRoot.localPosition=screenPosition;
                        kf.victoryScreenAnimation.Play("start", 0, 0f);
                        // The sound steps below run in order with fixed waits to match the "start"
                        // animation timing.
                        return Yield(2, new UnityEngine.WaitForSeconds(0.38f));
                    }
                    case 1:
                        return false;
                    case 2:
                        kf.soundPool.Play(4);
                        return Yield(3, new UnityEngine.WaitForSeconds(0.15f));
                    case 3:
                        kf.soundPool.Play(41);
                        return Yield(4, new UnityEngine.WaitForSeconds(0.15f));
                    case 4:
                        kf.soundPool.Play(13);
                        return Yield(5, new UnityEngine.WaitForSeconds(0.15f));
                    case 5:
                        kf.soundPool.Play(42);
                        return Yield(6, new UnityEngine.WaitForSeconds(0.05f));
                    case 6:
                        kf.soundPool.Play(4);
                        return Yield(7, new UnityEngine.WaitForSeconds(0.15f));
                    case 7:
                        kf.soundPool.Play(43);
                        return Yield(8, new UnityEngine.WaitForSeconds(0.8f));
                    case 8:
                        // Each star is revealed in its own step with a 0.2 s gap; skipped stars
                        // jump to the next step without waiting.
                        if(iu>0)
                        {
                            kf.soundPool.Play(44);
                            kf.stars[0].enabled=true;
                            kf.starGlows[0].enabled=true;
                            return Yield(9, new UnityEngine.WaitForSeconds(0.2f));
                        }
                        
                        step=9;
                        continue;
                    case 9:
                        if(iu>1)
                        {
                            kf.soundPool.Play(44);
                            kf.stars[1].enabled=true;
                            kf.starGlows[1].enabled=true;
                            return Yield(10, new UnityEngine.WaitForSeconds(0.2f));
                        }
                        
                        step=10;
                        continue;
                    case 10:
                        if(iu>2)
                        {
                            kf.soundPool.Play(44);
                            kf.stars[2].enabled=true;
                            kf.starGlows[2].enabled=true;
                        }
                        
                        // With no experience to give or the legend at max level, the XP bar is
                        // skipped and the menu returns after 2 s.
                        if(iv<=0||kf.DB.legends[(int)kf.legends[0]].level>=kf.DB.maxLevel)
                        {
                            kf.StartCoroutine_Auto(kf.releaseToMenu(2f));
                            YieldDefault(1);
                            return false;
                        }
                        
                        return Yield(11, new UnityEngine.WaitForSeconds(0.5f));
                    case 11:
                    {
                        kf.showXPBar=true;
                        kf.currentXP=kf.DB.legends[(int)kf.legends[0]].xp;
                        // The level-up table is indexed by level minus one.
                        kf.neededXP=kf.DB.levelUpTable[kf.DB.legends[(int)kf.legends[0]].level-1];
                        UnityEngine.Vector3 gainScale=kf.xpBars[1].localScale;
                        gainScale.x=0;
                        kf.xpBars[1].localScale=gainScale;
                        UnityEngine.Vector3 currentScale=kf.xpBars[0].localScale;
                        // If currentXP and neededXP are integers this division truncates; the
                        // ratio is the bar's fill as a fraction of one level.
                        currentScale.x=kf.currentXP/kf.neededXP;
                        kf.xpBars[0].localScale=currentScale;
                        return Yield(12, new UnityEngine.WaitForSeconds(1f));
                    }
                    case 12:
                    {
                        kf.soundPool.Play(44);
                        kf.currentXP=kf.currentXP+iv;
                        UnityEngine.Vector3 gainScale=kf.xpBars[1].localScale;
                        gainScale.x=kf.currentXP/kf.neededXP;
                        kf.xpBars[1].localScale=gainScale;
                        // The gain bar is clamped to full width when the total passes the level-up
                        // threshold.
                        if(!(kf.xpBars[1].localScale.x<=1))
                        {
                            UnityEngine.Vector3 cappedScale=kf.xpBars[1].localScale;
                            cappedScale.x=1f;
                            kf.xpBars[1].localScale=cappedScale;
                        }
                        
                        kf.animateXPBar=true;
                        kf.xpGainTextTran.localScale=new UnityEngine.Vector3(.2f, .2f, .2f);
                        UnityEngine.Vector3 gainTextPosition=kf.xpGainTextTran.localPosition;
                        gainTextPosition.y=.57f;
                        kf.xpGainTextTran.localPosition=gainTextPosition;
                        kf.xpGainText[0].text="+"+iv.ToString()+"xp";
                        kf.xpGainText[1].text=kf.xpGainText[0].text;
                        return Yield(13, new UnityEngine.WaitForSeconds(0.8f));
                    }
                    case 13:
                    {
                        UnityEngine.Vector3 hiddenPosition=kf.xpGainTextTran.localPosition;
                        hiddenPosition.y=-3;
                        kf.xpGainTextTran.localPosition=hiddenPosition;
                        // YieldDefault(1) parks the state machine at step 1 so any later MoveNext
                        // returns false.
                        YieldDefault(1);
                        return false;
                    }
                    default:
                        return false;
                    }
                }
            }
            
        }
        
    }
    
}
