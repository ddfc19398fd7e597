using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.UiSupport
{
    /// <summary>
    /// Etiqueta que guarda una imagen alternativa para el estado presionado.
    /// </summary>
    internal class GraphicLabel : Label
    {
        private Image _pressedImage;

        /// <summary>
        /// Only stored here; this class never draws it.
        /// </summary>
        public Image PressedImage { get => _pressedImage; set => _pressedImage = value; }

        public GraphicLabel()
        {
        }
    }
}
