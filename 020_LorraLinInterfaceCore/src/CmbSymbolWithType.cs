/*
 * A symbol combo whose dropdown also carries a security type filter. The type is held by the
 * dropdown, and GetSecurityList asks the feed for that type's list unless the type is All. After
 * each timer text callback it checks the security and switches the type to the security's type. A
 * filter change in the dropdown drops the cached list, refilters and raises SecurityFilterChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
    class CmbSymbolWithType : CmbSymbol2
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SymbolType SymbolType
        {
            get { return ((CmbSymbolWithTypeDropdown)_cmbSymbolDropdown).SymbolType; }
            // Only a non-All type refilters here; All leaves the current list until the next
            // refilter.
            set
            {
                ((CmbSymbolWithTypeDropdown)_cmbSymbolDropdown).SymbolType = value;
                if (value != SymbolType.All)
                    UpdateFilteredSecurities(false);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OrderFormUtils.SymbolTypeListOptions SymbolTypeOptions
        {
            get
            {
                return ((CmbSymbolWithTypeDropdown)_cmbSymbolDropdown).SymbolTypeOptions;
            }
            set
            {
                ((CmbSymbolWithTypeDropdown)_cmbSymbolDropdown).SymbolTypeOptions = value;
            }
        }

        public event Action<object> SecurityFilterChanged;

        /// <summary>
        /// Each timer text callback is followed by a security check, so typing a known symbol can
        /// change the type.
        /// </summary>
        public override void CallBaseTextChanged()
        {
            if (!Enabled)
            {
                return;
            }
            base.CallBaseTextChanged();
            CheckValidSecuritySet();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Left:
                    break;
            }
        }

        /// <summary>
        /// After the base check, a known symbol type of the current security becomes the dropdown's
        /// type; null or Unknown leaves it unchanged.
        /// </summary>
        public override void CheckValidSecuritySet()
        {
            if (!Enabled)
            {
                return;
            }
            base.CheckValidSecuritySet();

            var s = _security;
            if (s != null)
            {
                var t = s.Symbol.GetSymbolType();
                if (t!=null && t != LorraLin.Interface.Core.SymbolType.Unknown)
                {
                    this.SymbolType = t.Value;
                }
            }
        }

        /// <summary>
        /// The field is assigned before Init, and the filter event is wired before the dropdown is
        /// shown by the base combo.
        /// </summary>
        protected override void CreateCmbSymbolDropdown()
        {
            var dropdown = new CmbSymbolWithTypeDropdown();
            _cmbSymbolDropdown = dropdown;
            dropdown.Init(this);
            dropdown.SecurityFilterChanged += OnSecurityFilterChanged;
            this.DropDownControl = dropdown;
            
        }

        /// <summary>
        /// All uses the base list (EnumerateSecurities or the feed); any other type uses the feed's
        /// list for that type.
        /// </summary>
        protected override List<IUiSecurity> GetSecurityList()
        {
            var t = this.SymbolType;
            if (t == SymbolType.All)
                return base.GetSecurityList();
            var m = FeedDataMngr.GetSecuritiesSortedByType(t);
            return m;
        }

        /// <summary>
        /// Keeps the type in step with each newly reported security; a null security changes
        /// nothing.
        /// </summary>
        protected override void OnValidSecuritySet(ISecurity sec, ISecurity prevSec)
        {
            if (sec != null)
            {
                var t = sec.GetSymbolType();
                if (t != SymbolType)
                {
                    this.SymbolType = t;
                }
            }
        }

        public override void HideDropDown()
        {
            base.HideDropDown();
        }

        /// <summary>
        /// The cache is dropped first so the refilter reads the list for the new filter.
        /// </summary>
        private void OnSecurityFilterChanged(object sender)
        {
            DirtySecurityList();
            this.UpdateFilteredSecurities(false);
            if (SecurityFilterChanged != null)
                SecurityFilterChanged(this);
        }
    }
}
