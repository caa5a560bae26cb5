/*
 * Tests AudioController through the topics it hears on Kuchen's Publisher and through the game's
 * audio helpers. Each test makes one controller and steps once, then checks the AudioSource
 * components it holds. The accessors below pick those sources by index, so a change in how many
 * sources the controller adds, or in their order, moves what each test looks at.
 */
using System.Linq;
using Kuchen;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[TestFixture]
public class AudioTests : SceneTest
{
    AudioController audio;

    /// <summary>AudioController's sources in the order it adds them.</summary>
    AudioSource Bgm { get { return audio.GetComponents<AudioSource>()[0]; } }
    /// <summary>
    /// Index 1 is skipped; no test here reads that source.
    /// </summary>
    AudioSource SingleSe { get { return audio.GetComponents<AudioSource>()[2]; } }
    AudioSource LoopSe { get { return audio.GetComponents<AudioSource>()[3]; } }
    AudioSource Voice { get { return audio.GetComponents<AudioSource>()[4]; } }

    [SetUp]
    public void MakeAudio()
    {
        audio = Make<AudioController>("AudioController");
        EngineLoop.Step();
    }

    [Test]
    public void ClickAudioButtonPlaysItsClipOnTheSingleSeSource()
    {
        OnClickAudio button = Make<OnClickAudio>("ButtonOk");
        button.audioName = "Select";
        // Press reaches onClick only while the button is active, enabled and interactable.
        button.GetComponent<Button>().Press();

        Assert.That(SingleSe.isPlaying);
        Assert.That(SingleSe.clip.name, Is.EqualTo("Select"));
    }

    [Test]
    public void MuteBgmTopicHoldsTheBgmBackUntilUnmuted()
    {
        Publisher.Publish("Audio.Mute.BGM", true);
        Publisher.Publish("Audio.Play.Loop.BGM", "Menu");
        // While BGM is muted, the play topic leaves the BGM source silent.
        Assert.That(Bgm.isPlaying, Is.False);

        Publisher.Publish("Audio.Mute.BGM", false);
        // The play topic is published again after unmuting, and the BGM is then expected to play
        // looped.
        Publisher.Publish("Audio.Play.Loop.BGM", "Menu");
        Assert.That(Bgm.isPlaying && Bgm.loop);
    }

    [Test]
    public void PlayVoiceOfAWordPlaysOneOfItsVoices()
    {
        AudioUtil.PlayVoice(AudioUtil.Words.SayJumpA);
        Assert.That(Voice.oneShots.Last().name, Is.EqualTo("say_jump_a"));

        AudioUtil.RandomPlayVoice(AudioUtil.Words.Close);
        // RandomPlayVoice picks one of several clips for the word, so any of the four names
        // passes.
        Assert.That(Voice.oneShots.Last().name, Is.AnyOf("say_close", "hiroshi_close", "misae_close", "kamen_close"));
    }

    [Test]
    public void DelayedVoiceTopicPlaysAfterItsDelay()
    {
        Publisher.Publish("Audio.Play.Delayed.VOICE", AudioUtil.GetSingleVoiceName(AudioUtil.Words.GaraponRank1), 1f);
        // With a delay of 1, the voice is still silent after 0.5 and playing after a further 0.6,
        // that is 1.1 in all.
        EngineLoop.Run(0.5f);
        Assert.That(Voice.isPlaying, Is.False);

        EngineLoop.Run(0.6f);
        Assert.That(Voice.isPlaying);
        Assert.That(Voice.clip.name, Is.EqualTo("say_garapon_rank_1"));
    }

    [Test]
    public void StopSeTopicStopsTheLoopSe()
    {
        // Tackle goes on the looping SE source, which is the one the stop topic is expected to
        // silence.
        Publisher.Publish("Audio.Play.Loop.SE", "Tackle");
        Assert.That(LoopSe.isPlaying);

        Publisher.Publish("Audio.Stop.SE");
        Assert.That(LoopSe.isPlaying, Is.False);
    }

    [Test]
    public void ASecondControllerIsRefusedAndTheFirstOutlivesTheScene()
    {
        AudioController second = Make<AudioController>("AudioController");
        EngineLoop.Step();
        // The second controller compares equal to null after a step, that is, it was destroyed
        // rather than kept beside the first.
        Assert.That(second == null);

        // The first controller is expected to survive the scene change and still play SE.
        SceneManager.LoadScene("Menu");
        EngineLoop.Step();
        AudioPlayer.PlaySingleSE("Select");
        Assert.That(SingleSe.isPlaying);
    }
}
