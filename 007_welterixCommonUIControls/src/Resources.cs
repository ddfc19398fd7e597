/*
 * Exposes embedded resources as typed static properties: twenty-three bitmaps that
 * TabContainer.LoadImages turns into tab styles, frame pieces and close and new-tab icons, plus
 * the NewTab string used as the caption of new tabs. Each getter looks its name up through
 * ResourceManager under resourceCulture on every read and keeps nothing. TabContainer copies the
 * results into its static fields once.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace welterix.Common.UI.Controls
{
    internal partial class Resources
    {
        /// <summary>
        /// Centre slice of the selected tab, tiled by TabStyle.CenterTexture between the left and
        /// right caps.
        /// </summary>
        internal static global::System.Drawing.Bitmap ActiveTab_Center
        {
            get
            {
                object obj = ResourceManager.GetObject("ActiveTab_Center", resourceCulture);
                // The cast turns a null result into a null Bitmap, and an entry of another type
                // makes it throw InvalidCastException; every bitmap getter here follows this
                // pattern.
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Centre slice used for the selected tab while the pointer is over it.
        /// </summary>
        internal static global::System.Drawing.Bitmap ActiveTab_Hover_Center
        {
            get
            {
                object obj = ResourceManager.GetObject("ActiveTab_Hover_Center", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Left cap of the selected tab while hovered.
        /// </summary>
        internal static global::System.Drawing.Bitmap ActiveTab_Hover_Left
        {
            get
            {
                object obj = ResourceManager.GetObject("ActiveTab_Hover_Left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Right cap of the selected tab while hovered.
        /// </summary>
        internal static global::System.Drawing.Bitmap ActiveTab_Hover_Right
        {
            get
            {
                object obj = ResourceManager.GetObject("ActiveTab_Hover_Right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Left cap of the selected tab, drawn at the tab's Left with no vertical offset.
        /// </summary>
        internal static global::System.Drawing.Bitmap ActiveTab_Left
        {
            get
            {
                object obj = ResourceManager.GetObject("ActiveTab_Left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Right cap of the selected tab, placed so it ends at Left + Width.
        /// </summary>
        internal static global::System.Drawing.Bitmap ActiveTab_Right
        {
            get
            {
                object obj = ResourceManager.GetObject("ActiveTab_Right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Close icon on the selected tab; its Width and Height also set the close button's hit
        /// rectangle in TabContainer_MouseMove.
        /// </summary>
        internal static global::System.Drawing.Bitmap Close_Tab
        {
            get
            {
                object obj = ResourceManager.GetObject("Close_Tab", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Drawn instead of Close_Tab while the pointer is inside that rectangle.
        /// </summary>
        internal static global::System.Drawing.Bitmap Close_Tab_Hover
        {
            get
            {
                object obj = ResourceManager.GetObject("Close_Tab_Hover", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Bottom edge, tiled by DrawBorder between the two lower corners.
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_Bottom
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_Bottom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Lower-left corner, drawn at (0, Height - 8).
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_BottomLeft
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_BottomLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Lower-right corner, drawn at (Width - 8, Height - 8).
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_BottomRight
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_BottomRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Left edge, tiled down the side below the upper corners.
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_Left
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_Left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Right edge; DrawBorder shifts its brush origin to Width - 8 before filling.
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_Right
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_Right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Top edge, tiled along the frame just below the tab strip at y = 27.
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_Top
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_Top", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Upper-left corner, drawn at (0, 27) where the tab strip ends.
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_TopLeft
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_TopLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Upper-right corner, drawn at (Width - 8, 27).
        /// </summary>
        internal static global::System.Drawing.Bitmap Frame_TopRight
        {
            get
            {
                object obj = ResourceManager.GetObject("Frame_TopRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Centre slice of unselected tabs; its brush is shifted down 5 px so the tiles start at
        /// the tab's top.
        /// </summary>
        internal static global::System.Drawing.Bitmap InactiveTab_Center
        {
            get
            {
                object obj = ResourceManager.GetObject("InactiveTab_Center", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Centre slice of an unselected tab under the pointer.
        /// </summary>
        internal static global::System.Drawing.Bitmap InactiveTab_Hover_Center
        {
            get
            {
                object obj = ResourceManager.GetObject("InactiveTab_Hover_Center", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Left cap of an unselected tab under the pointer.
        /// </summary>
        internal static global::System.Drawing.Bitmap InactiveTab_Hover_Left
        {
            get
            {
                object obj = ResourceManager.GetObject("InactiveTab_Hover_Left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Right cap of an unselected tab under the pointer.
        /// </summary>
        internal static global::System.Drawing.Bitmap InactiveTab_Hover_Right
        {
            get
            {
                object obj = ResourceManager.GetObject("InactiveTab_Hover_Right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Left cap of unselected tabs, drawn 5 px below the top of the strip.
        /// </summary>
        internal static global::System.Drawing.Bitmap InactiveTab_Left
        {
            get
            {
                object obj = ResourceManager.GetObject("InactiveTab_Left", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap InactiveTab_Right
        {
            get
            {
                object obj = ResourceManager.GetObject("InactiveTab_Right", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Caption for tabs made by the shortcut or as a blank replacement; TabContainer reads it
        /// once into a static readonly field, so later changes to resourceCulture do not reach it.
        /// </summary>
        internal static string NewTab
        {
            get
            {
                return ResourceManager.GetString("NewTab", resourceCulture);
            }
        }

        /// <summary>
        /// Icon painted on the new-tab shortcut only while the pointer is over it.
        /// </summary>
        internal static global::System.Drawing.Bitmap Tab_NewTab
        {
            get
            {
                object obj = ResourceManager.GetObject("Tab_NewTab", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
