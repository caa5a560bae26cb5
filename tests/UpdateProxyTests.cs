/*
 * Checks that SweetRotateZaxisAnimation, with rotateTime 4, turns about 87 degrees on z in one
 * second while active and does not turn while its object is inactive.
 */
using NUnit.Framework;
using UnityEngine;

[TestFixture]
public class UpdateProxyTests : SceneTest
{
    [Test]
    public void AnObjectAddedInAwakeAndOnEnableRunsOnceAFrameUntilDisabled()
    {
        SweetRotateZaxisAnimation sweet = Make<SweetRotateZaxisAnimation>("Sweet");
        sweet.rotateTime = 4f;

        EngineLoop.Run(1f);
        Assert.That(sweet.transform.eulerAngles.z, Is.EqualTo(87f).Within(0.5f));

        sweet.gameObject.SetActive(false);
        EngineLoop.Run(1f);
        Assert.That(sweet.transform.eulerAngles.z, Is.EqualTo(87f).Within(0.5f));
    }
}
