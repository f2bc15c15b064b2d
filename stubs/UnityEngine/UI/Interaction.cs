// Stand-in only (no Unity counterpart): what a player could see and press on the UI, for the player program and tests.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public static class Interaction
    {
        // Walks the CanvasGroups from the object up (stopping after one that ignores its parents); a zero scale hides too.
        static bool Groups(GameObject go, bool needInput)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (g.alpha <= 0.01f) return false;
                if (needInput && !(g.interactable && g.blocksRaycasts)) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        public static bool IsVisible(GameObject go) => go != null && go.activeInHierarchy && OnScreen(go.transform) && Groups(go, false);

        // A UI element whose centre lies off the screen (a panel slid away) does not show.
        static bool OnScreen(Transform t) =>
            !(t is RectTransform) || (t.position.x >= 0 && t.position.x <= Screen.width && t.position.y >= 0 && t.position.y <= Screen.height);

        public static bool IsPressable(Selectable s) =>
            s != null && s.enabled && s.interactable && IsVisible(s.gameObject) && Groups(s.gameObject, true);

        static IEnumerable<Selectable> Pressables()
        {
            foreach (var s in new List<Selectable>(Engine.All<Selectable>()))
                if ((s is Button || s is Toggle) && IsPressable(s)) yield return s;
        }

        // Presses the first pressable Button (onClick) or Toggle (flips isOn) on an active object of that name.
        public static bool Click(string name)
        {
            foreach (var s in Pressables())
                if (s.gameObject.name == name && s.Press()) return true;
            return false;
        }

        public static IEnumerable<string> VisibleTexts()
        {
            foreach (var g in new List<Graphic>(Engine.All<Graphic>()))
            {
                string text = g.shownText;
                if (!string.IsNullOrEmpty(text) && g.color.a > 0.01f && IsVisible(g.gameObject))
                    yield return g.gameObject.name + ": " + text;
            }
        }

        public static IEnumerable<string> PressableNames()
        {
            var seen = new HashSet<string>();
            foreach (var s in Pressables())
                if (seen.Add(s.gameObject.name)) yield return s.gameObject.name;
        }
    }
}
