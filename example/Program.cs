// The start: stands for the Unity player. It builds the first scene's objects (the persistent
// GameData, with the server stand-in behind WWW, the sound and the error modal controllers and the
// temporary parameter store) and each loaded scene's modal controller with its dim background, runs
// the frame loop and reads typed lines for the player's input: tap <object path> (after the pending
// Starts, as a frame's input comes), key <KeyCode>, open <view path> (a modal goes through the modal
// stack as "Modal.Open"), wait <seconds>. After each line it prints the active objects with their
// label texts.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const string Usage = "usage: tap <object path> | key <KeyCode> | open <view path> | wait <seconds>";

    static void Main()
    {
        SceneManager.SetFirstScene("Loader");
        WWW.host = new GameServer();
        GameObject gameData = new GameObject("GameData");
        gameData.AddComponent<GameData>();
        gameData.AddComponent<RequestTopicRelay>();
        new GameObject("AudioController").AddComponent<AudioController>();
        GameObject errorModal = new GameObject("ErrorModalController");
        errorModal.AddComponent<Modal.ErrorModalController>();
        UnityEngine.Object.DontDestroyOnLoad(errorModal);
        SceneModal();
        SceneManager.sceneLoaded += (scene, mode) => SceneModal();
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("TemporayParameterController").AddComponent<TemporayParameterController>().gameObject);
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("ShopApiController").AddComponent<ShopApiController>().gameObject);
        new GameObject("DummyLoader").AddComponent<DummyLoader>();
        EngineLoop.Step();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2 || !Act(words[0], words[1].Trim())) { Console.WriteLine(Usage); continue; }
            Show();
        }
    }

    /// <summary>The modal controller with its dim background, which each scene holds.</summary>
    static void SceneModal()
    {
        GameObject modal = new GameObject("ModalController");
        modal.AddComponent<Modal.ModalController>();
        GameObject dim = new GameObject("Background");
        dim.transform.SetParent(modal.transform, false);
        dim.SetActive(false);
        typeof(Modal.ModalBackground).GetField("background", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(modal.AddComponent<Modal.ModalBackground>(), dim);
    }

    static bool Act(string verb, string arg)
    {
        switch (verb)
        {
            case "tap":
                EngineLoop.RunStarts();
                GameObject target = GameObject.Find(arg);
                if (target == null) { Console.WriteLine("no active object " + arg); return true; }
                Tap(target);
                EngineLoop.Step();
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key)) return false;
                Input.PressKey(key);
                EngineLoop.Step();
                return true;
            case "open":
                GameObject view = Resources.Load(arg) as GameObject;
                if (view == null) { Console.WriteLine("no view " + arg); return true; }
                if (view.GetComponent<Modal.ModalBase>() != null || view.GetComponent<Modal.ModalBaseInvalidEscapeKey>() != null) Kuchen.Publisher.Publish("Modal.Open", view.name);
                else UnityEngine.Object.Instantiate(view).name = view.name;
                EngineLoop.Step();
                return true;
            case "wait":
                float seconds;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) return false;
                EngineLoop.Run(seconds);
                return true;
        }
        return false;
    }

    /// <summary>A tap reaches a uGUI button's onClick, else an NGUI UIEventListener's onClick, else the object's OnClick message as NGUI sends it.</summary>
    static void Tap(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button != null) { button.Press(); return; }
        UIEventListener listener = target.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null) { listener.onClick(target); return; }
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static void Show()
    {
        Console.WriteLine("== scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject).Distinct())
            Print(root.transform, 1);
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        string texts = string.Join(" ", t.gameObject.GetComponents<Component>().Select(Label).Where(s => s != null));
        Console.WriteLine(new string(' ', depth * 2) + t.name + (texts.Length > 0 ? " " + texts : ""));
        foreach (Transform child in t) Print(child, depth + 1);
    }

    /// <summary>The text a label component shows (uGUI Text, NGUI UILabel), quoted.</summary>
    static string Label(Component c)
    {
        PropertyInfo p = c.GetType().GetProperty("text");
        FieldInfo f = c.GetType().GetField("text");
        object value = p != null && p.PropertyType == typeof(string) ? p.GetValue(c) : f != null && f.FieldType == typeof(string) ? f.GetValue(c) : null;
        return value == null ? null : "\"" + value + "\"";
    }
}
