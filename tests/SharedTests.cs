using System.Linq;
using UnityEngine;
using Xunit;

// Shared parts: sound and music (S2), the typing text printer (S3).
public class SharedTests
{
    // S2: the sound pool plays through the brain's speakers; the faction's hero brings its music.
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

    // S3: text is typed over time; "@b" and "@n" go on in the next mesh in the other colour.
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
}
