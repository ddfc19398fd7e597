/*
 * Shows one news item in a borderless window with a title bar and a label that renders the
 * headline and body as Telerik HTML-like markup. The headline becomes a link when a URL is
 * available. The constructor sets up the window and title, and the Load handler builds the label
 * text.
 */
using System;
using Microsoft.Web.WebView2.Core;
using LorraLin.Common.Utils;
using Telerik.WinControls.UI;
namespace LorraLin.Interface.Core.Feeding
{
	public class FrmNewsText : FrmBase
	{
		//====================================================================================================
        // DATA MEMBERS ======================================================================================
        //====================================================================================================

        private IRegistry _context;
        private UiNews _news;

        private System.ComponentModel.IContainer components;
        private RadLabel lblHeadline;
        private System.Windows.Forms.Panel panel1;
        private Telerik.WinControls.UI.RadTitleBar radTitleBar;


        //====================================================================================================
        // PROPERTIES ======================================================================================
        //====================================================================================================

        public UiNews NewsItem
        {
            get { return _news; }
        }

        //====================================================================================================
        // METHODS =========================================================================================
        //====================================================================================================

        public FrmNewsText(IRegistry context, IUiNews news)
        {
            InitializeComponent();
            this._context = context;
            this._topMostDefault = true;
            // The cast requires the concrete UiNews type; any other IUiNews implementation throws
            // here.
            this._news = (UiNews)news;
            // No control box and empty form text, so the RadTitleBar carries the headline instead.
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.Text = string.Empty;
            radTitleBar.Text = _news.Headline;
        }

        //====================================================================================================
        // LIFETIME-EVENT HANDLERS ============================================================================
        //====================================================================================================

        private void FrmNewsText_Load(object sender, EventArgs e)
        {
            // Link choice: an explicit UrlLink comes first. Otherwise the first word of the body
            // containing "http" becomes the link. Otherwise the headline is plain bold text.
            if (_news != null)
            {
                if (string.IsNullOrEmpty(_news.UrlLink))
                {
                    // Newlines become spaces before splitting so a word at a line end is split off
                    // on its own; the body shown below still uses the original text.
                    string text = _news.Text.Replace("\n", " ");
                    if (text.Contains("http"))
                    {
                        // The text contains "http" and splitting removes only spaces, so at least
                        // one word contains it and the loop always sets the label before breaking.
                        string[] textSplit = text.Split(' ');
                        foreach (var item in textSplit)
                        {
                            if (item.Contains("http"))
                            {
                                // The word is wrapped in double quotes to form the href value and
                                // is used as it stands, including any trailing punctuation.
                                var url = $"\"{item}\"";
                                lblHeadline.Text = $"<html><a href={url}><b><size=12>{_news.Headline}\n</b></a><br>{_news.Text}";
                                break;
                            }
                        }
                    }
                    else
                    {
                        lblHeadline.Text = $"<html><b><size=12>{_news.Headline}\n</b><br>{_news.Text}";
                    }
                }
                else
                {
                    var url = $"\"{_news.UrlLink}\"";
                    lblHeadline.Text = $"<html><a href={url}><b><size=12>{_news.Headline}\n</b></a><br>{_news.Text}";
                }
            }
        }

        //====================================================================================================
        // IMPLEMENTATION ====================================================================================
        //====================================================================================================

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the title bar is docked at the top, and a panel anchored on all sides holds the
        /// label, so the label grows with the window. The Load handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            radTitleBar = new RadTitleBar();
            panel1 = new System.Windows.Forms.Panel();
            lblHeadline = new RadLabel();
            ((System.ComponentModel.ISupportInitialize)radTitleBar).BeginInit();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lblHeadline).BeginInit();
            SuspendLayout();
            // 
            // radTitleBar
            // 
            radTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            radTitleBar.Location = new System.Drawing.Point(0, 0);
            radTitleBar.Name = "radTitleBar";
            radTitleBar.Size = new System.Drawing.Size(539, 23);
            radTitleBar.TabIndex = 2;
            radTitleBar.TabStop = false;
            radTitleBar.Text = "Form1";
            radTitleBar.ThemeName = "Fluent";
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel1.Controls.Add(lblHeadline);
            panel1.Location = new System.Drawing.Point(0, 27);
            panel1.Margin = new System.Windows.Forms.Padding(1);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(539, 234);
            panel1.TabIndex = 1;
            // 
            // lblHeadline
            // 
            lblHeadline.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblHeadline.AutoSize = false;
            lblHeadline.Location = new System.Drawing.Point(5, 6);
            lblHeadline.Margin = new System.Windows.Forms.Padding(5, 6, 3, 3);
            lblHeadline.Name = "lblHeadline";
            lblHeadline.Size = new System.Drawing.Size(531, 225);
            lblHeadline.TabIndex = 0;
            lblHeadline.Text = "#NewsText";
            lblHeadline.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            lblHeadline.ThemeName = "Fluent";
            // 
            // FrmNewsText
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(539, 261);
            Controls.Add(radTitleBar);
            Controls.Add(panel1);
            Name = "FrmNewsText";
            Text = "Form1";
            Load += new System.EventHandler(FrmNewsText_Load);
            ((System.ComponentModel.ISupportInitialize)radTitleBar).EndInit();
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lblHeadline).EndInit();
            ResumeLayout(false);
        }
    }
}
