public partial class MotherBrain : UnityEngine.MonoBehaviour
{
    internal sealed partial class VictoryScreenCoroutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// The coroutine body is a state machine: _state picks where to resume, Yield(n, wait)
            /// hands back a delay and resumes at case n afterwards, and YieldDefault(1) followed by
            /// false ends the run. Case 0 does all scoring and saving in one go. Cases 2 to 7 play
            /// a timed sound sequence, 8 to 10 reveal the stars, and 11 to 13 animate the
            /// experience bar.
            /// </summary>
            public override bool MoveNext()
            {
                int step=_state;
                // The loop lets a case set step and continue into the next case within the same
                // call, which skips a wait.
                while(true)
                {
                    switch (step)
                    {
                    case 0:
                    {
                        // Zero means there is no achievement to report; slots 1 to 6 are set
                        // below.
                        int achievementSlot=0;
                        // Story chapter and challenge chapter use -1 for "not active", and a story
                        // chapter takes precedence over a challenge.
                        if(brain.DB.activeStoryChapter!=-1&&win)
                        {
                            // Winning certain story chapters sets unlockLegend: chapter 3 gives 3,
                            // 5 gives 5, 7 gives 4, 17 gives 6, 18 gives 7 and 24 gives 8. Other
                            // chapters leave it unchanged.
                            if(brain.DB.activeStoryChapter==3)
                            {
                                brain.DB.unlockLegend=3;
                            }
                            else if(brain.DB.activeStoryChapter==5)
                            {
                                brain.DB.unlockLegend=5;
                            }
                            else if(brain.DB.activeStoryChapter==7)
                            {
                                brain.DB.unlockLegend=4;
                            }
                            else if(brain.DB.activeStoryChapter==17)
                            {
                                brain.DB.unlockLegend=6;
                            }
                            else if(brain.DB.activeStoryChapter==18)
                            {
                                brain.DB.unlockLegend=7;
                            }
                            else if(brain.DB.activeStoryChapter==24)
                            {
                                brain.DB.unlockLegend=8;
                                // The stored preference key limits the thanks-for-playing flag to
                                // the first chapter 24 victory, across sessions.
                                if(!UnityEngine.PlayerPrefs.HasKey("storyvictory"))
                                {
                                    UnityEngine.PlayerPrefs.SetInt("storyvictory", 1);
                                    brain.DB.thanksforplaying=true;
                                }
                                
                            }
                            
                            // Chapters 1, 10, 14, 21 and 24 map to slots 1 to 5, and a challenge
                            // win uses slot 6.
                            if(brain.DB.activeStoryChapter==1)
                            {
                                achievementSlot=1;
                            }
                            else if(brain.DB.activeStoryChapter==10)
                            {
                                achievementSlot=2;
                            }
                            else if(brain.DB.activeStoryChapter==14)
                            {
                                achievementSlot=3;
                            }
                            else if(brain.DB.activeStoryChapter==21)
                            {
                                achievementSlot=4;
                            }
                            else if(brain.DB.activeStoryChapter==24)
                            {
                                achievementSlot=5;
                            }
                            
                        }
                        else if(brain.DB.activeChallengeChapter!=-1&&win)
                        {
                            achievementSlot=6;
                        }
                        
                        if(achievementSlot>0)
                        {
                            UnityEngine.Vector3 achievementPosition=brain.achievementCommunication.position;
                            // The slot is handed on as the x coordinate of
                            // achievementCommunication's position; with slot 0 the position is
                            // left alone.
                            achievementPosition.x=achievementSlot;
                            brain.achievementCommunication.position=achievementPosition;
                        }
                        
                        // The current mode's suspend key is cleared whether the game was won or
                        // lost. Story takes precedence over challenge, and custom games are the
                        // fallback.
                        if(brain.DB.activeStoryChapter!=-1)
                        {
                            UnityEngine.PlayerPrefs.DeleteKey("SuspendStory");
                        }
                        else if(brain.DB.activeChallengeChapter!=-1)
                        {
                            UnityEngine.PlayerPrefs.DeleteKey("SuspendChallenge");
                        }
                        else 
                        {
                            UnityEngine.PlayerPrefs.DeleteKey("SuspendCustom");
                        }
                        
                        // The star count (0 to 3) and the experience gained are read by later steps,
                        // so both must be set before the first yield.
                        starCount=0;
                        xpGain=0;
                        if(win)
                        {
                            if(brain.DB.activeStoryChapter!=-1||brain.DB.activeChallengeChapter!=-1)
                            {
                                // For example, a story win with 2 deaths against 3 allowed and 12
                                // rounds against 10 allowed earns 1 + 1 + 0 = 2 stars, while
                                // losses and custom games keep 0. levelToLoad must be a valid
                                // index into DB.maps.
                                starCount=1;
                                if(brain.deathsByPlayer<=brain.DB.maps[brain.DB.levelToLoad].allowedDeaths)
                                {
                                    starCount++;
                                }
                                
                                if(brain.currentRound<=brain.DB.maps[brain.DB.levelToLoad].allowedTurns)
                                {
                                    starCount++;
                                }
                                
                            }
                            
                        }
                        
                        if(brain.DB.activeStoryChapter!=-1||brain.DB.activeChallengeChapter!=-1)
                        {
                            // In story and challenge games, won or lost, each kill earns 5
                            // experience, so 7 kills give 35.
                            xpGain=brain.killsByPlayer*5;
                        }
                        
                        if(starCount==0)
                        {
                            // With no stars, the empty star slots are hidden as well.
                            brain.starHoles[0].enabled=false;
                            brain.starHoles[1].enabled=false;
                            brain.starHoles[2].enabled=false;
                        }
                        else if(brain.DB.activeStoryChapter!=-1)
                        {
                            // The record is chosen by casting brain.legends[0] to an index, and
                            // chapter n is stored at storyMissions[n - 1]. A saved score of 0
                            // means the mission was never cleared, so going from 0 to 2 stars is a
                            // first clear. That adds 100 experience (35 becomes 135) and sends an
                            // analytics event named after the chapter.
                            if(brain.DB.legends[(int)brain.legends[0]].storyMissions[brain.DB.activeStoryChapter-1].score<starCount)
                            {
                                if(brain.DB.legends[(int)brain.legends[0]].storyMissions[brain.DB.activeStoryChapter-1].score==0)
                                {
                                    brain.DB.firstClear=true;
                                    xpGain+=100;
                                    analyticsData=new System.Collections.Generic.Dictionary<string,object>();
                                    analyticsData.Add("Deaths", brain.deathsByPlayer);
                                    analyticsData.Add("TurnsTaken", brain.currentRound);
                                    analyticsData.Add("Legend", (int)brain.legends[0]);
                                    UnityEngine.Analytics.Analytics.CustomEvent("Story_"+brain.DB.activeStoryChapter.ToString(), analyticsData);
                                }
                                
                                // The score is written only when it improves, so a replay with
                                // fewer stars never lowers it.
                                brain.DB.legends[(int)brain.legends[0]].storyMissions[brain.DB.activeStoryChapter-1].score=starCount;
                            }
                            
                        }
                        else if(brain.DB.activeChallengeChapter!=-1&&brain.DB.legends[(int)brain.legends[0]].challengeMissions[brain.DB.activeChallengeChapter-1].score<starCount)
                        {
                            // Challenges follow the same rules, with the better-score test in the
                            // enclosing condition and a saved 0 marking a first clear.
                            if(brain.DB.legends[(int)brain.legends[0]].challengeMissions[brain.DB.activeChallengeChapter-1].score==0)
                            {
                                brain.DB.firstClear=true;
                                xpGain+=100;
                                analyticsData=new System.Collections.Generic.Dictionary<string,object>();
                                analyticsData.Add("Deaths", brain.deathsByPlayer);
                                analyticsData.Add("TurnsTaken", brain.currentRound);
                                analyticsData.Add("Legend", (int)brain.legends[0]);
                                UnityEngine.Analytics.Analytics.CustomEvent("Challenge_"+brain.DB.activeChallengeChapter.ToString(), analyticsData);
                            }
                            
                            brain.DB.legends[(int)brain.legends[0]].challengeMissions[brain.DB.activeChallengeChapter-1].score=starCount;
                        }
                        
                        if(win)
                        {
                            brain.victoryText[0].text="Victory!";
                            resultMusic=(UnityEngine.AudioClip)UnityEngine.Resources.Load("Music/win");
                        }
                        else 
                        {
                            brain.victoryText[0].text="Defeat";
                            UnityEngine.Vector3 titlePosition=brain.victoryText[0].transform.localPosition;
                            // On defeat, both the title and its copy in victoryText[1] move down
                            // 0.4 units so they stay aligned.
                            titlePosition.y=titlePosition.y-0.4f;
                            brain.victoryText[0].transform.localPosition=titlePosition;
                            UnityEngine.Vector3 shadowPosition=brain.victoryText[1].transform.localPosition;
                            shadowPosition.y=shadowPosition.y-0.4f;
                            brain.victoryText[1].transform.localPosition=shadowPosition;
                            resultMusic=(UnityEngine.AudioClip)UnityEngine.Resources.Load("Music/lose");
                        }
                        
                        // victoryText[1] always mirrors the title text.
                        brain.victoryText[1].text=brain.victoryText[0].text;
                        brain.showTopLeft=false;
                        brain.showBottomRight=false;
                        brain.musicSpeaker.Stop();
                        // The result clip plays once, at 35 percent of master volume times music
                        // volume; with both at 1, that is 0.35.
                        brain.musicSpeaker.loop=false;
                        brain.musicSpeaker.clip=resultMusic;
                        brain.musicSpeaker.volume=1f*brain.DB.masterVolume*brain.DB.musicVolume*0.35f;
                        brain.musicSpeaker.Play();
                        UnityEngine.Vector3 screenPosition=brain.victoryScreenRoot.localPosition;
                        screenPosition.y=0.32f;
                        brain.victoryScreenRoot.localPosition=screenPosition;
                        brain.victoryScreenAnimation.Play("start", 0, 0f);
                        // The sound sequence begins at case 2, 0.38 s later.
                        return Yield(2, new UnityEngine.WaitForSeconds(0.38f));
                    }
                    // State 1 is the finished state, reached through YieldDefault(1).
                    case 1:
                        return false;
                    case 2:
                        // The cues are spaced 0.15 s apart, except for a 0.05 s gap before the
                        // fifth, and then the sequence waits 0.8 s before the stars. The numbers
                        // are positions in the sound pool.
                        brain.soundPool.Play(4);
                        return Yield(3, new UnityEngine.WaitForSeconds(0.15f));
                    case 3:
                        brain.soundPool.Play(41);
                        return Yield(4, new UnityEngine.WaitForSeconds(0.15f));
                    case 4:
                        brain.soundPool.Play(13);
                        return Yield(5, new UnityEngine.WaitForSeconds(0.15f));
                    case 5:
                        brain.soundPool.Play(42);
                        return Yield(6, new UnityEngine.WaitForSeconds(0.05f));
                    case 6:
                        brain.soundPool.Play(4);
                        return Yield(7, new UnityEngine.WaitForSeconds(0.15f));
                    case 7:
                        brain.soundPool.Play(43);
                        return Yield(8, new UnityEngine.WaitForSeconds(0.8f));
                    case 8:
                        // Each earned star lights up with its glow and a sound, 0.2 s after the
                        // previous one. An unearned star jumps straight to the next case with no
                        // delay.
                        if(starCount>0)
                        {
                            brain.soundPool.Play(44);
                            brain.stars[0].enabled=true;
                            brain.starGlows[0].enabled=true;
                            return Yield(9, new UnityEngine.WaitForSeconds(0.2f));
                        }
                        
                        step=9;
                        continue;
                    case 9:
                        if(starCount>1)
                        {
                            brain.soundPool.Play(44);
                            brain.stars[1].enabled=true;
                            brain.starGlows[1].enabled=true;
                            return Yield(10, new UnityEngine.WaitForSeconds(0.2f));
                        }
                        
                        step=10;
                        continue;
                    case 10:
                        if(starCount>2)
                        {
                            brain.soundPool.Play(44);
                            brain.stars[2].enabled=true;
                            brain.starGlows[2].enabled=true;
                        }
                        
                        // When nothing was gained, or the legend is already at maxLevel, the bar
                        // is skipped. releaseToMenu(2f) then runs as its own coroutine while this
                        // one finishes.
                        if(xpGain<=0||brain.DB.legends[(int)brain.legends[0]].level>=brain.DB.maxLevel)
                        {
                            brain.StartCoroutine_Auto(brain.releaseToMenu(2f));
                            YieldDefault(1);
                            return false;
                        }
                        
                        return Yield(11, new UnityEngine.WaitForSeconds(0.5f));
                    case 11:
                    {
                        brain.showXPBar=true;
                        brain.currentXP=brain.DB.legends[(int)brain.legends[0]].xp;
                        // Levels start at 1, so level 1 reads levelUpTable[0].
                        brain.neededXP=brain.DB.levelUpTable[brain.DB.legends[(int)brain.legends[0]].level-1];
                        UnityEngine.Vector3 gainScale=brain.xpBars[1].localScale;
                        gainScale.x=0;
                        // xpBars[0] shows the experience held before the match and xpBars[1] the
                        // total after the gain. The second bar starts empty here and is filled in
                        // case 12.
                        brain.xpBars[1].localScale=gainScale;
                        UnityEngine.Vector3 currentScale=brain.xpBars[0].localScale;
                        currentScale.x=brain.currentXP/brain.neededXP;
                        brain.xpBars[0].localScale=currentScale;
                        return Yield(12, new UnityEngine.WaitForSeconds(1f));
                    }
                    case 12:
                    {
                        brain.soundPool.Play(44);
                        brain.currentXP=brain.currentXP+xpGain;
                        UnityEngine.Vector3 gainScale=brain.xpBars[1].localScale;
                        // The bar is capped at full width, even when the gain passes the amount
                        // needed for the next level.
                        gainScale.x=brain.currentXP/brain.neededXP;
                        brain.xpBars[1].localScale=gainScale;
                        if(!(brain.xpBars[1].localScale.x<=1))
                        {
                            UnityEngine.Vector3 cappedScale=brain.xpBars[1].localScale;
                            cappedScale.x=1f;
                            brain.xpBars[1].localScale=cappedScale;
                        }
                        
                        brain.animateXPBar=true;
                        brain.xpGainTextTran.localScale=new UnityEngine.Vector3(.2f, .2f, .2f);
                        UnityEngine.Vector3 gainTextPosition=brain.xpGainTextTran.localPosition;
                        gainTextPosition.y=.57f;
                        brain.xpGainTextTran.localPosition=gainTextPosition;
                        // Shows text such as "+135xp", with the second text line as a copy.
                        brain.xpGainText[0].text="+"+xpGain.ToString()+"xp";
                        brain.xpGainText[1].text=brain.xpGainText[0].text;
                        return Yield(13, new UnityEngine.WaitForSeconds(0.8f));
                    }
                    case 13:
                    {
                        UnityEngine.Vector3 hiddenPosition=brain.xpGainTextTran.localPosition;
                        // The gain text is moved down to y -3, out of view, 0.8 s after it
                        // appeared, and then the coroutine finishes.
                        hiddenPosition.y=-3;
                        brain.xpGainTextTran.localPosition=hiddenPosition;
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
