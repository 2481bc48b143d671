/*
 * Wraps a FlowLayoutPanel as a single ToolStrip item that shows one car profile row: a check box,
 * an edit button, a remove button and a label with the profile name. The constructor copies the
 * row's id and name, sizes the label to its text and the panel to fit the four controls, and
 * stores three handler delegates from the caller. Click events on the panel, label or check box
 * flip IsSelected, which also sets the item's highlight colour, and then call the select handler
 * with this item as sender. The edit and remove buttons call their own handlers the same way.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace VirtualDyno
{
    public class ProfileMenuItem : ToolStripControlHost
    {
        private IContainer components;
        private FlowLayoutPanel controlPanel;

        private RunControl.CarProfile.CarProfileRow _carprofile;
        /// <summary>
        /// Copied from the row in the constructor and kept separately, so setting ProfileId later
        /// leaves the stored row unchanged.
        /// </summary>
        private int _ProfileId;

        Label lblTxt = new Label();

        CheckBox chkSelected = new CheckBox();

        Button btnEdit = new Button();
        Button btnRemove = new Button();

        /// <summary>
        /// Set by the constructor from the caller's handlers. The click handlers call Invoke on
        /// them directly, so each one must be non-null.
        /// </summary>
        EventHandler OnSelect;
        EventHandler OnEdit;
        EventHandler OnRemove;

        // Needed to dispose components
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        // Needed to initialize components
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public int ProfileId
        {
            get
            {
                return this._ProfileId;
            }
            set
            {
                this._ProfileId = value;
            }
        }

        public RunControl.CarProfile.CarProfileRow CarProfile
        {
            get
            {
                return this._carprofile;
            }
            set
            {
                this._carprofile = value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.chkSelected.Checked;
            }
            set
            {
                this.chkSelected.Checked = value;

                // Keeps the check mark and the highlight in step: light blue while selected,
                // transparent otherwise.
                this.BackColor = (value == true) 
                    ? System.Drawing.Color.FromArgb(194, 224, 255) 
                    : System.Drawing.Color.Transparent;
            }
        }


        // Constructor
        public ProfileMenuItem(RunControl.CarProfile.CarProfileRow row, EventHandler OnClickHandler, EventHandler OnEditHandler, EventHandler OnRemoveHandler)
            : base(new FlowLayoutPanel())
        {
            // Read before the try block, so a null row throws out of the constructor instead of
            // reaching the message box below.
            this.ProfileId = row.ProfileId;
            this.CarProfile = row;

            // Any exception while building the controls is shown in a message box and swallowed.
            // The item is then left partly built, and later steps such as the event wiring may not
            // have run.
            try
            {
                using (Graphics g = this.lblTxt.CreateGraphics())
                {
                    // Scale the width of the label according to the amount of text.
                    // We need to do some extra calculations to handle cases when text has a margin such as hypenated words
                    int w = System.Convert.ToInt32(Math.Ceiling(g.MeasureString(row.ProfileName, this.lblTxt.Font).Width));

                    // Label width is the measured text width rounded up, plus the label's left and
                    // right margins, plus 6. For example, text measured at 80.3 px becomes 81, and
                    // with 3 px margins on each side the width is 81 + 3 + 3 + 6 = 93.
                    this.lblTxt.Width = w + lblTxt.Margin.Left + lblTxt.Margin.Right + 6;
                }

                // Object
                this.controlPanel = (FlowLayoutPanel)Control;

                // Menu item surface
                this.controlPanel.BackColor = System.Drawing.Color.Transparent;
                this.controlPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.controlPanel.AutoSize = true;
                this.controlPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                // Select/Deselect Checkbox
                this.chkSelected.Size = new Size(13, 20);
                this.chkSelected.FlatStyle = FlatStyle.Flat;
                this.chkSelected.FlatAppearance.BorderSize = 0;
                // Disabled, so the check box only displays the state. Selection changes go through
                // IsSelected in the click handler.
                this.chkSelected.Enabled = false;
                this.chkSelected.CheckAlign = ContentAlignment.MiddleCenter;
                this.chkSelected.Text = "";

                // Text label
                this.lblTxt.Text = row.ProfileName;
                this.lblTxt.Height = 24;
                this.lblTxt.BackColor = System.Drawing.Color.Transparent;
                this.lblTxt.BorderStyle = BorderStyle.None;
                this.lblTxt.TextAlign = ContentAlignment.MiddleLeft;


                // Edit
                this.btnEdit.Width = 20;
                this.btnEdit.Height = btnEdit.Width;
                this.btnEdit.FlatStyle = FlatStyle.Flat;
                this.btnEdit.Image = VirtualDyno.Properties.Resources.profile_edit;
                this.btnEdit.AutoSize = false;
                this.btnEdit.FlatAppearance.BorderSize = 0;
                this.btnEdit.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                // Remove
                this.btnRemove.Width = 20;
                // Uses btnEdit.Width, which is also 20, so both buttons are 20 by 20.
                this.btnRemove.Height = btnEdit.Width;
                this.btnRemove.FlatStyle = FlatStyle.Flat;
                this.btnRemove.Image = VirtualDyno.Properties.Resources.profile_remove;
                this.btnRemove.AutoSize = false;
                this.btnRemove.FlatAppearance.BorderSize = 0;
                this.btnRemove.AutoSizeMode = AutoSizeMode.GrowAndShrink;




                // Surface: wide enough for the four controls and their margins, so they stay on one row
                this.controlPanel.Width = lblTxt.Width + chkSelected.Width + btnEdit.Width + btnRemove.Width + lblTxt.Margin.Horizontal + chkSelected.Margin.Horizontal + btnEdit.Margin.Horizontal + btnRemove.Margin.Horizontal;

                // Add controls to surface
                this.controlPanel.Controls.Add(this.chkSelected);
                // Controls are added in this order, so the left-to-right flow shows the check box,
                // edit, remove and then the label.
                this.controlPanel.Controls.Add(this.btnEdit);
                this.controlPanel.Controls.Add(this.btnRemove);
                this.controlPanel.Controls.Add(this.lblTxt);

                // Event handlers
                // Click event delegate, so when the user clicks, we can sync it up with the parent event handler
                OnSelect = OnClickHandler;
                OnEdit = OnEditHandler;
                OnRemove = OnRemoveHandler;

                // The panel, label and check box share one handler, so clicking anywhere on the
                // row toggles the selection.
                this.controlPanel.Click += new EventHandler(OnClickEventHandler);
                this.lblTxt.Click += new EventHandler(OnClickEventHandler);
                this.lblTxt.MouseEnter += new EventHandler(lblTxt_MouseEnter);
                this.lblTxt.MouseLeave += new EventHandler(lblTxt_MouseLeave);
                this.chkSelected.Click += new EventHandler(OnClickEventHandler);
                this.btnEdit.Click += new EventHandler(OnEditEventHandler);
                this.btnRemove.Click += new EventHandler(OnRemoveEventHandler);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void lblTxt_MouseLeave(object sender, EventArgs e)
        {
            // Returning the label to transparent lets the item's selection colour, set through
            // IsSelected, show through again.
            this.lblTxt.BackColor = System.Drawing.Color.Transparent;
        }

        private void lblTxt_MouseEnter(object sender, EventArgs e)
        {
            // Hover colour for the label alone, a shade close to the selection colour set in
            // IsSelected.
            this.lblTxt.BackColor = System.Drawing.Color.FromArgb(196, 225, 255);
        }

        private void OnClickEventHandler(object sender, EventArgs e)
        {
            // The state is toggled before the select handler runs, so the handler reads the new
            // IsSelected value from the sender.
            this.IsSelected = !this.IsSelected;

            this.OnSelect.Invoke(this, new EventArgs());
        }

        private void OnEditEventHandler(object sender, EventArgs e)
        {
            this.OnEdit.Invoke(this, new EventArgs());
        }
        
        private void OnRemoveEventHandler(object sender, EventArgs e)
        {
            this.OnRemove.Invoke(this, new EventArgs());
        }

    }
}
