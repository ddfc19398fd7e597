/*
 * Finishes the form's setup: applies localized resources to the filter controls, wires event
 * handlers and timers, then resumes layout and ends initialization on its containers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.App;
using LorraLin.ClientServer;
using LorraLin.ClientServer.Binary;
using LorraLin.Common;
using LorraLin.Fix.Text;
using LorraLin.Logging;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
public partial class FrmVirtualOrderList : FrmBase, IForm
{

    #region Methods

    /// <summary>
    /// Control properties are set before the closing ResumeLayout(false) and EndInit calls, so each
    /// container lays out once with its final settings.
    /// </summary>
    private void InitializeComponentPart5()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof (FrmVirtualOrderList));
        dtpFilterStart.ValueChanged += new EventHandler(dtpFilterStart_ValueChanged);
        dtpFilterStart.DropDown += new EventHandler(dtpFilterStart_DropDown);
        dtpFilterEnd.Format = DateTimePickerFormat.Short;
        errorProvider.SetIconAlignment(dtpFilterEnd, (ErrorIconAlignment) resources.GetObject("dtpFilterEnd.IconAlignment"));
        resources.ApplyResources(dtpFilterEnd, "dtpFilterEnd");
        dtpFilterEnd.Name = "dtpFilterEnd";
        dtpFilterEnd.CloseUp += new EventHandler(dtpFilterEnd_CloseUp);
        dtpFilterEnd.ValueChanged += new EventHandler(dtpFilterEnd_ValueChanged);
        dtpFilterEnd.DropDown += new EventHandler(dtpFilterEnd_DropDown);
        resources.ApplyResources(flpRequestHistory, "flpRequestHistory");
        flpRequestHistory.BackColor = Color.White;
        flpRequestHistory.Controls.Add(btnRequestHistory);
        flpRequestHistory.Controls.Add(lblRequestHistory);
        errorProvider.SetIconAlignment(flpRequestHistory, (ErrorIconAlignment) resources.GetObject("flpRequestHistory.IconAlignment"));
        flpRequestHistory.Name = "flpRequestHistory";
        tblFilter0.SetRowSpan(flpRequestHistory, 2);
        errorProvider.SetIconAlignment(btnRequestHistory, (ErrorIconAlignment) resources.GetObject("btnRequestHistory.IconAlignment"));
        resources.ApplyResources(btnRequestHistory, "btnRequestHistory");
        btnRequestHistory.Name = "btnRequestHistory";
        btnRequestHistory.UseVisualStyleBackColor = true;
        btnRequestHistory.Click += new EventHandler(btnRequestHistory_Click);
        resources.ApplyResources(lblRequestHistory, "lblRequestHistory");
        errorProvider.SetIconAlignment(lblRequestHistory, (ErrorIconAlignment) resources.GetObject("lblRequestHistory.IconAlignment"));
        lblRequestHistory.Name = "lblRequestHistory";
        resources.ApplyResources(chkFilterRange, "chkFilterRange");
        chkFilterRange.Name = "chkFilterRange";
        chkFilterRange.UseVisualStyleBackColor = true;
        chkFilterRange.CheckedChanged += new EventHandler(chkFilterRange_CheckedChanged);
        resources.ApplyResources(lblStartDateTitle, "lblStartDateTitle");
        errorProvider.SetIconAlignment(lblStartDateTitle, (ErrorIconAlignment) resources.GetObject("lblStartDateTitle.IconAlignment"));
        lblStartDateTitle.Name = "lblStartDateTitle";
        resources.ApplyResources(label10, "label10");
        errorProvider.SetIconAlignment(label10, (ErrorIconAlignment) resources.GetObject("label10.IconAlignment"));
        label10.Name = "label10";
        resources.ApplyResources(label3, "label3");
        errorProvider.SetIconAlignment(label3, (ErrorIconAlignment) resources.GetObject("label3.IconAlignment"));
        label3.Name = "label3";
        resources.ApplyResources(label17, "label17");
        errorProvider.SetIconAlignment(label17, (ErrorIconAlignment) resources.GetObject("label17.IconAlignment"));
        label17.Name = "label17";
        resources.ApplyResources(label1, "label1");
        errorProvider.SetIconAlignment(label1, (ErrorIconAlignment) resources.GetObject("label1.IconAlignment"));
        label1.Name = "label1";
        lblHistoryRequestProgress.AutoEllipsis = true;
        lblHistoryRequestProgress.BackColor = Color.White;
        resources.ApplyResources(lblHistoryRequestProgress, "lblHistoryRequestProgress");
        errorProvider.SetIconAlignment(lblHistoryRequestProgress, (ErrorIconAlignment) resources.GetObject("lblHistoryRequestProgress.IconAlignment"));
        lblHistoryRequestProgress.Name = "lblHistoryRequestProgress";
        tblFilter0.SetRowSpan(lblHistoryRequestProgress, 2);
        resources.ApplyResources(label18, "label18");
        errorProvider.SetIconAlignment(label18, (ErrorIconAlignment) resources.GetObject("label18.IconAlignment"));
        label18.Name = "label18";
        resources.ApplyResources(txtAutoFilter, "txtAutoFilter");
        errorProvider.SetIconAlignment(txtAutoFilter, (ErrorIconAlignment) resources.GetObject("txtAutoFilter.IconAlignment"));
        txtAutoFilter.Name = "txtAutoFilter";
        txtAutoFilter.TextChanged += new EventHandler(txtAutoFilter_TextChanged);
        resources.ApplyResources(lblUserText, "lblUserText");
        errorProvider.SetIconAlignment(lblUserText, (ErrorIconAlignment) resources.GetObject("lblUserText.IconAlignment"));
        lblUserText.Name = "lblUserText";
        resources.ApplyResources(tlpSideMissLegBrokerRobot, "tlpSideMissLegBrokerRobot");
        tlpFilter.SetColumnSpan(tlpSideMissLegBrokerRobot, 2);
        tlpSideMissLegBrokerRobot.Controls.Add(label14, 0, 0);
        tlpSideMissLegBrokerRobot.Controls.Add(flpRobotId, 7, 1);
        tlpSideMissLegBrokerRobot.Controls.Add(label2, 0, 1);
        tlpSideMissLegBrokerRobot.Controls.Add(flpEnteringFirmName, 7, 0);
        tlpSideMissLegBrokerRobot.Controls.Add(label13, 6, 1);
        tlpSideMissLegBrokerRobot.Controls.Add(chkBuyList, 2, 0);
        tlpSideMissLegBrokerRobot.Controls.Add(chkVoMissLegYes, 2, 1);
        tlpSideMissLegBrokerRobot.Controls.Add(chkSellList, 3, 0);
        tlpSideMissLegBrokerRobot.Controls.Add(chkVoMissLegNo, 3, 1);
        tlpSideMissLegBrokerRobot.Controls.Add(chkFilterPushOrders, 4, 0);
        tlpSideMissLegBrokerRobot.Controls.Add(chkFilterNonPushOrders, 5, 0);
        tlpSideMissLegBrokerRobot.Controls.Add(chkVoMissLegAll, 1, 1);
        tlpSideMissLegBrokerRobot.Controls.Add(label5, 6, 0);
        tlpSideMissLegBrokerRobot.Name = "tlpSideMissLegBrokerRobot";
        resources.ApplyResources(chkFilterPushOrders, "chkFilterPushOrders");
        chkFilterPushOrders.Name = "chkFilterPushOrders";
        chkFilterPushOrders.UseVisualStyleBackColor = true;
        chkFilterPushOrders.CheckedChanged += new EventHandler(chkFilterPushOrders_CheckedChanged);
        resources.ApplyResources(chkFilterNonPushOrders, "chkFilterNonPushOrders");
        chkFilterNonPushOrders.Name = "chkFilterNonPushOrders";
        chkFilterNonPushOrders.UseVisualStyleBackColor = true;
        chkFilterNonPushOrders.CheckedChanged += new EventHandler(chkFilterNonPushOrders_CheckedChanged);
        errorProvider.SetIconAlignment(collapsePanel, (ErrorIconAlignment) resources.GetObject("collapsePanel.IconAlignment"));
        resources.ApplyResources(collapsePanel, "collapsePanel");
        collapsePanel.Name = "collapsePanel";
        errorProvider.SetIconAlignment(ctxColorOptions, (ErrorIconAlignment) resources.GetObject("ctxColorOptions.IconAlignment"));
        ctxColorOptions.ImageScalingSize = new Size(20, 20);
        ctxColorOptions.Items.AddRange(new ToolStripItem[4]
        {
            (ToolStripItem) editToolStripMenuItem,
            (ToolStripItem) removeToolStripMenuItem,
            (ToolStripItem) moveupToolStripMenuItem,
            (ToolStripItem) movedownToolStripMenuItem
        });
        ctxColorOptions.Name = "ctxColorOptions";
        resources.ApplyResources((object) ctxColorOptions, "ctxColorOptions");
        editToolStripMenuItem.Name = "editToolStripMenuItem";
        resources.ApplyResources(editToolStripMenuItem, "editToolStripMenuItem");
        removeToolStripMenuItem.Name = "removeToolStripMenuItem";
        resources.ApplyResources(removeToolStripMenuItem, "removeToolStripMenuItem");
        moveupToolStripMenuItem.Name = "moveupToolStripMenuItem";
        resources.ApplyResources(moveupToolStripMenuItem, "moveupToolStripMenuItem");
        movedownToolStripMenuItem.Name = "movedownToolStripMenuItem";
        resources.ApplyResources(movedownToolStripMenuItem, "movedownToolStripMenuItem");
        resources.ApplyResources(pnlFilter, "pnlFilter");
        pnlFilter.Controls.Add(tlpFilter);
        pnlFilter.Name = "pnlFilter";
        pnlFilter.SizeChanged += new EventHandler(pnlFilter_SizeChanged);
        errorProvider.ContainerControl = this;
        dataGridViewImageColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        dataGridViewImageColumn1.DataPropertyName = "speed";
        dataGridViewImageColumn1.FillWeight = 1f;
        resources.ApplyResources(dataGridViewImageColumn1, "dataGridViewImageColumn1");
        dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
        dataGridViewImageColumn1.ReadOnly = true;
        dataGridViewImageColumn1.Resizable = DataGridViewTriState.True;
        tmEnableVoCtx.Interval = 500;
        tmEnableVoCtx.Tick += new EventHandler(tmEnableVoCtx_Tick);
        tmEnableRoCtx.Interval = 500;
        tmEnableRoCtx.Tick += new EventHandler(tmEnableRoCtx_Tick);
        tmHideRequestHistory.Interval = 5000;
        tmHideRequestHistory.Tick += new EventHandler(tmHideRequestHistory_Tick);
        base.AutoScaleMode = AutoScaleMode.None;
        BackColor = Color.White;
        resources.ApplyResources((object) this, "$this");
        Controls.Add(flpSentOrderOptions);
        Controls.Add(pnlFilter);
        Controls.Add(pnlVo);
        Controls.Add(pnlRo);
        Controls.Add(collapsePanel);
        KeyPreview = true;
        Name = "FrmVirtualOrderList";
        FormClosing += new FormClosingEventHandler(FrmVirtualOrderList_FormClosing);
        FormClosed += new FormClosedEventHandler(FrmVirtualOrderList_FormClosed);
        Load += new EventHandler(FrmVirtualOrderList_Load);
        Shown += new EventHandler(FrmVirtualOrderList_Shown);
        VisibleChanged += new EventHandler(FrmVirtualOrderList_VisibleChanged);
        ctoRealOrder.ResumeLayout(false);
        ctxPauseResume.ResumeLayout(false);
        ctxOrderSpeed.ResumeLayout(false);
        ctxVoList.ResumeLayout(false);
        ctxEraseVirtualOrder.ResumeLayout(false);
        ((ISupportInitialize) picAutoFilterInfo).EndInit();
        ctxVirtualOrdersExtra.ResumeLayout(false);
        ctxRealOrdersExtra.ResumeLayout(false);
        ctxGroupOrdersBy.ResumeLayout(false);
        ctxShowRealOrderModes.ResumeLayout(false);
        ctxSentOrderOptions.ResumeLayout(false);
        flpSentOrderOptions.ResumeLayout(false);
        flpSentOrderOptions.PerformLayout();
        ((ISupportInitialize) picSentOrderFilterPreset).EndInit();
        pnlFilterDesc.ResumeLayout(false);
        pnlRo.ResumeLayout(false);
        tlpSentOrdersButtons.ResumeLayout(false);
        tlpSentOrdersButtons.PerformLayout();
        flpSentOrders.ResumeLayout(false);
        flpSentOrders.PerformLayout();
        ((ISupportInitialize) dtgRo).EndInit();
        pnlVo.ResumeLayout(false);
        tlpBottonButtons.ResumeLayout(false);
        tlpBottonButtons.PerformLayout();
        tlpSpeed.ResumeLayout(false);
        pnlGroup.ResumeLayout(false);
        tlpGroupMembers.ResumeLayout(false);
        tlpGroupMembers.PerformLayout();
        tlpHide.ResumeLayout(false);
        tlpHide.PerformLayout();
        pnlBuyAndSell.ResumeLayout(false);
        pnlBuyAndSell.PerformLayout();
        tlpSelectAndCancel.ResumeLayout(false);
        tlpSelectAndCancel.PerformLayout();
        tlpReplace.ResumeLayout(false);
        tlpReplace.PerformLayout();
        pnlUpdating.ResumeLayout(false);
        pnlUpdating.PerformLayout();
        ((ISupportInitialize) dtgVo).EndInit();
        tlpFilter.ResumeLayout(false);
        tlpFilter.PerformLayout();
        cddlVoStatus.EndInit();
        cddlStrategies.EndInit();
        tblFilter0.ResumeLayout(false);
        tblFilter0.PerformLayout();
        cddlUserText.EndInit();
        cddlVoUnderlyingSymbol.EndInit();
        cddlVoAccount.EndInit();
        cddlVoSymbol.EndInit();
        cddlTraderId.EndInit();
        flpRequestHistory.ResumeLayout(false);
        flpRequestHistory.PerformLayout();
        tlpSideMissLegBrokerRobot.ResumeLayout(false);
        tlpSideMissLegBrokerRobot.PerformLayout();
        ctxColorOptions.ResumeLayout(false);
        pnlFilter.ResumeLayout(false);
        pnlFilter.PerformLayout();
        ((ISupportInitialize) errorProvider).EndInit();
        ResumeLayout(false);
    }

    #endregion Methods
}
}
