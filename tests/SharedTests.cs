using System.Linq;
using UnityEngine;
using Xunit;

// Shared parts: sound and music, the typing text printer, the dialog frame and effects.
public class SharedTests
{
    // The sound pool plays through the brain's speakers; the faction's hero brings its music.
    [Fact]
    public void SoundsGoToTheSpeakersAndTheHeroMusicPlays()
    {
        MenuJobTests.PickHero("Challenge");
        MenuJobTests.Tap("mapNode", 4);
        MotherBrain brain = Host.Brain;
        Assert.Equal("Music/johnny", brain.musicSpeaker.clip.name);
        Assert.True(brain.musicSpeaker.isPlaying);
        brain.soundPool.Play(7);
        Assert.Contains(brain.speakers, s => s.lastOneShot == brain.soundPool.mySounds[7].theAudio[0]);
    }

    // Text is typed over time; "@b" and "@n" go on in the next mesh in the other colour.
    [Fact]
    public void TextPrintTypesAndSwitchesColour()
    {
        MenuJobTests.MainMenu();
        TextPrint print = Host.Menu.mapTextPrint;
        print.printText("ab @bcd@n e");
        Host.Frames(0.1f);
        Assert.NotEqual("ab ", print.rows[0].textMesh[0].text);
        Host.Frames(2);
        Assert.Equal("ab ", print.rows[0].textMesh[0].text);
        Assert.Equal("cd", print.rows[0].textMesh[1].text);
        Assert.Equal(" e", print.rows[0].textMesh[2].text);
        Assert.Same(print.textColors[1], print.rows[0].textRenderer[1].sharedMaterial);
        Assert.Same(print.textColors[0], print.rows[0].textRenderer[2].sharedMaterial);
        Assert.False(print.enabled);
    }

    // The dialog's frame is laid out between its corners every frame; the top middle piece
    // (unit wide) stretches over the gap and follows a moved corner.
    [Fact]
    public void DialogWindowStretchesTheFrameBetweenItsCorners()
    {
        SceneTests.Start(true);
        Host.Frames(0.2f);
        Transform[] piece = GameObject.Find("dialogWindow").GetComponent<DialogWindow>().parchmentTransform;
        Assert.Equal(piece[0].position.x + 1, piece[1].position.x, 3);
        Assert.Equal(piece[0].position.z - 1, piece[3].position.z, 3);
        Assert.Equal(6, piece[1].localScale.x, 3);
        piece[8].position += new Vector3(1, 0, 0);
        Host.Frames(0.1f);
        Assert.Equal(7, piece[1].localScale.x, 3);
        Assert.Equal(piece[8].position.x, piece[2].position.x, 3);
    }

    // An effect played as soon as it is made keeps its animators running past the first pose.
    [Fact]
    public void EffectPlayedAtOnceKeepsItsAnimatorsRunning()
    {
        SceneTests.Start(true);
        Host.Frames(0.2f);
        Effect effect = Object.Instantiate(Host.Brain.globalEffects[12]);
        effect.Play(Vector3.zero);
        Host.Frames(0.3f);
        Assert.True(effect.animators[0].enabled);
    }
}
