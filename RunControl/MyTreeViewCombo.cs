/*
 * Holds three event-argument classes that carry a run's current name, a new name or a path, and
 * MyTreeViewCombo, a ComboBox that shows a TreeView in a popup instead of a list. When the combo
 * reports its drop-down notification back to itself, WndProc opens the popup below the control.
 * The popup is sized from DropDownWidth and DropDownHeight. Each expand or collapse then
 * re-measures the visible nodes and widens the tree to fit.
 */
using System;
using System.Windows.Forms;



namespace RunControl
	{
    /// <summary>
    /// Both names start as empty strings, so readers never see null unless the constructor is given
    /// null.
    /// </summary>
    public class OnRunRenamedEventArgs : System.EventArgs
        {
        private string	_CurrentName = "";
        public  string	CurrentName
            {
            get { return _CurrentName; }
            set { _CurrentName = value; }
            }

        private string	_NewName = "";
        public	string	NewName
            {
            get { return _NewName; }
            set { _NewName = value; }
            }

		public OnRunRenamedEventArgs ( string CurrentName, string NewName )
            {
            this.CurrentName = CurrentName;
            this.NewName = NewName;
            }
        }//	public class OnRunRenamedEventArgs : System.EventArgs


    public class OnRunClosedEventArgs : System.EventArgs
        {
        // CurrentName
        private string _CurrentName = "";
        public	string CurrentName
            {
            get { return _CurrentName; }
            set { _CurrentName = value; }
            }

		public OnRunClosedEventArgs ( string CurrentName )
            {
            this.CurrentName = CurrentName;
            }
        }//	public class OnRunClosedEventArgs : System.EventArgs


    public class OnRunShowChangedEventArgs : System.EventArgs
		{
		// CurrentName
        private string	_CurrentName = "";
        public	string  CurrentName
            {
            get { return _CurrentName; }
            set { _CurrentName = value; }
            }

        // Path
		private string _Path = "";
		public	string Path
			{
			get { return _Path; }
			set { _Path = value; }
			}

        /// <summary>
        /// Constructor
        /// </summary>
		public OnRunShowChangedEventArgs ( string CurrentName, string Path )
            {
            this.CurrentName	= CurrentName;
			this.Path			= Path;
            }
        }//	public class OnRunShowChangedEventArgs : System.EventArgs
	}



#region MyTreeViewCombo: dropdown is tree view

public class MyTreeViewCombo : ComboBox
    {
    void TreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
        ResizeTree();
        }

    void TreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
        ResizeTree();
        }

    const int	WM_USER		= 0x0400;
    /// <summary>
    /// 0x0400 + 0x1C00 = 0x2000, so a reflected WM_COMMAND arrives as 0x2111.
    /// </summary>
    const int	WM_REFLECT	= WM_USER + 0x1C00;
	const int	WM_COMMAND	= 0x0111;
    const int	CBN_DROPDOWN= 7;
    
    private ToolStripControlHost		treeViewHost;
    private ToolStripDropDown			dropDown;

    /// <summary>
    /// Starts at the combo's width when it is built and only grows, so the tree never narrows after
    /// a collapse.
    /// </summary>
    private int	TreeView_MaxWidth = 0;
    
    public MyTreeViewCombo()
        {
        TreeView tv		= new TreeView();
        tv.BorderStyle	= BorderStyle.None;

        treeViewHost		= new ToolStripControlHost(tv);
        dropDown			= new ToolStripDropDown();
        
        // Must follow the creation of treeViewHost, because the TreeView property reads the
        // control through it.
        TreeView.Height	= 200;

        dropDown.Items.Add(treeViewHost);

        TreeView.AfterExpand	+= 	new TreeViewEventHandler(TreeView_AfterExpand);
        TreeView.AfterCollapse	+= 	new TreeViewEventHandler(TreeView_AfterCollapse);

        TreeView_MaxWidth = Width;
        }//	public MyTreeViewCombo()

    public TreeView TreeView
        { 
        get
			{
            // The host always wraps the TreeView made in the constructor, so this cast does not
            // yield null.
            return treeViewHost.Control as TreeView;
            }
        }//	public TreeView TreeView

    private void ShowDropDown()
        {
		if (dropDown != null)
	        {
			treeViewHost.Width	= base.DropDownWidth;
	        treeViewHost.Height	= base.DropDownHeight;

	        // The offset (0, Height) places the popup directly under the combo's bottom edge.
	        dropDown.Show(this, 0, Height);

	        // Runs after Show so that the tree is measured as it is displayed.
	        ResizeTree();
	        }//	if ( dropDown != null )
        }//	private void ShowDropDown()

    public void HideDropDown()
        {
		if ( dropDown != null )
            {
			dropDown.Hide();
            }
		}//	public void HideDropDown()

	public static int HIWORD (int n)
        {
        // For example, a wParam of 0x00070003 gives 7, which matches CBN_DROPDOWN.
        return (n >> 16) & 0xffff;
        }

	protected override void WndProc ( ref Message m )
        {
        if ( m.Msg == (WM_REFLECT + WM_COMMAND) ) //  the Control is reflecting the reflected message after receiving it
			{
			if (HIWORD((int)m.WParam)==CBN_DROPDOWN )		// User hit button to show drop down
				{
				ShowDropDown();
				// Returning here keeps base.WndProc from handling this notification.
				return;	// done here
				}
            }
        base.WndProc(ref m);
        }//	protected override void WndProc(ref Message m)

    protected override void Dispose(bool disposing)
        {
        if (disposing)
            {
			if (dropDown != null)
				{
				dropDown.Dispose();
				// Setting this to null makes later ShowDropDown and HideDropDown calls do nothing.
				dropDown	= null;
				}
            }

        base.Dispose(disposing);
        }//	protected override void Dispose ( bool disposing )

    protected void ResizeTree()
        {
        foreach (TreeNode tn in TreeView.Nodes)
            {
			RecursiveTraverseTreeForMaximumWidth(tn);
            }//	foreach (TreeNode tn in TreeView.Nodes)

        // Applies the running maximum, which may be the old value if no node is wider.
        TreeView.Width = TreeView_MaxWidth;

        Refresh();
        }//	protected void ResizeTree()

    private void RecursiveTraverseTreeForMaximumWidth ( TreeNode tn )
        {
        if (tn.IsVisible)
			{
			// Uses Right + Left, so a node at Left 20 and Right 120 asks for 140, adding the
			// indent again as a margin.
			if (tn.Bounds.Right + tn.Bounds.Left > TreeView_MaxWidth)
                {
                TreeView_MaxWidth = tn.Bounds.Right + tn.Bounds.Left;
                }
            }

        // Children of hidden nodes are still visited, but only nodes whose IsVisible is true
        // affect the width.
        foreach (TreeNode childTn in tn.Nodes)
            {
            RecursiveTraverseTreeForMaximumWidth(childTn);
            }//	foreach (TreeNode childtn in tn.Nodes)
        }//	private void RecursiveTraverseTreeForMaximumWidth( TreeNode tn )
    }//	public class MyTreeViewCombo : ComboBox

#endregion
