/*
 * Runs the friend search, request and removal against the server, using two newly registered
 * players. Register sends a register request for a name and returns the new player id from its
 * result. Search builds the parts the Apply dialog looks up under PanelMenu and starts a search
 * for an id. The test logs in after both registers and searches for the first player.
 */
using System.Collections.Generic;
using NUnit.Framework;
using UnityEngine;

/// <summary>The friend search dialog.</summary>
[TestFixture]
public class FriendTests : SceneTest
{
    static long Register(GameData gameData, string name)
    {
        RequestController req = RequestController.Create(Api.RequestApi.Register, new Dictionary<string, string> { { "userName", name } });
        // The coroutine needs a running MonoBehaviour; two steps let the request finish before
        // apiResult is read.
        gameData.StartCoroutine(req.SendRequest());
        EngineLoop.Step(2);
        return (long)req.apiResult["player_id"];
    }

    /// <summary>
    /// The search dialog as the menu opens it under PanelMenu, searching the player id; returns
    /// its BG.
    /// </summary>
    static Transform Search(long playerId)
    {
        GameObject bg = At(GameObject.Find("PanelMenu"), "Apply/DialogChild/BG");
        foreach (string path in new[] { "ButtonClose", "ButtonOk", "ButtonRemove", "FriendList/FriendMark" }) At(bg, path);
        foreach (string path in new[] { "Label1", "Label2", "FriendList/Name", "FriendList/Cosplay", "FriendList/HighPoint" }) At(bg, path).AddComponent<UILabel>();
        bg.transform.Find("FriendList").gameObject.AddComponent<FriendList>();
        // Apply goes on DialogChild, BG's parent, only after all its labels and buttons exist.
        Apply apply = bg.transform.parent.gameObject.AddComponent<Apply>();
        apply.playerId = (int)playerId;
        apply.Search();
        return bg.transform;
    }

    static string Text(Transform bg, string path) { return bg.Find(path).GetComponent<UILabel>().text; }

    [Test]
    public void PlayerIsSearchedRequestedAsFriendAndRemoved()
    {
        GameData gameData = Make<GameData>("GameData");
        Make<UIPanel>("PanelMenu");
        long other = Register(gameData, "はなこ");
        Register(gameData, "たろう");
        gameData.ReLogin(true);
        EngineLoop.Step(4);

        Transform bg = Search(other);
        // After the search answers, Label1 asks whether to send a request, and the friend mark
        // stays hidden since the two are not yet friends.
        EngineLoop.Step(3);
        Assert.That(Text(bg, "Label1"), Is.EqualTo("このユーザーにともだち申請しますか？"));
        Assert.That(Text(bg, "FriendList/Name") + Text(bg, "FriendList/Cosplay"), Is.EqualTo("はなこいつものふだん着"));
        Assert.That(bg.Find("FriendList/FriendMark").gameObject.activeSelf, Is.False);
        Tap(bg.Find("ButtonOk").gameObject);
        EngineLoop.Step(3);
        Assert.That(bg == null);
        // The request closes the search and opens a Result dialog under PanelMenu that names the
        // requested player.
        Assert.That(Text(GameObject.Find("PanelMenu").transform, "Result/DialogChild/BG/Label2"), Is.EqualTo("はなこ"));

        // A second login reloads the user data before the menu counts friends.
        gameData.ReLogin(false);
        EngineLoop.Step(4);
        MenuController menu = Make<MenuController>("MenuController");
        menu.friendLabel = Make<UILabel>("FriendCount");
        EngineLoop.Step();
        Assert.That(menu.friendLabel.text, Is.EqualTo("1"), "the menu shows its friends as it opens");
        // No step follows this search: the already-friends text and mark are expected at once.
        bg = Search(other);
        Assert.That(Text(bg, "Label1"), Is.EqualTo("このユーザーとはもうともだちです。"));
        Assert.That(bg.Find("FriendList/FriendMark").gameObject.activeSelf);
        Tap(bg.Find("ButtonRemove").gameObject);
        // After five steps the dialog is gone, the friend list is empty and the menu label reads
        // 0.
        EngineLoop.Step(5);
        Assert.That(bg == null);
        Assert.That(GameData.userData.GetFriendList(Api.Key.Friend), Is.Empty);
        Assert.That(menu.friendLabel.text, Is.EqualTo("0"));

        // No registered player has this id, so the search finds nobody and hides FriendList, and
        // no error may be logged.
        bg = Search(other + 1000);
        EngineLoop.Step(3);
        Assert.That(Text(bg, "Label1"), Is.EqualTo("このユーザーはみつかりません。"));
        Assert.That(bg.Find("FriendList").gameObject.activeSelf, Is.False);
        Assert.That(EngineLoop.errors, Is.Empty);
    }
}
