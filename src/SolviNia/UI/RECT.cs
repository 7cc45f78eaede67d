using System;

namespace LanviTia.SolviNia.UI
{
    /// <summary>
    /// A rectangle in screen pixels by its edges, laid out for use with native window calls.
    /// </summary>
    [Serializable]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
