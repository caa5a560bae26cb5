using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[TestFixture]
public class AtlasTests : SceneTest
{
    /// <summary>
    /// Set by LogIn, so every test reads the server of its own run.
    /// </summary>
    static GameServer server;

    /// <summary>The player logged in, with no bundle held from an earlier start.</summary>
    static void LogIn()
    {
        server = (GameServer)WWW.host;
        AssetLoader.UnloadAll();
        CostumeTests.LogIn();
    }

    /// <summary>
    /// Loads the atlas prefab from Resources and reads the name of its material's main texture. The
    /// bundle's texture is expected to appear there once loading is done.
    /// </summary>
    static string Texture(string atlas)
    {
        return Resources.Load<GameObject>(atlas).GetComponent<UIAtlas>().spriteMaterial.mainTexture.name;
    }

    [Test]
    public void SceneLoadsItsBundlesByPriorityIntoTheAtlasesAndUnloadsThemOnLeave()
    {
        LogIn();
        SceneManager.LoadScene("PreBattle");
        EngineLoop.Step();
        Make<PreBattleAtlasSettings>("AtlasSettings");
        EngineLoop.Step(2);
        // After two steps, the server has served cosplay_1 and then supporter_1, in that order,
        // but the load is not yet finished.
        Assert.That(server.bundlesServed.Select(b => b.name), Is.EqualTo(new[] { "cosplay_1", "supporter_1" }));
        Assert.That(AtlasLoaderBase.isFinishLoad, Is.False);

        SceneManager.LoadScene("Menu");
        EngineLoop.Step(30);
        Assert.That(AtlasLoaderBase.isFinishLoad);
        // Entries compare equal to null once their bundles are unloaded, so this checks that
        // leaving the scene released each one.
        Assert.That(server.bundlesServed.All(b => b == null));
        Assert.That(Texture("Atlas/Cosplay/Cosplay_1_Gr") + " " + Texture("Atlas/Cosplay/Cosplay_1_Ico") + " " + Texture("Atlas/Supporter/Supporter_1"),
            Is.EqualTo("cosplay_1 cosplay_1_ico supporter_1"));
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void AMissingBundleIsPassedOverAndTheLoadFinishesWithItsSweep()
    {
        LogIn();
        // Without supporter_1 on the server, only cosplay_1 is served. Loading still finishes, and
        // the sweeper is no longer running.
        server.bundles.Remove("supporter_1");
        SceneManager.LoadScene("PreBattle");
        EngineLoop.Step();
        Make<PreBattleAtlasSettings>("AtlasSettings");
        EngineLoop.Step(30);
        Assert.That(server.bundlesServed.Select(b => b.name), Is.EqualTo(new[] { "cosplay_1" }));
        Assert.That(AtlasLoaderBase.isFinishLoad && !AssetSweeper.isRunning);
        Assert.That(EngineLoop.errors, Is.Empty);
    }

    [Test]
    public void ImageLoaderSetsTheBundlesSpriteAndAFailedLoadLeavesTheImage()
    {
        LogIn();
        Image image = Make<Image>("Banner");
        var loader = image.gameObject.AddComponent<GalmeNo.ImageLoader>();
        // The loaded sprite is expected to carry the third name given, and the loader removes its
        // own component when done.
        loader.LoadAsync("cosplay_1", "cosplay_1_ico", "cosplay_ico_1001");
        EngineLoop.Step(3);
        Assert.That(image.sprite.name, Is.EqualTo("cosplay_ico_1001"));
        Assert.That(image.enabled);
        Assert.That(image.GetComponent<GalmeNo.ImageLoader>(), Is.Null);

        Image other = Make<Image>("Other");
        Sprite before = other.sprite = new Sprite { name = "placeholder" };
        // This load is expected to fail. The placeholder sprite stays in place, and the loader
        // still removes itself without logging an error.
        other.gameObject.AddComponent<GalmeNo.ImageLoader>().LoadAsync("l10n_image_1", "l10n_image_1", "l10n_image_1");
        EngineLoop.Step(3);
        Assert.That(other.sprite, Is.SameAs(before));
        Assert.That(other.GetComponent<GalmeNo.ImageLoader>(), Is.Null);
        Assert.That(EngineLoop.errors, Is.Empty);
    }
}
