/*
 * Holds a window's show state and its minimised, maximised and normal positions in the Win32
 * WINDOWPLACEMENT layout. The length field must hold the struct's size in bytes before it is
 * passed to Win32.
 */
using System;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows;

namespace LanviTia.SolviNia.UI
{
    [Serializable]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }
}
