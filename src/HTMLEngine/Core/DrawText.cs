/*
 * Holds alignment and text-effect enums, flag sets for font style and decoration, and a delegate
 * that takes a Reader and returns a bool.
 */
using System;

namespace HTMLEngine.Core
{
    internal enum TextAlign
    {
        Left,
        Right,
        Center,
        Justify
    }

    internal enum VertAlign
    {
        Top,
        Middle,
        Bottom
    }

    internal delegate bool ReaderDelegate(Reader reader);

    /// <summary>
    /// Power-of-two values combine; for example, Bold | Underline gives 5.
    /// </summary>
    [Flags]
    internal enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strike = 8
    }

    [Flags]
    internal enum DrawTextDeco
    {
        None = 0,
        Underline = 1,
        Strike = 2
    }

    public enum DrawTextEffect
    {
        None = 0,
        Shadow = 1,
        Outline = 2
    }
}
