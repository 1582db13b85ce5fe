// The engine's part: starts the game (scenes registered, the first one loaded, frames run) and
// plays the player's pointer and screen for typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PriledexSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns typed commands into pointer actions on the running scene and renders the screen and the
/// board as text. Every reply is read from the live objects; nothing is kept between commands.
/// </summary>
public static class Game
{
    /// <summary>
    /// This list is printed by Program at start and by Execute for any unknown or malformed
    /// command.
    /// </summary>
    public const string Commands = "look, board, click NAME, drag NAME TARGET, wait SECONDS, offline, online, ads off, ads on, quit";

    /// <summary>Starts afresh: the first scene signs in and loads the saved game, then opens the main menu.</summary>
    public static void Boot()
    {
        // The order matters. The engine is cleared, reachability and video availability get their
        // defaults before any scene wakes, the scenes are registered, and then index 0, the login
        // scene, is loaded.
        Engine.Reset();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AdsManager.Instance.videosAvailable = true;
        Scenes.Register();
        Engine.LoadSceneNow(0);
        // Frames run until the login scene hands over to another scene, with a cap of 300, and
        // then one more frame runs in the new scene.
        for (int i = 0; i < 300 && Engine.ActiveScene.buildIndex == 0; i++) Engine.Frame();
        Engine.Frame();
    }

    public static string Scene { get { return Engine.ActiveScene.name; } }

    /// <summary>Runs one typed command and returns what the screen shows for it.</summary>
    public static string Execute(string line)
    {
        // Words are split on spaces with empty entries dropped, so "click   Spin" is two words.
        // Only the command word is lower-cased; the names after it are passed on as typed.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // The scene handle and the exception count are taken before the command runs. Afterwards a
        // scene change can be detected, and only the exceptions raised by this command are
        // reported.
        int scene = Engine.ActiveScene.handle;
        int errors = Engine.Exceptions.Count;
        string reply;
        switch (words[0].ToLowerInvariant())
        {
            case "look": reply = Look(); break;
            case "board": reply = Board(); break;
            // The when guards reject wrong word counts. Such lines, like unknown words, fall to
            // default and get the command list.
            case "click" when words.Length == 2: reply = Click(words[1]); break;
            case "drag" when words.Length == 3: reply = Drag(words[1], words[2]); break;
            // Seconds are parsed with the invariant culture, so "wait 1.5" works whatever the
            // machine's locale; a non-number falls to default.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                reply = "ok";
                break;
            // A frame runs with the new reachability before the reply is given.
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; Engine.Frame(); reply = "ok"; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; Engine.Frame(); reply = "ok"; break;
            case "ads" when words.Length == 2 && (words[1] == "off" || words[1] == "on"):
                AdsManager.Instance.videosAvailable = words[1] == "on";
                reply = "ok";
                break;
            default: reply = "commands: " + Commands; break;
        }
        // If the command changed the scene, one more frame runs there, and the new scene's name is
        // added after any errors.
        bool loaded = Engine.ActiveScene.handle != scene;
        if (loaded) Engine.Frame();
        foreach (Exception e in Engine.Exceptions.Skip(errors)) reply += "\nerror: " + e.GetType().Name + ": " + e.Message;
        if (loaded) reply += "\nscene: " + Scene;
        return reply;
    }

    /// <summary>The active object with that name (a cell's name reaches its piece for a drag); the one made last wins.</summary>
    public static GameObject Find(string name)
    {
        // Names match ignoring case, and only objects active in the hierarchy count.
        return Engine.AllObjects.LastOrDefault(o => o.activeInHierarchy && string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase));
    }

    static string Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) return "no " + name + " on the screen";
        // The click is tried only when the object lies inside the topmost open panel; that
        // failing, or Pointer.Click returning false, both give "does not react".
        return UnderTopPanel(go) && Pointer.Click(go) ? "ok" : name + " does not react";
    }

    static string Drag(string name, string targetName)
    {
        GameObject go = Find(name);
        // The swap to the cell's icon happens before the null check, so a missing name still
        // reports "no NAME".
        if (go != null && go.GetComponent<CellGrid>() != null) go = go.GetComponent<CellGrid>().icon.gameObject;
        GameObject target = Find(targetName);
        if (go == null) return "no " + name + " on the screen";
        if (target == null) return "no " + targetName + " on the screen";
        // Both the piece and the target must lie under the topmost panel. Either failing, or
        // Pointer.Drag returning false, gives "cannot be dragged".
        return UnderTopPanel(go) && UnderTopPanel(target) && Pointer.Drag(go, target) ? "ok" : name + " cannot be dragged";
    }

    /// <summary>A panel drawn over the screen takes the pointer: only what the topmost open panel
    /// holds can be reached, or anything when no panel is open.</summary>
    static bool UnderTopPanel(GameObject go)
    {
        // The walk is depth first in child order, so the last active panel it meets is taken as
        // the top one: a later sibling, or a panel nested inside another.
        GameObject top = null;
        void Walk(GameObject o)
        {
            // Objects named in drawnByBoard and everything under them are skipped, so the board,
            // the roulette and the mark panel never count as the blocking panel.
            if (!o.activeInHierarchy || drawnByBoard.Contains(o.name)) return;
            if (IsPanel(o)) top = o;
            foreach (Transform child in o.transform.children()) Walk(child.gameObject);
        }
        foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null)) Walk(root);
        // Climbs from the object through its parents; meeting the top panel means the object is
        // inside it. When top is null the loop does not run, and the last line lets everything
        // through.
        for (Transform t = go.transform; t != null && top != null; t = t.parent)
            if (t.gameObject == top) return true;
        return top == null;
    }

    /// <summary>A panel as look lists it: not a button, with an animator, a picture and contents.</summary>
    static bool IsPanel(GameObject go)
    {
        // A button built with an Animator, such as the settings sound and music toggles or the
        // wheel button, also has an image and a label child, so the button test is what keeps it
        // from counting as a panel.
        return go.GetComponent<Button>() == null && go.GetComponent<Animator>() != null && go.GetComponent<Image>() != null && go.transform.childCount > 0;
    }

    // ------------------------------------------------------------------ the screen

    static readonly HashSet<string> drawnByBoard = new HashSet<string> { "Board", "Roulette", "MarkPanel" };

    /// <summary>The scene's name, then every active text and button, panel by panel; a button that
    /// is off is marked so.</summary>
    public static string Look()
    {
        StringBuilder screen = new StringBuilder("scene: " + Scene + "\n");
        // Roots are the parentless objects, taken in AllObjects order.
        foreach (GameObject root in Engine.AllObjects.Where(o => o.transform.parent == null && o.activeInHierarchy))
            Describe(root, 0, screen);
        return screen.ToString().TrimEnd();
    }

    static void Describe(GameObject go, int depth, StringBuilder screen)
    {
        // A skipped name hides its whole subtree; the board command shows the board and the
        // roulette instead.
        if (!go.activeInHierarchy || drawnByBoard.Contains(go.name)) return;
        string indent = new string(' ', depth * 2);
        Button button = go.GetComponent<Button>();
        Text text = go.GetComponent<Text>();
        if (button != null)
        {
            // A button's text comes from its child named "label" and is printed only when it
            // differs from the object name. A level button shows as "[Level-3] 3 **", with "
            // (off)" added while the level is locked.
            Text label = go.transform.children().Select(t => t.gameObject.GetComponent<Text>()).FirstOrDefault(t => t != null && t.name == "label");
            string line = indent + "[" + go.name + "]";
            if (label != null && label.text != go.name) line += " " + label.text;
            if (!button.interactable) line += " (off)";
            Animator animator = go.GetComponent<Animator>();
            // Only non-zero values of the VolumeSFX and VolumeMusic floats on a button's Animator
            // are printed.
            if (animator != null)
                foreach (string parameter in new[] { "VolumeSFX", "VolumeMusic" })
                    if (animator.GetFloat(parameter) != 0) line += " " + parameter + "=" + animator.GetFloat(parameter);
            screen.AppendLine(line);
            // The children other than the label are described one level deeper.
            foreach (Transform child in go.transform.children().Where(t => t.name != "label")) Describe(child.gameObject, depth + 1, screen);
            return;
        }
        // A text that starts with ":" gets a space instead of ": ", so no doubled colon is
        // printed.
        if (text != null && text.enabled && text.text.Length > 0)
            screen.AppendLine(indent + go.name + (text.text.StartsWith(":") ? " " : ": ") + text.text);
        Animation animation = go.GetComponent<Animation>();
        if (animation != null && animation.isPlaying) screen.AppendLine(indent + go.name + " (playing)");
        Image image = go.GetComponent<Image>();
        // An enabled picture is listed by its sprite name only on leaf objects, so containers such
        // as panels are not also listed as pictures.
        if (image != null && image.enabled && image.sprite != null && go.transform.childCount == 0)
            screen.AppendLine(indent + go.name + ": (" + image.sprite.name + ")");
        bool panel = IsPanel(go);
        // A panel's contents are indented one level more; the children of other objects stay at
        // the same depth.
        if (panel) screen.AppendLine(indent + "-- " + go.name + " --");
        foreach (Transform child in go.transform.children()) Describe(child.gameObject, panel ? depth + 1 : depth, screen);
    }

    static IEnumerable<Transform> children(this Transform t)
    {
        // Yields the children in sibling order, the order both walks above depend on.
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    /// <summary>How a cell is drawn: a given rock, a piece in pen, a hint, marks, or blank.</summary>
    public static string Cell(CellGrid cell)
    {
        switch (cell.DrawMode)
        {
            // Values are stored as 0..8 and shown as 1..9, so valueSol 4 draws " 5 ". Every form
            // is three characters wide so the columns line up.
            case DrawCellMode.Solved: return " " + (cell.valueSol + 1) + " ";
            case DrawCellMode.Pen: return "[" + (cell.valuePenInput + 1) + "]";
            case DrawCellMode.Hinted: return "<" + (cell.valueSol + 1) + ">";
            case DrawCellMode.Pencil: return " ' ";
            // A blank cell whose Animator is enabled is drawn lit with "*".
            default: return cell.GetComponent<Animator>().enabled ? " * " : " . ";
        }
    }

    /// <summary>The board as drawn, its marks, and the roulette with the piece at its centre.</summary>
    public static string Board()
    {
        // Returns early while no grid exists, as in any scene without a board.
        if (SudokuBoard.instance == null || SudokuBoard.instance.gridCells == null) return "no board on the screen";
        CellGrid[,] cells = SudokuBoard.instance.gridCells;
        StringBuilder screen = new StringBuilder("      1  2  3    4  5  6    7  8  9\n");
        List<string> marks = new List<string>();
        for (int r = 0; r < 9; r++)
        {
            // Separators before rows 3 and 6 and before columns 3 and 6, counted from zero, mark
            // the 3x3 regions; the cells are read as gridCells[row, col].
            if (r == 3 || r == 6) screen.AppendLine("     ---------+----------+---------");
            screen.Append("  " + (r + 1) + "  ");
            for (int c = 0; c < 9; c++)
            {
                if (c == 3 || c == 6) screen.Append(" |");
                screen.Append(Cell(cells[r, c]));
                // Marks are collected while the grid is drawn and listed sorted and shifted to
                // 1..9: a cell at r 1, c 4 with stored marks {4, 0} gives "cell-2-5: 1 5".
                if (cells[r, c].DrawMode == DrawCellMode.Pencil)
                    marks.Add("cell-" + (r + 1) + "-" + (c + 1) + ": " + string.Join(" ", cells[r, c].valuePencilInput.OrderBy(v => v).Select(v => v + 1)));
            }
            screen.AppendLine();
        }
        screen.AppendLine("  (n given rock, [n] your piece, <n> hint, ' marks, * lit cell, . empty)");
        // Each active comet is matched to its nearest cell and reported only when it is within 30
        // units of that cell; any comet further away is left out.
        foreach (GameObject comet in Engine.AllObjects.Where(o => o.name == "comet(Clone)" && o.activeInHierarchy))
        {
            Vector3 at = comet.GetComponentInChildren<CFX_Demo_Translate>().transform.position;
            CellGrid under = cells.Cast<CellGrid>().OrderBy(c => Vector3.Distance(c.transform.position, at)).First();
            if (Vector3.Distance(under.transform.position, at) <= 30)
                screen.AppendLine("  a comet flies over cell-" + (under.rowSuperGridIndex + 1) + "-" + (under.colSuperGridIndex + 1));
        }
        if (marks.Count > 0) screen.AppendLine("  marks: " + string.Join("; ", marks));
        MarkPanel markPanel = UILevelManager.instance != null ? UILevelManager.instance.markPanel : null;
        if (markPanel != null && markPanel.gameObject.activeInHierarchy)
        {
            // The open cell is read from the first MarkButton, and a mark counts as lit only when
            // its image alpha is exactly 1.
            CellGrid open = markPanel.GetComponentInChildren<MarkButton>().assignedCell;
            string lit = string.Join(" ", markPanel.GetComponentsInChildren<MarkButton>().Where(b => b.GetComponent<Image>().color.a == 1).Select(b => b.name));
            screen.AppendLine("  marks open on cell-" + (open.rowSuperGridIndex + 1) + "-" + (open.colSuperGridIndex + 1) + ": click mark-1 .. mark-9 to set or clear one; lit: " + lit);
        }
        Roulette roulette = PiecesManager.instance.roulette;
        // Pieces are sorted by numPosition - 1 modulo 9. Positions 1..8 map to 0..7 and position 0
        // maps to 8, so the centre comes first and position 0 comes last.
        List<string> ring = roulette.roulettePieces.OrderBy(p => Utils.mod(p.numPosition - 1, 9)).Select(p =>
        {
            Piece piece = p.piece.GetComponent<Piece>();
            // The centre piece counts as draggable only when the roulette does not lock it and its
            // image takes raycasts; any other piece is marked off only when its image does not
            // take raycasts.
            bool draggable = !piece.LockedByRoulette && piece.image.raycastTarget;
            return p.piece.name + (p.numPosition == 1 ? draggable ? " (centre, drag it)" : " (centre, off)" : piece.image.raycastTarget ? "" : " (off)");
        }).ToList();
        screen.Append("  roulette" + (roulette.Moving ? " (turning)" : "") + ": " + string.Join(", ", ring));
        return screen.ToString();
    }
}
