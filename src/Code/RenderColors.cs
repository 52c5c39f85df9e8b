/*
 * Holds the two fade colors, top and bottom, as plain properties that raise no event, grouped
 * under one display category.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using System.Windows.Media;
using System.ComponentModel;

namespace HexGenHexapodSizer
{
    class RenderColors
    {
        private Color _TopFadeColor;
        private Color _BottomFadeColor;
        //constructor with initial parameters

        public RenderColors()
        {
            // Both defaults have an alpha of 0, so as ARGB values they are fully transparent.
            _TopFadeColor = Color.FromArgb(0, 189, 210, 217);
            _BottomFadeColor = Color.FromArgb(0, 148, 154, 156);
        }

        [Category("Display Configuration")]
        public Color TopFadeColor
        {
            get { return _TopFadeColor; }
            set
            {
                _TopFadeColor = value;

            }
        }

        [Category("Display Configuration")]
        public Color BottomFadeColor
        {
            get { return _BottomFadeColor; }
            set
            {
                _BottomFadeColor = value;

            }
        }
    }
}
