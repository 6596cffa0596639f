/*
 * Executes one text command per call. Run splits the line into a verb and an argument. `wait`
 * passes its seconds to FrameLoop.Run, and `show` prints what is visible. `tap`, `hold` and
 * `release` resolve a target through Find, send it OnPress and OnClick messages, then step one
 * frame with FrameLoop.Frame. Find and Show share Screens(), which lists the panels under the root
 * from newest to oldest, and OnScreen, which leaves out objects moved far away. Both return text
 * for the caller, and an empty string means success with nothing to print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns typed commands into frames and taps: wait S, tap NAME, hold NAME, release NAME, show.
/// NAME is an active object under the UI root, newest screen first; A/NAME names an ancestor too.
/// </summary>
public class Commands
{
    /// <summary>
    /// The screens are the direct children of this transform; Screens() counts only the children
    /// that are active and carry a UIPanel.
    /// </summary>
    readonly Transform uiRoot;

    public Commands(Transform uiRoot)
    {
        this.uiRoot = uiRoot;
    }

    public string Run(string line)
    {
        // Splitting with a count of 2 keeps everything after the first space as one argument, so a
        // name may contain spaces: "tap A/Ok Button" gives the verb "tap" and the argument "A/Ok
        // Button". A blank or all-space line gives no words and returns an empty string.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "wait":
                // With InvariantCulture, "0.5" parses whatever the machine's locale; text that is
                // not a number makes float.Parse throw out of Run.
                FrameLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return string.Empty;
            case "show":
                return Show();
            case "tap":
            case "hold":
            case "release":
                GameObject target = Find(arg);
                if (target == null) return "no active " + arg + "\n";
                // The three checks combine this way: tap sends press true, press false and then
                // click; hold sends only press true; release sends only press false. A hold
                // followed later by a release makes up one press spread over several commands.
                if (words[0] != "release") target.SendMessage("OnPress", true);
                if (words[0] != "hold") target.SendMessage("OnPress", false);
                if (words[0] == "tap") target.SendMessage("OnClick");
                // Every successful tap, hold or release ends by stepping exactly one frame through
                // FrameLoop.Frame.
                FrameLoop.Frame();
                return string.Empty;
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    /// <summary>
    /// This walks the children from last to first, so the most recently added screen comes first
    /// and wins ties in Find. For example, children [UI_Clew, UI_Loading] give [UI_Loading,
    /// UI_Clew].
    /// </summary>
    List<Transform> Screens()
    {
        var screens = new List<Transform>();
        for (int i = uiRoot.childCount - 1; i >= 0; i--)
        {
            Transform screen = uiRoot.GetChild(i);
            if (screen.gameObject.activeInHierarchy && screen.GetComponent<UIPanel>() != null) screens.Add(screen);
        }
        return screens;
    }

    /// <summary>Parked off screen, as the scripts hide some buttons.</summary>
    static bool OnScreen(Transform t)
    {
        // The test uses the world position, so an object at x 100000 fails it and one at (300,
        // 500) passes.
        Vector3 p = t.position;
        return Math.Abs(p.x) < 10000 && Math.Abs(p.y) < 10000;
    }

    static bool NameIs(Transform t, string name)
    {
        // The check also accepts the "(Clone)" suffix that Unity gives instantiated copies, so
        // "Item" matches "Item(Clone)".
        return t.name == name || t.name == name + "(Clone)";
    }

    GameObject Find(string path)
    {
        // Only the first and last segments are used: "A/B/C" looks for C with some ancestor named
        // A, and B is ignored. Without a slash, no ancestor is required.
        string[] parts = path.Split('/');
        string name = parts[parts.Length - 1];
        foreach (Transform screen in Screens())
        {
            // Screens are tried in order, so a match on a newer screen hides a same-named object
            // on an older one.
            Transform found = Find(screen, name, parts.Length > 1 ? parts[0] : null);
            if (found != null) return found.gameObject;
        }
        return null;
    }

    static Transform Find(Transform t, string name, string ancestor)
    {
        // The activeSelf test runs at every level of the descent, so an inactive object hides its
        // whole subtree.
        if (!t.gameObject.activeSelf) return null;
        // The search is depth-first and pre-order, so the first match in child order is returned.
        // HasAncestor looks all the way up past the screen, so the screen itself or the root can
        // serve as the ancestor.
        if (NameIs(t, name) && OnScreen(t) && (ancestor == null || HasAncestor(t, ancestor))) return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Find(t.GetChild(i), name, ancestor);
            if (found != null) return found;
        }
        return null;
    }

    static bool HasAncestor(Transform t, string name)
    {
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            if (NameIs(p, name)) return true;
        }
        return false;
    }

    string Show()
    {
        // For each screen, the output is a "[name]" line, then one line per label that has text, a
        // final alpha above zero and an on-screen position, with newlines shown as \n. A single
        // "buttons:" line follows when any button is on screen, with disabled buttons marked.
        // GetComponentsInChildren skips inactive objects by default.
        var text = new StringBuilder();
        foreach (Transform screen in Screens())
        {
            text.Append("[" + screen.name + "]\n");
            var buttons = new List<string>();
            foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
            {
                if (label.text.Length > 0 && label.finalAlpha > 0 && OnScreen(label.transform))
                {
                    text.Append("  " + label.name + ": " + label.text.Replace("\n", "\\n") + "\n");
                }
            }
            foreach (UIButton button in screen.GetComponentsInChildren<UIButton>())
            {
                if (OnScreen(button.transform)) buttons.Add(button.name + (button.isEnabled ? string.Empty : " (disabled)"));
            }
            if (buttons.Count > 0) text.Append("  buttons: " + string.Join(", ", buttons) + "\n");
        }
        return text.ToString();
    }
}
