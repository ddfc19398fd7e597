/*
 * Fills a read-only dialog with facts about the host: processor count, name and ID, machine name,
 * free space on the drive the application runs from, Stopwatch timer resolution, and the operating
 * system name, version and service pack. All values are gathered once in the Load handler. Each
 * hardware lookup that can fail has its own try/catch that writes "-", so one failing source does
 * not blank the rest. Anything else that throws is reported in a single error box. The Shown
 * handler then focuses the OK button, whose DialogResult closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using Microsoft.Win32;
using System.Management;

namespace WELTERIX.Common.Forms
{
    /// <summary>
    /// Form that displays system info
    /// </summary>
    public class SystemForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlpMainLayout;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gbHardware;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblOSName;
        private System.Windows.Forms.TextBox txtOSName;
        private System.Windows.Forms.Label lblOSVersion;
        private System.Windows.Forms.TextBox txtOSVersion;
        private System.Windows.Forms.Label lblOSServicePack;
        private System.Windows.Forms.TextBox txtOSServicePack;
        private System.Windows.Forms.Label lblNumCPUs;
        private System.Windows.Forms.TextBox txtNumCPUs;
        private System.Windows.Forms.Label lblCPUName;
        private System.Windows.Forms.TextBox txtCPUName;
        private System.Windows.Forms.Label lblMachineName;
        private System.Windows.Forms.TextBox txtMachineName;
        /// <summary>
        /// The designer text of lblHDFree is used as a format template, and the Load handler puts
        /// the drive letter into it.
        /// </summary>
        private System.Windows.Forms.Label lblHDFree;
        private System.Windows.Forms.TextBox txtHDFree;
        private System.Windows.Forms.Label lblTimeMonitoring;
        private System.Windows.Forms.TextBox txtTimeMonitoring;
        private Label lblCPUID;
        private TextBox txtCPUID;

        /// <summary>
        /// SystemForm construtor. Initialize components.
        /// </summary>
        public SystemForm()
        {
            // Initialize user controls
            InitializeComponent();
        }

        /// <summary>
        /// Event called when form is loaded.
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">Event data</param>
        private void SystemForm_Load(object sender, EventArgs e)
        {			
            // An exception not caught by the inner blocks stops filling the remaining boxes and is
            // shown in a message box. Boxes already filled keep their values.
            try
            {
                // Host Names
                //-----------------------------------------------
                txtNumCPUs.Text = Environment.ProcessorCount.ToString();
                try
                {
                  // Only the registry entry of processor 0 is read. If the key is absent,
                  // OpenSubKey returns null and the following GetValue throws, which the catch
                  // turns into "-".
                  RegistryKey rkey;
                  rkey = Registry.LocalMachine;
                  rkey = rkey.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0");
                  txtCPUName.Text = (string)rkey.GetValue("ProcessorNameString");
                }
                catch
                {
                  txtCPUName.Text = "-";
                }

                try
                {
                  // WMI returns one Win32_Processor object per processor. The loop keeps
                  // overwriting the box, so the last one with a non-null ProcessorId wins. If none
                  // has one, the box keeps its designer text.
                  ManagementObjectSearcher objCPU = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                  
                  foreach(ManagementObject mo in objCPU.Get()) 
                  { 
                    if(mo["ProcessorId"] != null)
                    {
                      txtCPUID.Text = (string)mo["ProcessorId"]; 
                    }
                  } 
                  
                }
                catch
                {
                  txtCPUID.Text = "-";
                }

                txtMachineName.Text = Environment.MachineName;
                //-----------------------------------------------
				// Monitoring
				//-----------------------------------------------
				try
				{
                    // The drive letter is the first character of the application's base directory,
                    // e.g. 'C' for a path starting "C:\". A UNC base path yields '\', the WMI
                    // lookup then fails and the catch shows "-".
                    char actualDir = AppDomain.CurrentDomain.BaseDirectory[0];
				    // Replaces a {0} placeholder in the label with the letter. If the text has no
				    // placeholder, it is left unchanged.
				    lblHDFree.Text = string.Format(lblHDFree.Text, actualDir);
                    ManagementObject d = new ManagementObject("win32_logicaldisk.deviceid=\"" + actualDir + ":\"");
                    // FreeSpace is in bytes, and dividing by 1073741824 (2^30) converts it, e.g.
                    // 53687091200 bytes becomes 50.00 GB.
                    double freeSpace = long.Parse(d["FreeSpace"].ToString()) / 1073741824D;
                    txtHDFree.Text = freeSpace.ToString("0.00") + " GB";
                }
				catch
				{
					txtHDFree.Text = "-";
				}

                // Shows whether Stopwatch uses a high-resolution counter, plus its tick rate, e.g.
                // "High Resolution - 10000000 ticks/s".
                if (Stopwatch.IsHighResolution)
                    txtTimeMonitoring.Text = "High Resolution - ";
                else
                    txtTimeMonitoring.Text = "Low Resolution - ";

                txtTimeMonitoring.Text += Stopwatch.Frequency.ToString() + " ticks/s";
				//-----------------------------------------------

				//-----------------------------------------------
                // .NET and OS
				//-----------------------------------------------
                txtOSName.Text = Environment.OSVersion.VersionString;
                // Builds Major.Minor.Build without the revision, e.g. 6, 1 and 7601 give
                // "6.1.7601". That text is then removed from the full version string, so the name
                // box keeps only the remaining wording.
                string versionNumber = Environment.OSVersion.Version.Major.ToString() + "." + Environment.OSVersion.Version.Minor.ToString() + "." + Environment.OSVersion.Version.Build.ToString();
                txtOSVersion.Text = versionNumber;
                txtOSName.Text = txtOSName.Text.Replace(versionNumber, "");

                // The service pack text is also stripped from the name so it appears only in its
                // own box. A null or empty service pack shows "-".
                if (Environment.OSVersion.ServicePack != null && Environment.OSVersion.ServicePack.Length > 0)
                {
                    txtOSServicePack.Text = Environment.OSVersion.ServicePack;
                    txtOSName.Text = txtOSName.Text.Replace(Environment.OSVersion.ServicePack, "");
                }
                else
                {
                    txtOSServicePack.Text = "-";
                }
                //-----------------------------------------------
      }
      catch (Exception exc)
      {
              MessageBox.Show("Error while checking system data.\n" + exc.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Event called when the form is shown. Set focus on OK button.
    /// </summary>
    /// <param name="sender">Object sender</param>
    /// <param name="e">Event data</param>
    private void SystemForm_Shown(object sender, EventArgs e)
    {
      // Focus is set here rather than in Load because a control can only take focus once the form
      // is visible.
      btnOK.Focus();
    }

    /// <summary>
    /// Dispose resources
    /// </summary>
    /// <param name="disposing">True if need to dispose</param>
    protected override void Dispose(bool disposing)
    {
      // components is not assigned in InitializeComponent here, so this branch is skipped and only
      // the base disposal of the child controls runs.
      if (disposing && (components != null))
      {
                components.Dispose();
      }
      
      base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize called by constructor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemForm));
      this.tlpMainLayout = new System.Windows.Forms.TableLayoutPanel();
      this.btnOK = new System.Windows.Forms.Button();
      this.gbHardware = new System.Windows.Forms.GroupBox();
      this.lblTimeMonitoring = new System.Windows.Forms.Label();
      this.txtTimeMonitoring = new System.Windows.Forms.TextBox();
      this.lblHDFree = new System.Windows.Forms.Label();
      this.txtHDFree = new System.Windows.Forms.TextBox();
      this.lblMachineName = new System.Windows.Forms.Label();
      this.txtMachineName = new System.Windows.Forms.TextBox();
      this.lblCPUName = new System.Windows.Forms.Label();
      this.txtCPUName = new System.Windows.Forms.TextBox();
      this.lblNumCPUs = new System.Windows.Forms.Label();
      this.txtNumCPUs = new System.Windows.Forms.TextBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.lblOSServicePack = new System.Windows.Forms.Label();
      this.txtOSServicePack = new System.Windows.Forms.TextBox();
      this.lblOSVersion = new System.Windows.Forms.Label();
      this.txtOSVersion = new System.Windows.Forms.TextBox();
      this.lblOSName = new System.Windows.Forms.Label();
      this.txtOSName = new System.Windows.Forms.TextBox();
      this.lblCPUID = new System.Windows.Forms.Label();
      this.txtCPUID = new System.Windows.Forms.TextBox();
      this.tlpMainLayout.SuspendLayout();
      this.gbHardware.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tlpMainLayout
      // 
      resources.ApplyResources(this.tlpMainLayout, "tlpMainLayout");
      this.tlpMainLayout.Controls.Add(this.btnOK, 0, 2);
      this.tlpMainLayout.Controls.Add(this.gbHardware, 0, 0);
      this.tlpMainLayout.Controls.Add(this.groupBox1, 0, 1);
      this.tlpMainLayout.Name = "tlpMainLayout";
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // gbHardware
      // 
      this.gbHardware.Controls.Add(this.lblCPUID);
      this.gbHardware.Controls.Add(this.txtCPUID);
      this.gbHardware.Controls.Add(this.lblTimeMonitoring);
      this.gbHardware.Controls.Add(this.txtTimeMonitoring);
      this.gbHardware.Controls.Add(this.lblHDFree);
      this.gbHardware.Controls.Add(this.txtHDFree);
      this.gbHardware.Controls.Add(this.lblMachineName);
      this.gbHardware.Controls.Add(this.txtMachineName);
      this.gbHardware.Controls.Add(this.lblCPUName);
      this.gbHardware.Controls.Add(this.txtCPUName);
      this.gbHardware.Controls.Add(this.lblNumCPUs);
      this.gbHardware.Controls.Add(this.txtNumCPUs);
      resources.ApplyResources(this.gbHardware, "gbHardware");
      this.gbHardware.Name = "gbHardware";
      this.gbHardware.TabStop = false;
      // 
      // lblTimeMonitoring
      // 
      resources.ApplyResources(this.lblTimeMonitoring, "lblTimeMonitoring");
      this.lblTimeMonitoring.Name = "lblTimeMonitoring";
      // 
      // txtTimeMonitoring
      // 
      resources.ApplyResources(this.txtTimeMonitoring, "txtTimeMonitoring");
      this.txtTimeMonitoring.Name = "txtTimeMonitoring";
      this.txtTimeMonitoring.ReadOnly = true;
      // 
      // lblHDFree
      // 
      resources.ApplyResources(this.lblHDFree, "lblHDFree");
      this.lblHDFree.Name = "lblHDFree";
      // 
      // txtHDFree
      // 
      resources.ApplyResources(this.txtHDFree, "txtHDFree");
      this.txtHDFree.Name = "txtHDFree";
      this.txtHDFree.ReadOnly = true;
      // 
      // lblMachineName
      // 
      resources.ApplyResources(this.lblMachineName, "lblMachineName");
      this.lblMachineName.Name = "lblMachineName";
      // 
      // txtMachineName
      // 
      resources.ApplyResources(this.txtMachineName, "txtMachineName");
      this.txtMachineName.Name = "txtMachineName";
      this.txtMachineName.ReadOnly = true;
      // 
      // lblCPUName
      // 
      resources.ApplyResources(this.lblCPUName, "lblCPUName");
      this.lblCPUName.Name = "lblCPUName";
      // 
      // txtCPUName
      // 
      resources.ApplyResources(this.txtCPUName, "txtCPUName");
      this.txtCPUName.Name = "txtCPUName";
      this.txtCPUName.ReadOnly = true;
      // 
      // lblNumCPUs
      // 
      resources.ApplyResources(this.lblNumCPUs, "lblNumCPUs");
      this.lblNumCPUs.Name = "lblNumCPUs";
      // 
      // txtNumCPUs
      // 
      resources.ApplyResources(this.txtNumCPUs, "txtNumCPUs");
      this.txtNumCPUs.Name = "txtNumCPUs";
      this.txtNumCPUs.ReadOnly = true;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.lblOSServicePack);
      this.groupBox1.Controls.Add(this.txtOSServicePack);
      this.groupBox1.Controls.Add(this.lblOSVersion);
      this.groupBox1.Controls.Add(this.txtOSVersion);
      this.groupBox1.Controls.Add(this.lblOSName);
      this.groupBox1.Controls.Add(this.txtOSName);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // lblOSServicePack
      // 
      resources.ApplyResources(this.lblOSServicePack, "lblOSServicePack");
      this.lblOSServicePack.Name = "lblOSServicePack";
      // 
      // txtOSServicePack
      // 
      resources.ApplyResources(this.txtOSServicePack, "txtOSServicePack");
      this.txtOSServicePack.Name = "txtOSServicePack";
      this.txtOSServicePack.ReadOnly = true;
      // 
      // lblOSVersion
      // 
      resources.ApplyResources(this.lblOSVersion, "lblOSVersion");
      this.lblOSVersion.Name = "lblOSVersion";
      // 
      // txtOSVersion
      // 
      resources.ApplyResources(this.txtOSVersion, "txtOSVersion");
      this.txtOSVersion.Name = "txtOSVersion";
      this.txtOSVersion.ReadOnly = true;
      // 
      // lblOSName
      // 
      resources.ApplyResources(this.lblOSName, "lblOSName");
      this.lblOSName.Name = "lblOSName";
      // 
      // txtOSName
      // 
      resources.ApplyResources(this.txtOSName, "txtOSName");
      this.txtOSName.Name = "txtOSName";
      this.txtOSName.ReadOnly = true;
      // 
      // lblCPUID
      // 
      resources.ApplyResources(this.lblCPUID, "lblCPUID");
      this.lblCPUID.Name = "lblCPUID";
      // 
      // txtCPUID
      // 
      resources.ApplyResources(this.txtCPUID, "txtCPUID");
      this.txtCPUID.Name = "txtCPUID";
      this.txtCPUID.ReadOnly = true;
      // 
      // SystemForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.tlpMainLayout);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SystemForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.SystemForm_Load);
      this.Shown += new System.EventHandler(this.SystemForm_Shown);
      this.tlpMainLayout.ResumeLayout(false);
      this.gbHardware.ResumeLayout(false);
      this.gbHardware.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
