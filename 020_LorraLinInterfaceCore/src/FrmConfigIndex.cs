/*
 * Fills both fields from Config.User and only then attaches handlers that write every edit
 * straight back, so the panel has no save step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Configuration panel of the index stocks generation: default quantity and rounding, kept in
    /// the user config.
    /// </summary>
    internal class FrmConfigIndex : Form
    {
        private readonly IRegistry _context;
        private readonly NumericUpDown nudDefaultQty;
        private readonly ComboBox cmbFracType;

        public FrmConfigIndex(IRegistry context)
        {
            _context = context;
            Text = "Índice";
            Controls.Add(new Label { Text = "Quantidade padrão", Location = new Point(12, 15), Size = new Size(140, 20) });
            nudDefaultQty = new NumericUpDown { Location = new Point(156, 12), Size = new Size(100, 22), Maximum = int.MaxValue };
            Controls.Add(new Label { Text = "Arredondamento", Location = new Point(12, 47), Size = new Size(140, 20) });
            cmbFracType = new ComboBox { Location = new Point(156, 44), Size = new Size(160, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            // Every RoundingOptions value is listed, as Enum.GetValues returns them (sorted by
            // underlying value), boxed to object for AddRange.
            cmbFracType.Items.AddRange(Array.ConvertAll((RoundingOptions[])Enum.GetValues(typeof(RoundingOptions)), r => (object)r));
            Controls.Add(nudDefaultQty);
            Controls.Add(cmbFracType);

            // Assigning before the handlers are attached keeps the initial load from writing back;
            // a stored quantity below the default minimum of 0 makes this setter throw.
            nudDefaultQty.Value = Config.User.GenerateIndexStocksDefaultQty;
            // If the stored option is not among the items, the combo is left with no selection.
            cmbFracType.SelectedItem = Config.User.GenerateIndexStocksDefaultFracType;
            nudDefaultQty.ValueChanged += (s, e) => Config.User.GenerateIndexStocksDefaultQty = (int)nudDefaultQty.Value;
            cmbFracType.SelectedIndexChanged += (s, e) => Config.User.GenerateIndexStocksDefaultFracType = (RoundingOptions)cmbFracType.SelectedItem;
        }
    }
}
