using System.Collections.Generic;

namespace BRITEVEX.UISystem
{
    /// <summary>
    /// The open screens, last shown on top. Screens of an unloaded scene are dropped.
    /// </summary>
    public static class UISystemManager
    {
        private static readonly List<UISystemScreen> screens = new List<UISystemScreen>();

        public static void Push(UISystemScreen screen)
        {
            screens.Remove(screen);
            screens.Add(screen);
        }

        public static void Remove(UISystemScreen screen)
        {
            screens.Remove(screen);
        }

        /// <summary>
        /// Hides the screen on top.
        /// </summary>
        public static void Back()
        {
            screens.RemoveAll(screen => screen == null);
            if (screens.Count > 0)
                screens[screens.Count - 1].Hide();
        }
    }
}
