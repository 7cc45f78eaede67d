using System;

namespace LanviTia.SolviNia.UI
{
    /// <summary>
    /// A point in screen pixels, laid out for use with native window calls.
    /// </summary>
    [Serializable]
    public struct POINT
    {
        public int X;
        public int Y;
    }
}
