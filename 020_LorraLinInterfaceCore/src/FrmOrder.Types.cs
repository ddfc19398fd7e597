/*
 * Declares FrmOrder's form-builder delegate, edit and send-state enums, and static fields that
 * every instance shares.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using IxnoZa.Exceptions;
using IxnoZa.Structures;
using LorraLin.App;
using LorraLin.Common.Utils;
using static LorraLin.Interface.Core.Utils;
using Telerik.WinControls.UI;
using LorraLin.Common;

namespace LorraLin.Interface.Core {
    public partial class FrmOrder : Form, IEscapeCloseableForm {

        #region Delegates
        public delegate IOrderForm OrderFormBuilder(IRegistry context);
        #endregion

        #region Types
        internal enum EditTypes {
            Unknown,
            Creating,
            Updating
        }

        public enum State {
            Ready,
            SendingOrder
        }
        #endregion

        /// <summary>
        /// Static, so one counter is shared by all forms.
        /// </summary>
        static int _lastUniqueId=0;
        /// <summary>
        /// Static and shared across forms; adding a module and text pair already present leaves the
        /// set unchanged.
        /// </summary>
        static System.Collections.Generic.HashSet<tuple<SystemModule, string>> s_alertedModules = new System.Collections.Generic.HashSet<tuple<SystemModule, string>>();
        /// <summary>
        /// Resource text in angle brackets, built once at type initialization.
        /// </summary>
        internal static readonly string MULTIPLE = "<" + Properties.Resources.Multiple + ">";
    }

}
