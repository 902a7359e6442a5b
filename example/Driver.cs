/*
 * Drives the game from the console through EngineHost, acting as the player. Start resets the
 * host, sets its internet flag and scene loader, then loads scene 0. All and Find walk the objects
 * under EngineHost.Roots depth-first, and the other methods build on them. Click, Type, Tap and
 * Call act on what they find, and Texts, Shows and Screen read the result back as text. Click, Tap
 * and Start end with EngineHost.Wait.
 */
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example;

/// <summary>The host's part: starts the game on the engine stand-in and acts as the player.</summary>
public static class Driver
{
    /// <summary>Loads scene 0 (the loading scene) and runs frames until the first window is up.</summary>
    public static void Start(string dataPath, bool online = true, string resourcesPath = null)
    {
        EngineHost.Reset(dataPath, resourcesPath);
        // Program.cs passes false here when started with --offline.
        EngineHost.Internet = online;
        EngineHost.SceneLoader = GameScenes.Load;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        EngineHost.Wait(3f);
    }

    /// <summary>Active objects named <paramref name="name"/> (or whose path ends with it), hierarchy order.</summary>
    public static IEnumerable<GameObject> Find(string name) =>
        All().Where(g => g.activeInHierarchy && (g.name == name || PathOf(g).EndsWith("/" + name)));

    /// <summary>
    /// Every object under the host roots, inactive ones included: each root, then its subtree,
    /// before the next root.
    /// </summary>
    public static IEnumerable<GameObject> All()
    {
        // Copied to a list when enumeration begins, so the walk covers the roots present at that
        // moment.
        foreach (var root in EngineHost.Roots.ToList())
            foreach (var g in Walk(root)) yield return g;
    }

    /// <summary>
    /// Pre-order: the object itself first, then each child's subtree in transform order.
    /// </summary>
    static IEnumerable<GameObject> Walk(GameObject g)
    {
        yield return g;
        foreach (Transform child in g.transform)
            foreach (var c in Walk(child.gameObject)) yield return c;
    }

    /// <summary>
    /// Slash path from the root, e.g. Canvas/Menu/Play; Find and Call match it by the suffix "/" +
    /// name, so "Menu/Play" picks out that nested object.
    /// </summary>
    static string PathOf(GameObject g) =>
        g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>Clicks the first active button or toggle of that name; false when there is none.</summary>
    public static bool Click(string name, float seconds = 0.5f)
    {
        // Built on EventSystem.current; the click handler below receives it as its pointer data.
        var data = new PointerEventData(EventSystem.current);
        // Matches without a Button or Toggle are skipped, so the first clickable match wins; a
        // Button is chosen over a Toggle on the same object.
        foreach (var g in Find(name))
        {
            var button = g.GetComponent<Button>();
            var toggle = g.GetComponent<Toggle>();
            if (button != null) button.OnPointerClick(data);
            else if (toggle != null) toggle.OnPointerClick(data);
            else continue;
            // Runs the wait only after a click was sent; nothing waits when no match is found.
            EngineHost.Wait(seconds);
            return true;
        }
        return false;
    }

    public static bool Type(string name, string text)
    {
        // The first active match that has an InputField; the text is assigned directly, with no
        // wait afterwards, unlike Click and Tap.
        var field = Find(name).Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
        if (field == null) return false;
        field.text = text;
        return true;
    }

    public static void Tap(float x, float y, float seconds = 0.5f)
    {
        // The coordinates go to EngineHost.Tap unchanged, then the host waits, half a second by
        // default.
        EngineHost.Tap(x, y);
        EngineHost.Wait(seconds);
    }

    /// <summary>What the editor's inspector buttons do: calls a public method of a component.</summary>
    public static object Call(string objectName, string component, string method)
    {
        // Unlike Find, this also matches inactive objects.
        var go = All().FirstOrDefault(g => g.name == objectName || PathOf(g).EndsWith("/" + objectName))
                 ?? throw new ArgumentException("no object " + objectName);
        // Matched by the short type name only, e.g. "ArenaManager", with no namespace.
        var c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == component)
                ?? throw new ArgumentException("no component " + component);
        // Only a public instance method that takes no parameters; overloads with arguments are not
        // chosen.
        var m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, System.Type.EmptyTypes)
                ?? throw new ArgumentException("no method " + method);
        // The method's return value, null for void, is what Program.cs prints after "->".
        return m.Invoke(c, null);
    }

    /// <summary>Texts shown on screen, in hierarchy order.</summary>
    public static List<string> Texts() =>
        All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>())
             .Where(t => t != null && !string.IsNullOrEmpty(t.text)).Select(t => t.text).ToList();

    /// <summary>
    /// Substring match, so Shows("Arena") is true when a text reads "Arena 1".
    /// </summary>
    public static bool Shows(string text) => Texts().Any(t => t.Contains(text));

    /// <summary>The active UI and level in hierarchy order, one line per element that shows something.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        // Uses the same copied list of roots as All.
        foreach (var root in EngineHost.Roots.ToList()) Print(root, 0, sb);
        return sb.ToString();
    }

    static void Print(GameObject g, int depth, StringBuilder sb)
    {
        // Tests activeSelf, so an inactive object ends the recursion and its whole subtree is left
        // out.
        if (!g.activeSelf) return;
        // Two spaces of indent per level of depth.
        string pad = new string(' ', depth * 2), line = null;
        var text = g.GetComponent<Text>();
        var input = g.GetComponent<InputField>();
        var button = g.GetComponent<Button>();
        var toggle = g.GetComponent<Toggle>();
        var image = g.GetComponent<Image>();
        var tower = g.GetComponent<TowerController>();
        var enemy = g.GetComponent<EnemyController>();
        // Only the first kind in this order is printed, e.g. an object with both a Button and a
        // Text prints as a button.
        if (input != null) line = $"[input {g.name}: {input.text}]";
        else if (button != null) line = $"[button {g.name}{(button.interactable ? "" : " (off)")}]";
        else if (toggle != null) line = $"[{(toggle.isOn ? "x" : " ")}] {g.name}{(toggle.interactable ? "" : " (off)")}";
        else if (text != null && !string.IsNullOrEmpty(text.text)) line = $"\"{text.text}\"";
        else if (image != null && image.fillAmount < 1f) line = $"{g.name} fill {image.fillAmount:0.##}";
        else if (tower != null) line = $"tower {g.name} {tower.Level} ammo {tower.CurrentLevel?.Ammo}";
        else if (enemy != null && enemy.Enemy != null) line = $"enemy {g.name} health {enemy.Enemy.Health:0.#} at ({g.transform.position.x:0.#},{g.transform.position.y:0.#})";
        // The EventSystem's selected object gets a "> " mark; an object with no line but a
        // GenericViews or GenericViewController prints its name as a header.
        if (line != null) sb.Append(pad).Append(g == EventSystem.current?.currentSelectedGameObject ? "> " : "").AppendLine(line);
        else if (g.GetComponent<GenericViews>() != null || g.GetComponent<GenericViewController>() != null) sb.Append(pad).AppendLine(g.name + ":");
        // Children are printed one level deeper even when this object printed nothing.
        foreach (Transform child in g.transform) Print(child.gameObject, depth + 1, sb);
    }
}
