/*
 * Drives the modal stack through published Modal.Open topics, button presses and the Escape key.
 * Opening a modal destroys the one below, closing the top one rebuilds it, and close-all empties
 * the stack, hides the dim and publishes Modal.CloseEnd. The back key closes modals before it
 * leaves Session for Menu, and a HoldingModal blocks it while it exists. ButtonTests checks
 * ButtonController's bulk switches, the topics that tab and open buttons publish, the
 * press-scaling animation and the state image changer. Before each ModalTests test, the SetUp
 * builds a fresh ModalController, with a hidden dim object wired in by reflection.
 */
using System.Reflection;
using Kuchen;
using Modal;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The modal stack, the back key and the topic buttons.</summary>
[TestFixture]
public class ModalTests : SceneTest
{
	/// <summary>A modal like the gacha data update, which holds the back key while it is open.</summary>
	class HoldingModal : ModalBaseInvalidEscapeKey { }

	/// <summary>
	/// The dim object handed to ModalBackground by the SetUp; tests read its activeSelf to tell
	/// whether the modal background is showing.
	/// </summary>
	GameObject dim;

	/// <summary>The modal controller that each scene holds, with its dim background hidden at first.</summary>
	[SetUp]
	public void MakeModalController()
	{
		GameObject controller = Make<ModalController>("ModalController").gameObject;
		dim = new GameObject("Background");
		// Passing false to SetParent keeps local values, and the dim starts inactive so the first
		// open can be seen turning it on.
		dim.transform.SetParent(controller.transform, false);
		dim.SetActive(false);
		// The background field is non-public, so reflection sets it. If the field is renamed,
		// GetField returns null and SetValue throws a NullReferenceException.
		typeof(ModalBackground).GetField("background", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller.AddComponent<ModalBackground>(), dim);
	}

	/// <summary>
	/// GameObject.Find only returns active objects, so a hidden or destroyed modal makes this null.
	/// </summary>
	static GameObject Top() { return GameObject.Find("ModalDefault"); }

	static void PressEscape()
	{
		// Queues the Escape key and runs one frame, so the back-key handling acts before the test
		// asserts.
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Step();
	}

	[Test]
	public void ModalsStackAndCloseOneByOneThenAll()
	{
		// Modal.Open carries the modal's name; the first open shows at once, with no frame step,
		// and turns the dim on.
		Publisher.Publish("Modal.Open", "ModalDefault");
		GameObject first = Top();
		Assert.That(first != null && dim.activeSelf);

		Publisher.Publish("Modal.Open", "ModalDefault");
		EngineLoop.Step();
		GameObject second = Top();
		// first is a held reference, so it compares equal to null only once Unity has destroyed
		// it: the lower modal is removed, not just hidden.
		Assert.That(first == null, "the modal below is hidden");
		Assert.That(second != null);

		// The modal's own ButtonClose child closes only the top modal; after one frame the dim
		// stays on and ModalController.isRunning is still true.
		second.transform.Find("ButtonClose").GetComponent<Button>().Press();
		EngineLoop.Step();
		Assert.That(second == null);
		Assert.That(Top() != null && dim.activeSelf, "the modal below is rebuilt");
		Assert.That(ModalController.isRunning);

		bool closeEnd = false;
		// The probe records the Modal.CloseEnd topic, which is how close-all reports that it
		// finished.
		new GameObject("Probe").Subscribe("Modal.CloseEnd", () => closeEnd = true);
		Publisher.Publish("Modal.Open", "ModalDefault");
		// ButtonModalCloseAll stands outside any modal. One press plus a frame empties the whole
		// stack, hides the dim and clears isRunning.
		Make<ButtonModalCloseAll>("ButtonCloseAll").GetComponent<Button>().Press();
		EngineLoop.Step();
		Assert.That(Top() == null);
		Assert.That(closeEnd);
		Assert.That(dim.activeSelf, Is.False);
		Assert.That(ModalController.isRunning, Is.False);
	}

	[Test]
	public void BackKeyClosesTheModalsElseGoesToMenu()
	{
		// Starting in Session gives the back key a scene to leave once no modal is open.
		SceneManager.SetFirstScene("Session");
		Publisher.Publish("Modal.Open", "ModalDefault");
		Publisher.Publish("Modal.Open", "ModalDefault");
		// One Escape closes both stacked modals, since Top finds neither, and the scene stays
		// Session.
		PressEscape();
		Assert.That(Top() == null);
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Session"));

		PressEscape();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));

		// A new controller and dim are built for Menu. The later asserts show that Escape there
		// still closes an open modal.
		MakeModalController();
		PressEscape();
		Publisher.Publish("Modal.Open", "ModalDefault");
		Assert.That(Top() != null);
		PressEscape();
		Assert.That(Top() == null, "the back key still closes modals on Menu");
	}

	[Test]
	public void HoldingModalTurnsTheBackKeyOffUntilItCloses()
	{
		SceneManager.SetFirstScene("Session");
		Publisher.Publish("Modal.Open", "ModalDefault");
		// While this ModalBaseInvalidEscapeKey object exists, Escape leaves both the open modal
		// and the holder in place.
		GameObject holding = Make<HoldingModal>("ModalGachaDataUpdate").gameObject;
		PressEscape();
		Assert.That(Top() != null && holding != null);

		// Closing the top modal also destroys the holder, which frees the back key, so the next
		// Escape with no modal open loads Menu.
		Top().transform.Find("ButtonClose").GetComponent<Button>().Press();
		EngineLoop.Step();
		Assert.That(holding == null);
		PressEscape();
		Assert.That(SceneManager.GetActiveScene().name, Is.EqualTo("Menu"));
	}
}

/// <summary>The topic buttons.</summary>
[TestFixture]
public class ButtonTests : SceneTest
{
	[Test]
	public void ButtonControllerReachesEveryButtonAndTheButtonsPublishTheirTopics()
	{
		Button close = Make<ButtonModalClose>("ButtonClose").GetComponent<Button>();
		ButtonTab tab = Make<ButtonTab>("ButtonTab");
		ButtonController controller = Make<ButtonController>("ButtonController");

		// AllButtonChangeStatus(false) turns off both enabled and interactable.
		// AllButtonChangeInteractable and AllButtonChangeEnabled each switch only their own
		// property, as the asserts after them show.
		controller.AllButtonChangeStatus(false);
		Assert.That(close.enabled || close.interactable || tab.GetComponent<Button>().enabled, Is.False);
		controller.AllButtonChangeInteractable(true);
		Assert.That(close.interactable && !close.enabled);
		controller.AllButtonChangeEnabled(true);
		Assert.That(close.enabled && tab.GetComponent<Button>().enabled);

		// Both start at Tab1, so a later value of Tab3 or Tab2 can only come from a publish.
		ButtonTab.TabNo page = ButtonTab.TabNo.Tab1, modalPage = ButtonTab.TabNo.Tab1;
		GameObject probe = new GameObject("Probe");
		probe.Subscribe<ButtonTab.TabNo>("Tab", no => page = no);
		probe.Subscribe<ButtonTab.TabNo>("TabModal", no => modalPage = no);
		tab.tabNo = ButtonTab.TabNo.Tab3;
		tab.GetComponent<Button>().Press();
		// With isModal set, the same button publishes TabModal instead of Tab, so page keeps Tab3
		// and modalPage takes Tab2.
		tab.isModal = true;
		tab.tabNo = ButtonTab.TabNo.Tab2;
		tab.GetComponent<Button>().Press();
		Assert.That(page, Is.EqualTo(ButtonTab.TabNo.Tab3));
		Assert.That(modalPage, Is.EqualTo(ButtonTab.TabNo.Tab2));

		string opened = null;
		// ButtonModalOpen publishes Modal.Open with the chosen enum member's name as a string, so
		// ModalItemLegal arrives as "ModalItemLegal".
		probe.Subscribe<string>("Modal.Open", name => opened = name);
		ButtonModalOpen open = Make<ButtonModalOpen>("ButtonOpen");
		open.modal = ButtonModalOpen.Modal.ModalItemLegal;
		open.GetComponent<Button>().Press();
		Assert.That(opened, Is.EqualTo("ModalItemLegal"));
	}

	[Test]
	public void PressScalingShrinksOnPressAndComesBackOnRelease()
	{
		// The ButtonPressScaling comes with ButtonModalClose, since none is added here.
		ButtonPressScaling scaling = Make<ButtonModalClose>("ButtonClose").GetComponent<ButtonPressScaling>();
		((IPointerDownHandler)scaling).OnPointerDown(null);
		// At 0.1 s the scale is still moving, between 0.95 and 1; by 0.3 s it sits exactly on
		// pressedScale.
		EngineLoop.Run(0.1f);
		Assert.That(scaling.transform.localScale.x, Is.LessThan(1).And.GreaterThan(0.95f));
		EngineLoop.Run(0.2f);
		Assert.That(scaling.transform.localScale, Is.EqualTo(scaling.pressedScale));

		((IPointerUpHandler)scaling).OnPointerUp(null);
		// After release, the scale is back on normalScale within 0.3 s.
		EngineLoop.Run(0.3f);
		Assert.That(scaling.transform.localScale, Is.EqualTo(scaling.normalScale));
	}

	[Test]
	public void StateImageOnShowsItsSpriteAndStopsTheButtonUntilOff()
	{
		GameObject go = new GameObject("TabPsa");
		// The object stays inactive while both sprites are set, so the changer finds them when it
		// turns on, and it starts on the off sprite.
		go.SetActive(false);
		ButtonStateImageChanger changer = go.AddComponent<ButtonStateImageChanger>();
		changer.imageOn = new Sprite { name = "on" };
		changer.imageOff = new Sprite { name = "off" };
		go.SetActive(true);
		int clicks = 0;
		// The Button and Image come with the changer; neither is added here.
		Button button = go.GetComponent<Button>();
		button.onClick.AddListener(() => clicks++);
		Assert.That(go.GetComponent<Image>().sprite.name, Is.EqualTo("off"));

		// State On shows the on sprite and swallows clicks, so the press leaves the count at 0.
		// Off lets the next press count.
		changer.StateChange(ButtonStateImageChanger.State.On);
		button.Press();
		Assert.That(go.GetComponent<Image>().sprite.name, Is.EqualTo("on"));
		Assert.That(clicks, Is.EqualTo(0));

		changer.StateChange(ButtonStateImageChanger.State.Off);
		button.Press();
		Assert.That(clicks, Is.EqualTo(1));
	}
}
