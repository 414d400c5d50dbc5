using System.Drawing;

namespace SolveVan
{
    /// <summary>
    /// The colours the windows set on their controls at run time.
    /// </summary>
    static class APPColors
    {
        public static readonly Color _mWhite = Color.FromArgb(255, 255, 255);
        public static readonly Color _mPrimary = Color.FromArgb(49, 49, 58);
        public static readonly Color _mPrimaryDark = Color.FromArgb(41, 41, 49);
        public static readonly Color _mLGParrot = Color.FromArgb(0, 150, 124);
        public static readonly Color _mGParrot = Color.FromArgb(0, 150, 124);
        public static readonly Color _mLetterShadow = Color.FromArgb(170, 170, 170);
        public static readonly Color _mTextDefault = Color.FromArgb(165, 165, 165);
        public static readonly Color _mShadow = Color.FromArgb(210, 211, 212);
        public static readonly Color _mBlack = Color.FromArgb(0, 0, 0);
        public static readonly Color _mLBlue = Color.FromArgb(47, 86, 233);
        public static readonly Color _mSkyBlue = Color.FromArgb(7, 170, 249);
        public static readonly Color _mToast = Color.FromArgb(49, 49, 58);
    }
}
