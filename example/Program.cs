/*
 * Runs a text-driven session against the UI of scene 0. Main reads standard input line by line,
 * echoes each line, and hands it to Run. Run turns words such as tap, down, key and type into
 * engine calls on scene objects found by name, and returns what to print. Show builds a snapshot
 * of the screen as name: value lines. Start has to run before Run or Show, because it resets the
 * engine and builds the scene that every lookup searches. Named, Active and Blocked are the shared
 * lookups that all commands and Show go through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

/// <summary>
/// The start: builds scene 0, then plays typed commands one a line (see README.md, "Start").
/// Tests drive the same path through Start, Run and Show.
/// </summary>
public static class Program
{
    /// <summary>
    /// The loop stops at end of input, or on "quit" (echoed but never passed to Run), or right
    /// after any command that leaves Engine.QuitRequested set.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (line.Trim() == "quit")
            {
                break;
            }
            Console.Write(Run(line));
            if (Engine.QuitRequested)
            {
                Console.WriteLine("the application quit");
                break;
            }
        }
    }

    /// <summary>Clears the engine, builds scene 0 as the player loads it, and runs its first frame.</summary>
    public static void Start()
    {
        Engine.Reset();
        // The loader ignores the scene index it is given, so any scene load builds a fresh scene 0
        // again.
        Engine.SceneLoader = i => Scene0.Build();
        Scene0.Build();
        // The build alone runs no frame; this first frame happens before any command is read.
        Engine.Frame();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same way on every machine and makes numbers print
    /// with a dot.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Plays one command line; returns what it prints (empty, or lines ending in a newline).</summary>
    public static string Run(string line)
    {
        // Empty entries are removed, so repeated spaces never create empty words; a blank line or
        // one starting with # prints nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return "";
        }
        // Any exception becomes a single "error: Type: message" line and the session goes on. A
        // missing argument ends up here as an index error, and a bad number ends up here as a
        // format error.
        try
        {
            switch (w[0])
            {
                // Among same-named active objects, an enabled Button replaces a disabled one
                // already found, so a disabled button is used only when no enabled one matches.
                // The last Toggle found is kept. A Button always takes priority over a Toggle.
                case "tap":
                    Button b = null;
                    Toggle toggle = null;
                    foreach (GameObject go in Named(w[1]))
                    {
                        Button c = go.GetComponent<Button>();
                        if (c != null && (b == null || c.enabled))
                        {
                            b = c;
                        }
                        toggle = go.GetComponent<Toggle>() ?? toggle;
                    }
                    // The name is checked before the block, so a missing name is reported even
                    // while a touch block is up.
                    if (b == null && toggle == null)
                    {
                        return "no active button " + w[1] + "\n";
                    }
                    if (Blocked() != null)
                    {
                        return "blocked by " + Blocked() + "\n";
                    }
                    if (b == null)
                    {
                        // A Toggle has no click path here, so its value is flipped directly, which
                        // fires its value listeners.
                        toggle.isOn = !toggle.isOn;
                        return "";
                    }
                    // Prints a line only when Engine.Click reports that the click did not happen.
                    return Engine.Click(b) ? "" : "button " + w[1] + " did not click\n";
                case "down":
                    // Presses on the first active object with that name, at a screen-pixel
                    // position; drag and up then take only positions, with no target.
                    GameObject target = Active(w[1]);
                    if (target == null)
                    {
                        return "no active object " + w[1] + "\n";
                    }
                    if (Blocked() != null)
                    {
                        return "blocked by " + Blocked() + "\n";
                    }
                    Engine.PointerDown(target, Pos(w[2], w[3]));
                    return "";
                case "drag":
                    Engine.PointerDrag(Pos(w[1], w[2]));
                    return "";
                case "up":
                    // A bare "up" releases at 0,0; "up X Y" releases at that point.
                    Engine.PointerUp(w.Length > 2 ? Pos(w[1], w[2]) : Vector2.zero);
                    return "";
                case "key":
                    // Parsing ignores case, so "key escape" works. One frame runs after the press
                    // so the pressed key is seen.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    Engine.Frame();
                    return "";
                case "type":
                    // The words after the field name are joined again with single spaces, so "type
                    // MaxSpeed 3   5" sets "3 5". With no words after the name, the text becomes
                    // empty.
                    string text = w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : "";
                    InputField field = null;
                    foreach (GameObject go in Named(w[1]))
                    {
                        // When several active objects share the name, the last one that has an
                        // InputField wins.
                        field = go.GetComponent<InputField>() ?? field;
                    }
                    if (field == null)
                    {
                        return "no active input field " + w[1] + "\n";
                    }
                    field.text = text;
                    // Setting text does not end the edit, so onEndEdit is fired here with the same
                    // text, as a finished edit would.
                    field.onEndEdit.Invoke(text);
                    return "";
                case "answer":
                    NativeDialog.Answer(int.Parse(w[1]));
                    return "";
                case "wait":
                    Engine.Run(float.Parse(w[1], Inv));
                    return "";
                case "show":
                    return Show();
                default:
                    return "unknown command " + w[0] + "\n";
            }
        }
        catch (Exception e)
        {
            return "error: " + e.GetType().Name + ": " + e.Message + "\n";
        }
    }

    /// <summary>
    /// Both values are screen pixels and are parsed with the invariant culture.
    /// </summary>
    static Vector2 Pos(string x, string y)
    {
        return new Vector2(float.Parse(x, Inv), float.Parse(y, Inv));
    }

    /// <summary>
    /// The active objects named NAME. A plane slot of the Upgrade grid (a clone of one prefab) also goes by
    /// "PlaneSlot" and its plane type, e.g. PlaneSlotGUIDE.
    /// </summary>
    public static List<GameObject> Named(string name)
    {
        // Scans every engine object on each call and skips those inactive in the hierarchy. The
        // result keeps Engine.Objects order, so Active returns the first match. A plane slot
        // matches either its object name or "PlaneSlot" plus its myCannonType.
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            UI_AllPlaneSlot slot = go.GetComponent<UI_AllPlaneSlot>();
            if (go.name == name || (slot != null && "PlaneSlot" + slot.myCannonType == name))
            {
                list.Add(go);
            }
        }
        return list;
    }

    /// <summary>The touch block over the whole screen that takes every touch, when one is up.</summary>
    static string Blocked()
    {
        // LoadingBlock is checked first, so when both blocks are up the result is LoadingBlock.
        return Active("LoadingBlock") != null ? "LoadingBlock" : Active("TouchBlock") != null ? "TouchBlock" : null;
    }

    static GameObject Active(string name)
    {
        List<GameObject> list = Named(name);
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// Gives null when the object is missing or has no Text, and Line then drops the line.
    /// </summary>
    static string TextOf(string name)
    {
        GameObject go = Active(name);
        Text t = go != null ? go.GetComponent<Text>() : null;
        return t != null ? t.text : null;
    }

    /// <summary>What the screen shows, a `name: value` line each.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // Only null values are skipped. An empty string still prints, so no open popups gives
        // "popups: ", because string.Join never returns null.
        void Line(string name, object value)
        {
            if (value != null)
            {
                sb.Append(name).Append(": ").Append(Convert.ToString(value, Inv)).Append('\n');
            }
        }
        List<string> screens = new List<string>();
        List<string> popups = new List<string>();
        foreach (string s in new[] { "Main", "Upgrade", "MainGame", "Score" })
        {
            if (Active(s) != null)
            {
                screens.Add(s);
            }
        }
        foreach (string s in new[] { "RatePopup", "Shop", "SlotUnlockPopup", "PausePopup", "HowToPlay", "Tutorial", "TempSetting", "PlaneInfo" })
        {
            if (Active(s) != null)
            {
                popups.Add(s);
            }
        }
        Line("screens", string.Join(" ", screens));
        Line("popups", string.Join(" ", popups));
        Line("dialog", NativeDialog.Current);
        Line("blocked", Blocked());

        PlayerInfo info = PlayerInfo.Instance;
        Line("coins", info.ShowCoin);
        Line("coin text", TextOf("CoinText"));
        Line("best", info.myData.bestScore);
        Line("best text", TextOf("BestText"));
        Line("music", info.myData.isMusicOn ? "on" : "off");
        Line("sound", info.myData.isSoundOn ? "on" : "off");
        if (info.myData.subEquip != null)
        {
            List<string> slots = new List<string>();
            for (int i = 0; i < info.myData.subEquip.Length; i++)
            {
                // Entries at or past subCanEquipCount get "locked " in front; with a count of 3
                // and four entries, only the fourth gets it.
                slots.Add((i < info.myData.subCanEquipCount ? "" : "locked ") + info.myData.subEquip[i]);
            }
            Line("equipped", string.Join(", ", slots));
        }
        List<string> owned = new List<string>();
        // Checks the first twelve ESUBCANNON values, the same twelve that Scene0 builds status
        // buttons for.
        for (int i = 0; i < 12; i++)
        {
            if (info.GetSubCannonHave((ESUBCANNON)i))
            {
                owned.Add(((ESUBCANNON)i).ToString());
            }
        }
        Line("owned", string.Join(" ", owned));
        if (Active("PlaneInfo") != null)
        {
            // PlaneOwned and the buy button share a spot, so the line ends in " owned" when
            // PlaneOwned is active and in the price otherwise.
            Line("plane info", TextOf("PlaneName") + " damage " + TextOf("PlaneDamage") + " fuel " + TextOf("PlaneFuel")
                + (Active("PlaneOwned") != null ? " owned" : " price " + TextOf("PlanePrice")));
        }
        // Each active step adds its own "tutorial" line; inactive steps give null and are left
        // out.
        foreach (string s in new[] { "TutorialStep1", "TutorialStep2", "TutorialStep3" })
        {
            Line("tutorial", TextOf(s));
        }

        if (Active("Shop") != null)
        {
            List<string> items = new List<string>();
            foreach (GameObject go in Engine.Objects)
            {
                // Only active items are listed, each as its plane type and buy-button text,
                // followed by the "bought" markers that are showing.
                PlaneSoldoutCheck item = go.activeInHierarchy ? go.GetComponent<PlaneSoldoutCheck>() : null;
                if (item != null)
                {
                    items.Add(item.myCannonType + " " + (item.btnText != null ? item.btnText.text : ""));
                }
            }
            foreach (string s in new[] { "Coinx2Bought", "SlotBought", "Package01Bought", "Package02Bought" })
            {
                if (Active(s) != null)
                {
                    items.Add(s);
                }
            }
            Line("shop", string.Join(", ", items));
        }
        if (Active("TempSetting") != null)
        {
            // These names and ReverseToggle are the children that Scene0 builds inside
            // TempSetting.
            string[] names = { "MaxSpeed", "ForcePower", "ShotLifeTime" };
            List<string> fields = new List<string>();
            foreach (string s in names)
            {
                fields.Add(s + " " + Active(s).GetComponent<InputField>().text);
            }
            fields.Add("reverse " + (Active("ReverseToggle").GetComponent<Toggle>().isOn ? "on" : "off"));
            Line("settings", string.Join(", ", fields));
        }

        GameManager gm = GameManager.Instance;
        // Game lines appear only while the MainGame screen is active and a GameManager exists.
        if (gm != null && Active("MainGame") != null)
        {
            Line("score", gm.score);
            Line("score text", TextOf("ScoreText"));
            Line("round coins", gm.gameGetCoin);
            GameObject gauge = Active("FuelGauge");
            if (gauge != null)
            {
                Line("fuel", gauge.GetComponent<Image>().fillAmount.ToString("0.00", Inv));
            }
            // Only an active warning prints, as "on"; otherwise the line is skipped.
            Line("warning", Active("Warning") != null ? "on" : null);
            Submarine sub = gm.player;
            if (sub != null && sub.gameObject.activeInHierarchy)
            {
                Vector3 p = sub.transform.position;
                Line("plane", sub.currentSubCannon);
                Line("player", p.x.ToString("0.00", Inv) + " " + p.y.ToString("0.00", Inv) + (sub.isDie ? " (dead)" : ""));
            }
            Line("paused", gm.isPaused ? "yes" : null);
            int enemies = 0, bosses = 0;
            Camera cam = Camera.main;
            foreach (GameObject go in Engine.Objects)
            {
                // Counts tagged objects whose position falls inside the main camera's viewport,
                // from 0 to 1 on both axes. A viewport x of 1.2 is off screen and not counted.
                // With no main camera, both counts stay 0.
                if (!go.activeInHierarchy || cam == null || !(go.CompareTag("Enemy") || go.CompareTag("EnemyBoss")))
                {
                    continue;
                }
                Vector3 v = cam.WorldToViewportPoint(go.transform.position);
                if (v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)
                {
                    if (go.CompareTag("EnemyBoss"))
                    {
                        bosses++;
                    }
                    else
                    {
                        enemies++;
                    }
                }
            }
            Line("enemies", enemies);
            Line("bosses", bosses);
        }
        // These are the result texts that Scene0 places on the Score screen.
        if (Active("Score") != null)
        {
            Line("final score text", TextOf("ScoreResult"));
            Line("final best text", TextOf("ScoreBest"));
            Line("round coins text", TextOf("ScoreRoundCoin"));
            Line("ad coins text", TextOf("ScoreAdCoinText"));
        }
        return sb.ToString();
    }
}
