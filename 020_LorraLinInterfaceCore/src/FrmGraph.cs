/*
 * Hosts a chart page in a WebView2 control sized to the form, and counts open chart windows on the
 * main form. Load closes the form when the Robot.Graph.Enabled permission is missing or the count
 * has reached GraphMaxWindowLimit. Load always raises QuantityChartsOpen and FormClosed lowers it,
 * so the two stay paired. Once WebView2 has started, injected scripts block the context menu and
 * some shortcuts, and developer tools are turned off. A failed start is logged and reported in a
 * message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using EFMsgs;
using LorraLin.Logging;
using LorraLin.ClientServer;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core {
    public class FrmGraph : FrmBase {

        private IRegistry _context;
        /// <summary>
        /// Subtracted from the form's outer size to get the browser size; a form 800 wide and 600
        /// high gives a browser of 775 by 555.
        /// </summary>
        private const int WidthMargin = 25;
        private const int HeightMargin = 45;
        private System.ComponentModel.IContainer components;
        private Microsoft.Web.WebView2.WinForms.WebView2 WebView;

        public FrmGraph(IRegistry context) {
            _context = context;
            InitializeComponent();
            this.KeyPreview = true;
        }

        /// <summary>
        /// Runs when CoreWebView2 creation ends. The scripts are registered to run on each new
        /// document, so they affect pages loaded afterwards, not a document that is already open.
        /// </summary>
        private void WebView_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e) {
            if (e.IsSuccess) {
                try {
                    var script = "document.addEventListener('contextmenu', function (e) { e.preventDefault(); });";
                    WebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
                    DisableKeyBoardShortCuts();
                    WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                }
                catch (Exception ex) {
                    string msg = Resources.FailedToInitializeGraph;
                    Log.Error(msg + ex.Message);
                    FrmMain.Instance.ShowMsgBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } else {
                string msg = Resources.FailedToInitializeGraph;
                Log.Error("WebView2 failed to initialize. Error: " + e.InitializationException?.Message);
                FrmMain.Instance.ShowMsgBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DisableKeyBoardShortCuts() {
            var script = @"document.addEventListener('keydown', function(e) 
            {
                // Ctrl+S                                   // Ctrl+O                       //CTRL+P                        // F10
                if( (e.ctrlKey && e.keyCode === 83) || (e.ctrlKey && e.keyCode === 79) || (e.ctrlKey && e.keyCode === 80) || (e.keyCode === 121) ) 
                {            
                    e.preventDefault();
                    e.stopPropagation();
                    return false;
                }
            });";

            WebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
        }

        private void FrmChartPro_Load(object sender, EventArgs e) {
            // Permissions come from the registry's PermissionSet.
            PermissionSet permissions = _context.Get<PermissionSet>();

            if (!permissions.Has("Robot.Graph.Enabled")) {
                // FormClosed decrements the count, so keep it paired before leaving.
                ++FrmMain.Instance.QuantityChartsOpen;
                Close();
                return;
            }

            SetGraphSize();

            // The limit is tested before this window is counted. With a limit of 3 and 3 charts
            // open, the fourth is refused, yet it still falls through to the increment (making 4).
            // FormClosed's decrement then brings the count back to 3.
            if (FrmMain.Instance.QuantityChartsOpen >= FrmMain.Instance.GraphMaxWindowLimit) {
                string msg = Resources.ExceededMaximumAmountOfGraph.Replace("{0}", FrmMain.Instance.GraphMaxWindowLimit.ToString());
                FrmMain.Instance.ShowMsgBox(msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
            }

            int count = ++FrmMain.Instance.QuantityChartsOpen;
            Log.Trace("FrmChartPro_Load - Charts opened: {0}", count);
        }

        private void SetGraphSize() {
            // Math.Max keeps the size at zero or above. For a form 20 wide, the width becomes 0
            // rather than -5.
            int width = Math.Max(0, this.Width - WidthMargin);
            int height = Math.Max(0, this.Height - HeightMargin);
            WebView.Size = new System.Drawing.Size(width, height);
            Log.Trace("FrmChartPro_Resize - Width: {0} Height: {1}", width, height);
        }

        private void FrmChartPro_Resize(object sender, EventArgs e) {
            // Called from Load and on every Resize, so the browser follows the form size.
            SetGraphSize();
        }

        private void FrmChartPro_FormClosed(object sender, FormClosedEventArgs e) {
            int count = --FrmMain.Instance.QuantityChartsOpen;
            Log.Trace("FrmChartPro_FormClosed - Charts opened: {0}", count);
        }

        /// <summary>
        ///  Registers the keys by which a user uses on LorraLin Graph in a Log File.
        /// </summary>
        private void WebView_KeyDown(object sender, KeyEventArgs e) {
            // Builds a label such as Ctrl+Shift+A: the modifiers always come in the order Ctrl,
            // Alt, Shift, followed by the key code name.
            string buttonCombination = $"{(e.Control ? "Ctrl+" : "")}{(e.Alt ? "Alt+" : "")}{(e.Shift ? "Shift+" : "")}{e.KeyCode}";
            Log.Trace("Keys pressed by user on LorraLinGraph: {0}", buttonCombination);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.WebView = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.WebView)).BeginInit();
            this.SuspendLayout();
            // 
            // WebView
            // 
            this.WebView.AccessibleName = "WebView";
            this.WebView.AllowExternalDrop = true;
            this.WebView.CreationProperties = null;
            this.WebView.DefaultBackgroundColor = System.Drawing.Color.White;
            this.WebView.Location = new System.Drawing.Point(4, 5);
            this.WebView.Margin = new System.Windows.Forms.Padding(0);
            this.WebView.Name = "WebView";
            this.WebView.Size = new System.Drawing.Size(746, 503);
            this.WebView.Source = new System.Uri("https://charts.vendor.example", System.UriKind.Absolute);
            this.WebView.TabIndex = 0;
            this.WebView.ZoomFactor = 1D;
            this.WebView.CoreWebView2InitializationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.WebView_CoreWebView2InitializationCompleted);
            this.WebView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WebView_KeyDown);
            // 
            // FrmGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(756, 514);
            this.Controls.Add(this.WebView);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmGraph";
            this.Text = "Gráfico";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmChartPro_FormClosed);
            this.Load += new System.EventHandler(this.FrmChartPro_Load);
            this.Resize += new System.EventHandler(this.FrmChartPro_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.WebView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
